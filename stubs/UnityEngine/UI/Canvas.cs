// Stand-in for UnityEngine (Unity engine, UI module): Canvas, CanvasGroup, CanvasRenderer, Font and text enums, RectOffset.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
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

        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

        // A root screen-space canvas drives its RectTransform: scaled by scaleFactor, sized to the screen.
        public float scaleFactor
        {
            get => m_ScaleFactor;
            set
            {
                m_ScaleFactor = value;
                if (!isRootCanvas || m_RenderMode == RenderMode.WorldSpace || value <= 0) return;
                transform.localScale = new Vector3(value, value, value);
                if (transform is RectTransform rt) rt.sizeDelta = new Vector2(Screen.width / value, Screen.height / value);
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public sealed class CanvasRenderer : Component
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_Cull;

        public bool cull { get => m_Cull; set => m_Cull = value; }
        public Color GetColor() => m_Color;
        public void SetColor(Color color) => m_Color = color;
        public float GetAlpha() => m_Color.a;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left, m_Right, m_Top, m_Bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }
        public int left { get => m_Left; set => m_Left = value; }
        public int right { get => m_Right; set => m_Right = value; }
        public int top { get => m_Top; set => m_Top = value; }
        public int bottom { get => m_Bottom; set => m_Bottom = value; }
        public int horizontal => m_Left + m_Right;
        public int vertical => m_Top + m_Bottom;
    }
}
