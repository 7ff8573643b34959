/*
 * Keeps the attached ReflectionProbe and saves its texture as a PNG named cubeName_F.png in the
 * project's data folder.
 */
using UnityEngine;

using Unity.JalvoDor.Utils;

[RequireComponent(typeof(ReflectionProbe))]
[ExecuteInEditMode]
public class ReflectionProbeTool : MonoBehaviour
{
    ReflectionProbe refl;
    public Cubemap cubeMap;

    public void SaveToCube(string cubeName)
    {
        string fp = (Application.dataPath).Replace('/', '\\').TrimEnd('\\') + "\\" + cubeName + "_F.png";
        // refl is set in Start; the probe texture must be a RenderTexture for this cast.
        Misc.SaveToFile((RenderTexture)refl.texture, fp);
    }

    // Use this for initialization
    void Start()
    {
        refl = GetComponent<ReflectionProbe>();


    }

    // Update is called once per frame
    void Update()
    {

    }
}
