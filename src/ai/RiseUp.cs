/*
 * Exposes Target's local Y scale as the Value that the Proximity base reads and writes.
 */
using Assets.Core.Extensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.ai
{
    public class RiseUp : Proximity
    {
        public Transform Target;

        protected override float Value
        {
            get { return Target.localScale.y; }
            set { Target.SetLocalScaleY(value); }
        }
    }
}
