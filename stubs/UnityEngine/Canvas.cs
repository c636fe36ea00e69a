// Stand-in for the Unity engine's Canvas component (uGUI's root): it holds its values.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public int targetDisplay { get; set; }
    }
}
