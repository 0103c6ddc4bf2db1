// Stand-in for UnityEngine.UI (Unity UI): layout components, LayoutRebuilder, CanvasScaler, GraphicRaycaster.
// The layout pass is not simulated (nothing is drawn); the components keep their settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinWidth = -1f;

        public float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        protected override void OnEnable() { base.OnEnable(); Handle(); }
        protected virtual void Update() => Handle();

        protected virtual void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            if (canvas.scaleFactor != 1f) canvas.scaleFactor = 1f;
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster { }
}
