/*
 * An element provider that picks between two prefabs in a checkerboard pattern over the grid
 * coordinates.
 */
using Assets.Core.Extensions;
using Shared.Scripts;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public class CheckeredElementProvider : ElementProvider {
        public int xOffset;
        public int yOffset;

        public GameObject CheckeredA;
        public GameObject CheckeredB;
        
        public override Transform Get(int x, int y) {
            // Offsets shift parity: with x=1, y=0 and no offsets the sum is 1, so B is chosen; a
            // sum of -1 gives remainder -1, which also picks B.
            return (x + xOffset + y + yOffset) % 2 != 0 ? 
                CheckeredB.Instantiate().transform 
                : CheckeredA.Instantiate().transform;
        }
    }
}
