/*
 * Sits on the moving object's collider. Entering a Checkpoint records from it the respawn position
 * Checkpoint, except for EndCheckpoint, which raises OnFinished instead. The last checkpoint
 * entered wins, and Checkpoint stays at Vector3.zero until something registers one.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.triggers.checkpoint
{
    public class CheckpointManager : MonoBehaviour
    {
        public event Action OnFinished = delegate { };

        public Checkpoint EndCheckpoint { private get; set; }

        public Vector3 Checkpoint { get; private set; }

        public void RegisterCheckpoint(Vector3 position)
        {
            Checkpoint = position;
        }

        private void OnTriggerEnter(Collider other)
        {
            var checkpoint = other.GetComponent<Checkpoint>();
            if (!checkpoint) return;

            if (checkpoint == EndCheckpoint)
            {
                OnFinished();
            }
            else
            {
                RegisterCheckpoint(checkpoint.PositionAtBottomCenter(GetComponent<Collider>()));
            }
        }
    }
}
