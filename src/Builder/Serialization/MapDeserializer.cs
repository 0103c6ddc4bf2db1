/*
 * Rebuilds scene objects from a serialized TreeNode<MapBlock> tree. BuildLevel first calls
 * buildBlock, which creates the hierarchy top-down from prefabs, empty objects or expanded group
 * definitions. buildBlock applies stored transforms, registers GUIDs by the chosen strategy and
 * records each object's MapBlock in a shared map. load then walks the result bottom-up, adding
 * group components and passing each Block its MapBlock.
 */
using Assets.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.UI.Navigation;
using Assets.Scripts.Builder.Fragment;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Builder.Serialization
{
    public class MapDeserializer
    {
        /// <summary>
        /// Loaded once for the type from Resources under Prefabs and keyed by Block ID. Two prefabs
        /// with the same ID make ToDictionary throw.
        /// </summary>
        private static readonly Dictionary<string, Block> prefabs = Resources.LoadAll<Block>("Prefabs").ToDictionary(prefab => prefab.ID, prefab => prefab);
        private Dictionary<string, Block> prefabDict;

        public MapDeserializer(MaterialProvider materialProvider, BlockGuidManager guidManager)
        {
            this.materialProvider = materialProvider;
            this.guidManager = guidManager;
        }

        public MaterialProvider materialProvider { get; }
        public BlockGuidManager guidManager { get; }

        /// <summary>
        /// Builds a level group
        /// </summary>
        /// <param name="levelBlockGroups">All level groups</param>
        /// <param name="levelBlockGroup">Level group to be built (one of the groups of all level groups)</param>
        /// <param name="register">Block GUID register strategy</param>
        /// <param name="removeElementFragments">Remove editor-only fragments - to prepare the level group for scene import</param>
        public virtual GameObject BuildLevel(Dictionary<string, TreeNode<MapBlock>> levelBlockGroups, TreeNode<MapBlock> levelBlockGroup, string forceGroupId = null, RegisterStrategy register = RegisterStrategy.None, bool removeElementFragments = false)
        {
            var map = new Dictionary<GameObject, MapBlock>();
            // load reads this map to find each object's MapBlock. An object built without an item,
            // such as a root whose item is null, has no entry.
            var root = buildBlock(levelBlockGroup, levelBlockGroups, guidManager, map, register: register).gameObject;

            if (removeElementFragments)
            {
                // The true argument also reaches fragments on inactive children.
                root.GetComponentsInChildren<EditorBlockFragment>(true).ForEach(UnityEngine.Object.DestroyImmediate);
            }
            load(root.transform, map, forceGroupId);
            return root;
        }

        /// <summary>
        /// Loads level fragments on preinitialized block groups. Fragments are added & configured for group elements.
        /// </summary>
        private void load(Transform parent, Dictionary<GameObject, MapBlock> map, string forceGroupId = null)
        {
            // Children are loaded before their parent, so a parent's Block.Load runs after every
            // descendant's.
            foreach (Transform childTransform in parent)
            {
                // forceGroupId is not passed on, so it only overrides the object BuildLevel
                // returns.
                load(childTransform, map);
            }

            // With forceGroupId, the top object's stored entry is ignored and it becomes a group
            // with that ID. Otherwise the entry may be null for objects missing from the map.
            var mapBlock = (forceGroupId != null) ? new MapBlock() {ID = forceGroupId, Group = true} : map.GetValueOrDefault(parent.gameObject);
            if (mapBlock?.Group == true)
            {
                // Group objects come from buildBlock without a prefab, so their Block and
                // composite fragments are added here.
                var group = parent.gameObject.AddComponent<Block>();
                group.ID = mapBlock.ID;
                group.Group = true;
                group.Category = "Composite";
                parent.gameObject.AddComponent<TransformFragment>();
                parent.gameObject.AddComponent<CompositeRenderFragment>();
            }

            var block = parent.gameObject.GetComponent<Block>();
            if (block)
            {
                // mapBlock may be null here, for example on a group definition's root, which is
                // built with ignoreParent and never enters the map.
                block.Load(mapBlock, this, guidManager);
            }
        }

        private Transform buildBlock(TreeNode<MapBlock> levelBlocks, Dictionary<string, TreeNode<MapBlock>> levelBlockGroups, BlockGuidManager guidManager, Dictionary<GameObject, MapBlock> map, bool ignoreParent = false, RegisterStrategy register = RegisterStrategy.None)
        {
            var contentId = levelBlocks.Item?.ID;
            var hasContentId = contentId != null;
            var isGroup = levelBlocks.Item?.Group == true;

            GameObject blockGameObject;
            if (isGroup)
            {
                // Builds the group's definition with ignoreParent true, so the definition root's
                // own name and transform are skipped and the reference's values are applied below.
                // A missing ID throws KeyNotFoundException.
                blockGameObject = buildBlock(levelBlockGroups[levelBlocks.Item.ID], levelBlockGroups, guidManager, map, true, register).gameObject;
            }
            else if (hasContentId)
            {
                if (prefabs.ContainsKey(contentId))
                {
                    blockGameObject = UnityEngine.Object.Instantiate(prefabs[contentId], Vector3.zero, Quaternion.identity).gameObject;
                }
                else
                {
                    throw new ArgumentException("Prefab not found for [" + contentId + "]");
                }
            }
            else
            {
                blockGameObject = new GameObject();
            }

            if (!ignoreParent && levelBlocks.Item != null)
            {
                blockGameObject.name = levelBlocks.Item.Name;
                blockGameObject.transform.localScale = Vector3.one;
                blockGameObject.transform.localPosition = levelBlocks.Item.Position;
                blockGameObject.transform.localRotation = Quaternion.Euler(levelBlocks.Item.Rotation);
                blockGameObject.transform.localScale = levelBlocks.Item.Scale;
                map[blockGameObject] = levelBlocks.Item;
            }

            switch (register)
            {
                case RegisterStrategy.WithSameIds:
                    // Reuses the stored GUID when there is one and otherwise falls through to
                    // creating a new one, as WithDifferentIds does. None registers nothing.
                    if (levelBlocks.Item?.GUID != null)
                    {
                        guidManager.setGuid(levelBlocks.Item.GUID, blockGameObject);
                        break;
                    }
                    goto case RegisterStrategy.WithDifferentIds;
                case RegisterStrategy.WithDifferentIds:
                    guidManager.createGuid(blockGameObject);
                    break;
                case RegisterStrategy.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(register), register, null);
            }

            foreach (var child in levelBlocks.Children)
            {
                var current = buildBlock(child, levelBlockGroups, guidManager, map, false, register);
                // false keeps the values set above as local ones. For example, a stored Position
                // (1,0,2) stays (1,0,2) relative to the new parent.
                current.SetParent(blockGameObject.transform, false);
            }

            return blockGameObject.transform;
        }
    }
}
