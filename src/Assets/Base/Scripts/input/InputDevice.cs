/*
 * Holds a controller's display name, Rewired controller type, numeric id and hardware id as
 * read-only values. Equality and hashing use only hwid, type and id, so devices can be compared or
 * used as dictionary keys; the name serves only as display text.
 */
using Rewired;

namespace Assets.Base.Scripts.input {
    public class InputDevice {
        public string hwid { get; }
        public string name { get; }
        public ControllerType? type { get; }
        public int id { get; }

        public InputDevice(string name, ControllerType? type, int id, string hwid) {
            this.name = name;
            this.type = type;
            this.id = id;
            this.hwid = hwid;
        }

        /// <summary>
        /// Name is left out, so two devices differing only in name count as equal.
        /// </summary>
        protected bool Equals(InputDevice other) {
            return string.Equals(hwid, other.hwid) && type == other.type && id == other.id;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match keeps equality symmetric between a base instance and a subclass
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((InputDevice) obj);
        }

        public override int GetHashCode() {
            unchecked {
                int hashCode = (hwid != null ? hwid.GetHashCode() : 0);
                // A null type hashes to 0, and unchecked lets the 397 multiply wrap on overflow.
                hashCode = (hashCode * 397) ^ type.GetHashCode();
                hashCode = (hashCode * 397) ^ id;
                return hashCode;
            }
        }

        public static bool operator ==(InputDevice left, InputDevice right) {
            // The static object.Equals returns true for two nulls and false for one null, then
            // calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(InputDevice left, InputDevice right) {
            return !Equals(left, right);
        }

        public override string ToString() {
            return name;
        }
    }
}
