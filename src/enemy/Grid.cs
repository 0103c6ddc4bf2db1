/*
 * On Awake, builds a Width by Height layout of elements taken from the ElementProvider, skipping
 * cells the mask excludes. Each element is scaled to fill one cell of the BoxCollider, with x
 * columns along local x and y along local z. Each element is then placed so its renderer sits
 * centred in its cell. Elements keeps null in masked cells.
 */
using System;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    [RequireComponent(typeof(BoxCollider))]
    public class Grid : MonoBehaviour
    {
        public int Width;
        public int Height;
        public Vector3 BoundsOffset;
        public Mask ApplyMask;
        public Transform[,] Elements
        {
            get;
            private set;
        }

        void Awake() {
            Elements = new Transform[Width, Height];

            var boxCollider = GetComponent<BoxCollider>();
            var boxColliderSize = boxCollider.size;
            // This is the collider's minimum corner in local space: size (10,2,10) with centre
            // (0,1,0) gives (-5,0,-5).
            var center = -boxColliderSize / 2 + boxCollider.center;

            for (int x = 0; x < Width; x++)
            for (int y = 0; y < Height; y++)
            {
                if (IsMasked(ApplyMask, x, y, Width, Height)) {
                    continue;
                }
                
                var element = GetComponent<ElementProvider>().Get(x, y);
                element.parent = transform;
                element.localRotation = Quaternion.identity;
                
                // Each cell takes the collider's full height; size (10,2,10) with Width 5 and
                // Height 2 gives cells of (2,2,5).
                var blockSize = new Vector3(boxColliderSize.x / Width, boxColliderSize.y, boxColliderSize.z / Height);
                
                var bounds = element.GetComponentInChildren<Renderer>().bounds;
                // The renderer bounds plus BoundsOffset are divided by the current scale to get
                // the element's unscaled size. The new scale is the cell size divided by that
                // size, so the element fills its cell.
                var size = (bounds.size + BoundsOffset).Divide(element.transform.localScale);
                element.localScale =
                    Vector3.one
                        .Divide(size)
                        .Multiply(blockSize);
                // The bounds centre scaled by the new scale is subtracted so the renderer, not the
                // pivot, lands at the cell centre.
                var offset = bounds.center.Multiply(element.transform.localScale);
                
                // Cell centres: x index 2 with cell width 2 gives 5, and adding the corner's -5
                // gives 0.
                var blockX = blockSize.x * (x + 0.5f);
                var blockY = blockSize.y * 0.5f;
                var blockZ = blockSize.z * (y + 0.5f);
                element.localPosition = new Vector3(blockX, blockY, blockZ) + center - offset;
                
                Elements[x, y] = element;
            }
        }

        private bool IsMasked(Mask applyMask, int x, int y, int width, int height) {
           
            switch (applyMask) {
                case Mask.None:
                    return false;
                case Mask.Circle:
                    // The radius is half the shorter side, measured from cell centres to the grid
                    // centre. In a 5 by 5 grid (r 2.5), cell (0,0) lies 2.83 away and is masked,
                    // while cell (0,2) lies 2 away and is kept.
                    var min = Mathf.Min(width, height);
                    var r = min / 2f;
                    var x1 = x + 0.5f - width / 2f;
                    var y1 = y + 0.5f - height / 2f;
                    return Mathf.Sqrt(x1 * x1 + y1 * y1) > r;
                default:
                    // Any mask value other than None or Circle throws.
                    throw new ArgumentOutOfRangeException(nameof(applyMask), applyMask, null);
            }
        } 
         
        public enum Mask {
            None, Circle
        }
    }
}
