/*
 * Connects the level builder's toolbar to BuilderManager actions, puts actions that leave the
 * current level behind an unsaved-changes dialog, and picks the level to open on entry. Awake
 * caches the DataLayer and BuilderManager singletons and subscribes every handler. Start then
 * binds the breadcrumb trail and loads a level through builder, so it relies on Awake having set
 * builder first. Navigation events keep the main camera in step with the editor camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.LevelEditor.Ui.Level;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Components;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Navigation;
using RTEditor;
using RTEditor.UI.MenuBarPopups;
using UnityEngine;

namespace Assets.Scripts.Builder.InGame
{
	public class BuilderUi : MonoBehaviour
	{
		public Breadcrumps Breadcrumps;
		public ButtonUi Edit, Menu, Add, Play, Back, Save, Load, Delete, Options;

        [SerializeField]
        private ButtonUi AddCointernButton;

        [SerializeField]
        private SwitchToggle ReplaceToggle;

        [SerializeField]
        private LevelSettings levelSettingsDialog;

	    public SelectDialog selectDialogPrefab;

		private BuilderManager builder;
		private DataLayer dataLayer;

		[SerializeField] private Dialog dialogPrefab;

		private void Awake()
		{
			dataLayer = Singleton<DataLayer>.Instance;
		    builder = BuilderManager.Instance;
            // Requires the object tagged MainCamera to carry an EffectSnapshot; the Camera is then
            // read from that same object.
            Camera mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<EffectSnapshot>().GetComponent<Camera>();

            bool lastIsOrtho = false;
            NavManager.Instance.OnNavigationChange += (navlink, chunks) => {
                // The handler captures lastIsOrtho, so the flag survives between events. A
                // non-empty chunk list saves the editor camera's orthographic flag and copies its
                // transform and projection onto the main camera. An empty list writes the saved
                // flag back to the editor camera.
                if (chunks.Any())
                {
                    lastIsOrtho = EditorCamera.Instance.Camera.orthographic;
                    mainCam.transform.Copy(EditorCamera.Instance.transform);
                    mainCam.orthographic = EditorCamera.Instance.Camera.orthographic;
                    mainCam.orthographicSize = EditorCamera.Instance.Camera.orthographicSize;
                }
                else
                {
                    EditorCamera.Instance.Camera.orthographic = lastIsOrtho;
                }

            };
            Edit.OnSelected += () => levelSettingsDialog.Show();
            // Menu, Add, Play and a level picked in Load all pass through warnSave because they
            // can replace the open level. Save and Delete go through warn, which only reports
            // exceptions.
            Menu.OnSelected += () => warnSave(() => Singleton<LevelLoader>.Instance.LoadMenu());

            Add.OnSelected += () => warnSave(() => builder.CreateLevel());

		    Save.OnSelected += () => warn(() => builder.SaveLevel(), "Unable To Save Level");
            Load.OnSelected += () => ShowAvailableLevels(); 
            Back.OnSelected += () => builder.LoadPrevious();

            Play.OnSelected += () => warnSave(PlayLevel);

            Delete.OnSelected += () => warn(() => builder.Delete(), "Unable To Delete Level");
            Options.OnSelected += () => NavManager.Instance.Navigate("Options");

            AddCointernButton.OnSelected += () => builder.CreateContainer();

            // Binds the replace toggle to builder.ReplacePrefabModeEnabled through a getter and
            // setter pair.
            var propertyBinder = new PropertyBinding<bool>(
                () => builder.ReplacePrefabModeEnabled,
                value => builder.ReplacePrefabModeEnabled = value, true);

            propertyBinder.BindProperty(ReplaceToggle);
		
            CameraManager.Instance[PlayerType.P1] = Camera.main;

        }

        /// <summary>
        /// Runs action at once when no level is loaded or nothing is unsaved. Otherwise the
        /// dialog's first action saves and then runs action, and its second runs action without
        /// saving. A background click closes the dialog without running action, which works as
        /// cancel.
        /// </summary>
        private void warnSave(Action action)
        {
            if (builder.Level.Value != null && builder.hasUnsavedChanges())
            {
                var dialog = Instantiate(dialogPrefab);
                dialog.TitleIcon = "";
                dialog.TitleLabel = "Unsave Changes".ToUpper();
                dialog.Message = "Your level has unsaved changes. Do you want to save the level now ?".ToUpper();

                dialog.AddAction("", "0x0066ff".hexToColor(), Color.white, () =>
                {
                    builder.SaveLevel();
                    Destroy(dialog.gameObject);
                    action();
                });

                dialog.AddAction("", Color.white, "0x333333".hexToColor(), () =>
                {
                    Destroy(dialog.gameObject);
                    action();
                });
                dialog.OnBackgroundClicked += () => Destroy(dialog.gameObject);
            } else
            { 
                action();
            }
        }

        /// <summary>
        /// Swallows any exception from action and shows its message under the given title in the
        /// left toast, with a duration argument of 3.
        /// </summary>
        private void warn(Action action, string title)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Toasts.Instance.Left.Show(
                    "",
                    title,
                    e.Message, 3);
            }
        }
	

		// Use this for initialization
		private void Start()
		{
            // Back shows only when the trail has at least two entries, since one entry leaves no
            // previous level.
            Breadcrumps.OnValueChanged += (enumerable) => {
                Back.gameObject.SetActive(enumerable.Count() > 1);
            };
            builder.BreadCrumbs.BindProperty(Breadcrumps);
           
            // Reopens the level LevelLoader last loaded if it is still editable and otherwise
            // takes the first editable one. With no editable levels, builder.Level is left
            // untouched.
            var name = (LevelLoader.LoadedLevel != null && editableLevels.Contains(LevelLoader.LoadedLevel))  
                    ? LevelLoader.LoadedLevel
                    : editableLevels.FirstOrDefault();

            if (name != null) {
                builder.Level.Value = dataLayer.LevelsData.LoadLevel(name);
            }
            // Ends the loading transition whether or not a level was found.
            Singleton<LevelLoader>.Instance.EndLoadingTransition(true);
            
		}


        private void PlayLevel()
        {
            // Does nothing without a level; otherwise loads it by name as a custom race for player
            // one.
            if (builder.Level.Value == null)
                return;
            Singleton<LevelLoader>.Instance
	            .LoadLevel(builder
		            .Level.Value.Name, new GameplaySettings(GameplayType.CustomRace, PlayerType.P1));
        }

        /// <summary>
        /// Recomputed on every read. In the editor every level counts as editable; in a build only
        /// those UnlockedLevelsManager marks unlocked do.
        /// </summary>
        private ISet<String> editableLevels {
            get
            {
                return dataLayer.LevelsData.Levels
                    .Where((name) => Application.isEditor || dataLayer.UnlockedLevelsManager[name])
                    .ToSet();
            }
        }

        private void ShowAvailableLevels()
        {
            var dialog = Instantiate(selectDialogPrefab);
            dialog.Value = editableLevels;

            // Loading the chosen level waits behind the unsaved-changes prompt, so cancelling that
            // prompt keeps the current level.
            dialog.OnSelected += (level) => 
                warnSave(() =>
                {
                    builder.Level.Value = dataLayer.LevelsData.LoadLevel(level as String);
                }
            );
        }
	}
}
