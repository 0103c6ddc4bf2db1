/*
 * A clickable item view. It shows its value's text in upper case, colours its background by
 * selection state and forwards clicks to the owning Switchbox.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Core.Scripts.Ui.Components
{
    public class SwitchboxItem : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] protected CommonText text;
        [SerializeField] private Image background;
        [SerializeField] private Color offBackgroundColor = Color.white;
        [SerializeField] private Color onBackgroundColor = Color.black;

        private object value;
        private bool selected;

        internal Switchbox Owner;

        public virtual object Value
        {
            get => value;
            set
            {
                this.value = value;
                if (text) text.Text = value?.ToString().ToUpper();
            }
        }

        public Color OnBackgroundColor
        {
            set
            {
                onBackgroundColor = value;
                // Reassigning Selected repaints the background, so the new colour shows if the
                // item is on.
                Selected = selected;
            }
        }

        public bool Selected
        {
            get => selected;
            set
            {
                selected = value;
                if (background) background.color = value ? onBackgroundColor : offBackgroundColor;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The owner decides the new selection and sets Selected back through its refresh.
            Owner.Select(this);
        }
    }
}
