/*
 * Implements the CommonText text and color properties by forwarding them to a TextMeshProUGUI.
 */
using Assets.Core.Scripts.Ui;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Components {
    public class TextMeshProWrapper : CommonText {
        [SerializeField]
        private TextMeshProUGUI text;

        public override string Text {
            set {
                text.text = value;
            }
            get {
                return text.text;
            }
        }
        public override Color Color {
            set {
                text.color = value;
            }
            get => text.color;
        }
    }
}
