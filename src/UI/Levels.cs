/*
 * Shows one campaign chapter as a row of level cards and lets the player open a level, continue
 * the campaign, or roll back progress. Awake registers a navigation link per chapter whose
 * callback calls Init, and RemoveLastLevel and update both rely on the campaignChapter that Init
 * sets. Init tints the background, rebuilds the cards through createLevels and createLevelCard,
 * and fills levelCards. RemoveLastLevel later uses those cards to relock levels and hide times.
 * After each change, update refreshes the Rollback and Continue buttons from the shared campaign
 * progress, and the rollback path then saves it.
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


namespace Assets.Scripts.UI
{
    public class Levels : LevelPreview
    {
        [SerializeField] private RectTransform cardContainer;
        [SerializeField] private ButtonUi Continue;
        public ButtonUi Rollback;
        public UnityEngine.UI.RawImage RawImage;
        public Dialog DeleteDialogPrefab;

        private CampaignChapter campaignChapter;
        /// <summary>
        /// Cards keyed by level name. RemoveLastLevel looks cards up here, so every level in the
        /// shown chapter's results needs an entry.
        /// </summary>
        private readonly Dictionary<string, LevelCard> levelCards = new Dictionary<string, LevelCard>();

        private CampaignManager campaign;

        private void Awake()
        {
            campaign = Singleton<DataLayer>.Instance.CampaignManager;

            foreach (var chapter in campaign.Campaign.Chapters)
            {
                NavLink navLink = gameObject.AddComponent<NavLink>();
                // The foreach variable is fresh on each pass, so each link keeps its own chapter
                // and builds that chapter's cards.
                navLink.Register(chapter.Name, () => Init(chapter));
            }

            Rollback.OnSelected += onRollback;
            Continue.OnSelected += () =>
            {
                Singleton<SoundManager>.Instance.UIButton();
                // Loads the campaign's stored continue level in campaign mode with the race player
                // settings. updateContinueButton shows this button only when that level belongs to
                // the shown chapter.
                Singleton<LevelLoader>.Instance.LoadLevel(campaign.ContinueLevel, new GameplaySettings(GameplayType.Campaign, Singleton<DataLayer>.Instance.SettingsDataManager.Value.PlayerSettings[LevelType.Race]));
            };

            gameObject.SetActive(false);
        }

        private void RemoveLastLevel()
        {
            ChapterResults chapterResults = campaign.Progress.ChapterResults[campaignChapter.Name];

            // The first level of the results is the reference level, and this method never relocks
            // it.
            string currentRefLevelId = chapterResults.Levels.First().Key;
            var reverseLevels = chapterResults.Levels.Reverse();

            bool currentFound = false;

            // Walks the levels from last to first. For example, with A, B and C unlocked and D
            // locked, D is skipped, C is relocked, and B then loses its time.
            foreach (var levelKv in reverseLevels)
            {
                if (!currentFound && levelKv.Value.Unlocked)
                {
                    if (levelKv.Key != currentRefLevelId)
                    {
                        levelKv.Value.Unlocked = false;
                        levelCards[levelKv.Key].Lock(true);
                        currentFound = true;
                    }
                }
                else if (currentFound)
                {
                    // Runs on the entry right after the relocked one, which is the level before it
                    // in normal order. Clearing its time marks it as unfinished, and the loop
                    // stops here.
                    levelKv.Value.Time = null;
                    levelCards[levelKv.Key].HideTime(true);
                    break;
                }
            }

            // If no level besides the first is unlocked, nothing is relocked, but the buttons are
            // still refreshed and the progress is saved.
            update();
            campaign.Save();
        }

        private void updateRollbackButton()
        {
            var levelResults = campaign.Progress.ChapterResults[campaignChapter.Name].Levels.Values;
            // Shown only when some but not all levels have a time. For example, with three levels
            // and one time the button shows; with zero or three times it hides, and an empty
            // chapter also hides it.
            bool enable = levelResults.Any(l => l.Time != null) && !levelResults.All(l => l.Time != null);

            Rollback.gameObject.SetActive(enable);
        }

        public void Init(CampaignChapter campaignChapter)
        {
            this.campaignChapter = campaignChapter;

            // Takes the last unlocked chapter in campaign order. First throws if no chapter is
            // unlocked.
            CampaignChapter firstChapter = campaign.Campaign.Chapters.Where(ch => campaign.Progress.getChapter(ch.Name).Unlocked).Reverse().First();
            Level firstLevel = Singleton<DataLayer>.Instance.LevelsData.LoadLevel(firstChapter.Levels[0].Name);
            Level chapterLevel = Singleton<DataLayer>.Instance.LevelsData.LoadLevel(campaignChapter.Levels[0].Name);

            int oldHue = chapterLevel.MediumColor.hexToColor().getHue();
            int newHue = firstLevel.MediumColor.hexToColor().getHue();

            // Shifts the background by the hue difference between this chapter's first level and
            // that chapter's first level. For example, hues 120 and 200 give -80, and the
            // difference is 0 when this chapter is the last unlocked one.
            RawImage.material.SetFloat("_HueAmount", oldHue - newHue);

            // Old cards are destroyed before new ones are created, so switching chapters doesn't
            // stack cards.
            cardContainer.gameObject.transform.DestroyChildren();

            createLevels(campaignChapter);
            update();
        }

        private void update()
        {
            updateRollbackButton();
            updateContinueButton();
        }

        private void updateContinueButton()
        {
            string cont = campaign.ContinueLevel;

            // Continue appears only if the stored continue level is one of this chapter's levels.
            Continue.gameObject.SetActive(campaignChapter.Levels.Any(l => l.Name == cont));
        }

        private void createLevels(CampaignChapter campaignChapter)
        {
            for (int i = 0; i < campaignChapter.Levels.Count; i++)
            {
                // Declared inside the loop, so each selection handler captures its own level name
                // rather than the last one.
                string currentId = campaignChapter.Levels[i].Name;

                LevelCard card = createCard(cardContainer);

                // The chapter's medal decides the card mode: a completed chapter shows level
                // medals, and otherwise cards show times.
                MedalType campaignMedal = campaign.Progress.getChapter(campaignChapter.Name).Medal;
                createLevelCard(currentId, campaign.Next(currentId),
                    campaignMedal != MedalType.None, card,
                    currentId.ToUpper());
                card.OnLevelSelected += (success) =>
                {
                    if (!success) return;
                    Singleton<LevelLoader>.Instance.LoadLevel(currentId,
                        new GameplaySettings(
                            campaign.IsCampaign(currentId) ? GameplayType.Campaign : GameplayType.Practice,
                                Singleton<DataLayer>.Instance.SettingsDataManager.Value.PlayerSettings[LevelType.Race]));
                };
                // The indexer overwrites any card stored earlier under the same name.
                levelCards[currentId] = card;
            }
        }

        private void createLevelCard(string current, string nextId, bool complete, LevelCard card, string title)
        {
            LevelChapterResult chapterResult = campaign.Progress.getLevel(current);
            bool locked = !chapterResult.Unlocked;

            // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
            // thumbnail.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(Singleton<DataLayer>.Instance.LevelsData.LoadLevel(current).Thumbnail);

            card.Setup(texture, title);

            // Only unlocked cards get the unlock call, with gainUnlock's result built from a
            // getter and setter on the level's Unlocked flag.
            if (!locked)
                card.Unlock(
                    gainUnlock(progress => progress.Campaign.getLevel(current).Unlocked, (progress, b) => progress.Campaign.getLevel(current).Unlocked = b));

            if (complete)
            {
                // In a completed chapter, levels without a medal show nothing extra.
                if (campaign.Progress.getLevel(current).Medal != MedalType.None)
                {
                    card.ShowMedal(
                        gainUnlock(
                            progress => progress.Campaign.getLevel(current).Medal,
                            (progress, b) => progress.Campaign.getLevel(current).Medal = b), 
                        campaign.Campaign.Medals[campaign.Progress.getLevel(current).Medal]);
                }
            }
            else
            {
                // Times appear only for levels that have a time and a following level.
                if (nextId != null && chapterResult.Time != null)
                {
                    // A null bonus counts as 0.
                    int potentialBonus = (int) (campaign.Progress.getLevel(nextId).Bonus ?? 0);
                    bool recordTime = gainUnlock(
                        progress => progress.Campaign.getLevel(current).Time,
                        (progress, b) => progress.Campaign.getLevel(current).Time = b);

                    card.ShowTime(recordTime, potentialBonus);
                }
            }
        }

        private void onRollback()
        {
            // Each action and a background click destroy the dialog, and only the second action
            // removes progress first.
            Dialog dialog = Instantiate(DeleteDialogPrefab);
            dialog.TitleIcon = "\uE872";
            dialog.TitleLabel = "Remove last level progress".ToUpper();
            dialog.Message = "Are you sure you want to delete last level progress".ToUpper();
            dialog.AddAction("\uE14C", Color.white, "0x333333".hexToColor(), () => Destroy(dialog.gameObject));
            dialog.AddAction("\uE5D5", "0xFF5252".hexToColor(), Color.white, () =>
            {
                RemoveLastLevel();
                Destroy(dialog.gameObject);
            });
            dialog.OnBackgroundClicked += () => Destroy(dialog.gameObject);
        }
    }
}
