/*
 * Exposes the video options (resolution, quality level, orientation, vsync, frame cap, fullscreen)
 * as UI property bindings backed by the settings repository from the data layer. On awake, each
 * option gets a list binding and a value binding. Each value setter writes to the repository,
 * applies the change to the Unity engine and saves. List bindings are registered with DependsOn on
 * Reset, and value bindings on their lists. Each value is assigned to itself right after creation,
 * so the stored settings are applied and saved at startup.
 */
using System;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.UI;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Optimization
{
    public class VideoSettingsManager : Singleton<VideoSettingsManager>
    {
        public PropertyBinding<object> Reset { get; private set; }
        public PropertyBinding<UiResolution> Resolution { get; private set; }
        public PropertyBinding<IEnumerable<UiResolution>> ResolutionList { get; private set; }
        public PropertyBinding<string> Quality { get; private set; }
        public PropertyBinding<IEnumerable<string>> QualityList { get; private set; }
        public PropertyBinding<Orientation> Orientation { get; private set; }
        public PropertyBinding<IEnumerable<Orientation>> OrientationList { get; private set; }
        public PropertyBinding<bool> VSync { get; private set; }
        public PropertyBinding<string> Fps { get; private set; }
        public PropertyBinding<IEnumerable<string>> FpsList { get; private set; }
        public PropertyBinding<bool> Fullscreen { get; private set; }

        private SettingsDataManager repo;
        /// <summary>
        /// Label shown as the last FPS choice; choosing it stores a cap of -1.
        /// </summary>
        private const string UnlimitedFps = "Unlimited";

        protected override void OnAwake()
        {
            repo = Singleton<DataLayer>.Instance.SettingsDataManager;

            // The getter always returns null and the setter ignores its value: it reassigns every
            // option to its current value, which runs each setter again and so pushes the stored
            // settings back to the engine and saves them.
            Reset = new PropertyBinding<object>(
                get: () => null,
                set: value =>
                {
                    Resolution.Value = Resolution.Value;
                    Quality.Value = Quality.Value;
                    Orientation.Value = Orientation.Value;
                    VSync.Value = VSync.Value;
                    Fps.Value = Fps.Value;
                    Fullscreen.Value = Fullscreen.Value;
                },
                isEnabled: true);

            ResolutionList = new PropertyBinding<IEnumerable<UiResolution>>(
                get: () => UiResolution.Resolutions,
                set: values => { },
                isEnabled: Application.platform != RuntimePlatform.WebGLPlayer);
            ResolutionList.DependsOn(Reset);
            
            Resolution = new PropertyBinding<UiResolution>(
                get: () =>
                {
                    // The cast to a nullable type makes FirstOrDefault yield null when the stored
                    // resolution is not in the list, instead of a default struct that could not be
                    // told apart.
                    var current = ResolutionList.Value.Cast<UiResolution?>().FirstOrDefault(it => Equals(it, repo.Value.CurrentResolution));
                    // With no match, this falls back to the middle entry: with 7 resolutions,
                    // index 7 / 2 = 3.
                    return current == null ? UiResolution.Resolutions[UiResolution.Resolutions.Count / 2] : current.Value;
                },
                set: (value) =>
                {
                    repo.Value.CurrentResolution = value;
                    // Passes the stored fullscreen flag, so changing resolution keeps the current
                    // fullscreen mode.
                    Screen.SetResolution(value.Width, value.Height, repo.Value.Fullscreen);
                    repo.Save();
                },
                isEnabled: Application.platform != RuntimePlatform.WebGLPlayer);
            Resolution.DependsOn(ResolutionList);
            // This self-assignment applies the stored or fallback resolution at startup and writes
            // it back to the repository.
            Resolution.Value = Resolution.Value;

            QualityList = new PropertyBinding<IEnumerable<string>>(
                get: () => QualitySettings.names.ToList().Select(name => name.ToUpper()),
                set: values => { },
                isEnabled: true);
            QualityList.DependsOn(Reset);
            
            Quality = new PropertyBinding<string>(
                get: () => QualityList.Value.ToList()[repo.Value.CurrentQuality],
                set: quality =>
                {

                    // IndexOf returns -1 for a name not in the list.
                    repo.Value.CurrentQuality = QualitySettings.names.Select(name => name.ToUpper()).ToList().IndexOf(quality);
                    QualitySettings.SetQualityLevel(repo.Value.CurrentQuality);
                    // Reapplies the stored vsync choice after switching level, because a Unity
                    // quality level carries its own vSync count.
                    QualitySettings.vSyncCount = repo.Value.Vsync ? 1 : 0;
                    repo.Save();
                },
                isEnabled: true);
            Quality.DependsOn(QualityList);
            Quality.Value = Quality.Value;

            OrientationList = new PropertyBinding<IEnumerable<Orientation>>(
                get: () => new List<Orientation>()
                {
                    new Orientation(ScreenOrientation.AutoRotation, "auto"),
                    new Orientation(ScreenOrientation.LandscapeLeft , "landscape"),
                    new Orientation(ScreenOrientation.LandscapeRight, "inverted")
                },
                set: values => { },
                isEnabled: SystemInfo.supportsAccelerometer);
            OrientationList.DependsOn(Reset);

            Orientation = new PropertyBinding<Orientation>(
                get: () => OrientationList.Value.First(o => o.ScreenOrientation == repo.Value.ScreenOrientation),
                set: orientation =>
                {
                    repo.Value.ScreenOrientation = orientation.ScreenOrientation;
                    Screen.orientation = orientation.ScreenOrientation;
                    repo.Save();
                },
                isEnabled: true);
            Orientation.DependsOn(OrientationList);
            Orientation.Value = Orientation.Value;

            VSync = new PropertyBinding<bool>(
                get: () => repo.Value.Vsync,
                set: vsync =>
                {
                    repo.Value.Vsync = vsync;
                    QualitySettings.vSyncCount = vsync ? 1 : 0;
                    repo.Save();
                },
                isEnabled: Application.platform != RuntimePlatform.WebGLPlayer);

            // Applies the stored vsync flag at startup.
            VSync.Value = VSync.Value;
            VSync.DependsOn(Reset);

            FpsList = new PropertyBinding<IEnumerable<string>>(
                get: () => new List<int>()
                {
                    30, 60, 120, 144, 240
                }.Where(fps => fps < Screen.currentResolution.refreshRate)
                    .Append(Screen.currentResolution.refreshRate)
                    .Select(fps => fps.ToString())
                    .Append(UnlimitedFps),
                set: values => { },
                isEnabled: true);
            FpsList.DependsOn(Reset);

            Fps = new PropertyBinding<string>(
                get: () => FpsList.Value.Any(str => str == repo.Value.fpsCap.ToString()) ? repo.Value.fpsCap.ToString() : UnlimitedFps,
                set: (fps) =>
                {
                    // -1 is Unity's value for the platform's default frame rate.
                    repo.Value.fpsCap = fps == UnlimitedFps ? -1 : int.Parse(fps);
                    Application.targetFrameRate = repo.Value.fpsCap;
                    repo.Save();
                },
                isEnabled: true);
            Fps.DependsOn(FpsList);
            Fps.Value = Fps.Value;

            Fullscreen = new PropertyBinding<bool>(
                get: () => repo.Value.Fullscreen,
                set: fullscreen =>
                {
                    repo.Value.Fullscreen = fullscreen;
                    // Keeps the current window size and changes only the fullscreen mode.
                    Screen.SetResolution(Screen.width, Screen.height, repo.Value.Fullscreen);
                    repo.Save();
                },
                isEnabled: SystemInfo.deviceType == DeviceType.Desktop && Application.platform != RuntimePlatform.WebGLPlayer);

            Fullscreen.Value = Fullscreen.Value;
            Fullscreen.DependsOn(Reset);

            // Stops the screen from dimming, and reapplies the stored frame cap, which the Fps
            // self-assignment above has already normalized.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = repo.Value.fpsCap;
        }
    }
}
