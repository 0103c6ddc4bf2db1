/*
 * Keeps a one-to-one mapping between scene objects and short string ids in two dictionaries, so
 * lookups work in both directions. getGuid returns an existing id or makes a new one through
 * createGuid. setGuid is the single place that writes both maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class BlockGuidManager
    {
        private readonly Dictionary<GameObject, string> guidMap = new Dictionary<GameObject, string>();
        private readonly Dictionary<string, GameObject> guidMapReversed = new Dictionary<string, GameObject>();

        public IEnumerable<GameObject> GameObjects => guidMap.Keys;

        public IEnumerable<string> Guids => guidMapReversed.Keys;

        public string getGuid(GameObject go)
        {
            if (guidMap.ContainsKey(go)) return guidMap[go];

            return createGuid(go);
        }

        public string createGuid(GameObject go)
        {
            string guid;
            do
            {
                // Takes the first dash-separated group of a new Guid, eight hex characters, and
                // retries until no object holds that id.
                guid = Guid.NewGuid().ToString().Split('-').First();
            } while (guidMapReversed.ContainsKey(guid));

            return setGuid(guid, go);
        }

        public bool removeGuid(GameObject go)
        {
            // The object must already be mapped, because the indexer throws for an unknown key.
            var guid = guidMap[go];
            return guidMap.Remove(go) && guidMapReversed.Remove(guid);
        }

        public GameObject getGameObject(string guid)
        {
            if (guidMapReversed.ContainsKey(guid)) return guidMapReversed[guid];

            return null;
        }

        public string setGuid(string guid, GameObject go)
        {
            // Clears any old pairing of either the id or the object first, so each id and each
            // object keeps exactly one partner.
            if (guidMapReversed.ContainsKey(guid)) removeGuid(guidMapReversed[guid]);
            if (guidMap.ContainsKey(go)) removeGuid(go);

            guidMap[go] = guid;
            guidMapReversed[guid] = go;

            return guid;
        }
    }
}
