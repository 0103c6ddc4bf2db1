/*
 * Fills a dialog's title icon, title and message texts through write-only properties, and adds one
 * action button under the actions container for each AddAction call. Each button gets its
 * background color, label text and label color, and the callback is hooked to its OnSelected
 * event. A click that the event system delivers to the dialog object itself raises
 * OnBackgroundClicked.
 */
using System;
using Assets.Core.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components.Generic
{
    public class Dialog : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Text titleIcon;
        [SerializeField] private Text titleLabel;
        [SerializeField] private Text message;
        [SerializeField] private RectTransform actions;
        [SerializeField] private ButtonUi actionPrefab;

        public event Action OnBackgroundClicked;

        public string TitleIcon
        {
            set => titleIcon.text = value;
        }

        public string TitleLabel
        {
            set => titleLabel.text = value;
        }

        public string Message
        {
            set => message.text = value;
        }

        public void AddAction(string icon, Color background, Color foreground, Action onClick)
        {
            var button = actions.InstantiateChild(actionPrefab);
            // Named from actions.childCount as it reads after InstantiateChild returns.
            button.name = "Action" + actions.childCount;
            button.GetComponent<Image>().color = background;
            var label = button.GetComponentInChildren<Text>();
            label.text = icon;
            label.color = foreground;
            button.OnSelected += onClick;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnBackgroundClicked?.Invoke();
        }
    }
}
