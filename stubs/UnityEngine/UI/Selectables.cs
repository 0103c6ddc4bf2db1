// Stand-in for UnityEngine.UI (Unity UI): Selectable, Button, Toggle, Slider, InputField, ScrollRect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        private void Press() { if (IsActive()) m_OnClick.Invoke(); }

        /// <summary>
        /// eventData is ignored, so any pointer button presses the button here. Unity's Button
        /// reacts only to the left button and also requires it to be interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool m_IsOn;

        public bool isOn { get => m_IsOn; set => m_IsOn = value; }

        public virtual void OnPointerClick(PointerEventData eventData) => OnSubmit(eventData);
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive()) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        [SerializeField] protected float m_Value;

        /// <summary>
        /// This stub always clamps to 0..1, while Unity clamps to minValue..maxValue and rounds
        /// when wholeNumbers is set.
        /// </summary>
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] protected string m_Text = "";
        private bool focused;

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }

        public string text { get => m_Text; set => m_Text = value ?? ""; }

        public void ActivateInputField() { if (IsActive()) focused = true; }

        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();

        protected override void OnDisable() { focused = false; base.OnDisable(); }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get => m_Content; set => m_Content = value; }
    }
}
