/*
 * Turns a live scene hierarchy into a TreeNode<MapBlock> tree for saving. The public GetNodes
 * hides the root's own group identity, then the private recursive GetNodes walks the transforms:
 * it skips inactive objects, saves each group block as a leaf reference and descends elsewhere.
 * CreateBlock records each saved node's name, GUID and snapped local transform, then lets its
 * Block add its own data.
 */
using Assets.Core.Extensions;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.Navigation;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Builder.Serialization;

namespace Assets.Scripts.Builder
{
    public class MapSerializer
    {
        public MapSerializer(BlockGuidManager guidManager)
        {
            GuidManager = guidManager;
        }

        public BlockGuidManager GuidManager { get; }

        public TreeNode<MapBlock> GetNodes(GameObject current, bool ignoreRoot = true)
        {
            var block = current.GetComponent<Block>();
            string currentId = null;

            // Clearing ID and Group makes the root look like a plain block, so the walk expands
            // its contents instead of returning one group reference.
            if (ignoreRoot && block)
            {
                currentId = block.ID;
                block.ID = null;
                block.Group = false;
            }

            var nodes = GetNodes(current.transform, ignoreRoot: ignoreRoot);

            if (ignoreRoot && block)
            {
                // ID is put back, but Group is set to true whatever it was before.
                block.ID = currentId;
                block.Group = true;
            }

            return nodes;
        }

        private TreeNode<MapBlock> GetNodes(Transform current, bool persist = true, bool ignoreRoot = true)
        {
            var block = current.GetComponent<Block>();
            var isBlock = block != null;

            if (!current.gameObject.activeSelf)
            {
                // ignore inactive
                return null;
            }

            // A group is saved as a childless reference, and its contents are not visited.
            if (isBlock && block.Group)
            {
                return new TreeNode<MapBlock>(CreateBlock(current));
            }

            if (persist)
            {
                var children = new List<TreeNode<MapBlock>>();

                foreach (Transform child in current)
                {
                    // Below a non-group block other than the root, children get persist false, so
                    // only group blocks are kept there and anything else returns null.
                    var childNode = GetNodes(child, !isBlock || ignoreRoot, false);

                    if (childNode != null)
                    {
                        children.Add(childNode);
                    }
                }

                return new TreeNode<MapBlock>(ignoreRoot ? null : CreateBlock(current), children);
            }

            return null;
        }

        private MapBlock CreateBlock(Transform child)
        {
            var newBlock = new MapBlock
            {
                Name = child.name,
                GUID = GuidManager.getGuid(child.gameObject),
                Position = child.localPosition.Snap(0.1f, 0.001f, 0f),
                Rotation = child.localRotation.eulerAngles.Snap(0.1f, 0.001f, 0f),
                Scale = child.localScale.Snap(0.1f, 0.001f, 0f)
            };

            var childBlock = child.GetComponent<Block>();
            if (childBlock)
            {
                newBlock.Group = childBlock.Group;
                newBlock.ID = childBlock.ID;

                // Save receives the already filled MapBlock and this serializer.
                childBlock.Save(newBlock, this);
            }

            return newBlock;
        }
    }
}
