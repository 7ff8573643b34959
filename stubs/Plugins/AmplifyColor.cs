// Stand-in for the Amplify Color plug-in: only the members this project calls; no colour grading.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public AmplifyColor.Quality QualityLevel;
    public Texture LutTexture;
    public Texture MaskTexture;
}
