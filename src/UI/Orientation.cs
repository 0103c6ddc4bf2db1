/*
 * Pairs a ScreenOrientation with a display name that ToString returns. Equality and hashing use
 * only the ScreenOrientation, so two instances with different names but the same orientation are
 * equal and count as one in sets or dictionaries.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class Orientation
    {
        private readonly string name;

        public Orientation(ScreenOrientation screenOrientation, string name)
        {
            ScreenOrientation = screenOrientation;
            this.name = name;
        }

        public ScreenOrientation ScreenOrientation { get; }

        public override bool Equals(object obj)
        {
            return obj is Orientation other && other.ScreenOrientation == ScreenOrientation;
        }

        public override int GetHashCode()
        {
            return ScreenOrientation.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }
}
