/*
 * When a Rigidbody enters the trigger and a destination is set, waits Delay seconds. It then moves
 * the body to the destination, clears its velocity and applies ExitForce as an impulse; each entry
 * runs its own coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Entity
{
    public class Teleport : MonoBehaviour
    {
        public GameObject Destination;
        public float Delay;
        public Vector3 ExitForce;

        private void OnTriggerEnter(Collider other)
        {
            var body = other.GetComponent<Rigidbody>();
            if (body && Destination)
            {
                StartCoroutine(Move(body));
            }
        }

        private IEnumerator Move(Rigidbody body)
        {
            yield return new WaitForSeconds(Delay);

            body.transform.position = Destination.transform.position;
            // Velocity is zeroed before the impulse so the body leaves with ExitForce alone, not
            // its arrival speed.
            body.velocity = Vector3.zero;
            body.AddForce(ExitForce, ForceMode.Impulse);
        }
    }
}
