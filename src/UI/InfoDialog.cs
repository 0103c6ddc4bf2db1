/*
 * Opens a new Dialog with the serialized title and message each time this object is clicked.
 */
using System;
using Assets.Scripts.UI.Components.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI
{
    public class InfoDialog : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Dialog DialogPrefab;
        [SerializeField, TextArea] private string title;
        [SerializeField, TextArea] private string message;

        private void ShowDialog()
        {
            // Every click creates a separate dialog instance, and both its single action and a
            // background click destroy that instance.
            Dialog dialog = Instantiate(DialogPrefab);
            dialog.TitleIcon = "\uE88E";
            // The title and message are always shown in upper case, whatever case they are entered
            // in.
            dialog.TitleLabel = title.ToUpper();
            dialog.Message = message.ToUpper();
            dialog.AddAction("\uE5CA", "0x0066ff".hexToColor(), Color.white, () => Destroy(dialog.gameObject));
            dialog.OnBackgroundClicked += () => Destroy(dialog.gameObject);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ShowDialog();
        }
    }
}
