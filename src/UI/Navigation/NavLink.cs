/*
 * Gives a component a navigation name and an optional callback, and Register hands it to the
 * shared NavManager. Awake caches the manager, so Register must run after Awake. Two links are
 * equal only when base equality holds and their Name strings match.
 */
namespace Assets.Scripts.UI.Navigation
{
    using System;
    using global::UnityEngine;

    public class NavLink : MonoBehaviour
    {
        public string Name;

        private NavManager navigation;

        public Action callback;

        void Awake()
        {
            this.navigation = NavManager.Instance;
        }

        /// <summary>
        /// If this is called before Awake has run, navigation is still null and the registration
        /// call throws.
        /// </summary>
        public void Register(string Name, Action callback = null)
        {
            this.Name = Name;
            this.callback = callback;
            this.navigation.RegisterNavlink(this);
        }

        protected bool Equals(NavLink other)
        {
            return base.Equals(other) && string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((NavLink)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply by 397 wrap on overflow instead of throwing, and a
                // null Name adds 0 to the hash.
                return (base.GetHashCode() * 397) ^ (Name != null ? Name.GetHashCode() : 0);
            }
        }
    }
}
