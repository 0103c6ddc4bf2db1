/*
 * Holds a replaceable set of player numbers, defaulting to 1 through 4.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    public class StartCheckpoint : MonoBehaviour
    {
        [SerializeField] private ISet<int> startingPlayers = new HashSet<int> { 1, 2, 3, 4 };
 
        public ISet<int> StartingPlayers
        {
            get { return startingPlayers; }
            // The setter stores the given set reference itself, not a copy.
            set { startingPlayers = value; }
        }     
    }
}
