/*
 * Exposes a block's local position, rotation and scale as three editable attributes whose getters
 * read the object's transform and whose setters write it.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Attributes;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment
{
    public class TransformFragment : BlockFragment
    {
        public BlockAttribute<Vector3> Position;
        public BlockAttribute<Vector3> Rotation;
        public BlockAttribute<Vector3> Scale;

        /// <summary>
        /// Builds a new list on each read, in the order Position, Rotation, Scale; the entries stay
        /// null until Awake has run.
        /// </summary>
        public override IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new List<IBlockAttribute>
                {
                    Position,
                    Rotation,
                    Scale
                };
            }
        }

        private void Awake()
        {
            this.Position = new BlockAttribute<Vector3>(() => this.transform.localPosition,
                value => this.transform.localPosition = value,
                "Position");

            // Reads rotation as Euler angles passed through Snap, and writes it back by converting
            // the vector to a quaternion.
            this.Rotation = new BlockAttribute<Vector3>(() => this.transform.localRotation.eulerAngles.Snap(0.1f, 0.001f, 0f),
                value => this.transform.localRotation = Quaternion.Euler(value),
                "Rotation");

            this.Scale = new BlockAttribute<Vector3>(() => this.transform.localScale,
                value => this.transform.localScale = value,
                "Scale");

            this.sync(this.Position);
            this.sync(this.Rotation);
            this.sync(this.Scale);
        }
    }
}
