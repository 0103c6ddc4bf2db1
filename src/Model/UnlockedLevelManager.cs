/*
 * Tracks which levels are unlocked as a map from level name to flag, kept in a Data wrapper over a
 * PreferenceJsonLayer. Each time the data loads, every level name from the LevelDataManager that
 * is not yet in the map is added as locked, so lookups see the full level list only after Load has
 * run.
 */
using System.Collections.Generic;
using TypeReferences;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class UnlockedLevelManager
    {
        Data<Dictionary<string, bool>> UnlockedLevels { get; }

        public UnlockedLevelManager(PreferenceJsonLayer unlockedLevels, LevelDataManager manager)
        {
            UnlockedLevels = new Data<Dictionary<string, bool>>(unlockedLevels, () => new Dictionary<string, bool>());
            UnlockedLevels.OnLoad += delegate
            {
                foreach (var level in manager.Levels)
                {
                    // Names already stored keep their saved flag and only new names get false, so
                    // reloading never locks a level again.
                    if (!Levels.ContainsKey(level))
                    {
                        Levels[level] = false;
                    }
                }
            };
        }

        public void Load()
        {
            UnlockedLevels.Load();
        }

        public void Save()
        {
            UnlockedLevels.Save();
        }

        public void Clear()
        {
            UnlockedLevels.Clear();
        }

        public Dictionary<string, bool> Levels
        {
            get { return UnlockedLevels.Value; }
        }

        public bool this[string levelName] 
        {
            get 
            { 
                // A name that is not in the map reads as locked instead of throwing a missing-key
                // error.
                return Levels.ContainsKey(levelName) && Levels[levelName];
            }

            set
            {
                // Setting a flag adds the name if it is absent, so unknown names can be unlocked
                // too.
                Levels[levelName] = value;
            }
        }
    }
}
