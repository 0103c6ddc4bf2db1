/*
 * Fills a player-type switchbox with the human players' types, restores the saved race selection,
 * and writes each change back to the race player settings and saves them.
 */
using System.Linq;
using UnityEngine;
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts.Model;

namespace Assets.Scripts.UI.Menu
{
    public class ChapterPlayerSettings : MonoBehaviour
    {
        [SerializeField]
        Switchbox players;

        void Awake()
        {
            var settings = Singleton<DataLayer>.Instance.SettingsDataManager.Settings.Value;
            players.As<PlayerType>().List.Value = Singleton<DataLayer>.Instance.Players.HumanPlayers.Select(p => p.PlayerType);
            players.As<PlayerType>().Values.OnValueChanged += player =>
            {
                // Mutates the settings object captured at wake, then persists it.
                settings.PlayerSettings[LevelType.Race] = player.ToArray();
                Singleton<DataLayer>.Instance.SettingsDataManager.Settings.Save();
            };
            // The handler is attached first, so it also receives this initial value if the
            // switchbox raises a change for it.
            players.As<PlayerType>().Values.Value = settings.PlayerSettings[LevelType.Race];
        }

    }
}
