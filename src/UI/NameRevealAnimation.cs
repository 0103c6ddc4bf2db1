/*
 * Plays a one-shot banner reveal. The background slides in from the right by moving its left
 * anchor, and the uppercased text fades in, holds for the given time and fades out. The background
 * then leaves to the left by moving its right anchor. Each call starts its own DOTween sequence.
 */
namespace Assets.Scripts.UI {
    using Assets.Core.Extensions;
    using DG.Tweening;
    using System;
    using TMPro;
    using global::UnityEngine;
    using global::UnityEngine.UI;

    public class NameRevealAnimation : MonoBehaviour {
        public RectTransform Background;
        public TextMeshProUGUI Text;

        public void colorize(Color color) {
            this.Background.GetComponent<Image>().color = color;
        }

        public void Show(string text, float time) {
            this.Text.text = text.ToUpper();

            // Both anchors are set to the right edge, so the background starts collapsed there.
            Background.anchorMin = Background.anchorMin.SetX(1);
            Background.anchorMax = Background.anchorMax.SetX(1);
            // The text starts fully transparent, so it appears only after the background has
            // entered.
            Text.color = Text.color.SetAlpha(0);

            var enterTime = 0.66f;
            var textFadeTime = 0.22f;
            // The total length is 2×0.66 + 2×0.22 + time, so a time of 2 gives 3.76 seconds.
            DOTween.Sequence()
                .Append(Background.DOAnchorMin(Background.anchorMin.SetX(0), enterTime).SetEase(Ease.OutCubic))
                .Append(Text.DOFade(1, textFadeTime).SetEase(Ease.OutCubic))
                .AppendInterval(time)
                .Append(Text.DOFade(0, textFadeTime).SetEase(Ease.OutCubic))
                .Append(Background.DOAnchorMax(Background.anchorMax.SetX(0), enterTime).SetEase(Ease.OutCubic));
        }
    }
}
