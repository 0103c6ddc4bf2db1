/*
 * A serializable pair that ties a string key to a Unity material; the constructor sets both.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Builder {
    [Serializable]
    public class MaterialMap {
        public string Key;
        public Material Material;

        public MaterialMap(string key, Material material) {
            this.Key = key;
            this.Material = material;
        }
    }
}
