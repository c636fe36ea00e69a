/*
 * On start, sizes and places this object as a 15-unit-thick bar just outside one edge of the main
 * orthographic camera's view.
 */
using UnityEngine;

namespace Opencoding.Console.Demo
{
    /// <summary>
    /// Puts this game object's rect transform accross the resolution edge specified.
    /// </summary>
    class AttachToScreenEdge : MonoBehaviour
    {
        [SerializeField] private Edge _edge;

        private void Start()
        {
            float thickness = 15f;
            // r is half the thickness, and offsetting the center by it puts the bar's inner face
            // on the edge when scale equals world size. For example, orthographicSize 5 and aspect
            // 1.6 give a width of 8, so a LEFT bar is centered at x = -15.5 and its inner face
            // sits at -8.
            float r = thickness / 2f;
            Camera camera = Camera.main;
            float height = camera.orthographicSize;
            float width = height * camera.aspect;

            // Positions are world coordinates around the origin, so the bars line up with the view
            // only when the camera is centered at x = 0, y = 0.
            switch (_edge)
            {
                case Edge.LEFT:
                    transform.position = new Vector3(-width - r, 0, 0);
                    transform.localScale = new Vector3(thickness, height * 2, 1);
                    break;
                case Edge.RIGHT:
                    transform.position = new Vector3(width + r, 0, 0);
                    transform.localScale = new Vector3(thickness, height * 2, 1);
                    break;
                case Edge.BOTTOM:
                    transform.position = new Vector3(0, -height - r, 0);
                    transform.localScale = new Vector3(width * 2, thickness, 1);
                    break;
            }
        }

        private enum Edge
        {
            LEFT,
            RIGHT,
            BOTTOM,
        }
    }
}
