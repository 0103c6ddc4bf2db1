/*
 * Runs two confirmation flows on the reset screen. Each button creates a dialog from DialogPrefab
 * with two actions: the first action, like a background click, only destroys the dialog, and the
 * second carries out the change before destroying it. Resetting restores settings through
 * SettingsManager, while deleting progress clears stored campaign and unlock data and reloads the
 * menu.
 */
using System;
using Assets.Core.Extensions;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Components.Generic;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ResetUi : MonoBehaviour
    {
        public ButtonUi ResetSettings;
        public ButtonUi DeleteProgress;
        public Dialog DialogPrefab;

        void Awake()
        {
            ResetSettings.OnSelected += delegate 
            {
                var dialog = Instantiate(DialogPrefab);
                dialog.TitleLabel = "Reset Settings".ToUpper();
                dialog.Message = "Are you sure you want to reset all settings to default".ToUpper();

                // Each action takes a glyph label, two colours and a callback. This one only
                // closes the dialog and changes nothing.
                dialog.AddAction("\uE14C", Color.white, "0x333333".hexToColor(), delegate
                {
                    Destroy(dialog.gameObject);
                });

                dialog.AddAction("\uE5D5", "0xFF5252".hexToColor(), Color.white, delegate
                {
                    // Every setting is reset through the one SettingsManager call.
                    Settings.SettingsManager.Instance.Reset();

                    Destroy(dialog.gameObject);
                });

                dialog.OnBackgroundClicked += delegate
                {
                    Destroy(dialog.gameObject);
                };
            };

            DeleteProgress.OnSelected += delegate
            {
                var dialog = Instantiate(DialogPrefab);
                dialog.TitleLabel = "delete your progress".ToUpper();
                dialog.Message = "are you sure you want to delete all your progress".ToUpper();


                dialog.AddAction("\uE14C", Color.white, "0x333333".hexToColor(), delegate
                {
                    Destroy(dialog.gameObject);
                });

                dialog.AddAction("\uE872", "0xFF5252".hexToColor(), Color.white, delegate
                {
                    // Clears campaign progress and unlocked levels, then drops MainMenu's cached
                    // lastProgress so the reloaded menu holds no reference to the cleared
                    // progress.
                    DataLayer.Instance.CampaignManager.CampaignProgressData.Clear();
                    DataLayer.Instance.UnlockedLevelsManager.Clear();
                    MainMenu.lastProgress = null;

                    // The menu load is requested before the dialog is destroyed, and both happen
                    // in this one callback.
                    LevelLoader.Instance.LoadMenu();

                    Destroy(dialog.gameObject);
                });

                dialog.OnBackgroundClicked += delegate
                {
                    Destroy(dialog.gameObject);
                };
            };
        }
    }
}
