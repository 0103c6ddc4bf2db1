/*
 * A debug view of one player's input. Value picks the player type, and every frame the knob is
 * placed at that type's input direction scaled by radius, while the label shows the type and both
 * components. For example, direction (0.5, -1) with radius 50 puts the knob at (25, -50).
 */
using System;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.debug
{
    public class InputPreview : MonoBehaviour, UiBinding<PlayerType>
    {
        [SerializeField] private RectTransform knob;
        [SerializeField] private float radius = 50f;
        [SerializeField] private Text label;

        private PlayerType value;

        public event Action<PlayerType> OnValueChanged;

        public PlayerType Value
        {
            get => value;
            set
            {
                this.value = value;
                OnValueChanged?.Invoke(value);
            }
        }

        private void Update()
        {
            Vector2 direction = InputManager.Direction(value);
            knob.anchoredPosition = direction * radius;
            label.text = $"{value} {direction.x:0.00} {direction.y:0.00}";
        }
    }
}
