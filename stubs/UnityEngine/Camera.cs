// Stand-in for UnityEngine.Camera: an orthographic view of the screen; Camera.main is the enabled camera tagged MainCamera.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_OrthographicSize = 5f;

        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        /// The texture the camera renders into instead of the screen, or null.
        public RenderTexture targetTexture { get; set; }

        /// Renders the camera's view now: no art is drawn by the stand-in.
        public void Render() {}

        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float unitsPerPixel { get { return 2f * m_OrthographicSize / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var offset = new Vector3((p.x - pixelWidth / 2f) * unitsPerPixel, (p.y - pixelHeight / 2f) * unitsPerPixel, p.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / unitsPerPixel + pixelWidth / 2f, local.y / unitsPerPixel + pixelHeight / 2f, local.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }
    }
}
