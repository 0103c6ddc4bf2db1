// Stand-in for UnityEngine (Unity engine, UI module): Canvas, CanvasGroup, CanvasRenderer.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private int m_SortingOrder;

        public float planeDistance { get => m_PlaneDistance; set => m_PlaneDistance = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        public bool isRootCanvas => rootCanvas == this;

        /// <summary>
        /// This stub always gives the full screen, with no render mode or camera; in Unity a
        /// camera-space canvas takes the camera's rect.
        /// </summary>
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

        // A root screen-space canvas drives its RectTransform: scaled by scaleFactor, sized to the screen.
        public float scaleFactor
        {
            get => m_ScaleFactor;
            set
            {
                m_ScaleFactor = value;
                if (!isRootCanvas || value <= 0) return;
                transform.localScale = new Vector3(value, value, value);
                if (transform is RectTransform rt) rt.sizeDelta = new Vector2(Screen.width / value, Screen.height / value);
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = value; }
    }

    public sealed class CanvasRenderer : Component { }
}
