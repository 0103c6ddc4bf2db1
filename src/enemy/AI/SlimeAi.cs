/*
 * Animates a wandering slime that pulses in scale, steps to random spots inside a fence box, and
 * keeps spawning pooled SlimeAnimation effects around itself. Start sets up the pool and the
 * endless squash tween, then starts two coroutines, each of which waits and then restarts itself.
 * Spawn takes an effect from the pool and hands it a callback that puts it back when its animation
 * is done.
 */
using System;
using System.Collections;
using Assets.Core.Extensions;
using Assets.Scripts.UI;
using DG.Tweening;
using Shared.Scripts;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
    public class SlimeAi : MonoBehaviour
    {
        public float Duration;
        public float Offset = 0.15f;
        public float Range;
        public float RotationSpace;
        public float SpawnTime;
        public float SpawnSizeMin;
        public float SpawnSizeMax;
        public BoxCollider Fencing;
        public SlimeAnimation SlimeAnimationPrefab;

        private Pool<SlimeAnimation> Pool;
        /// <summary>
        /// The static rng is initialised with the type, before any instance initialiser runs, so it
        /// can be used here; both components are non-negative, so the first heading lies in one
        /// quadrant.
        /// </summary>
        private Vector3 Direction = new Vector2((float)rng.NextDouble(), (float)rng.NextDouble()).ToXZ().normalized;
        private static System.Random rng = new System.Random();

        void Start()
        {
            Pool = new Pool<SlimeAnimation>(0, create, activate, deactivate);

            transform.DOScale(transform.localScale + new Vector3(Offset, -Offset, Offset), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

            StartCoroutine(Move());
            StartCoroutine(Spawn());
        }

        IEnumerator Spawn()
        {
            yield return new WaitForSeconds(SpawnTime);

            var spawn = Pool.Get();

            spawn.Animate(() => Pool.Put(spawn));

            StartCoroutine(Spawn());
        }

        void deactivate(SlimeAnimation element)
        {
            element.gameObject.SetActive(false);
        }

        void activate(SlimeAnimation spawn)
        {
            spawn.gameObject.SetActive(true);

            // The radius is drawn uniformly rather than by square root, so spawns gather toward
            // the centre of a disc whose radius is the collider radius times Range.
            var length = GetComponent<SphereCollider>().radius * (float)rng.NextDouble() * Range;
            var randomRadians = (float)rng.NextDouble() * Mathf.PI * 2;
            var x = Mathf.Cos(randomRadians) * length;
            var y = Mathf.Sin(randomRadians) * length;

            var random = new Vector2(x, y).ToXZ();

            spawn.transform.position = transform.position + random;
            spawn.transform.localScale = Vector3.one * ((float)rng.NextDouble() * (SpawnSizeMax - SpawnSizeMin) + SpawnSizeMin);
        }

        SlimeAnimation create()
        {
            return Instantiate(SlimeAnimationPrefab, Vector3.zero, Quaternion.identity);
        }

        IEnumerator Move()
        {
            yield return new WaitForSeconds(Duration);

            var targetPosition = Vector3.zero;
            var tries = 0;
            do
            {
                // Each try turns the heading by up to half of RotationSpace either way; the turns
                // accumulate in Direction, so later moves continue from the last heading.
                Direction = Quaternion.AngleAxis((UnityEngine.Random.value - 0.5f) * RotationSpace, Vector3.up) * Direction;

                targetPosition = transform.position + Direction;

            } while (!Fencing.bounds.Contains(targetPosition) && ++tries < 360);

            // tries equals 360 only when all 360 headings missed, since a hit ends the loop before
            // tries is incremented.
            if (tries == 360) targetPosition = transform.position; // no step lands inside the fence: stay

            transform.DOMove(targetPosition, 2).SetEase(Ease.InOutCubic);
            
            StartCoroutine(Move());
        }
    }
}
