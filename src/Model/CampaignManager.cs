/*
 * Tracks a player's progress through a campaign of chapters and levels, keeping the campaign
 * definition and the progress in two Data wrappers over JsonIoLayer backends. After progress
 * loads, ensureConsistentModel adds missing entries and repairs unlock state against the campaign.
 * SaveTime records a run, updates best time and medals, unlocks what follows and saves both
 * stores. Next, NextGlobal and Prev move between levels by name in chapter order.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Model.LevelLoading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.utils;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class CampaignManager
    {
        public CampaignManager(JsonIoLayer campaignLayer, JsonIoLayer campaignProgressLayer)
        {
            CampaignData = new Data<Campaign>(campaignLayer);
            CampaignProgressData = new Data<CampaignProgress>(campaignProgressLayer, () => new CampaignProgress());
            // The consistency pass runs after each progress load and reads Campaign, so campaign
            // data must be loaded before progress, as Load does.
            CampaignProgressData.OnLoad += ensureConsistentModel;
        }

        public Data<CampaignProgress> CampaignProgressData { get; }

        public CampaignProgress CampaignProgress => CampaignProgressData.Value;

        public Data<Campaign> CampaignData { get; }

        public Campaign Campaign => CampaignData.Value;

        /// <summary>
        /// Requires at least one chapter with at least one level, since the first level is indexed
        /// directly.
        /// </summary>
        private void ensureConsistentModel()
        {
            //Initialize missing level parameters
            foreach (var chapter in Campaign.Chapters)
            {
                // Saved progress may lack entries for some campaign chapters or levels; creating
                // them here lets later getChapter and getLevel calls find every name.
                if (!Progress.ChapterResults.ContainsKey(chapter.Name))
                {
                    Progress.ChapterResults.Add(chapter.Name, new ChapterResults());
                }
                var chapterResult = Progress.getChapter(chapter.Name);
                foreach (var level in chapter.Levels)
                {
                    if (!chapterResult.Levels.ContainsKey(level.Name))
                    {
                        chapterResult.Levels.Add(level.Name, new LevelChapterResult());
                    }
                }
            }
        
            // The first level and its chapter are always unlocked, which also guarantees that the
            // reverse walk below meets an unlocked chapter.
            var c0 = Campaign.Chapters[0];
            var l0 = c0.Levels[0].Name;
            Progress.getChapterbyLevel(l0).Unlocked = true;
            Progress.getLevel(l0).Unlocked = true;
            bool done = false;
            // Walks chapters from last to first: the first unlocked one met is the furthest
            // reached and is left as is, and every earlier chapter is unlocked. Example: with
            // chapters A, B and C and only B unlocked, C is skipped, B sets done, then A is
            // unlocked.
            foreach (var chapter in Campaign.Chapters.AsEnumerable().Reverse())
            {
                if (!done && Progress.getChapter(chapter.Name).Unlocked)
                {
                    done = true;
                    continue;
                }

                if (done)
                {
                    var chapterResult = Progress.getChapter(chapter.Name);
                    chapterResult.Unlocked = true;

                    var chapterLevels = chapter.Levels.Select(l => l.Name);
                    // An earlier chapter that is not finished has its levels' times and bonuses
                    // cleared and relocked, leaving only its first level open, so IsCampaign is
                    // true again for those levels.
                    if (!chapterResult.Finished)
                    {
                        foreach (var level in chapterLevels)
                        {
                            Progress.getLevel(level).Time = null;
                            Progress.getLevel(level).Bonus = null;
                            Progress.getLevel(level).Unlocked = false;
                        }

                        Progress.getLevel(chapter.Levels[0].Name).Unlocked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the level's updated progress entry; the bonus passes to the next level only
        /// within the same chapter.
        /// </summary>
        public LevelChapterResult SaveTime(CampaignLevel level, float time, float bonus = 0)
        {
            var levelResult = Progress.getLevel(level.Name);
            // A null best counts as float.MaxValue, so the first run always sets it; a stored best
            // of 12.5 and a time of 10 leaves 10.
            levelResult.PersonalBest = Mathf.Min(levelResult.PersonalBest ?? float.MaxValue, time);
            // Takes the last medal entry whose threshold the best time meets: with thresholds 30,
            // 20 and 15 in that order and a best of 18, the 20 entry wins. With no match the key
            // is default and the stored medal stays.
            var bestMedal = level.Medals.LastOrDefault(mt => levelResult.PersonalBest <= mt.Value).Key;
            if (bestMedal != default)
            {
                levelResult.Medal = bestMedal;
            }

            // The level is marked unlocked in the shared unlocked-levels store and saved on every
            // call, campaign run or not.
            var unlockedLevels = Singleton<DataLayer>.Instance.UnlockedLevelsManager;
            unlockedLevels[level.Name] = true;
            unlockedLevels.Save();
            // Only a completion made while no campaign time is stored records Time and unlocks the
            // next level.
            if (IsCampaign(level.Name))
            {
                levelResult.Time = time;

                // Crossing into the next chapter unlocks that chapter and its first level but
                // gives no bonus.
                bool last = Next(level.Name) == null;
                var nextGlobal = NextGlobal(level.Name);
                if (nextGlobal != null)
                {
                    Progress.getChapterbyLevel(nextGlobal).Unlocked = true;
                    Progress.getLevel(nextGlobal).Unlocked = true;
                    if (!last)
                    {
                        Progress.getLevel(nextGlobal).Bonus = bonus;
                    }
                }
            }

            // Once the chapter is finished, every save recomputes its medal from all of its
            // levels.
            if (Progress.getChapterbyLevel(level.Name).Finished)
            {
                CalculateMedal(level.Name);
            }

            Save();

            return levelResult;
        }


        /// <summary>
        /// Maps each level's medal to its position among MedalType's values, or -1 when it has
        /// none, and floors the mean. Positions 2, 1 and -1 give 2/3, which floors to 0, the first
        /// MedalType value. A negative mean leaves the chapter medal unchanged.
        /// </summary>
        private void CalculateMedal(string name)
        {
            var chapter = Campaign.Chapters.First(c => c.Levels.Any(l => l.Name == name));
            var medals = new List<int>();
            foreach (var level in chapter.Levels)
            {
                var medal = Progress.getLevel(level.Name).Medal;
                medals.Add(medal == default ? -1 : Utils.getEnumValues<MedalType>().IndexOf(medal));
            }

            var avg = Mathf.FloorToInt((float)medals.Sum() / medals.Count);
            if (avg >= 0)
            {
                Progress.getChapterbyLevel(name).Medal = Utils.getEnumValues<MedalType>().ToList()[avg];
            }
        }

        /// <summary>
        /// Returns the following level in the same chapter, or null at the chapter's last level;
        /// LINQ First throws if the name is in no chapter.
        /// </summary>
        public string Next(string name)
        {
            var chapter = Campaign.Chapters.First(c => c.Levels.Any(l => l.Name == name));
            var index = chapter.Levels.IndexOf(level => level.Name == name);
            if (index >= chapter.Levels.Count - 1)
            {
                return null;
            }

            return chapter.Levels[++index].Name;
        }

        /// <summary>
        /// Falls back to the first level of the following chapter and returns null only after the
        /// campaign's final level.
        /// </summary>
        public string NextGlobal(string id)
        {
            var next = Next(id);
            if (next != null)
            {
                return next;
            }
            var chapterIndex = Campaign.Chapters.IndexOf(c => c.Levels.Any(l => l.Name == id));
            if (chapterIndex >= Campaign.Chapters.Count - 1)
            {
                return null;
            }

            return Campaign.Chapters[++chapterIndex].Levels.First().Name;

        }

        /// <summary>
        /// Stays within the chapter and returns null at its first level.
        /// </summary>
        public string Prev(string id)
        {
            var chapter = Campaign.Chapters.First(c => c.Levels.Any(l => l.Name == id));
            var index = chapter.Levels.IndexOf(level => level.Name == id);
            if (index <= 0)
            {
                return null;
            }

            return chapter.Levels[--index].Name;
        }

        /// <summary>
        /// True while no campaign time is stored for the level, that is before its first recorded
        /// completion or after a reset.
        /// </summary>
        public bool IsCampaign(string levelName) => Progress.getLevel(levelName).Time == null;

        public void Load()
        {
            CampaignData.Load();
            CampaignProgressData.Load();
        }

        public void Save()
        {
            CampaignData.Save();
            CampaignProgressData.Save();
        }

        public void Clear()
        {
            CampaignData.Clear();
            CampaignProgressData.Clear();
        }

        public CampaignProgress Progress => CampaignProgress;

        public IEnumerable<CampaignLevel> Levels => Campaign.Chapters.SelectMany(ch => ch.Levels);

        /// <summary>
        /// The first level in chapter order without a recorded time, or null when every level has
        /// one.
        /// </summary>
        public string ContinueLevel => Levels.FirstOrDefault(l => Progress.getLevel(l.Name).Time == null)?.Name;


    }
}
