/*
 * Makes its required Camera render a depth texture on Start, setting Depth only when no mode is
 * set so an existing depth mode stays.
 */
using UnityEngine;

namespace AQUAS_Lite
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("AQUAS Lite/AQUAS Lite Camera")]
    public class AQUAS_Lite_Camera : MonoBehaviour
    {
        void Start()
        {
            Set();
        }

        void Set()
        {
            if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
            {
                GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
            }
        }
    }
}
