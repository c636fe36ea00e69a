// Stand-in for the Unity engine's rendering assets; they only hold their values here.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
