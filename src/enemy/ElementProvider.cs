/*
 * Subclasses supply a Transform for the grid cell at x and y.
 */
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public abstract class ElementProvider : MonoBehaviour
    {
        public abstract Transform Get(int x, int y);
    }
}
