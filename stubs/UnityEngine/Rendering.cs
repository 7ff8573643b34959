// Stand-in for Unity's rendering types (UnityEngine) for this project, not the engine: nothing is drawn (GL and Graphics.Blit do nothing); only texture pixel buffers, stored values and a few mappings do real work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public DepthTextureMode depthTextureMode { get; set; } = DepthTextureMode.None;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public bool useOcclusionCulling { get; set; } = true;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always uses the orthographic mapping and ignores both the camera's rotation and its
        /// orthographic flag, while Unity's WorldToScreenPoint also handles perspective cameras and
        /// rotation.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            Rect r = rect;
            float w = Screen.width * r.width;
            float h = Screen.height * r.height;
            float x = (position.x - c.x) / (2f * orthographicSize * w / h) * w + w / 2f + Screen.width * r.x;
            float y = (position.y - c.y) / (2f * orthographicSize) * h + h / 2f + Screen.height * r.y;
            return new Vector3(x, y, position.z - c.z);
        }
    }

    public class Texture : Object
    {
        private Color[] pixels;

        public virtual int width { get; set; }
        public virtual int height { get; set; }

        // Row-major from the bottom row up, as Unity counts texture rows.
        internal Color[] Pixels
        {
            get
            {
                int n = Math.Max(0, width) * Math.Max(0, height);
                if (pixels == null || pixels.Length != n)
                {
                    pixels = new Color[n];
                }
                return pixels;
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool generateMips { get; set; } = true;
        public int antiAliasing { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active render texture Unity reads from the screen, while this stub returns
            // and leaves the pixels as they were.
            if (rt == null)
            {
                return;
            }
            Color[] src = rt.Pixels;
            Color[] dst = Pixels;
            int sx0 = (int)source.x;
            int sy0 = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int sy = sy0 + j;
                int dy = destY + j;
                if (sy < 0 || sy >= rt.height || dy < 0 || dy >= height)
                {
                    continue;
                }
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i;
                    int dx = destX + i;
                    if (sx >= 0 && sx < rt.width && dx >= 0 && dx < width)
                    {
                        dst[dy * width + dx] = src[sy * rt.width + sx];
                    }
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            Color[] px = Pixels;
            byte[] data = new byte[px.Length * 4];
            for (int row = 0; row < height; row++)
            {
                int y = height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    Color c = px[y * width + x];
                    int o = (row * width + x) * 4;
                    data[o] = ToByte(c.r);
                    data[o + 1] = ToByte(c.g);
                    data[o + 2] = ToByte(c.b);
                    data[o + 3] = ToByte(c.a);
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        private static byte ToByte(float v)
        {
            if (!(v > 0f))
            {
                return 0;
            }
            return (byte)Math.Round(Math.Min(v, 1f) * 255f);
        }
    }

    public class Cubemap : Texture
    {
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                names.Add(name);
                id = names.Count;
                ids[name] = id;
            }
            return id;
        }

        internal static string IdToName(int id)
        {
            return id >= 1 && id <= names.Count ? names[id - 1] : null;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        private static string Key(int id)
        {
            return Shader.IdToName(id) ?? "#" + id.ToString(CultureInfo.InvariantCulture);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[Key(nameID)] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public void SetTexture(int nameID, Texture value)
        {
            textures[Key(nameID)] = value;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>
        /// Always reports success, while Unity can return false when the pass cannot be set,
        /// meaning nothing should be drawn.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; } = true;

        /// <summary>
        /// Returns the shared material itself, while Unity's getter gives this renderer its own
        /// copy of it.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>
    /// Every call here does nothing, so nothing is drawn or cleared, while Unity's GL issues
    /// immediate-mode drawing and clearing.
    /// </summary>
    public static class GL
    {
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Leaves dest untouched, while Unity copies source into dest through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }
    }

    public class ReflectionProbe : Behaviour
    {
        private RenderTexture probeTexture;

        public int resolution { get; set; } = 128;

        public Texture texture
        {
            get
            {
                if (probeTexture == null)
                {
                    probeTexture = new RenderTexture(resolution, resolution, 16);
                }
                return probeTexture;
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        private float aliveUntil = float.NegativeInfinity;

        public struct Particle
        {
        }

        public float duration { get; set; } = 5f;

        public bool isPlaying
        {
            get { return playing && Time.time < aliveUntil; }
        }

        /// <summary>
        /// Stands for a single particle for as long as the last Play lasts, while Unity counts the
        /// live particles.
        /// </summary>
        public int particleCount
        {
            get { return Time.time < aliveUntil ? 1 : 0; }
        }

        public void Play()
        {
            playing = true;
            aliveUntil = Time.time + duration;
        }

        /// <summary>
        /// Copies nothing into the array and only returns the count, while Unity fills the array
        /// with the particles.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            return particles == null ? 0 : Math.Min(particleCount, particles.Length);
        }
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed table of layer names, while Unity reads the layers set up in the project.
        /// </summary>
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Menu", 8 },
            { "BlendCamera", 9 },
            { "Level", 10 }
        };

        public static int NameToLayer(string layerName)
        {
            return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }

    public enum ReflectionProbeUsage
    {
        Off = 0,
        BlendProbes = 1
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }
}
