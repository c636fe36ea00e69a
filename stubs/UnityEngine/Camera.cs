// Stand-in for the Unity engine's Camera: its settings and a pinhole projection from its transform onto the screen; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public DepthTextureMode depthTextureMode { get; set; }
        public int targetDisplay { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        // The part of the screen (or of the target texture) in pixels.
        private Rect PixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        public float aspect { get { Rect p = PixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        // Half the view's width and height at one unit in front of the camera (perspective) or in all (orthographic).
        private Vector2 HalfView(float depth)
        {
            float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
            return new Vector2(half * aspect, half);
        }

        // x, y from 0 to 1 across the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(v.z);
            return new Vector3((v.x / half.x + 1f) * 0.5f, (v.y / half.y + 1f) * 0.5f, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = PixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = PixelRect;
            Vector2 half = HalfView(position.z);
            Vector3 v = new Vector3(((position.x - p.x) / p.width * 2f - 1f) * half.x, ((position.y - p.y) / p.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * v;
        }
    }
}
