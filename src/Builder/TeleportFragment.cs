/*
 * Exposes a Teleport component's Destination, Delay and Exit Force as block attributes. Awake
 * builds each attribute from getter and setter lambdas over the Teleport on the same object and
 * syncs it. If Attributes is read before Awake, the list holds nulls.
 */
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Entity;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class TeleportFragment : BlockFragment
    {
        [SerializeField]
        private GameObject defaultGameObjectDoNotSerializeHereAnything;

        public BlockAttribute<GameObject> Destination;
        public BlockAttribute<float> Delay;
        public BlockAttribute<Vector3> ExitForce;

        public override IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                // A new list on each call, in the order Destination, Delay, Exit Force.
                return new List<IBlockAttribute>
                {
                    Destination,
                    Delay,
                    ExitForce
                };
            }
        }

        private void Awake()
        {
            var teleport = this.GetComponent<Teleport>();

            this.Destination = new BlockAttribute<GameObject>(() => teleport.Destination == defaultGameObjectDoNotSerializeHereAnything ? null : teleport.Destination,
                value => teleport.Destination = value ?? defaultGameObjectDoNotSerializeHereAnything,
                "Destination");

            this.Delay = new BlockAttribute<float>(() => teleport.Delay,
                value => teleport.Delay = value,
                "Delay");

            this.ExitForce = new BlockAttribute<Vector3>(() => teleport.ExitForce,
                value => teleport.ExitForce = value,
                "Exit Force");

            this.sync(this.Destination);
            this.sync(this.Delay);
            this.sync(this.ExitForce);
        }
    }
}
