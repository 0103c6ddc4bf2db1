/*
 * A persistent singleton that records the current level and gameplay settings and switches scenes
 * behind a loading animation. On first start it selects the menu level, shows the loading
 * animation and waits for the DataLayer to finish. It then creates the settings manager and loads
 * the menu. Each scene load shows the animation first; EndLoadingTransition hides it again.
 */
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class LevelLoader : Singleton<LevelLoader>
    {
        public const string MenuScene = "Menu";
        public const string GameScene = "Game";
        public const string EditorScene = "Editor";
        public const string SettingsScene = "Settings";
        public const string DebugConsoleScene = "Debug Console";
        public const string MenuLevel = "Sandbox";

        /// <summary>
        /// Static so it survives scene loads; null until the first Awake selects the menu level.
        /// </summary>
        public static string LoadedLevel;

        [SerializeField] private LoadingAnimation loadingAnimation;

        private void Awake()
        {
            // Runs only for the instance that survives base.Awake and only before any level has
            // been chosen, so copies of this object in later scenes skip setup.
            if (base.Awake() && LoadedLevel == null)
            {
                SetLevel(MenuLevel, new GameplaySettings(GameplayType.None, PlayerType.P1));
                var dataLayer = Singleton<DataLayer>.Instance;
                dataLayer.OnProgress += loadingAnimation.UpdateInfo;
                // Handlers run in subscription order, so reading Instance creates the settings
                // manager before the menu scene loads.
                dataLayer.OnComplete += () => _ = Settings.SettingsManager.Instance;
                dataLayer.OnComplete += LoadMenu;
                loadingAnimation.Show(false);
            }
        }

        public void LoadLevel(string level, GameplaySettings settings)
        {
            SetLevel(level, settings);
            Load(GameScene, level);
        }

        public void LoadMenu()
        {
            SetLevel(MenuLevel, new GameplaySettings(GameplayType.None, PlayerType.P1));
            Load(MenuScene, "Menu");
        }

        public void LoadEditor()
        {
            Load(EditorScene, "Editor");
        }

        public void ReloadScene()
        {
            // Reloads whichever scene is active, keeping the current level and gameplay settings.
            Load(SceneManager.GetActiveScene().name, LoadedLevel);
        }

        public void EndLoadingTransition(bool animate)
        {
            loadingAnimation.Hide(animate);
        }

        private static void SetLevel(string level, GameplaySettings settings)
        {
            LoadedLevel = level;
            GameManager.CurrentGameplaySettings = settings;
        }

        private void Load(string scene, string info)
        {
            loadingAnimation.UpdateInfo(info);
            loadingAnimation.Show(true);
            SceneManager.LoadScene(scene);
        }
    }
}
