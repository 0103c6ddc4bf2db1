/*
 * Shows or hides a star with one paused, reusable tween sequence built in Awake; Show plays it
 * forwards and Hide backwards, jumping to an end when not animating.
 */
using DG.Tweening;
using System.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class Star : MonoBehaviour, IHideShowAnimation {
        public Transform Circle;
        private Text text;
        private Sequence animSequence;

        private void Awake() {
            text = GetComponent<Text>();
            text.color = text.color.SetAlpha(0);
            transform.localScale = Vector3.zero;
            animSequence = DOTween.Sequence();
            // Without a Circle the sequence is empty, so its duration is 0 and the fade and scale
            // start at once; with one they start after its 1s scale.
            if (Circle) animSequence.Append(Circle.DOScale(Vector3.one, 1f).SetEase(Ease.OutCubic));
            var duration = animSequence.Duration();
            animSequence.Insert(duration, text.DOFade(1, 1).SetEase(Ease.OutElastic));
            animSequence.Insert(duration, transform.DOScale(Vector3.one, 1).SetEase(Ease.OutElastic));
            // Keeping the sequence alive lets it replay both ways; SetUpdate(true) makes it ignore
            // time scale.
            animSequence.SetAutoKill(false);
            animSequence.SetUpdate(true);
            animSequence.Pause();
        }

        public void Show(bool animate) {
            animSequence.PlayForward();
            if (!animate) animSequence.Complete();
        }

        public void Hide(bool animate) {
            animSequence.PlayBackwards();
            if (!animate) animSequence.Goto(0, true);
        }
    }
}
