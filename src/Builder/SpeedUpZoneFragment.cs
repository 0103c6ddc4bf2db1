/*
 * Exposes a SpeedUpZone's speed, and its primary and secondary colors as a pair, as two block
 * attributes. Awake wraps the component's properties and then passes both attributes to sync.
 */
namespace Assets.Scripts.Builder
{
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Builder.Fragment;
    using Assets.Scripts.Entities.Zone;
    using UnityEngine;

    public class SpeedUpZoneFragment : BlockFragment
    {
        public BlockAttribute<float> Speed;
        public BlockAttribute<Color[]> Colors;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.Speed,
                    this.Colors,
                };
            }
        }

        private void Awake()
        {
            var speedUp = this.GetComponent<SpeedUpZone>();
            this.Speed = new BlockAttribute<float>(() => speedUp.Speed, value => { speedUp.Speed = value; },
                "speed");
            // The getter builds a new two-element array each time, so changing the returned array
            // does not affect the zone. The setter reads only indexes 0 and 1. A shorter array
            // throws, and any further colors are ignored.
            this.Colors = new BlockAttribute<Color[]>(() => new[] { speedUp.PrimaryColor, speedUp.SecondaryColor },
                value =>
                {
                    speedUp.PrimaryColor = value[0];
                    speedUp.SecondaryColor = value[1];
                }, "colors");

            // Both attributes are created before either is passed to sync.
            this.sync(this.Speed);
            this.sync(this.Colors);
        }
    }
}
