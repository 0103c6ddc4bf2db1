/*
 * Works as a loading overlay that fades in a background, a loading image and an info text one
 * after another. Awake makes all three transparent and chains the fades into a DOTween sequence
 * wrapped in HideShowAnimation, which Show and Hide then drive. The background blocks clicks only
 * while shown.
 */
using Assets.Core.Extensions;
using Assets.Scripts.UI.Components;
using DG.Tweening;
using System;
using System.Extensions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class LoadingAnimation : MonoBehaviour, IHideShowAnimation
    {
        [SerializeField]
        Image Background;
        [SerializeField]
        Image Loading;
        [SerializeField]
        Text LoadingInfo;

        public HideShowAnimation transition;

        private void Awake()
        {
            Background.color = Background.color.SetAlpha(0);
            Loading.color = Loading.color.SetAlpha(0);
            LoadingInfo.color = LoadingInfo.color.SetAlpha(0);

            // Stays off while the overlay is hidden, so the invisible background does not catch
            // clicks.
            Background.raycastTarget = false;

            var step1 = Background.DOFade(1, 0.25f).SetEase(Ease.InQuad);
            var step2 = Loading.DOFade(1, 0.25f).SetEase(Ease.OutQuad);
            var step3 = LoadingInfo.DOFade(1, 0.15f).SetEase(Ease.OutQuad);

            // Append runs each step after the previous one: background 0 to 0.25s, loading image
            // 0.25 to 0.5s, info text 0.5 to 0.65s.
            Sequence sequence = DOTween.Sequence()
                .Append(step1)
                .Append(step2)
                .Append(step3);
            transition = new HideShowAnimation(sequence);
        }

        public void Show(bool animate)
        {
            transition.Show(animate);
            Background.raycastTarget = true;
        }

        public void Hide(bool animate)
        {
            transition.Hide(animate);
            Background.raycastTarget = false;
        }

        public void UpdateInfo(string progressInfo)
        {
            // For example, "loading level" is shown as "LOADING LEVEL...".
            LoadingInfo.text = progressInfo.ToUpper() + "...";
        }
    }
}
