// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, EventSystem, event data, handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        [SerializeField] private int m_DragThreshold = 10;

        // The last enabled event system.
        public static EventSystem current
        {
            // Unity reads the front of its list, and its setter moves a system to the front, so
            // the system enabled first stays current. This stub reads the back instead.
            get => systems.Count > 0 ? systems[systems.Count - 1] : null;
            set { if (systems.Remove(value)) systems.Add(value); }
        }

        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }

        protected override void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected override void OnDisable() => systems.Remove(this);
    }

    public abstract class BaseRaycaster : UIBehaviour { }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
