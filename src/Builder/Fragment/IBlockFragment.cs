/*
 * A block component that exposes attributes to InspectorUi and saves itself to, or loads itself
 * from, a map block.
 */
using System.Collections.Generic;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Serialization;

namespace Assets.Scripts.Builder.Fragment
{
    public interface IBlockFragment
    {
        IEnumerable<IBlockAttribute> Attributes { get; }
        void Save(MapBlock mapBlock, MapSerializer serializer);
        void Load(MapBlock mapBlock, MapDeserializer deserializer);
    }
}
