/*
 * Plays the UI button sound on each pointer click, then raises OnSelected if anything is
 * subscribed.
 */
using System;
using Assets.Scripts.Sounds;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI
{
    public class ButtonUi : MonoBehaviour, IPointerClickHandler
    {
        public event Action OnSelected;

        public void OnPointerClick(PointerEventData eventData)
        {
            SoundManager.Instance.UIButton();
            OnSelected?.Invoke();
        }
    }
}
