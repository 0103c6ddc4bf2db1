/*
 * Shows an uppercase message on a UI card that follows a world transform on screen. Setting Text
 * resets the card and builds a show animation that fades it in, widens it and types the text out.
 * Show and Hide play that animation, so Text must be set first, or they hit a null anima. Update
 * repositions the card every frame while PositionInWorld is set.
 */
using System;
using Assets.Core.Extensions;
using Assets.Scripts.UI.Components;
using Assets.Shared.Scripts;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Entities
{
    public class WorldMessage : MonoBehaviour, IHideShowAnimation
    {
        [SerializeField] private Text messageText;
        [SerializeField] private CanvasGroup messageBody;
        private string text;

        [HideInInspector] public Transform PositionInWorld;

        public string Text
        {
            get { return text; }
            set
            {
                // A null value throws here, before any UI state changes.
                text = value.ToUpper();

                messageText.text = string.Empty;
                var body = messageBody.GetComponent<RectTransform>();
                body.sizeDelta = body.sizeDelta.SetX(125);

                messageBody.alpha = 0;

                anima = new HideShowAnimation(
                    DOTween.Sequence()
                        .Insert(0, messageBody.DOFade(1, 0.2f))
                        .Insert(0, body.DOSizeDelta(body.sizeDelta.SetX(500), 0.33f))
                        .Insert(0, DOTween.To(() => messageText.text.Length, (v) => {
                            messageText.text = Text.Substring(0, v);
                        }, Text.Length, Text.Length / 10.0f).SetEase(Ease.Linear)));
            }
        }

        void Update()
        {
            if (PositionInWorld)
            {
                // Viewport coordinates run from 0 to 1, so they are scaled by the root canvas's
                // width and height; (0.5, 0.25) on a 1920 by 1080 root gives (960, 270).
                var viewportPosition = Camera.main.WorldToViewportPoint(PositionInWorld.position);
                var parentTransform = messageBody.transform.root.GetComponent<RectTransform>();

                messageBody.GetComponent<RectTransform>().anchoredPosition = new Vector3(
                    viewportPosition.x * parentTransform.GetWidth(),
                    viewportPosition.y * parentTransform.GetHeight(),
                    0
                    );

            }
        }

        private HideShowAnimation anima;

        public void Show(bool animate)
        {
            anima.Show(animate);
        }

        public void Hide(bool animate)
        {
            anima.Hide(animate);
        }
    }
}
