/*
 * Marks a scene object as a placeable builder block, carrying its type ID, category, placement
 * mode, bounds and allowed level types. Saving and loading are handed to every IBlockFragment
 * component on the same object, and each one writes to or reads from the shared MapBlock.
 */
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Builder
{
    public class Block : MonoBehaviour
    {
        /// <summary>
        /// ID to identify the type of Block (for Deserialization)
        /// </summary>
        public string ID;

        public bool Group;
        public string Category;
        public PlacementType Placement;
        public Vector3 Bounds = Vector3.one;

        [EnumFlag] public Model.LevelType AvailableLevelTypes = Model.LevelType.Race | Model.LevelType.Arena;

        public void Save(MapBlock mapBlock, MapSerializer serializer)
        {
            foreach (var f in GetComponents<IBlockFragment>())
                if ((object) f != this)
                    f.Save(mapBlock, serializer);
        }

        public void Load(MapBlock block, MapDeserializer mapDeserializer, BlockGuidManager guidManager)
        {
            foreach (var f in GetComponents<IBlockFragment>())
                if ((object) f != this)
                    f.Load(block, mapDeserializer);
        }

        public enum PlacementType
        {
            Corner,
            Center
        }
    }
}
