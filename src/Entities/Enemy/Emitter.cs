/*
 * Spawns pooled copies of Prefab at this object's position. The first copy appears after Delay
 * plus Interval, and another follows every Interval after that. Each copy goes back to the pool
 * Lifespan seconds after it was emitted. OnEmitted lets sibling components configure each copy as
 * it is taken from the pool.
 */
using System;
using System.Collections;
using Shared.Scripts;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Entities.Enemy
{
    public class Emitter : MonoBehaviour
    {
        public event Action<Transform> OnEmitted;
        public Transform Prefab;
        public float Interval;
        public float Delay;
        public float Lifespan;
        
        private Pool<Transform> pool;
        
        void Start()
        {
            // The pool activates an instance when it is handed out and deactivates it when it is
            // put back.
            pool = new Pool<Transform>(10, () => Instantiate(Prefab), instance => instance.gameObject.SetActive(true),
                    instance => instance.gameObject.SetActive(false));
            StartCoroutine(StartEmit());
        }

        IEnumerator StartEmit()
        {
            yield return new WaitForSeconds(Delay);
            StartCoroutine(Emit());
        }

        IEnumerator Emit()
        {
            yield return new WaitForSeconds(Interval);

            var instance = pool.Get();
            // The return timer runs on the instance's own MonoBehaviour, so the prefab needs at
            // least one MonoBehaviour.
            var monoBehaviour = instance.GetComponent<MonoBehaviour>();
            monoBehaviour.StartCoroutine(ReturnToPool(monoBehaviour));
            instance.transform.position = transform.position;
            OnEmitted?.Invoke(instance);
            
            // Each emission starts the next one, so with Delay 1 and Interval 2 copies appear at
            // 3, 5, 7 seconds and so on.
            StartCoroutine(Emit());
        }

        IEnumerator ReturnToPool(MonoBehaviour monoBehaviour)
        {
            yield return new WaitForSeconds(Lifespan);
            pool.Put(monoBehaviour.transform);
        }

    }
}
