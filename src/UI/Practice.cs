/*
 * Lists every playable level that is neither an arena nor a campaign level as a card that launches
 * it as a custom race. Awake builds the cards and queues the unlocked ones with their level names
 * in anims. Start, which Unity runs after Awake, then calls Unlock on each queued card with
 * gainUnlock's result, built from a getter and setter on the stored unlock flag. A text object is
 * shown instead when no level qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.Sounds;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Navigation;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Assets.Scripts.UI
{
    public class Practice : LevelPreview
    {
        /// <summary>
        /// Filled during Awake and read in Start. It is cleared at the top of createLevels, so a
        /// rebuild doesn't queue cards twice.
        /// </summary>
        private readonly List<Tuple<LevelCard, string>> anims = new List<Tuple<LevelCard, string>>(); 

        [SerializeField] private RectTransform cardContainer;
        [SerializeField] private GameObject noLevelText;

        private DataLayer data;

        private void Awake()
        {
            data = Singleton<DataLayer>.Instance;

            NavLink nav = gameObject.AddComponent<NavLink>();
            nav.Register("Practice");

            createLevels();

            gameObject.SetActive(false);
        }

        private void createLevels()
        {
            anims.Clear();

            // A set makes the campaign-exclusion check a fast lookup per level.
            ISet<string> campaignLevels =
                data.CampaignManager.Levels.Select(s => s.Name).ToSet();

            var levels = data
                .LevelsData.Levels
                .Select(n => data.LevelsData.LoadLevel(n))
                .Where(l => l.Playable)
                .Where(l => l.LevelType != LevelType.Arena && !campaignLevels.Contains(l.Name))
                .ToList();

            foreach (Level level in levels)
            {
                LevelCard card = createCard(cardContainer);

                // A level counts as unlocked if it is unlocked by default or recorded as unlocked
                // in the unlocked-levels data.
                bool unlocked = level.UnlockedByDefault || data.UnlockedLevelsManager.Levels[level.Name];
                createLevelCard(!unlocked, card, level);

                card.OnLevelSelected += (success) =>
                {
                    if (success)
                    {
                        Singleton<LevelLoader>.Instance.LoadLevel(level.Name, new GameplaySettings(GameplayType.CustomRace, Singleton<DataLayer>.Instance.SettingsDataManager.Value.PlayerSettings[LevelType.Race]));
                    }
                };
            }

            // Shows the placeholder text only when the filtered list is empty.
            noLevelText.SetActive(levels.None());
        }

        private void createLevelCard(bool lockCard, LevelCard card, Level level)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(level.Thumbnail);

            card.Setup(texture, level.Name.ToUpper());

            // Locked cards are not queued, so Start never calls Unlock on them.
            if (!lockCard) anims.Add(Tuple.Create(card, level.Name));
        }

        private void Start()
        {
            foreach (var levelCard in anims)
            {
                levelCard.Item1.Unlock(
                        gainUnlock(progress => progress.Unlock.TryGetValue(levelCard.Item2, out var unlocked) && unlocked, (progress, b) => progress.Unlock[levelCard.Item2] = b));  
            }
        }
    }
}
