// Stand-in for the Unity engine's UnityEngine.Rendering enums that the program sets.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
    }

    public enum AmbientMode
    {
        Skybox,
        Flat,
    }
}
