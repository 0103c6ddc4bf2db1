/*
 * Builds a looping indicator of three bouncing lines inside a canvas group. The group's fade is
 * handed to a HideShowAnimation, and Show and Hide delegate to it. The component starts hidden.
 */
using Assets.Core.Extensions;
using Assets.Scripts.UI.Components;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class StrugglingAnimation : MonoBehaviour, IHideShowAnimation
    {
        [SerializeField] private CanvasGroup group;

        [SerializeField] private RectTransform lineA;
        [SerializeField] private RectTransform lineB;
        [SerializeField] private RectTransform lineC;

        private HideShowAnimation fadeInOut;

        private void Awake()
        {
            var offset = 25;
            var duration = 0.5f;
            
            // Start positions are set first so that each tween runs between known endpoints.
            lineA.anchoredPosition = lineA.anchoredPosition.SetY(offset);
            lineB.anchoredPosition = lineB.anchoredPosition.SetY(-offset);
            lineC.anchoredPosition = lineC.anchoredPosition.SetY(offset);

            // Each line yoyos forever between 25 and -25 over half a second. B starts low while A
            // and C start high, so B moves against them.
            lineA.DOAnchorPosY(-offset, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            lineB.DOAnchorPosY(offset, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            lineC.DOAnchorPosY(-offset, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

            group.alpha = 0;
            fadeInOut = new HideShowAnimation(
                group.DOFade(1, 0.3f).SetEase(Ease.OutQuad)
            );

            // Hidden without animation so the indicator never flashes on spawn.
            Hide(animate: false);
        }
        
        public void Show(bool animate)
        {
            fadeInOut.Show(animate);
        }

        public void Hide(bool animate)
        {
            fadeInOut.Hide(animate);
        }
    }
}
