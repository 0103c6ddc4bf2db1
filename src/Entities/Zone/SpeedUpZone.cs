/*
 * A trigger zone that gives any entering GameEntity a Speed effect, named after this zone, with
 * the configured strength and duration. It also tints two renderers with editable colours.
 */
using Assets.Base.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Zone
{
    public class SpeedUpZone : MonoBehaviour
    {
        public float Speed = 2;
        public float Duration = 1;
        [SerializeField] private Renderer primary;
        [SerializeField] private Renderer secondary;
        [SerializeField] private Color primaryColor = Color.white;
        [SerializeField] private Color secondaryColor = Color.white;

        public Color PrimaryColor
        {
            get { return primaryColor; }
            // Setting writes both the stored field and the renderer's material colour, so the
            // serialized value and the visible one stay in step.
            set { primary.material.color = primaryColor = value; }
        }

        public Color SecondaryColor
        {
            get { return secondaryColor; }
            set { secondary.material.color = secondaryColor = value; }
        }

        private void Start()
        {
            // Assigning the serialized colours through the setters pushes the inspector values
            // onto the materials at start.
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
        }

        private void OnTriggerEnter(Collider other)
        {
            var entity = other.GetComponent<GameEntity>();
            if (entity)
            {
                entity.ApplyEffect(new Effect(name, EffectType.Speed, Speed, Duration));
            }
        }
    }
}
