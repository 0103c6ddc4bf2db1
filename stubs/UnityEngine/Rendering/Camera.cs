// Stand-in for UnityEngine (Unity engine): Camera. Projection math is real; Render() only clears the target texture.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2 }

    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        [field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [SerializeField] float m_Aspect = -1f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public float aspect
        {
            get { if (m_Aspect > 0f) return m_Aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
            set => m_Aspect = value;
        }

        Vector2 HalfExtent(float z)
        {
            float hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;
            return new Vector2(hh * aspect, hh);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 e = HalfExtent(orthographic ? 1f : l.z);
            return new Vector3(l.x / e.x * 0.5f + 0.5f, l.y / e.y * 0.5f + 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = HalfExtent(position.z);
            var l = new Vector3((position.x - 0.5f) * 2f * e.x, (position.y - 0.5f) * 2f * e.y, position.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));

        public void Render()
        {
            // With the Skybox flag this stub also fills the texture with backgroundColor, whereas
            // Unity draws the skybox. With a null targetTexture nothing happens here, while Unity
            // renders to the screen.
            if (targetTexture != null && (clearFlags == CameraClearFlags.Skybox || clearFlags == CameraClearFlags.Color)) targetTexture.Fill(backgroundColor);
        }
    }
}
