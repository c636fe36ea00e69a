// Stand-in for the Unity engine's AssetBundle: a loaded bundle file.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
