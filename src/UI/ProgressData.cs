/*
 * Pairs a campaign progress object with a string-keyed map of unlock flags, storing both exactly
 * as passed.
 */
namespace Assets.Scripts.UI
{
    using System.Collections.Generic;
    using Scripts.Model;

    public class ProgressData
    {
        public CampaignProgress Campaign;

        public Dictionary<string, bool> Unlock;

        public ProgressData(CampaignProgress campaign, Dictionary<string, bool> unlock)
        {
            this.Campaign = campaign;
            this.Unlock = unlock;
        }
    }
}
