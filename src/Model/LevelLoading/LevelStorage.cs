/*
 * Builds one name-to-adapter map from text assets loaded from Resources under the Levels path and
 * from files in a Levels folder inside the persistent data path. Bundled assets are wrapped in
 * EditorJsonLayer and user files in FileJsonLayer, and AddLevel picks between the two by whether
 * the app runs in the editor.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.LevelLoading {
    public class LevelStorage {
        public  Dictionary<string, JsonAdapter<Level>> Levels { get;
            private set; }

        private Dictionary<string, JsonIoLayer> editorFiles;
        private Dictionary<string, JsonIoLayer> gameFiles;
        private DirectoryInfo                   userLevelDir;
        
        public LevelStorage() {
            userLevelDir = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "Levels"));
            if (!userLevelDir.Exists)
                userLevelDir.Create();

            editorFiles = Resources.LoadAll<TextAsset>("Levels")
                                   .ToDictionary(
                                                 asset => asset.name,
                                                 asset => (JsonIoLayer) new EditorJsonLayer {
                                                                                                Asset = asset
                                                                                            });
            // Keys drop the extension, so a file named a.json becomes key a; two files differing
            // only in extension make ToDictionary throw.
            gameFiles = userLevelDir.GetFiles().ToDictionary(
                                                             p => Path.GetFileNameWithoutExtension(p.Name),
                                                             p => (JsonIoLayer) new FileJsonLayer
                                                                                {
                                                                                    Path = p.FullName
                                                                                });
            // A name present both as an asset and as a user file makes ToDictionary throw an
            // ArgumentException.
            Levels = editorFiles.Concat(gameFiles).ToDictionary(p => p.Key, p => new JsonAdapter<Level>(p.Value));
        }

        /// <summary>
        /// Replaces any existing entry for the name; in the editor the level is backed by a new
        /// in-memory TextAsset, elsewhere by name.json in the user folder.
        /// </summary>
        public void AddLevel(string name, Level level) {
            if (Application.isEditor) {
                var asset = new TextAsset() {name = name};
                Levels[name] = new JsonAdapter<Level>(new EditorJsonLayer { Asset = asset });
            }
            else {
                Levels[name] = new JsonAdapter<Level>(new FileJsonLayer {
                    Path = Path.Combine(userLevelDir.FullName, name + ".json")
                });
            }
        }
    }
}
