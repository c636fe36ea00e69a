// Stand-in for Unity UI's Image (UnityEngine.UI): a component that only holds its place.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}
