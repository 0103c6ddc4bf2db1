/*
 * Counts down from a given number to "GO" on a text label. Each one-second step shrinks the text
 * from 400 to 0 while fading the CanvasGroup out. colorize tints the underlay and outline with a
 * color derived from the one passed in.
 */
using System.Extensions;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI {
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class CountDown : MonoBehaviour {
        private TextMeshProUGUI time;
        private CanvasGroup canvasGroup;

        private void Awake() {
            time = GetComponent<TextMeshProUGUI>();
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public void colorize(Color color) {
            var underlayColor = color.TransformHSV(1, 1, 0.3f);
            time.fontMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, underlayColor);
            time.outlineColor = underlayColor;
        }

        public void StartCountdown(int timeCounter) {
            time.text = timeCounter.ToString();
            time.fontSize = 400;
            canvasGroup.alpha = 1;
            // The sequence loops timeCounter + 1 times and steps the label after each loop. For 3
            // that gives the labels 3, 2, 1 and GO, then one last loop that shows GO.
            DOTween.Sequence().Append(DOTween.To(() => time.fontSize, v => time.fontSize = v, 0, 1)).Insert(0, DOTween.To(() => canvasGroup.alpha, v => canvasGroup.alpha = v, 0, 1)).SetLoops(timeCounter + 1).OnStepComplete(() => {
                // Once the label reads "GO" the parse fails, so the final step leaves the text
                // unchanged.
                if (!int.TryParse(time.text, out int current)) return;
                int next = current - 1;
                time.text = next == 0 ? "GO" : next.ToString();
            });
        }
    }
}
