/*
 * Unity property attribute for a field, optionally carrying a name; the parameterless constructor
 * leaves name null.
 */
using UnityEngine;

namespace Assets.Scripts.Util
{
    public class EnumFlagAttribute : PropertyAttribute
    {
        public string name;

        public EnumFlagAttribute() { }
        public EnumFlagAttribute(string name) { this.name = name; }
    }
}
