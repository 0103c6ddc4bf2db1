/*
 * Builds editor-ready GameObjects from two pools of block definitions, both captured once in the
 * constructor. One pool is the basic Block prefabs from Resources that match the level type; the
 * other is the level's composite block groups. Every build goes through a MapDeserializer and then
 * RegisterObjectInEditor, which attaches editor handlers and freezes scripts and physics. Real
 * builds use the level's own materials and placeholders use a fixed palette. Both deserializers
 * share the BlockGuidManager, which also gives ids to non-placeholder blocks and to containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.LevelEditor;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Navigation;
using UnityEngine;

namespace Assets.Scripts.Builder
{
	public class PrefabProvider
	{
		private readonly Dictionary<string, TreeNode<MapBlock>> compositeDefinitions;
		private readonly Dictionary<string, TreeNode<MapBlock>> basicDefinitions;
		private readonly WireMeshRenderer boundingBoxRenderer;
		private readonly MapDeserializer greyDeserializer;
		public readonly MaterialProvider MaterialProvider;
		private BlockGuidManager guidManager;
		private MapDeserializer Deserializer;
		private Level level;

		public PrefabProvider(
			Level level,
			string section,
			BlockGuidManager guidManager,
			WireMeshRenderer boundingBoxRenderer)
		{
            // This fixed palette is used only for placeholder builds and does not depend on the
            // edited level's colours.
            var greyMaterialProvider = new MaterialProvider(new Level()
            {
                MediumColor = "0xFFC300",
                AccentColor = "0xFFA400",
                LightColor = "0xFFD857",
                titleColor = "0xFFE179",
                BackgroundColor = "0xE6E6E6"
            });

            MaterialProvider = new MaterialProvider(level);
			this.level = level;
			this.guidManager = guidManager;
			greyDeserializer = new MapDeserializer(greyMaterialProvider, guidManager);
			Deserializer = new MapDeserializer(MaterialProvider, guidManager);
			this.boundingBoxRenderer = boundingBoxRenderer;

			// Leaves out the section being edited and any group whose children include a node with
			// the section's ID, so a group is never offered inside itself. Example: while editing
			// A, both A and a group B holding an A node are excluded.
			compositeDefinitions = level.BlockGroups.Keys
				.Where(k => section != k)
				.Where(k => level.BlockGroups[k].AllChildren.ToList().None(node => node.Item.ID == section))
				.ToDictionary(k => k, k => level.BlockGroups[k]);

			// Keeps prefabs whose AvailableLevelTypes flags share a bit with the level type. A
			// duplicate ID among them makes ToDictionary throw. Each prefab becomes a one-node
			// tree holding only its name and ID.
			basicDefinitions = Resources
				.LoadAll<Block>("Prefabs")
				.Where(prefab => (prefab.AvailableLevelTypes & level.LevelType) != 0)
				.ToDictionary(b => b.ID,
					b => new TreeNode<MapBlock>(new MapBlock()
					{
						Name = b.name,
						ID = b.ID,
					}));
		}

		/// <summary>
		/// Basic keys come first, then composite keys; Prefabs follows the same order.
		/// </summary>
		public IEnumerable<string> PrefabsKeys
		{
			get { return basicDefinitions.Keys.Concat(compositeDefinitions.Keys); }
		}

		public IEnumerable<MapBlock> Prefabs
		{
			get { return basicDefinitions.Values.Select(v => v.Item).Concat(compositeDefinitions.Values.Select(v => v.Item)); }
		}

		public Block CreatePrefab(string id, bool placeholder)
		{
		    // The constructor never keeps the two pools apart, so a clash is rejected here rather
		    // than one pool silently winning.
		    if (basicDefinitions.ContainsKey(id) && compositeDefinitions.ContainsKey(id))
				throw new InvalidOperationException("Composite and basic block has the same id: " + id);

			Block block = null;

			if (basicDefinitions.ContainsKey(id))
			{
				var deserializer = !placeholder ? Deserializer : this.greyDeserializer;
				var newPrefab = deserializer.BuildLevel(
					level.BlockGroups, basicDefinitions[id], null, RegisterStrategy.None, false);
				RegisterObjectInEditor(newPrefab);
				block = newPrefab.GetComponent<Block>();
			}
			else if (compositeDefinitions.ContainsKey(id))
			{
				var deserializer = !placeholder ? Deserializer : this.greyDeserializer;
                
				var newPrefab = deserializer.BuildLevel(level.BlockGroups, compositeDefinitions[id], id, RegisterStrategy.None, false);
				newPrefab.GetComponent<Block>().Category = "Composite";
				newPrefab.name = id;

				RegisterObjectInEditor(newPrefab);

				block = newPrefab.GetComponent<Block>();
			}

			if (block == null)
				throw new InvalidOperationException(string.Format("Prefab [{0}] not found.", id));

			// Placeholders, such as those from CreateAllPrefab, get no guid.
			if (!placeholder)
			{
				guidManager.createGuid(block.gameObject);
			}
			return block;
		}

		public GameObject UnpackComposite(string id)
		{
			// Indexes compositeDefinitions directly, so an id that is not a composite throws
			// KeyNotFoundException instead of CreatePrefab's InvalidOperationException.
			GameObject newPrefab = Deserializer.BuildLevel(level.BlockGroups, compositeDefinitions[id], null, RegisterStrategy.WithDifferentIds, false);
			newPrefab.name = id;
			RegisterObjectInEditor(newPrefab);
			return newPrefab;
		}

		public List<Block> CreateAllPrefab()
		{
			// A shared-id clash in CreatePrefab aborts the whole list.
			return PrefabsKeys.Select(id => CreatePrefab(id, true)).ToList();
		}

		public GameObject dupe(TreeNode<MapBlock> node)
		{
			GameObject newLevel = Deserializer.BuildLevel(level.BlockGroups, node, null, RegisterStrategy.WithDifferentIds, false);
			RegisterObjectInEditor(newLevel);
			return newLevel;
		}

		public GameObject createContainer()
		{
			GameObject newLevel = new GameObject("Container");
			guidManager.createGuid(newLevel);
			RegisterObjectInEditor(newLevel);
			return newLevel;
		}

		public GameObject createMain(string id)
		{
			// Unlike dupe and UnpackComposite, this uses RegisterStrategy.WithSameIds; a missing
			// id throws KeyNotFoundException.
			GameObject newLevel = Deserializer.BuildLevel(level.BlockGroups, level.BlockGroups[id], null, RegisterStrategy.WithSameIds, false);
			RegisterObjectInEditor(newLevel);
			return newLevel;
		}


		/// <summary>
		/// Adds editor handlers, disables all scripts and makes rigidbodies kinematic without collisions
		/// </summary>
		private void RegisterObjectInEditor(GameObject obj)
		{
			addEditorHandlers(obj);
			// GetComponentsInChildren includes obj itself but, without includeInactive, skips
			// inactive children, so their behaviours and rigidbodies are left as they were. The
			// truthiness filter drops destroyed components.
			obj.transform.GetComponentsInChildren<Behaviour>()
				.Where(behaviour => behaviour)
				.Foreach(behaviour => behaviour.enabled = false);
			obj.transform.GetComponentsInChildren<Rigidbody>()
				.Where(behaviour => behaviour)
				.Foreach(behaviour => behaviour.isKinematic = true);
			obj.transform.GetComponentsInChildren<Rigidbody>()
				.Where(behaviour => behaviour)
				.Foreach(behaviour => behaviour.detectCollisions = false);
		}

		/// <summary>
		/// Propagates on all children and adds GameObjectEditorHandler
		/// </summary>
		private void addEditorHandlers(GameObject levelGeometry, bool selectable = true)
		{
			// Every object in the tree gets a handler, and selectable ones also get a
			// TransformFragment if they lack one. Everything below a Block becomes non-selectable
			// and stays so further down. Example: Container > Block > mesh child gives selectable,
			// selectable, not selectable.
			GameObjectEditorHandler component = levelGeometry.AddComponent<GameObjectEditorHandler>();
			component.Selecatable = selectable;
			if (selectable && !levelGeometry.GetComponent<TransformFragment>())
			{
                levelGeometry.AddComponent<TransformFragment>();
                
            }
			bool isBlock = levelGeometry.GetComponent<Block>();
			foreach (Transform item in levelGeometry.transform)
			{
				addEditorHandlers(item.gameObject, !isBlock && selectable);
			}
		}
	}
}
