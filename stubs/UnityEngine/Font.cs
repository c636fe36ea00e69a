// Stand-in for the Unity engine's Font asset: a named holder.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
