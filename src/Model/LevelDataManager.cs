/*
 * Creates, renames, deletes, saves and loads levels by name through a LevelStorage, whose Levels
 * map holds one JSON adapter per name. SaveLevel adds storage for an unknown name before writing,
 * then marks that name unlocked in the shared DataLayer and saves that state.
 */
using Assets.Scripts.Model.LevelLoading;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Model {
    public class LevelDataManager {
        private readonly LevelStorage levelStorage;

        public LevelDataManager(LevelStorage levelStorage) {
            this.levelStorage = levelStorage;
        }

        public bool RenameLevel(Level level, string newName) {
            // Fails when newName is already taken, which includes renaming a level to its current
            // name.
            if (Levels.Contains(newName))
                return false;

            // The old entry and its stored data are removed first, then the level is written under
            // the new name.
            DeleteLevel(level.Name);
            levelStorage.AddLevel(newName, level);
            level.Name = newName;
            SaveLevel(newName, level);
            return true;
        }

        public HashSet<string> Levels {
            // Returns a copy of the names, so changing the returned set does not touch storage.
            get { return new HashSet<string>(levelStorage.Levels.Keys); }
        }

        private Level AddLevel(string name) {
            if (Levels.Contains(name))
                return null;
            var level = new Level {
                Name = name,
                UnlockedByDefault = !Application.isEditor
            };

            levelStorage.AddLevel(name, level);
            return level;
        }

        public bool DeleteLevel(string name) {
            if (!levelStorage.Levels.ContainsKey(name))
                return false;
            var adapter = levelStorage.Levels[name];
            adapter.layer.Delete();
            return levelStorage.Levels.Remove(name);
        }

        public bool SaveLevel(string name, Level level) {
            if (!levelStorage.Levels.ContainsKey(name))
                AddLevel(name);
            


            levelStorage.Levels[name].Write(level);
            Singleton<DataLayer>.Instance.UnlockedLevelsManager[name] = true;
            Singleton<DataLayer>.Instance.UnlockedLevelsManager.Save();
            return true;
        } 
        
      /// <summary>
      /// Throws KeyNotFoundException for a name not in storage.
      /// </summary>
      public Level LoadLevel(string name) {
          return levelStorage.Levels[name].Read();
      } 
    }
} 
