/*
 * A two-state switch: a click plays the toggle sound and flips Value, whose setter writes ON or
 * OFF to the state text and raises OnValueChanged.
 */
using System;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Sounds;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class SwitchToggle : MonoBehaviour, UiBinding<bool>, IPointerClickHandler {
        [SerializeField]
        private Text state;

        private bool value;

        public event Action<bool> OnValueChanged;

        public bool Value {
            get => value;
            set {
                this.value = value;
                state.text = value ? "ON" : "OFF";
                // Raised on every set, even when the value does not change.
                OnValueChanged?.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) {
            SoundManager.Instance.UIToggle();
            Value = !value;
        }
    }
}
