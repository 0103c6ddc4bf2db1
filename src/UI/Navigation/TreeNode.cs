/*
 * Holds an item and an ordered list of child nodes, which callers grow with AddChild and prune
 * with RemoveChild. AllChildren flattens the descendants and GetNode searches them. Equality and
 * hash codes are structural and recursive. Newtonsoft.Json round-trips a tree through Item,
 * Children and the two-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Assets.Scripts.UI.Navigation
{
    // Ordered tree; two trees are equal when their items and children (in order) are equal.
    public class TreeNode<T>
    {
        private readonly List<TreeNode<T>> children;

        public TreeNode(T item) : this(item, null)
        {
        }

        [JsonConstructor]
        public TreeNode(T item, IEnumerable<TreeNode<T>> children)
        {
            Item = item;
            // The children are copied, so later changes to the passed sequence do not affect the
            // node.
            this.children = children == null ? new List<TreeNode<T>>() : children.ToList();
        }

        public T Item { get; private set; }

        public IEnumerable<TreeNode<T>> Children => children;

        [JsonIgnore]
        public IEnumerable<TreeNode<T>> AllChildren => children.SelectMany(c => new[] {c}.Concat(c.AllChildren));

        public TreeNode<T> AddChild(T item)
        {
            var node = new TreeNode<T>(item);
            children.Add(node);
            return node;
        }

        public void RemoveChild(TreeNode<T> node)
        {
            // Matches by reference, so an equal but distinct node is kept, and nodes deeper down
            // are not searched.
            children.RemoveAll(c => ReferenceEquals(c, node));
        }

        // Depth-first, pre-order: this node first, then the children in insertion order.
        public TreeNode<T> GetNode(Func<T, bool> predicate)
        {
            // Returns null when nothing matches; the lazy Select stops at the first match.
            return predicate(Item) ? this : children.Select(c => c.GetNode(predicate)).FirstOrDefault(n => !ReferenceEquals(n, null));
        }

        public override bool Equals(object obj)
        {
            var other = obj as TreeNode<T>;
            return !ReferenceEquals(other, null) && Equals(Item, other.Item) && children.SequenceEqual(other.children);
        }

        public override int GetHashCode()
        {
            // Computes (hash * 397) ^ childHash for each child in order, seeded with the item's
            // hash, so trees that are Equals get equal hashes; overflow wraps in an unchecked
            // context.
            return children.Aggregate(Item == null ? 0 : Item.GetHashCode(), (hash, c) => hash * 397 ^ c.GetHashCode());
        }

        public static bool operator ==(TreeNode<T> left, TreeNode<T> right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TreeNode<T> left, TreeNode<T> right)
        {
            return !Equals(left, right);
        }
    }
}
