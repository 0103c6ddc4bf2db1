/*
 * Holds the title and value texts Results fills for one row.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Components {
    public class ResultBar : MonoBehaviour {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Value;
    }
}
