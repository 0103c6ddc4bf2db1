/*
 * Scales a popup's background up from zero with an overshoot when shown, through a
 * HideShowAnimation that is built lazily the first time Transition is read.
 */
using Assets.Scripts.UI.Components;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Animations
{
    public class PopupReveal : MonoBehaviour, IHideShowAnimation
    {
        [SerializeField]
        private Image background;

        private HideShowAnimation transition;

        public HideShowAnimation Transition
        {
            get
            {
                if (transition == null)
                {
                    // The scale at first access becomes the tween's target; the background is then
                    // collapsed to zero so the 0.3 second DOScale grows it back.
                    var scale = background.transform.localScale;
                    background.transform.localScale = Vector3.zero;
                    Transition = new HideShowAnimation(
                        background.transform.DOScale(scale, 0.3f).SetEase(Ease.OutBack));
                }

                return transition;
            }

            private set { transition = value; }
        }

        public void Show(bool animate)
        {
            Transition.Show(animate);
        }

        public void Hide(bool animate)
        {
            Transition.Hide(animate);
        }
    }
}
