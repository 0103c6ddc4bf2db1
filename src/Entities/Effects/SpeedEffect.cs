/*
 * When a collider with a GameEntity enters this trigger, it applies a Speed effect named after
 * this object, with value 0.33 and duration 1.
 */
using Assets.Base.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Effects
{
    public class SpeedEffect : MonoBehaviour
    {
        public void OnTriggerEnter(Collider other)
        {
            var entity = other.GetComponent<GameEntity>();
            
            if (entity)
            {
                entity.ApplyEffect(new Effect(name, EffectType.Speed, 0.33f, 1f));
            }
        }
    }
}
