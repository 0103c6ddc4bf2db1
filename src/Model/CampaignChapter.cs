/*
 * A named chapter whose levels Campaign.byName searches in list order.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class CampaignChapter
    {
        public string Name;
        public List<CampaignLevel> Levels;
    }
}
