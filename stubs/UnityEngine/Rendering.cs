// Stand-in for the Unity engine's rendering assets and renderers; they only hold their values here (textures keep their pixels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public class Shader : Object
    {
        // Every shader name is found.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private Material() { }

        public Material(Shader shader) { name = shader != null ? shader.name : string.Empty; }

        public Material(Material source)
        {
            values = new Dictionary<string, object>(source.values);
            name = source.name;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { values["_MainTex"] = value; } }

        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public Color GetColor(string name) { return values.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
        public Texture GetTexture(string name) { return values.TryGetValue(name, out object v) ? v as Texture : null; }
        /// <summary>
        /// Every pass reports success in this stub, whereas in Unity SetPass can return false when
        /// the pass should not be drawn.
        /// </summary>
        public bool SetPass(int pass) { return true; }
        public int renderQueue { get; set; } = 2000;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        private Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mip-chain flag are ignored, so every texture keeps a single level of
        /// Color values, where Unity stores the given format and builds mipmaps when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = Math.Max(width, 1);
            this.height = Math.Max(height, 1);
            pixels = new Color[this.width * this.height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        // Image bytes are not decoded here: the texture keeps its size and pixels.
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight || x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture2D.SetPixels: the block or the array does not fit the texture");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Unity uploads changed pixels to the GPU here, but this stub has nothing to upload, so
        /// SetPixels changes show at once.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Depth and format are dropped, and only the size is kept.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Renderer : Component
    {
        public int GetEntityId() { return GetInstanceID(); }
        private Material shared;
        private bool sharedSet, instanced;

        public bool enabled { get; set; } = true;

        // As a scene gives it, a renderer starts with a blank material.
        public Material sharedMaterial
        {
            get
            {
                if (!sharedSet)
                {
                    shared = new Material(Shader.Find("Standard")) { name = "Default-Material" };
                    sharedSet = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                sharedSet = true;
                instanced = false;
            }
        }

        // The renderer's own copy of its shared material, made on first use.
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Immediate-mode drawing: nothing is drawn; the vertices are kept for the host (StandIn.GLVertices).
    public static class GL
    {
        public const int LINES = 1;
        internal static readonly List<Vector3> Drawn = new List<Vector3>();

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(UnityEngine.Color c) { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex(Vector3 v) { Drawn.Add(v); }
    }
}
