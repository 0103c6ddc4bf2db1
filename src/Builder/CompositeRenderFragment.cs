/*
 * Groups the material slots of every RendererFragment below this object by the original material
 * name, so that one editor attribute can swap a material everywhere it was used. Load must call
 * init before anything else, because init fills the name-to-slots map that the getter, setter and
 * Save all read. Reading Materials yields one MaterialMap per name, holding that group's current
 * material. Writing it replaces the material in each grouped slot. Save stores the pairs as
 * "name=material" text, and Load turns them back into materials through the deserializer's
 * material provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Builder.Serialization;
using UnityEngine;

namespace Assets.Scripts.Builder {
    public class CompositeRenderFragment : BlockFragment {
        /// <summary>
        /// Created in Awake with the getter and setter below, under the name "Materials", which is
        /// also the key used by Save and Load.
        /// </summary>
        public BlockAttribute<MaterialMap[]> Materials;
        [SerializeField]
        Dictionary<string, List<CompositeHolder>> map = new Dictionary<string, List<CompositeHolder>>();
        IEnumerable<RendererFragment> fragments;

        public override IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new List<IBlockAttribute>();
                att.Add(Materials);
                return att;
            }
        }

        void Awake() {
            Materials = new BlockAttribute<MaterialMap[]>(getter, setter, "Materials");
        }

        /// <summary>
        /// The search skips this object's own RendererFragment. A slot is added under its
        /// material's name, so renderers that share a material name end up in the same list. Each
        /// call appends, and nothing is cleared first.
        /// </summary>
        void init() {
            fragments = getRendererFragments(transform, true);
            foreach (var rendererFragment in fragments) {
                for (int i = 0; i < rendererFragment.Materials.Value.Length; i++) {
                    var mat = rendererFragment.Materials.Value[i];
                    var k = mat.Material.name;

                    if (!map.ContainsKey(k))
                        map[k] = new List<CompositeHolder>();

                    var mh = map[k];
                    var c = new CompositeHolder();
                    c.renderer = rendererFragment;
                    c.index = i;
                    c.material = mat.Material;
                    mh.Add(c);
                }
            }
        }

        void setter(MaterialMap[] value) {
            for (int i = 0; i < value.Length; i++) {
                // map[key] throws if the key was not collected by init. Every slot in the group
                // gets the new material.
                foreach (var mapHolder in map[value[i].Key]) {
                    var c = mapHolder.renderer.Materials.Value;
                    mapHolder.material = value[i].Material;
                    c[mapHolder.index].Material = mapHolder.material;
                    // The array is assigned back to the renderer's Materials attribute after the
                    // slot is changed in place, so the assignment goes through that attribute's
                    // setter.
                    mapHolder.renderer.Materials.Value = c;
                }
            }
        }

        MaterialMap[] getter() {
            // Takes the first holder's material to stand for the whole group, since the setter
            // keeps every holder in a group equal.
            return map.Keys.Select(k => new MaterialMap(k, map[k].First().material)).ToArray();
        }

        /// <summary>
        /// Depth-first. When a node has a RendererFragment it is returned, and its children are not
        /// searched. ignoreFirst applies only to the root, because recursive calls use the default
        /// of false.
        /// </summary>
        IEnumerable<RendererFragment> getRendererFragments(Transform t, bool ignoreFirst = false) {
            var frag = t.GetComponent<RendererFragment>();
            if (frag && !ignoreFirst) {
                yield return frag;
            } else {
                foreach (Transform child in t) {
                    foreach (var frag2 in getRendererFragments(child))
                        yield return frag2;
                }
            }
        }

        public override void Save(MapBlock mapBlock, MapSerializer serializer) {
            base.Save(mapBlock, serializer);
            // For example, keys "Glass" and "Metal" holding materials Glass2 and Metal are written
            // as "Glass=Glass2|Metal=Metal".
            mapBlock.Attributes[Materials.Name] = map.Keys.Select(k => k + "=" + map[k].First().material.name).JoinString("|");
        }

        public override void Load(MapBlock mapBlock, MapDeserializer mapDeserializer) {
            base.Load(mapBlock, mapDeserializer);
            init();

            // Entries without '=' are dropped. ToDictionary throws if the same name appears twice.
            var names = mapBlock.GetAttributes(Materials.Name).Where(m => m.Contains("=")).Select(m => m.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
            // Just after init, each entry's current material name is the same as its key. A saved
            // name such as "Wood=Stone" makes the Wood slots request "Stone" from the provider. A
            // name that was not saved asks for the material by its own name. The assignment then
            // runs the setter for every group.
            Materials.Value = Materials.Value.Select(t => {
                var matName = t.Material.name;
                return new MaterialMap(t.Key, !names.ContainsKey(matName) ? mapDeserializer.materialProvider.GetMaterial(matName) : mapDeserializer.materialProvider.GetMaterial(names[matName]));
            }).ToArray();
        }
    }

    class CompositeHolder {
        public RendererFragment renderer;
        public int index;
        public Material material;
    }
}
