/*
 * Sets up the main menu scene. It keeps campaign and unlock progress in static fields that outlive
 * scene reloads and loads the Settings scene additively, plus the Calibration scene when needed.
 * After all scenes load, it registers navigation nodes and wires the menu buttons. Moving off the
 * root path pauses time and hides the main nav, toasts and joystick, and returning to the root
 * restores them.
 */
using System;
using System.Linq;
using Assets.Base.Scripts;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Accelerometer = Assets.Base.Scripts.input.Accelerometer;

namespace Assets.Scripts.UI
{
    public class MainMenu : SceneMonoBehaviour
    {
        /// <summary>
        /// These are static so they survive reloads of this scene; LevelPreview.gainUnlock compares
        /// them and copies changed values from currentProgress into lastProgress.
        /// </summary>
        public static ProgressData lastProgress;
        public static ProgressData currentProgress;

        [SerializeField] private Dialog dialogPrefab;
        public ButtonUi PlayButton;
        public ButtonUi BuildButton;
        public ButtonUi SettingsButton;
        public GameObject MainNav;
        public Base.Scripts.input.JoystickManager JoystickManager;

        private NavManager navigation;
        private DataLayer dataLayer;

        protected override void Awake()
        {
            base.Awake();

            navigation = NavManager.Instance;
            navigation.OnNavigationChange += NavChange;

            dataLayer = Singleton<DataLayer>.Instance;

            // This runs only on the first Awake. lastProgress is built before the managers Load,
            // so it holds the state from before loading, while currentProgress is built
            // afterwards; later Awakes keep the earlier lastProgress.
            if (lastProgress == null)
            {
                lastProgress = new ProgressData(dataLayer.CampaignManager.Progress, dataLayer.UnlockedLevelsManager.Levels);
                dataLayer.CampaignManager.Load();
                dataLayer.UnlockedLevelsManager.Load();
            }
            
            currentProgress = new ProgressData(dataLayer.CampaignManager.Progress, dataLayer.UnlockedLevelsManager.Levels);

            SceneManager.LoadScene("Settings", LoadSceneMode.Additive);

            // Calibration is loaded only when the device has an accelerometer and the gyro
            // settings ask for it.
            if (Accelerometer.IsSupported && dataLayer.SettingsDataManager.Value.GyroSettings.TriggerCalibration)
            {
                SceneManager.LoadScene("Calibration", LoadSceneMode.Additive);
            }
        }

        protected override void AllScenesLoaded()
        {
            CameraManager.Instance[PlayerType.P1].gameObject.AddComponent<OffsetCamera>().Offset = new Vector3(3f, 0, 3f);

            Time.timeScale = 1f;

            navigation.AddNode("Chapters");
            foreach (var campaignChapter in dataLayer.CampaignManager.Campaign.Chapters)
            {
                navigation.AddNode(campaignChapter.Name, "Chapters");
            }
            navigation.AddNode("Arena");

            PlayButton.OnSelected += () => navigation.Navigate("Play");
            BuildButton.OnSelected += onBuild;
            SettingsButton.OnSelected += () => navigation.Navigate("Options");

            // The button is hidden off desktop, but onBuild still rechecks, and desktop WebGL
            // players get the dialog instead of the editor.
            BuildButton.gameObject.SetActive(SystemInfo.deviceType == DeviceType.Desktop);
        }

        private void NavChange(NavLink navlink, System.Collections.Generic.IEnumerable<string> chunks)
        {
            // Root means an empty path; any deeper path sets timeScale to 0, which pauses the game
            // behind the menu.
            bool root = chunks.Count() == 0;

            Time.timeScale = root ? 1 : 0;
            MainNav.SetActive(root);
            Toasts.Instance.gameObject.GetComponent<Canvas>().enabled = root;
            JoystickManager.gameObject.SetActive(root);
        }

        public void OnDestroy()
        {
            // Time.timeScale is global, so leaving this scene while paused would otherwise carry a
            // timeScale of 0 into the next scene.
            Time.timeScale = 1f;
        }

        private void onBuild()
        {
            if (SystemInfo.deviceType == DeviceType.Desktop && Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Singleton<LevelLoader>.Instance.LoadEditor();     
            }
            else
            {
                Dialog dialog = Instantiate(dialogPrefab);
                dialog.TitleIcon = "\uE88E";
                dialog.TitleLabel = "Level editor".ToUpper();
                dialog.Message = "Level editor is only available on PC at the moment.".ToUpper();
                dialog.AddAction("\uE5CA", "0x0066ff".hexToColor(), Color.white, () => Destroy(dialog.gameObject));
                dialog.OnBackgroundClicked += () => Destroy(dialog.gameObject);
            }
        }
    }
}
