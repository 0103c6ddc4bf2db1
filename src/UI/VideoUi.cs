/*
 * Connects the video settings manager's properties to switch controls in Start and disconnects
 * them in OnDestroy. Each list-backed setting binds its list of choices before its current value.
 * Rows whose settings report Enabled as false are hidden, and the layout is then rebuilt at once
 * so the remaining rows close up.
 */
using UnityEngine;

using Assets.Scripts.UI.Components;
using Assets.Core.Scripts.Ui.Components;

namespace Assets.Scripts.UI
{
    public class VideoUi : MonoBehaviour
    {
        public Switchbox SuportedResolutions;
        public Switchbox Quality;
        public Switchbox Orientation;
        public SwitchToggle VSync;
        public Switchbox Fps;
        public SwitchToggle FullscreenToggle;

        /// <summary>
        /// Cached in Start so that OnDestroy unbinds from the same instance.
        /// </summary>
        Assets.Scripts.Optimization.VideoSettingsManager manager;

        void Start()
        {
            manager = Assets.Scripts.Settings.SettingsManager.Instance.VideoSettingsManager;

            // The FPS row's parent object is hidden whenever the VSync toggle turns on and shown
            // again when it turns off.
            VSync.OnValueChanged += enabled =>
            {
                Fps.transform.parent.gameObject.SetActive(!enabled);
            };

            manager.ResolutionList.BindProperty(SuportedResolutions.As<UiResolution>().List);
            manager.Resolution.BindProperty(SuportedResolutions.As<UiResolution>().Value);

            manager.QualityList.BindProperty(Quality.As<string>().List);
            manager.Quality.BindProperty(Quality.As<string>().Value);

            manager.OrientationList.BindProperty(Orientation.As<Orientation>().List);
            manager.Orientation.BindProperty(Orientation.As<Orientation>().Value);

            // VSync is bound only when the manager reports it as enabled. Otherwise the toggle
            // stays unbound, and its row is hidden further down.
            if (manager.VSync.Enabled)
            {
                manager.VSync.BindProperty(VSync);
            }

            manager.FpsList.BindProperty(Fps.As<string>().List);
            manager.Fps.BindProperty(Fps.As<string>().Value);

            manager.Fullscreen.BindProperty(FullscreenToggle);

            // Only the resolution, orientation, VSync and fullscreen rows depend on Enabled here.
            // The quality and FPS rows are left as they are.
            SuportedResolutions.transform.parent.gameObject.SetActive(manager.ResolutionList.Enabled);
            Orientation.transform.parent.gameObject.SetActive(manager.OrientationList.Enabled);
            VSync.transform.parent.gameObject.SetActive(manager.VSync.Enabled);
            FullscreenToggle.transform.parent.gameObject.SetActive(manager.Fullscreen.Enabled);

            // Rebuilds the layout now rather than at the next layout pass, so the rows hidden
            // above leave no gaps.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }    

        void OnDestroy()
        {
            // Each binding made in Start is removed here through the same As wrappers on the same
            // controls.
            manager.ResolutionList.RemoveBinding(SuportedResolutions.As<UiResolution>().List);
            manager.Resolution.RemoveBinding(SuportedResolutions.As<UiResolution>().Value);

            manager.QualityList.RemoveBinding(Quality.As<string>().List);
            manager.Quality.RemoveBinding(Quality.As<string>().Value);

            manager.OrientationList.RemoveBinding(Orientation.As<Orientation>().List);
            manager.Orientation.RemoveBinding(Orientation.As<Orientation>().Value);

            manager.VSync.RemoveBinding(VSync);

            manager.FpsList.RemoveBinding(Fps.As<string>().List);
            manager.Fps.RemoveBinding(Fps.As<string>().Value);

            manager.Fullscreen.RemoveBinding(FullscreenToggle);
        }
    }
}
