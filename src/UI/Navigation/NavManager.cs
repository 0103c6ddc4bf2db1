/*
 * Keeps the current navigation path as a list of string chunks and checks it against a tree of
 * node names. NavUrl, Navigate and NavigateBack all go through loadChunks. It walks the tree from
 * the root and ignores any path that doesn't resolve. On success it deactivates every registered
 * NavLink and raises OnNavigationChange with the link for the final node plus the chunks. Nodes
 * must be added with AddNode, parent first, before paths through them resolve.
 */
namespace Assets.Scripts.UI.Navigation
{
    using Assets.Core.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::UnityEngine;

    public class NavManager : MonoBehaviour
    {
        /// <summary>
        /// Searches for the tagged object on every access; nothing is cached.
        /// </summary>
        public static NavManager Instance => GameObject.FindGameObjectWithTag("NavManager").GetComponent<NavManager>();

        public delegate void NavigationChangeHandler(NavLink navlink, IEnumerable<string> chunks);

        public event NavigationChangeHandler OnNavigationChange;

        public readonly TreeNode<string> graph = new TreeNode<string>(null);

        private string navUrl;
        public string NavUrl
        {
            get
            {
                return this.navUrl;
            }
            set
            {
                // Empty segments are dropped, so "a//b/" becomes [a, b] and null navigates to the
                // root.
                this.loadChunks((value ?? string.Empty).Split('/').Where(s => !s.IsNullOrEmpty()).ToList());
            }
        }

        private readonly Dictionary<string, NavLink> dict =
            new Dictionary<string, NavLink>();

        private IEnumerable<string> chunks = new List<string>();

        public void RegisterNavlink(NavLink current)
        {
            // Dictionary.Add throws if a link with the same Name is already registered.
            this.dict.Add(current.Name, current);
        }

        public void Navigate(string chunk)
        {
            this.loadChunks(this.chunks.Append(chunk));
        }

        public void NavigateBack()
        {
            this.loadChunks(this.chunks.Drop(1).ToList());
        }

        private void loadChunks(IEnumerable<string> chunks)
        {
            var node = this.graph;
            foreach (var chunk in chunks)
            {
                // The first segment with no matching child aborts the load, leaving the chunks,
                // the URL and the links unchanged and raising no event.
                var child = node.Children.FirstOrDefault(c => c.Item == chunk);
                if (child == null)
                    return;

                node = child;
            }

            this.chunks = chunks;
            this.navUrl = chunks.JoinString("/");

            this.dict.Select(pair => pair.Value)
                .Foreach(i => i.gameObject.SetActive(false));

            // For an empty path the node is the root, whose item is null.
            this.OnNavigationChange?.Invoke(this.dict.ValueOrDefault(node.Item), chunks);
        }

        public void AddNode(string current, string parent = null)
        {
            // The predicate compares node items with parent, so the default null parent selects a
            // node whose item is null, such as the root.
            this.graph.GetNode(n => n == parent)
                .AddChild(current);
        }
    }
}
