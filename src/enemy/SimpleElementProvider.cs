/*
 * Ignores the coordinates and returns the transform from Element.Instantiate() for every cell.
 */
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public class SimpleElementProvider : ElementProvider
    {
        public GameObject Element;
        
        public override Transform Get(int x, int y) {
            return Element.Instantiate().transform;
        }
    }
}
