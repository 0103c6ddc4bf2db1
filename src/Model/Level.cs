/*
 * Holds one level's stored data: its name, thumbnail bytes, color strings, unlock and playable
 * flags, level type, and block groups keyed by name.
 */
using System.Collections.Generic;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.Model.LevelLoading;
using Assets.Scripts.UI.Navigation;
using UnityEngine;

namespace Assets.Scripts.Model {
    public class Level {
        public           string                                 Name;
        public           byte[]                                 Thumbnail;
        public           string                                 MediumColor     = "0x152392";
        public           string                                 LightColor      = "0x76ADFF";
        public           string                                 AccentColor     = "0x0095FF";
        public           string                                 BackgroundColor = "0xD7E7FF";
        public           string                                 titleColor      = "0x96A0F0";
        /// <summary>
        /// Starts true here, but LevelDataManager sets it to false for levels created inside the
        /// editor.
        /// </summary>
        public           bool                                   UnlockedByDefault = true;
        public           bool                                   Playable = true;
        public           LevelType                              LevelType = LevelType.Sandbox;
        /// <summary>
        /// A new level starts with one group named root holding a null-valued node; when loaded
        /// through JsonAdapter the stored dictionary replaces this one instead of being merged into
        /// it.
        /// </summary>
        public           Dictionary<string, TreeNode<MapBlock>> BlockGroups = new Dictionary<string, TreeNode<MapBlock>>() {
                                                                  {"root", new TreeNode<MapBlock>(null)}
                                                              };
    }
}
