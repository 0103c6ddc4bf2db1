/*
 * Makes a BlockerAi's Boundaries collider editable as a block attribute. Awake binds the attribute
 * to the BlockerAi on the same object and passes it to sync. Attributes returns a new single-entry
 * list on each call.
 */
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.enemy.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class BlockerFragment : BlockFragment
    {
        public BlockAttribute<Collider> Boundaries;
        public override IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                var ret = new List<IBlockAttribute>();
                ret.Add(Boundaries);
                return ret;
            }
        }

        void Awake()
        {
            BlockerAi blocker = GetComponent<BlockerAi>();

            Boundaries = new BlockAttribute<Collider>(
                    () => blocker.Boundaries,
                    value => blocker.Boundaries = value,
                    nameof(blocker.Boundaries)
                );

            sync(Boundaries);
        }
    }
}
