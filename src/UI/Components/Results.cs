/*
 * Adds result rows built from a prefab to a container, coloring each by whether it is highlighted.
 */
using Assets.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Components {
    public class Results : MonoBehaviour {
        public int ResultCount { get; private set; }
        public ResultBar ResultBarPrefab;
        public Transform ResultContainer;

        public void presetResult(string title, string value, bool highlighted, Color color) {
            var ResultBar = ResultContainer.transform.InstantiateChild(ResultBarPrefab);
            
            // Index 0 puts the newest row at the top.
            ResultBar.transform.SetSiblingIndex(0);
            ResultBar.Title.text = title;
            ResultBar.Value.text = value;
            // Highlighted rows use the given color with white text; others get white with black
            // text.
            ResultBar.GetComponent<Image>().color = highlighted ? color : Color.white;
            ResultBar.Title.color = highlighted ? Color.white : Color.black;
            ResultBar.Value.color = highlighted ? Color.white : Color.black;
            ResultCount++;
        }
    }
}
