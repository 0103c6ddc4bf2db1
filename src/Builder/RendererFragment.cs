/*
 * Groups a block's renderer material slots into named color roles, using the material names it
 * finds in Awake. It exposes them as one Materials attribute that lists one material per role.
 * Setting the attribute writes the chosen material into every slot of that role. Save stores the
 * mapping as "Key=MaterialName" pairs, and Load parses those pairs and resolves them through a
 * MaterialProvider in ColorPrefab.
 */
namespace Assets.Scripts.Builder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Core.Extensions;
    using Assets.Scripts.Builder.Attributes;
    using Assets.Scripts.Builder.Fragment;
    using Assets.Scripts.Builder.Serialization;
    using UnityEngine;

    public class RendererFragment : BlockFragment
    {
        public BlockAttribute<MaterialMap[]> Materials;

        /// <summary>
        /// Maps each role key to every renderer slot that Awake assigned to it. Roles that matched
        /// no material never appear as keys.
        /// </summary>
        private Dictionary<string, List<Holder>> map;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes
        {
            get
            {
                return new System.Collections.Generic.List<IBlockAttribute>
                {
                    this.Materials,
                };
            }
        }

        private void Awake()
        {
            this.map = new Dictionary<string, List<Holder>>();

            // Looks at renderers on this GameObject and its children, and at each material slot by
            // index.
            foreach (var renderer in this.GetComponentsInChildren<Renderer>())
            {
                for (var m = 0; m < renderer.sharedMaterials.Length; m++)
                {
                    var material = renderer.sharedMaterials[m];
                    string key = null;
                    // A null material gives an empty name, which matches no role, so that slot is
                    // skipped.
                    var name = material?.name?.ToLower() ?? string.Empty;
                    // The checks run in priority order and the first match wins. A lowercased name
                    // such as "floor_alt_light" becomes Light, and "floor_alt" becomes FloorAlt,
                    // because the alt check comes before the plain floor check.
                    if (name.Contains("light"))
                    {
                        key = "Light";
                    }
                    else if (name.Contains("floor") && name.Contains("alt"))
                    {
                        key = "FloorAlt";
                    }
                    else if (name.Contains("floor"))
                    {
                        key = "Floor";
                    }
                    else if (name.Contains("finish") && name.Contains("alt"))
                    {
                        key = "FinishAlt";
                    }
                    else if (name.Contains("finish"))
                    {
                        key = "Finish";
                    }
                    else if (name.Contains("medium"))
                    {
                        key = "Medium";
                    }
                    else if (name.Contains("accent"))
                    {
                        key = "Accent";
                    }

                    if (key != null)
                    {
                        if (!this.map.ContainsKey(key))
                        {
                            this.map[key] = new List<Holder>();
                        }

                        var list = this.map[key];
                        var holder = new Holder
                        {
                            renderer = renderer,
                            index = m,
                            material = material,
                        };
                        list.Add(holder);
                    }
                }
            }

            // Created only after the map is filled, so the getter sees every role.
            this.Materials = new BlockAttribute<MaterialMap[]>(this.getter, this.setter, "Materials");
        }

        /// <summary>
        /// Every Key must be a role found in Awake; an unknown key makes the dictionary lookup
        /// throw. Unity's sharedMaterials getter returns a copy of the array, so the copy is edited
        /// and then assigned back to the renderer.
        /// </summary>
        private void setter(MaterialMap[] value)
        {
            for (var i = 0; i < value.Length; i++)
            {
                foreach (var holder in this.map[value[i].Key])
                {
                    var materials = holder.renderer.sharedMaterials;
                    // Storing the material on the holder keeps getter and Save in line with what
                    // is now rendered.
                    holder.material = value[i].Material;
                    materials[holder.index] = holder.material;
                    holder.renderer.sharedMaterials = materials;
                }
            }
        }

        /// <summary>
        /// Reports each role with the material of its first slot. After the setter has run, all
        /// slots in a role hold the same material.
        /// </summary>
        private MaterialMap[] getter()
        {
            return this.map.Keys.Select(k => new MaterialMap(k, this.map[k].First().material)).ToArray();
        }

        public override void Save(MapBlock mapBlock, MapSerializer serializer)
        {
            base.Save(mapBlock, serializer);
            // For example, roles Floor and Light with materials named A and B are saved as
            // "Floor=A|Light=B".
            mapBlock.Attributes[this.Materials.Name] = this.map.Keys
                .Select(k => k + "=" + this.map[k].First().material.name)
                .JoinString("|");
        }

        public override void Load(MapBlock mapBlock, MapDeserializer mapDeserializer)
        {
            base.Load(mapBlock, mapDeserializer);
            // Entries without "=" are dropped. Repeated keys make ToDictionary throw. Only the
            // parts before and after the first "=" are used.
            var colorMap = mapBlock.GetAttributes(this.Materials.Name)
                .Where(m => m.Contains("="))
                .Select(m => m.Split(new[] { '=' }))
                .ToDictionary(pair => pair[0], pair => pair[1]);
            this.ColorPrefab(mapDeserializer.materialProvider, colorMap);
        }

        /// <summary>
        /// For each existing role, asks the provider for the name given in colorMap. If the role is
        /// not in colorMap, or colorMap is null, it asks for the role key itself. When colorMap is
        /// null, the comparison with true is false, so every role falls back to its key.
        /// </summary>
        public void ColorPrefab(MaterialProvider materialProvider, Dictionary<string, string> colorMap = null)
        {
            this.Materials.Value = this.Materials.Value
                .Select(t => new MaterialMap(t.Key,
                    colorMap?.ContainsKey(t.Key) == true
                        ? materialProvider.GetMaterial(colorMap[t.Key])
                        : materialProvider.GetMaterial(t.Key)))
                .ToArray();
        }
    }

    /// <summary>
    /// Points to one material slot: the renderer, the slot index, and the material currently
    /// assigned there.
    /// </summary>
    internal class Holder
    {
        public Renderer renderer;
        public int index;
        public Material material;
    }
}
