/*
 * Keeps the in-game level editor's state as property bindings: the current Level, the current
 * section, a stack of opened sections and the selected object. It rebuilds the scene under this
 * object whenever the section changes. Setting Level forces LevelSection to "root", and setting
 * LevelSection calls Load, which updates the stack, recreates the guid manager, serializer and
 * prefab provider, and replaces all children. Editing methods write the current section's nodes
 * into Level.BlockGroups before switching sections. They place, duplicate or delete objects
 * relative to the selection and invoke OnHierarchyChanged after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Builder;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Navigation;
using RTEditor;
using UnityEngine;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.LevelEditor;
using Assets.Core.Extensions;

namespace Assets.Scripts.Lifecycle {

	public class BuilderManager : MonoBehaviour {
		/// <summary>
		/// Looks up the object tagged InGameEditor on every access; the result is not cached.
		/// </summary>
		public static BuilderManager Instance => GameObject.FindGameObjectWithTag("InGameEditor").GetComponent<BuilderManager>();

		private DataLayer DataLayer;

		public PropertyBinding<IEnumerable<string>> BreadCrumbs;

		private PropertyBinding<Stack<string>> LevelSections;
		public PropertyBinding<Level> Level { get; private set; }
		public PropertyBinding<String> LevelSection { get; private set; }

		public PropertyBinding<GameObject> SelectedPrefab;

		/// <summary>
		/// Starts as a no-op so it can be invoked with no subscribers.
		/// </summary>
		private Action<GameObject> _onHierarchyChanged = o => { };

		[SerializeField]
		private WireMeshRenderer boundingBoxRenderer;

		[SerializeField]
		private LevelPreviewSnapshot levelPreviewSnapshot;

		public bool ReplacePrefabModeEnabled;

		public MapSerializer Serializer { get; private set; }

		public BlockGuidManager GuidManager { get; private set; }

		public PrefabProvider PrefabProvider { get; private set; }

		public event Action<GameObject> OnHierarchyChanged {
			add => _onHierarchyChanged += value;
			remove => _onHierarchyChanged -= value;
		}

		/// <summary>
		/// The rename is applied locally only if the data layer accepts it. Reassigning
		/// LevelSections to itself lets BreadCrumbs, whose root crumb is the level name, pick up
		/// the new name.
		/// </summary>
		public bool SetLevelName(string name) {
			if(DataLayer.LevelsData.RenameLevel(Level.Value, name)) {
				Level.Value.Name = name;
				LevelSections.Value = LevelSections.Value;
				return true;
			}
			return false;
		}

		/// <summary>
		/// A level missing from storage always counts as unsaved. Otherwise the current section's
		/// nodes are compared with the stored section's nodes using !=.
		/// </summary>
		public bool hasUnsavedChanges() {
			if(!DataLayer.LevelsData.Levels.Contains(Level.Value.Name)) {
				return true;
			}
			var current = Serializer.GetNodes(gameObject);
			var serialized = DataLayer.LevelsData.LoadLevel(Level.Value.Name).BlockGroups[LevelSection.Value];
			return current != serialized;
		}

		private void Awake() {
			DataLayer = DataLayer.Instance;
			// The stack enumerates top first, so it is reversed to get root first, and "root" is
			// shown as the level name. Example: pushes root, A, B enumerate as B, A, root, which
			// gives [level name, A, B].
			BreadCrumbs = new PropertyBinding<IEnumerable<string>>(() => {
				var list = LevelSections.Value.ToList();
				var rlist = list.Select(m => m).Reverse();
				var secs = rlist.Select(section => section == "root" ? Level.Value.Name : section).ToList();
				return secs;
			});
			var loadedPartsBacking = new Stack<string>();
			LevelSections = new PropertyBinding<Stack<string>>(
				() => loadedPartsBacking,
				values => { loadedPartsBacking = values; }
			);
			BreadCrumbs.DependsOn(LevelSections);
			// Assigning the value to itself pushes the initial empty stack through the binding to
			// BreadCrumbs.
			LevelSections.Value = LevelSections.Value;

			GameObject selectedPrefab = null;
			SelectedPrefab = new PropertyBinding<GameObject>(
				() => selectedPrefab,
				select => {
					selectedPrefab = select;
					if (select == null) {
						MonoSingletonBase<EditorObjectSelection>.Instance.ClearSelection(false);
					} else {
						MonoSingletonBase<EditorObjectSelection>.Instance.SelectGameObject(selectedPrefab);
					}
				}
			);

			Level level = null;

			Level = new PropertyBinding<Level>(
				() => level,
				l => {
					level = l;
					LevelSection.Value = "root";
				}
			);

			string levelSection = null;
			
			// Setting a section reloads the scene, and "root" also clears the section stack first.
			LevelSection = new PropertyBinding<string>(() => levelSection, l => {
				levelSection = l;
				Load(levelSection, levelSection == "root");
			});
			LevelSection.DependsOn(Level);
		}
		/// <summary>
		/// Only at root is the level written to storage, before the thumbnail exists. The callback
		/// saves again with a JPG thumbnail and ignores failures of that second save. It then
		/// reassigns Level, which sets the section to root and reloads the scene.
		/// </summary>
		public void SaveLevel() {
			SaveSection(gameObject, LevelSection.Value);
			if(LevelSection.Value == "root") {
				DataLayer.LevelsData.SaveLevel(Level.Value.Name, Level.Value);
				levelPreviewSnapshot.TakeSnapshot(texture => {
					Level.Value.Thumbnail = texture.EncodeToJPG();
					try {
						DataLayer.LevelsData.SaveLevel(Level.Value.Name, Level.Value);
					}
					catch (Exception) {
					}
					Level.Value = Level.Value;
				});

			}
		}

		public void SaveSection(GameObject group, String sectionId) {
			Level.Value.BlockGroups[sectionId] = Serializer.GetNodes(group);
		}

		private void Load(String levelSection, bool clear = false) {
			if (clear) {
				LevelSections.Value.Clear();
			}
			// Load pushes the section it shows, so the top of the stack is always the current
			// section.
			LevelSections.Value.Push(levelSection);
			LevelSections.Value = LevelSections.Value;
			
			PrefabCard.ClearCache();
			GuidManager = new BlockGuidManager();
			Serializer = new MapSerializer(GuidManager);
			PrefabProvider = new PrefabProvider(Level.Value, levelSection, GuidManager, boundingBoxRenderer);

			transform.DestroyChildren();
			// createMain builds a temporary parent. Its children are moved under this object and
			// the empty parent is destroyed.
			var parent = PrefabProvider.createMain(levelSection);
			foreach (var child in parent.transform.Children().ToList()) {
				child.SetParent(transform);
			}
			Destroy(parent);
			_onHierarchyChanged(gameObject);
			// Follows the first-child chain down to the deepest descendant, selects it and focuses
			// the editor camera on it.
			if(transform.childCount > 0) {
				var o = transform;
				while(o.childCount > 0) {
					o = o.GetChild(0);	
				}

				SelectedPrefab.Value = o.gameObject;
				MonoSingletonBase<EditorCamera>.Instance.FocusOnSelection();
			}
		}

		public void LoadSection(string sectionId) {
			SaveSection(gameObject, LevelSection.Value);
			LevelSection.Value = sectionId;
		}

		/// <summary>
		/// The first Pop discards the current section and the second takes the one below it, which
		/// Load pushes back. Example: with root, A, B (B on top), A is loaded and the stack becomes
		/// root, A. The stack needs at least two entries.
		/// </summary>
		public void LoadPrevious() {
			LevelSections.Value.Pop();
			var prevSection = LevelSections.Value.Pop();
			SaveSection(gameObject, LevelSection.Value);
			LevelSection.Value = prevSection;
		}
		/// <summary>
		/// At root, the whole level is deleted from storage. Otherwise the section's group is
		/// removed, every group block referring to it is pruned from the other sections, and the
		/// editor returns to the previous section without saving the current one.
		/// </summary>
		public void Delete() {
			var currentSection = LevelSections.Value.Peek();
			if (currentSection == "root") {
				DataLayer.LevelsData.DeleteLevel(Level.Value.Name);
			}
			else {
				Level.Value.BlockGroups.Remove(currentSection);
				foreach (var section in Level.Value.BlockGroups.Keys) 
					deleteSection(Level.Value.BlockGroups[section], null, currentSection);
				LevelSections.Value.Pop();
				var prev = LevelSections.Value.Pop();
				LevelSection.Value = prev;
			}
		}

		/// <summary>
		/// The tree's own root is never removed because its parent is null. Children are copied
		/// with ToList because a child may remove itself from node during the loop.
		/// </summary>
		private void deleteSection(TreeNode<MapBlock> node, TreeNode<MapBlock> parent, string id) {
			if (parent != null && node.Item.Group && node.Item.ID == id) {
				parent.RemoveChild(node);
			}
			foreach (var child in node.Children.ToList()) {
				deleteSection(child, node, id);
			}
		}

		public void DeletePrefab() {
			if(SelectedPrefab.Value == null) {
				return;
			}
			// The guid is dropped before the object is destroyed.
			GuidManager.removeGuid(SelectedPrefab.Value);
			
			DestroyImmediate(SelectedPrefab.Value);
			_onHierarchyChanged(gameObject);
			SelectedPrefab.Value = null;
		}

		/// <summary>
		/// The unpacked object goes through the duplicate path, so it takes the selection's parent
		/// and transform. It inherits the section's guid before the section object is destroyed.
		/// </summary>
		public void DeconstructSection(Block section) {
			var unpacked = PrefabProvider.UnpackComposite(section.ID);
			PlaceGameObject(unpacked, true);
			var guid = GuidManager.getGuid(section.gameObject);
			GuidManager.setGuid(guid, unpacked);
			DestroyImmediate(section.gameObject);
			_onHierarchyChanged(gameObject);
			SelectedPrefab.Value = unpacked;
		}

		public void CreateLevel() {
			var id = "Level";
			int i = 0;
			// Tries "Level", then "Level 0", "Level 1" and so on. Example: if "Level" and "Level
			// 0" exist, the new name is "Level 1".
			while (DataLayer.LevelsData.Levels.Contains(id)) {
				id = "Level " + i++;
			}
			Level.Value = new Level {Name = id };
		}

		/// <summary>
		/// Needs a selection. A selected Block is wrapped in a new object with the Block's name,
		/// parent and transform, and the Block is reset inside it. Any other selection becomes the
		/// section itself.
		/// </summary>
		public void CreateSection() {
			GameObject section;
			if (SelectedPrefab.Value.GetComponent<Block>()) {
				section = new GameObject(SelectedPrefab.Value.name);
				section.transform.SetParent(SelectedPrefab.Value.transform.parent);
				section.transform.Copy(SelectedPrefab.Value.transform);
				SelectedPrefab.Value.transform.SetParent(section.transform);
				SelectedPrefab.Value.transform.Reset();
			}
			else {
				section = SelectedPrefab.Value;
			}
			
			var block = section.AddComponent<Block>();
			block.Group = true;
			var keys = PrefabProvider.PrefabsKeys.ToSet();
			var id = section.name;
			var j = 0;
			// The id is made unique against the prefab keys as name, "name 0", "name 1" and so on.
			while (keys.Contains(id)) {
				id = string.Format("{0} {1}", section.name, j++);
			}
			block.ID = id;
			SelectedPrefab.Value = null;
			// The parent section is saved first, so it records the new group block. Then the
			// group's contents are saved under its id and the editor switches to it.
			SaveSection(gameObject, LevelSection.Value);
			SaveSection(block.gameObject, block.ID);
			LevelSection.Value = block.ID;
		}

		public void CreateContainer() {
			var container = PrefabProvider.createContainer();
			PlaceGameObject(container);
		}

		public void CreatePrefab(string prefabId) {
			var instance = PrefabProvider.CreatePrefab(prefabId, false).gameObject;
			PlaceGameObject(instance);
		}

		public void DuplicatePrefab(){
			if(SelectedPrefab.Value == null) {
				return;
			}
			var node = Serializer.GetNodes(SelectedPrefab.Value, false);
			var instance = PrefabProvider.dupe(node);
			PlaceGameObject(instance, true);
		}


		/// <summary>
		/// The branches are checked in order. Duplicate makes the object a sibling with a copied
		/// transform and needs a selection. Replace mode does the same and then deletes the
		/// selection. With no selection, the object goes under this object at identity. A selected
		/// Block gets a sibling at its local position. Any other selection gets a child at
		/// identity. The new object always ends up selected.
		/// </summary>
		public void PlaceGameObject(GameObject obj, bool duplicate = false) {
			if (duplicate) {
				var parent = SelectedPrefab.Value.transform.parent;
				obj.transform.SetParent(parent);
				obj.transform.Copy(SelectedPrefab.Value.transform);
			}
			else if (ReplacePrefabModeEnabled && SelectedPrefab.Value != null) {
				var parent = SelectedPrefab.Value.transform.parent;
				obj.transform.SetParent(parent);
				obj.transform.Reset();
				obj.transform.Copy(SelectedPrefab.Value.transform);
				DeletePrefab();
			}
			else if(SelectedPrefab.Value == null) {
				Transform parent = this.transform;
				obj.transform.SetParent(parent);
				obj.transform.Reset();
			}
			else if(SelectedPrefab.Value.GetComponent<Block>()) {
				var parent = SelectedPrefab.Value.transform.parent;
				obj.transform.SetParent(parent);
				obj.transform.Reset();
				obj.transform.localPosition = SelectedPrefab.Value.transform.localPosition;
			} else {
				var parent = SelectedPrefab.Value.transform;
				obj.transform.SetParent(parent);
				obj.transform.Reset();
			}
			_onHierarchyChanged(gameObject);
			SelectedPrefab.Value = obj;
		}

		/// <summary>
		/// Only objects whose GameObjectEditorHandler has Selecatable set are returned.
		/// </summary>
		public IEnumerable<GameObject> AllPrefabs =>
			transform.GetComponentsInChildren<GameObjectEditorHandler>().Where(h => h.Selecatable).Select(h => h.gameObject);
	}
}
