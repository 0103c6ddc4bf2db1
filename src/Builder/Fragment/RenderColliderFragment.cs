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

            GameObject renderer1 = null;
            var collider = this.transform.GetComponent<BoxCollider>();
            if (collider)
            {
                // Create Bounds manually
                var bounds = new Bounds(collider.center, collider.size);
                renderer1 = renderer.CreateBounds(bounds.center, bounds.extents, true);
            }

            var collider1 = this.transform.GetComponent<SphereCollider>();
            if (collider1)
            {
                renderer1 = renderer.CreateCylinder(1, collider1.radius, 32, true);
            }
            renderer1.transform.SetParent(this.transform);
            renderer1.transform.Reset();
        }
    }
}
