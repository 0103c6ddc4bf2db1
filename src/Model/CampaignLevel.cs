/*
 * One level's name, an integer time, and integer values keyed by medal type.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class CampaignLevel
    {
        public string Name;
        public int Time;
        public Dictionary<MedalType, int> Medals;
    }
}
