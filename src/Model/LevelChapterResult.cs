/*
 * Serializable record of a level's unlock flag, optional time values and earned medal.
 */
using System;

namespace Assets.Scripts.Model {
    [Serializable]
    public class LevelChapterResult {
        public bool Unlocked;
        public float? Time;
        public float? Bonus;
        public float? PersonalBest;
        public MedalType Medal;
    }
}
