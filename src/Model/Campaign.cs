/*
 * Holds a campaign's chapters and medal definitions, and finds levels by name across all chapters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class Campaign
    {
        public List<CampaignChapter> Chapters = new List<CampaignChapter>();
        public Dictionary<MedalType, Medal> Medals = new Dictionary<MedalType, Medal>();
        /// <summary>
        /// Flattens chapters in order and returns the first exact Name match, or null when none
        /// matches.
        /// </summary>
        public CampaignLevel byName(string level) {
            return Chapters.SelectMany(ch => ch.Levels).FirstOrDefault(l => l.Name == level);
        }
    }
}
