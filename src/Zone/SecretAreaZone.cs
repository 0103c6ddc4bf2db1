/*
 * Unlocks the level named LevelName when a collider with a HumanController enters, saving only
 * when that flag changes from false to true.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.Zone
{
    public class SecretAreaZone : MonoBehaviour
    {
        public string LevelName;

        private void OnTriggerEnter(Collider other)
        {
            var levels = DataLayer.Instance.UnlockedLevelsManager;
            if (other.GetComponent<HumanController>() && !levels[LevelName])
            {
                levels[LevelName] = true;
                levels.Save();
            }
        }
    }
}
