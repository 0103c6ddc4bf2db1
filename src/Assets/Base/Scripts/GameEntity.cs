/*
 * Tracks an entity's alive flag, team and movement speeds, and applies timed effects keyed by
 * effect type. ApplyEffect stores an effect with the current time and replaces any earlier effect
 * of the same type. Each frame, Update resets Speed and MaxSpeed to the values captured in Awake,
 * multiplies both by an unexpired speed effect, and drops that effect once it has expired. Kill
 * and Revive set Alive and then raise the matching callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Base.Scripts
{
    public class GameEntity : MonoBehaviour
    {
        public bool Alive = true;
        public PlayerType Team;
        public Action OnEntityKilled;
        public Action OnEntityRevived;

        public float Speed;
        public float MaxSpeed;
        public bool Controllable = true;
        
        /// <summary>
        /// Captured once in Awake and used as the base every frame, so a speed multiplier never
        /// compounds from one frame to the next.
        /// </summary>
        private float originalSpeed;
        private float originalMaxSpeed;
        
        private readonly Dictionary<EffectType, EffectPair> effects = new Dictionary<EffectType, EffectPair>();

        /// <summary>
        /// Returns a new list, so callers can enumerate it while effects are added or removed.
        /// </summary>
        public IEnumerable<Effect> Effects => effects.Values.Select(v => v.Effect).ToList();

        private void Awake()
        {
            originalSpeed = Speed;
            originalMaxSpeed = MaxSpeed;
        }

        public void Kill()
        {
            Alive = false;
            OnEntityKilled?.Invoke();
        }

        public void Revive()
        {
            Alive = true;
            OnEntityRevived?.Invoke();
        }

        public void ApplyEffect(Effect effect)
        {
            // Reapplying a type overwrites the entry and restarts its timer from now, so effects
            // of one type never stack.
            effects[effect.Type] = new EffectPair(effect, Time.time);
        }

        private void Update()
        {
            // Any outside write to Speed or MaxSpeed is discarded here on the next frame.
            Speed = originalSpeed;
            MaxSpeed = originalMaxSpeed;
            
            if (effects.ContainsKey(EffectType.Speed))
            {
                var speedEffect = effects[EffectType.Speed];
                // Applied at time 10 with Duration 3, the effect holds up to and including time
                // 13; a Value of 0.5 halves both speeds until then.
                if (speedEffect.TimeOfOccurrence + speedEffect.Effect.Duration >= Time.time)
                {
                    Speed *= speedEffect.Effect.Value;
                    MaxSpeed *= speedEffect.Effect.Value;
                }
                else
                {
                    effects.Remove(EffectType.Speed);
                }
            }
        }

        public class EffectPair
        {
            public Effect Effect;
            public float TimeOfOccurrence;

            public EffectPair(Effect effect, float timeOfOccurrence)
            {
                Effect = effect;
                TimeOfOccurrence = timeOfOccurrence;
            }
        }
    }
}
