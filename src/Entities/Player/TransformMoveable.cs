/*
 * Each frame, moves the object along the required Controller's Direction at Speed.
 */
using Assets.Scripts.Player;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Entities.Player
{
    [RequireComponent(typeof (Controller))]
    public class TransformMoveable : MonoBehaviour
    {
        public float Speed;

        void Update()
        {
            // Multiplying by Time.deltaTime makes Speed units per second, not per frame.
            this.transform.position += GetComponent<Controller>().Direction*Speed*Time.deltaTime;
        }
    }
}
