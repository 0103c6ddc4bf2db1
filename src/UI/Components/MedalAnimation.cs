/*
 * Fades a medal image in while scaling it up from zero, using one reusable DOTween sequence. Init
 * builds the sequence paused, Show plays it forward and Hide plays it backward. Awake runs Init
 * with a default Medal so Show and Hide work before a caller passes a type.
 */
using DG.Tweening;
using System.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class MedalAnimation : MonoBehaviour, IHideShowAnimation {
        private Sequence animSequence;

        private void Awake() {
            Init(new Model.Medal());
        }

        public void Init(Model.Medal medalType) {
            var image = GetComponent<Image>();
            image.color = medalType.Color.hexToColor().SetAlpha(0);
            transform.localScale = Vector3.zero;
            animSequence?.Kill();
            animSequence = DOTween.Sequence();
            animSequence.Insert(0, image.DOFade(1, 0.3f).SetEase(Ease.Linear));
            animSequence.Insert(0, transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack));
            // Auto-kill is off so the finished sequence survives and can be replayed backward.
            // SetUpdate(true) runs it on unscaled time, so it still animates when timeScale is
            // zero.
            animSequence.SetAutoKill(false);
            animSequence.SetUpdate(true);
            animSequence.Pause();
        }

        public void Show(bool animate) {
            animSequence.PlayForward();
            // Without animation, the sequence is started and then jumped straight to its end.
            if (!animate) animSequence.Complete();
        }

        public void Hide(bool animate) {
            animSequence.PlayBackwards();
            if (!animate) animSequence.Goto(0, true);
        }
    }
}
