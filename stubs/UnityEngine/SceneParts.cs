// Stand-in for Unity engine scene parts that only hold their values here: lights, wind zones, line and trail renderers, animators, web cameras, displays, the cursor.
using System;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public enum WindZoneMode
    {
        Directional,
        Spherical,
    }

    public class WindZone : Component
    {
        public WindZoneMode mode { get; set; }
        public float windMain { get; set; }
        public float windTurbulence { get; set; }
        public float windPulseMagnitude { get; set; }
        public float windPulseFrequency { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool receiveShadows { get; set; } = true;
        public bool motionVectors { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float time { get; set; } = 5f;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string playingState { get; private set; }

        /// <summary>
        /// Only records the state name; no state machine runs, whereas Unity's Animator switches to
        /// and plays that state.
        /// </summary>
        public void Play(string stateName) { playingState = stateName; }
        public void Play(int stateNameHash) { playingState = stateNameHash.ToString(); }

        /// <summary>
        /// Uses .NET's string hash rather than the engine's, so results need not equal Unity's
        /// values for the same name.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
    }

    // Clips are not played here: Play marks the animation as playing until Stop.
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        // Linear between keys, held flat outside them.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves the transform by the whole motion with no collision and returns nothing, whereas
        /// Unity's Move stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
        /// <summary>
        /// Drops the y component and always returns true; Unity's SimpleMove applies gravity and
        /// returns whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime; return true; }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
    }

    public class WebCamTexture : Texture
    {
        // The stand-in has no cameras; a host may plug one in (StandIn.WebCamFrame), whose frames it supplies.
        public static WebCamDevice[] devices => StandIn.WebCamFrame == null ? new WebCamDevice[0] : new[] { new WebCamDevice { name = "StandIn" } };

        public WebCamTexture() { }
        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) { width = requestedWidth; height = requestedHeight; }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public Color[] GetPixels() { return StandIn.WebCamFrame?.Invoke(width, height) ?? new Color[width * height]; }
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public class PhysicMaterial : Object
    {
    }

    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; } = Color.white;
        public static Color fogColor { get; set; } = Color.white;
    }

    // Copies and conversions keep the destination's pixels when both textures hold pixels.
    public static class Graphics
    {
        public static void CopyTexture(Texture src, Texture dst) { Copy(src, dst); }

        public static void CopyTexture(Texture src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight,
            Texture dst, int dstElement, int dstMip, int dstX, int dstY)
        {
            // The element and mip arguments are ignored, and only Texture2D pairs are copied,
            // through their CPU pixel arrays.
            var s = src as Texture2D; var d = dst as Texture2D;
            if (s == null || d == null) return;
            int w = Math.Min(srcWidth, Math.Min(s.width - srcX, d.width - dstX));
            int h = Math.Min(srcHeight, Math.Min(s.height - srcY, d.height - dstY));
            if (w <= 0 || h <= 0) return;
            Color[] all = s.GetPixels();
            var block = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    block[y * w + x] = all[(srcY + y) * s.width + srcX + x];
            d.SetPixels(dstX, dstY, w, h, block);
        }

        public static bool ConvertTexture(Texture src, Texture dst) { Copy(src, dst); return true; }

        private static void Copy(Texture src, Texture dst)
        {
            var s = src as Texture2D; var d = dst as Texture2D;
            if (s != null && d != null && s.width == d.width && s.height == d.height)
                d.SetPixels(s.GetPixels());
        }
    }

    public class Display
    {
        /// <summary>
        /// Always exactly one display, and Activate does nothing, whereas Unity lists every
        /// connected display.
        /// </summary>
        public static Display[] displays { get; } = { new Display() };
        public static Display main => displays[0];

        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;

        public void Activate() { }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded, whereas Unity keeps them in the attribute's min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
