// Stand-in for the FPS Graph plug-in: only the members this project sets; no drawing.
using UnityEngine;

public class FPSGraphC : MonoBehaviour
{
    public int graphMultiply = 2;
    public Vector2 graphPosition;
    public Material androidMaterial;
}
