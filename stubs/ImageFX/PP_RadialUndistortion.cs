// Stand-in for the TOZ ImageFX radial-undistortion camera effect: a component holder (no image work).
using UnityEngine;

namespace TOZ.ImageFX
{
    public class PP_RadialUndistortion : MonoBehaviour
    {
    }
}
