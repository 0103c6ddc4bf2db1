/*
 * Draws a wire outline of the block's box or sphere collider when the block loads, using the
 * serialized prefab, line width and colour, then attaches that outline under the block's
 * transform.
 */
namespace Assets.Scripts.Builder.Fragment
{
    using Assets.Core.Extensions;
    using Assets.Scripts.Builder.Serialization;
    using UnityEngine;

    public class RenderColliderFragment : EditorBlockFragment
    {
        [SerializeField] private GameObject renderPrefab;
        [SerializeField] private float lineWidth;
        [SerializeField] private Color lineColor;

        public override void Load(MapBlock mapBlock, MapDeserializer mapDeserializer)
        {
            var renderer = new WireMeshRenderer(this.renderPrefab, this.lineWidth, this.lineColor);

            GameObject outline = null;
            var boxCollider = this.transform.GetComponent<BoxCollider>();
            if (boxCollider)
            {
                // Create Bounds manually
                var bounds = new Bounds(boxCollider.center, boxCollider.size);
                // Extents are half the collider's size, so a size of (2, 4, 2) gives extents (1,
                // 2, 1) around the collider's local center.
                outline = renderer.CreateBounds(bounds.center, bounds.extents, true);
            }

            var sphereCollider = this.transform.GetComponent<SphereCollider>();
            if (sphereCollider)
            {
                outline = renderer.CreateCylinder(1, sphereCollider.radius, 32, true);
            }
            // Parenting the outline to the block makes it move with the block.
            outline.transform.SetParent(this.transform);
            outline.transform.Reset();
        }
    }
}
