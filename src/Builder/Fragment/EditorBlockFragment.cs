/*
 * Base for editor-only fragments. It exposes no attributes and saves nothing by default, so a
 * subclass only has to implement Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Builder.Fragment {
    public abstract class EditorBlockFragment : MonoBehaviour, IBlockFragment {
        public IEnumerable<IBlockAttribute> Attributes { get { return Enumerable.Empty<IBlockAttribute>(); } }
        public virtual void Save(MapBlock mapBlock, MapSerializer serializer) { }
        public abstract void Load(MapBlock mapBlock, MapDeserializer deserializer);
    }
}
