/*
 * Any collider entering this trigger sets the linked Controller's Direction to the configured
 * vector.
 */
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
    public class TriggerBoulder : MonoBehaviour
    {
        public Controller Boulder;
        public Vector3 Direction;
        
        public void OnTriggerEnter(Collider other)
        {
            Boulder.Direction = Direction;
        }
    }
}
