/*
 * Drives an abstract Value from how close the nearest occupant of the trigger is on the ground
 * plane, easing from MaxValue when near to MinValue when far; subclasses decide what Value
 * controls.
 */
using System.Linq;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Zone;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.ai
{
    [RequireComponent(typeof(Collider))]
    public abstract class Proximity : Trigger<GameEntity>
    {
        public float RangeMin;
        public float RangeMax;

        public Ease Ease = Ease.Linear;
        public float MinValue;
        public float MaxValue;

        private Tweener tweener;

        protected abstract float Value { get; set; }

        private void Start()
        {
            Value = MinValue;
        }

        private void Update()
        {
            if (occupants.Any())
            {
                var distance = occupants
                    .Select(entity => entity.transform.position.FromXZ().Distance(transform.position.FromXZ()))
                    .OrderBy(d => d).First();
                
                
                // Distance is normalised between the two ranges: with RangeMin 2 and RangeMax 10,
                // a distance of 6 gives 0.5, and anything within 2 gives 0, which yields MaxValue.
                var v = Mathf.Clamp01((distance - RangeMin) / (RangeMax - RangeMin));

                Value = DOVirtual.EasedValue(MaxValue, MinValue, v, Ease);
            }
            else
                Value = MinValue;
        }
    }
}
