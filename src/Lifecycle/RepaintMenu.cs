/*
 * Once every scene has loaded, recolors level materials for the level the player would continue,
 * falling back to the campaign's last level.
 */
using System.Linq;
using Assets.Base.Scripts;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Lifecycle
{
    public class RepaintMenu : SceneMonoBehaviour
    {
        protected override void AllScenesLoaded()
        {
            var datalayer = DataLayer.Instance;
            var gm = GameManager.Instance;
            // A null ContinueLevel selects the last level; Last() throws if Levels is empty.
            string lastLoadedLevelName = datalayer.CampaignManager.ContinueLevel ?? datalayer.CampaignManager.Levels.Last().Name;
            gm.MaterialProvider.UpdateLevelColors(datalayer.LevelsData.LoadLevel(lastLoadedLevelName));

        }
    }
}
