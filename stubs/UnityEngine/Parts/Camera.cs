// Stand-in for Unity's Camera: an orthographic projection from the camera's transform and the Screen size; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float nearClipPlane = 0.3f, farClipPlane = 1000f;

        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged MainCamera, else the first camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                foreach (var c in all) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return all.Length > 0 ? all[0] : null;
            }
        }

        float halfHeight { get { return orthographicSize; } }
        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>A viewport point (0..1 across the view, z the distance ahead) in world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var local = new Vector3((2f * v.x - 1f) * halfWidth, (2f * v.y - 1f) * halfHeight, v.z);
            return transform.position + transform.rotation * local;
        }

        internal Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / halfWidth + 1f) / 2f, (local.y / halfHeight + 1f) / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>Starts on the near plane under the screen point and runs along the camera's view.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
        }
    }
}
