/*
 * Lays its children out in a grid that fills its own rect, recomputing cell size and positions
 * whenever the rect resizes or the children change.
 */
using Assets.Core.Extensions;
using Assets.Shared.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI {
    /// <summary>
    /// Auto size grid for ScrollRect
    /// </summary>
    public class GridToFit : MonoBehaviour {
        /// <summary>
        /// x is the column count, y the row count; both must be positive.
        /// </summary>
        public Vector2 Dimensions;
        public Vector2 Spacing;

        void OnRectTransformDimensionsChange() {
            RepositionChildren();
        }

        void OnTransformChildrenChanged() {
            RepositionChildren();
        }

        private void RepositionChildren() {
            if(Dimensions.x <= 0 || Dimensions.y <= 0) return;
            for(int i  = 0; i < transform.childCount; i++) {
                Vector2 Size = GetComponent<RectTransform>().rect.size;
                // Space left after the gaps is split evenly: 320 wide, 3 columns, 10 spacing gives
                // (320 - 2*10)/3 = 100.
                Vector2 ChildSize = Size.Subtract(Dimensions.Subtract(1).Multiply(Spacing)).Divide(Dimensions);
                var child = transform.GetChild(i).GetComponent<RectTransform>();
                child.anchorMin = new Vector2(0, 1);
                child.anchorMax = new Vector2(0, 1);
                child.pivot = new Vector2(0, 1);
                var center = new Vector2(i % (int)Dimensions.x, -i / (int)Dimensions.x);
                // Cells step by size plus spacing from the top-left, downward: with those numbers
                // child 4 sits in column 1, row 1, at x 110.
                child.anchoredPosition = center * ChildSize + center * Spacing;

                child.SetSize(ChildSize);
            }
        }
    }
}
