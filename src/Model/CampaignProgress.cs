/*
 * Holds campaign results keyed by chapter name, with each chapter's results keyed by level name;
 * level lookups search all chapters for the one owning that level.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Model
{
    public class CampaignProgress
    {
        public Dictionary<string, ChapterResults> ChapterResults = new Dictionary<string, ChapterResults>();

        public ChapterResults getChapterbyLevel(string level)
        {
            // Rebuilt on every call; ToDictionary throws if a level name appears in two chapters,
            // and an unknown level throws KeyNotFoundException below.
            var levelChapterMapping = ChapterResults.Keys.SelectMany(key => ChapterResults[key].Levels.Select(l => new {chapter = key, level = l.Key}))
                .ToDictionary(entry => entry.level, entry => entry.chapter);
            return ChapterResults[levelChapterMapping[level]];
        }

        public ChapterResults getChapter(string chapter)
        {
            return ChapterResults[chapter];
        }

        public void setChapter(string chapter, ChapterResults value)
        {
            ChapterResults[chapter] = value;
        }

        public LevelChapterResult getLevel(string level)
        {
            return getChapterbyLevel(level).Levels[level];
        }

        public void setLevel(string level, LevelChapterResult value)
        {
            // Only overwrites a level already listed in a chapter; a new level name fails the
            // lookup instead of being added.
            getChapterbyLevel(level).Levels[level] = value;
        }
    }

    [System.Serializable]
    public class ChapterResults
    {
        /// <summary>
        /// True for a chapter with no levels, since All holds on an empty set.
        /// </summary>
        public bool Finished => Levels.Values.All(lvl => lvl.Time.HasValue);
        public bool Unlocked = false;

        public MedalType Medal;
        public Dictionary<string, LevelChapterResult> Levels = new Dictionary<string, LevelChapterResult>();
    }
}
