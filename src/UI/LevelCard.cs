/*
 * A level selection card. Setup shows the thumbnail and title, then resets the card to locked with
 * its medal and bonus-time badge hidden. The other methods show or hide the lock overlay, medal
 * and badge through reveal, either instantly or with a scale tween. A click raises OnLevelSelected
 * with whether the card is unlocked, so listeners decide what a locked card does.
 */
using System;
using Assets.Scripts.Model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class LevelCard : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private RawImage thumbnail;
        [SerializeField] private Text title;
        [SerializeField] private GameObject lockOverlay;
        [SerializeField] private Image medal;
        [SerializeField] private Text time;

        private bool unlocked;

        public event Action<bool> OnLevelSelected;

        public void Setup(Texture2D thumb, string title)
        {
            thumbnail.texture = thumb;
            this.title.text = title;
            Lock(false);
            medal.gameObject.SetActive(false);
            time.gameObject.SetActive(false);
        }

        public void Unlock(bool animate)
        {
            unlocked = true;
            reveal(lockOverlay, false, animate);
        }

        public void Lock(bool animate)
        {
            unlocked = false;
            reveal(lockOverlay, true, animate);
        }

        public void ShowMedal(bool animate, Medal medal)
        {
            this.medal.color = medal.Color.hexToColor();
            reveal(this.medal.gameObject, true, animate);
        }

        public void ShowTime(bool animate, int bonus)
        {
            time.text = "+" + bonus + "s";
            reveal(time.gameObject, true, animate);
        }

        public void HideTime(bool animate)
        {
            reveal(time.gameObject, false, animate);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnLevelSelected?.Invoke(unlocked);
        }

        private static void reveal(GameObject target, bool show, bool animate)
        {
            // No tween runs when hiding something already inactive, so it is not switched on just
            // to shrink. Animated show: activate, scale 0, then grow to 1 with OutBack over 0.5 s.
            // Animated hide: stay active, shrink from 1 with InCubic, then deactivate. Without
            // animate: set straight to show at scale 1.
            bool tween = animate && (show || target.activeSelf);
            target.SetActive(show || tween);
            target.transform.localScale = show && tween ? Vector3.zero : Vector3.one;
            if (!tween) return;
            // SetUpdate(true) makes the tween ignore Time.timeScale, so it still plays at a
            // timeScale of 0.
            target.transform.DOScale(show ? Vector3.one : Vector3.zero, 0.5f)
                .SetEase(show ? Ease.OutBack : Ease.InCubic)
                .SetUpdate(true)
                .OnComplete(() => target.SetActive(show));
        }
    }
}
