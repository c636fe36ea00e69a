// Stand-in for Unity engine scene parts that only hold their values here: lights, wind zones, line and trail renderers, animators, web cameras, displays, the cursor.
using System;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class WindZone : Component
    {
        public float windMain { get; set; }
        public float windTurbulence { get; set; }
    }

    public class LineRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
    }

    public class Animation : Behaviour
    {
    }

    public class AnimationCurve
    {
    }

    public class CharacterController : Collider
    {
    }

    public class WebCamTexture : Texture
    {
    }

    public class Display
    {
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
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
