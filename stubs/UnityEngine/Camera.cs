// Stand-in for the Unity engine's Camera (not the engine): nothing is drawn, but points map between
// world, viewport and screen as the engine maps them (orthographic or perspective; the camera looks
// along its transform's forward axis, its scale ignored).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] internal bool m_Orthographic;
        [SerializeField] internal float m_OrthographicSize = 5f;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        /// <summary>
        /// Internal here, whereas Unity's Camera.fieldOfView is public.
        /// </summary>
        internal float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        /// <summary>
        /// Only stored: nothing reads depth or cullingMask here, whereas in Unity they set the
        /// order cameras draw in and which layers they draw.
        /// </summary>
        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderTexture targetTexture { get; set; }

        // The part of the screen drawn into, in viewport units.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth { get { return (int)(rect.width * TargetWidth); } }

        public int pixelHeight { get { return (int)(rect.height * TargetHeight); } }

        /// <summary>
        /// Only worked out from the pixel size here, whereas Unity's Camera.aspect can also be set.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

        int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        Quaternion Rotation { get { return transform.rotation; } }

        float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Rotation.Inverse() * (position - transform.position);
            float half = HalfHeightAt(local.z);
            if (half == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (half * aspect) * 0.5f + 0.5f, local.y / half * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half = HalfHeightAt(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * half * aspect, (position.y * 2f - 1f) * half, position.z);
            return transform.position + Rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * TargetWidth + v.x * pixelWidth, rect.y * TargetHeight + v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = pixelWidth == 0 ? 0f : (position.x - rect.x * TargetWidth) / pixelWidth;
            float vy = pixelHeight == 0 ? 0f : (position.y - rect.y * TargetHeight) / pixelHeight;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}
