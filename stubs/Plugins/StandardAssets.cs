// Stand-in for Unity's Standard Assets (Water, CrossPlatformInput): only what this project uses; no drawing.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public enum WaterMode
        {
            Simple = 0,
            Reflective = 1,
            Refractive = 2,
        }

        public WaterMode waterMode;
        public int textureSize = 256;
        public Camera camera;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
    }
}
