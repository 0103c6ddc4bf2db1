/*
 * Builds the arena selection list by loading every level, keeping the arena levels and adding one
 * card for each to a scroll list. The cards are ordered by where the arena's base name first
 * appears in the campaign. A successful selection loads that arena with the saved arena player
 * settings. Cards for unlocked arenas are queued during Awake, and their unlock animation starts
 * in Start through gainUnlock. The panel registers as navigation target "Arena" and then hides
 * itself.
 */
using Assets.Core.Scripts.Ui.Components.Switchboxes;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Components;
using Assets.Scripts.UI.Navigation;
using System;
using System.Collections.Generic;
using System.Extensions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.UI
{
    public class Arenas : LevelPreview
    {
        [SerializeField]
        ScrollRect levelList;

        /// <summary>
        /// Card and level-name pairs queued by createArenaCard and used in Start to run the unlock
        /// animations.
        /// </summary>
        readonly List<Tuple<LevelCard, string>> anims = new List<Tuple<LevelCard, string>>();

        DataLayer data;

        void Awake()
        {
            data = Singleton<DataLayer>.Instance;

            var navLink = gameObject.AddComponent<NavLink>();
            navLink.Register("Arena", null);
            createArenas();

            // The cards already exist before hiding, and Start, with its animations, runs only
            // when the object is first enabled.
            gameObject.SetActive(false);
        }

        void createArenas()
        {
            anims.Clear();
            // Each campaign level name is cut to the text before its first space, duplicates are
            // removed, and each name gets the index of its first appearance. For example, "Desert
            // 1", "Desert 2" and "Forest" give Desert 0 and Forest 1.
            var campaignLevelOrder = data.CampaignManager.Levels.Select(l => l.Name.Contains(' ') ? l.Name.Split(' ').First() : l.Name).Distinct().Select((Name, i) => new { Name, i });
            var levelOrder = campaignLevelOrder.ToDictionary(pair => pair.Name, pair => pair.i);
            var arenas = data.LevelsData.Levels
                .Select(n => data.LevelsData.LoadLevel(n))
                .Where(l => l.LevelType == LevelType.Arena)
                .OrderBy(l => !levelOrder.ContainsKey(l.Name) ? int.MaxValue : levelOrder[l.Name]);

            foreach (var arena in arenas)
            {
                var newObject = createCard(levelList.content);
                var unlocked = data.UnlockedLevelsManager.Levels[arena.Name] || arena.UnlockedByDefault;
                createArenaCard(!unlocked, newObject, arena);

                newObject.OnLevelSelected += (success) =>
                {
                    if (!success) return;
                    Singleton<LevelLoader>.Instance.LoadLevel(arena.Name, new GameplaySettings(GameplayType.None, data.SettingsDataManager.Value.PlayerSettings[LevelType.Arena]));
                };
            }
        }

        void createArenaCard(bool lockCard, LevelCard card, Level level)
        {
            // The 2x2 size is only initial, because LoadImage resizes the texture to the decoded
            // thumbnail.
            var image = new Texture2D(2, 2);
            image.LoadImage(level.Thumbnail);

            card.Setup(image, level.Name.ToUpper());
            // Only unlocked cards are queued, so locked cards never play the unlock animation.
            if (!lockCard)
            {
                anims.Add(Tuple.Create(card, level.Name));
            }
        }

        void Start()
        {
            foreach (var levelCard in anims)
            {
                // Passes a getter and a setter for this level's Unlock flag in the progress data,
                // keyed by level name.
                levelCard.Item1.Unlock(gainUnlock(progress => progress.Unlock[levelCard.Item2], (progress, b) => progress.Unlock[levelCard.Item2] = b));
            }
        }
    }
}
