/*
 * Exposes a Bumper's maximum force, minimum force and force multiplier as three editable float
 * attributes. Awake binds each one to the Bumper on the same object and passes it to sync.
 * Attributes returns them in that same order, in a fresh list on each call.
 */
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Entities.Enemy;
using System.Collections.Generic;

namespace Assets.Scripts.Builder
{
    public class BumperFragment : BlockFragment
    {
        private BlockAttribute<float> max;
        private BlockAttribute<float> min;
        private BlockAttribute<float> force;

        public override IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                var ret = new List<IBlockAttribute>();
                ret.Add(max);
                ret.Add(min);
                ret.Add(force);
                return ret;
            }
        }

        void Awake()
        {
            Bumper bumper = GetComponent<Bumper>();

            // The display names are fixed strings rather than member names, so renaming a Bumper
            // field leaves the labels unchanged.
            max = new BlockAttribute<float>(() => bumper.MaxForce, value => bumper.MaxForce = value,
                "Maximum Force");

            min = new BlockAttribute<float>(() => bumper.MinForce, value => bumper.MinForce = value,
                "Minimum Force");

            force = new BlockAttribute<float>(() => bumper.bumperForce, value => bumper.bumperForce = value,
                "Force Multiplier");

            sync(max);
            sync(min);
            sync(force);
        }
    }
}
