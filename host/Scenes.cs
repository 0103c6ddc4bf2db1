/*
 * Builds every scene of the game in code and registers each under its name, so loading a scene
 * runs its builder method. Boot creates the services that outlive other scenes: the level loader
 * with its loading screen, the data layers and sound. Menu, Game and Editor each start with Common
 * and end with Navigation, and Menu and Game both call Manager for the game manager. Settings and
 * DebugConsole build only their own overlay canvases. Each builder creates objects with Go,
 * Canvas, Panel and similar helpers, adds the game's components, and wires their fields by direct
 * assignment or by Set chains that return the component so it can be stored and passed on.
 */
using Assets.Base.Scripts.input;
using Assets.Core.Scripts.Camera;
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts;
using Assets.Scripts.Ads;
using Assets.Scripts.Builder;
using Assets.Scripts.Builder.InGame;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.Components.Generic;
using Assets.Scripts.debug;
using Assets.Scripts.LevelEditor;
using Assets.Scripts.LevelEditor.Ui.Level;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using Assets.Scripts.Optimization;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.Sounds;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Components;
using Assets.Scripts.UI.Components.Generic;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.UI.Navigation;
using Assets.Scripts.Util;
using Assets.Shared.Scripts;
using RTEditor;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Ui;

namespace Host
{
    // The scenes, built in code from the game's classes with their serialized fields and tags.
    public static class Scenes
    {
        /// <summary>
        /// Name of the scene built by Boot; the other scene names come from LevelLoader constants,
        /// apart from ResaveScene.
        /// </summary>
        public const string First = "Boot";

        /// <summary>
        /// Pairs each scene name with the method that builds it; the resave scene's builder is
        /// inline and holds only a camera manager and ResaveAllLevels, without the rest of Common.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register(First, Boot);
            SceneManager.Register(LevelLoader.MenuScene, Menu);
            SceneManager.Register(LevelLoader.SettingsScene, Settings);
            SceneManager.Register(LevelLoader.DebugConsoleScene, DebugConsole);
            SceneManager.Register(LevelLoader.GameScene, Game);
            SceneManager.Register(LevelLoader.EditorScene, Editor);
            SceneManager.Register(ResaveScene, () =>
            {
                // Tagged with a plain string, as in Common, while Boot uses the Tags constants.
                Go("CameraManager", tag: "CameraManager").AddComponent<CameraManager>();
                Go("Resave All Levels").AddComponent<ResaveAllLevels>();
            });
        }

        // The developer's scene that re-saves every level (not loaded by the game).
        public const string ResaveScene = "Resave All Levels";

        // The persistent services: level loader with its loading screen, data, sound.
        static void Boot()
        {
            // Tagged with Tags.LevelLoader once created; Canvas gets 100 here, against 50, 30 and
            // 10 for the debug console, toasts and settings canvases.
            var canvas = Canvas("LevelLoader", 100);
            canvas.tag = Tags.LevelLoader;
            // The loading animation is built first so the finished component can be handed to
            // LevelLoader's loadingAnimation field; its background, spinner and info text are
            // children of the loader canvas.
            var loading = canvas.AddComponent<LoadingAnimation>().Set("Background", Image(canvas.transform, "Loading Background"))
                .Set("Loading", Image(canvas.transform, "Spinner")).Set("LoadingInfo", Text(canvas.transform, "Loading Info"));
            canvas.AddComponent<LevelLoader>().Set("loadingAnimation", loading);

            // All seven data layers are separate components on this one object: each Asset or Pref
            // call adds a new one, and the Set that follows keeps a reference to that exact
            // instance.
            var data = Go("DataLayer", tag: Tags.Model);
            data.AddComponent<DataLayer>().Set("CampaignLayer", Asset(data, "Data/Campaign")).Set("Playerss", Asset(data, "Data/Players"))
                .Set("InputDevicess", Asset(data, "Data/InputDevices")).Set("CampaignProgressLayer", Pref(data, "CampaignProgress"))
                .Set("SettingsLayer", Pref(data, "Settings")).Set("UnlockedLevels", Pref(data, "UnlockedLevels")).Set("UserLevels", Pref(data, "UserLevels"));

            Go("AltF4FreezeWorkaround").AddComponent<AltF4FreezeWorkaround>();

            var mixer = new AudioMixer("Mixer");
            var sound = Go("SoundManager", tag: Tags.SoundManager).AddComponent<SoundManager>()
                .Set("Duration", 2f).Set("Vol", 1f).Set("CutoutFreq", 22000f);
            sound.Theme = Clip("Theme");
            sound.Button = Clip("Button");
            sound.Toggle = Clip("Toggle");
            sound.Switch = Clip("Switch");
            // Master, Ambient, Effects Mute, Effects and UI all come from the one mixer created
            // above.
            sound.MasterGroup = mixer.AddGroup("Master");
            sound.AmbientGroup = mixer.AddGroup("Ambient");
            sound.EffectsMuteGroup = mixer.AddGroup("Effects Mute");
            sound.EffectsGroup = mixer.AddGroup("Effects");
            sound.UiGroup = mixer.AddGroup("UI");
        }

        /// <summary>
        /// Adds a JSON layer backed by a text asset read from Resources at the given path, such as
        /// Data/Campaign, at the time the scene is built.
        /// </summary>
        static EditorJsonLayer Asset(GameObject go, string path)
        {
            var layer = go.AddComponent<EditorJsonLayer>();
            layer.Asset = Resources.Load<TextAsset>(path);
            return layer;
        }

        /// <summary>
        /// Adds a JSON layer that is given only its key, such as CampaignProgress; nothing is read
        /// here.
        /// </summary>
        static PreferenceJsonLayer Pref(GameObject go, string key)
        {
            var layer = go.AddComponent<PreferenceJsonLayer>();
            layer.Key = key;
            return layer;
        }

        // What every playing scene has: event system, camera manager, main camera, navigation.
        static void Common()
        {
            // DragThresholdUtil is put on the EventSystem's own object, reached through gameObject
            // after AddComponent.
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<DragThresholdUtil>();
            Go("CameraManager", tag: "CameraManager").AddComponent<CameraManager>();
            // The main camera carries the audio listener and a Follow component, and its
            // EffectSnapshot starts with an empty effects array.
            var cam = Go("Main Camera", tag: "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            cam.AddComponent<Follow>();
            cam.AddComponent<EffectSnapshot>().Set("effects", new MonoBehaviour[0]);
            Go("NavManager", tag: "NavManager").AddComponent<NavManager>();
        }

        /// <summary>
        /// Creates the tagged GameManager with its five mode prefabs and returns it, so Menu can
        /// add RepaintMenu to the same object while Game uses it as is.
        /// </summary>
        static GameManager Manager()
        {
            return Go("GameManager", tag: "GameManager").AddComponent<GameManager>().Set("raceManager", Prefabs.Race)
                .Set("customRaceManager", Prefabs.CustomRace).Set("practiceManager", Prefabs.Practice)
                .Set("arenaManager", Prefabs.Arena).Set("menuManager", Prefabs.Menu);
        }

        /// <summary>
        /// Adds the navigation bar under the given canvas: breadcrumbs using the bold and normal
        /// text prefabs, a backdrop image and a Back button. Menu, Game and Editor each call it
        /// after their own panels.
        /// </summary>
        static void Navigation(Transform canvas)
        {
            var nav = Go("Navigation", canvas, rect: true).AddComponent<GameNavigation>();
            nav.Breadcrumps = Go("Breadcrumbs", nav.transform, rect: true).AddComponent<Breadcrumps>();
            nav.Breadcrumps.BoldText = Prefabs.BoldText;
            nav.Breadcrumps.NormalText = Prefabs.NormalText;
            nav.Background = Go("Backdrop", nav.transform, rect: true).AddComponent<RawImage>();
            nav.GoBack = Button(nav.transform, "Back");
        }

        /// <summary>
        /// Returns the new object's transform as a RectTransform; the cast relies on rect: true and
        /// would throw InvalidCastException for a plain Transform.
        /// </summary>
        static RectTransform Container(Transform parent, string name) => (RectTransform)Go(name, parent, rect: true).transform;

        /// <summary>
        /// Menu scene: common objects, input and video settings managers, a game manager with
        /// RepaintMenu, and one canvas whose panels Main Nav, Play Menu, Chapters, Levels, Arena
        /// and Practice Levels each get their own component.
        /// </summary>
        static void Menu()
        {
            Common();
            Go("InputSettingsManager").AddComponent<InputSettingsManager>();
            Go("VideoSettingsManager").AddComponent<VideoSettingsManager>();
            Manager().gameObject.AddComponent<RepaintMenu>();

            var canvas = Canvas("Menu").transform;
            canvas.gameObject.AddComponent<PlaneDistanceFixer>();
            var mainNav = Panel(canvas, "Main Nav");
            // MainMenu sits on the canvas itself, not on Main Nav, and is given that panel and its
            // three buttons afterwards.
            var menu = canvas.gameObject.AddComponent<MainMenu>().Set("dialogPrefab", Prefabs.Dialog);
            menu.MainNav = mainNav;
            menu.PlayButton = Button(mainNav.transform, "Play");
            menu.BuildButton = Button(mainNav.transform, "Build");
            menu.SettingsButton = Button(mainNav.transform, "Settings");
            menu.JoystickManager = Go("Joystick", canvas, rect: true).AddComponent<JoystickManager>();

            var play = Panel(canvas, "Play Menu");
            play.AddComponent<PlayMenu>().Set("singlePlayerButton", Button(play.transform, "Campaign"))
                .Set("multiplayerButton", Button(play.transform, "Multiplayer")).Set("practiceButton", Button(play.transform, "Practice"));

            var chapters = Panel(canvas, "Chapters");
            var chapterScreen = chapters.AddComponent<Chapters>().Set("cardContainer", Container(chapters.transform, "Chapter Cards"))
                .Set("Continue", Button(chapters.transform, "Continue"));
            chapterScreen.RawImage = Go("Chapter Backdrop", chapters.transform, rect: true).AddComponent<RawImage>();
            chapterScreen.CardPrefab = Prefabs.LevelCard;
            var chapterPlayers = Go("Player Settings", chapters.transform, rect: true);
            chapterPlayers.AddComponent<ChapterPlayerSettings>().Set("players", Switchbox<Switchbox>(chapterPlayers.transform, "Players", Prefabs.PlayerItem, true));

            var levels = Panel(canvas, "Levels");
            var levelCards = Container(levels.transform, "Level Cards");
            // Level cards are laid out by GridToFit with 2 by 2 dimensions and 10 by 10 spacing.
            var grid = levelCards.gameObject.AddComponent<GridToFit>();
            grid.Dimensions = new Vector2(2, 2);
            grid.Spacing = new Vector2(10, 10);
            // Levels reuses the dialog prefab for deleting and the level card prefab that
            // chapters, arena and practice also use.
            var levelScreen = levels.AddComponent<Levels>().Set("cardContainer", levelCards)
                .Set("Continue", Button(levels.transform, "Continue"));
            levelScreen.Rollback = Button(levels.transform, "Rollback");
            levelScreen.RawImage = Go("Levels Backdrop", levels.transform, rect: true).AddComponent<RawImage>();
            levelScreen.DeleteDialogPrefab = Prefabs.Dialog;
            levelScreen.CardPrefab = Prefabs.LevelCard;

            var arena = Panel(canvas, "Arena");
            // The arena list is a ScrollRect whose content is the Arena Cards container made as
            // its child.
            var list = Go("Arena List", arena.transform, rect: true).AddComponent<ScrollRect>();
            list.content = Container(list.transform, "Arena Cards");
            arena.AddComponent<Arenas>().Set("levelList", list).CardPrefab = Prefabs.LevelCard;
            var arenaPlayers = Go("Player Settings", arena.transform, rect: true);
            // The arena's player settings get a player count switchbox, a container for player
            // cards and fixed options: level type Arena, prefilPlayers off, clickable on.
            arenaPlayers.AddComponent<ArenaPlayerSettings>().Set("playerCount", Switchbox<Switchbox>(arenaPlayers.transform, "Player Count"))
                .Set("cardsHolder", Container(arenaPlayers.transform, "Player Cards")).Set("arenaPlayerCardPrefab", Prefabs.ArenaPlayerCard)
                .Set("levelType", LevelType.Arena).Set("prefilPlayers", false).Set("clickable", true);

            var practice = Panel(canvas, "Practice Levels");
            // Practice receives the Text's GameObject, not the Text component, for noLevelText.
            practice.AddComponent<Practice>().Set("cardContainer", Container(practice.transform, "Practice Cards"))
                .Set("noLevelText", Text(practice.transform, "No Levels", "NO LEVELS YET").gameObject).CardPrefab = Prefabs.LevelCard;

            Navigation(canvas);
        }

        // Options, loaded beside the menu, the game and the editor.
        static void Settings()
        {
            // AdManager reads RemoveAdsProduct from this same object in its Awake, so both
            // components must stay on the Ads object.
            var ads = Go("Ads", tag: "Ads");
            ads.AddComponent<RemoveAdsProduct>();
            ads.AddComponent<AdManager>();

            // Toasts get a canvas of their own; only the Left group is created, with the toast
            // prefab.
            var toasts = Canvas("Toasts", 30).AddComponent<Toasts>();
            toasts.Left = Go("Left Toasts", toasts.transform, rect: true).AddComponent<ToastGroup>().Set("toastPrefab", Prefabs.Toast);

            var canvas = Canvas("Settings", 10).transform;
            // OptionsUi sits on the Options panel and is given the five page panels, which are its
            // siblings under the settings canvas, and six buttons made as its children.
            var options = Panel(canvas, "Options").AddComponent<OptionsUi>();
            var controls = Panel(canvas, "Controls Page");
            var video = Panel(canvas, "Video Page");
            var audio = Panel(canvas, "Audio Page");
            var hud = Panel(canvas, "HUD Page");
            var reset = Panel(canvas, "Reset Page");
            options.Constrols = controls;
            options.Video = video;
            options.Audio = audio;
            options.GamePlay = hud;
            options.Reset = reset;
            options.ConstrolsButton = Button(options.transform, "Controls");
            options.VideoButton = Button(options.transform, "Video");
            options.AudioButton = Button(options.transform, "Audio");
            options.GamePlayButton = Button(options.transform, "HUD");
            options.ResetButton = Button(options.transform, "Reset");
            options.RemoveAdsButton = Button(options.transform, "Remove Ads");

            var joystick = Go("Joystick Position", controls.transform, rect: true).AddComponent<JoystickToggles>();
            // Four corner items, named Corner 1 to Corner 4 from index i + 1, are parented under
            // the joystick toggles without keeping their world position, then passed as one array.
            var corners = new SwitchboxItem[4];
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = Item<SwitchboxItem>("Corner " + (i + 1));
                corners[i].transform.SetParent(joystick.transform, false);
            }
            joystick.Set("corners", corners);
            // JoystickUI on the controls page gets the same JoystickToggles instance.
            controls.AddComponent<JoystickUI>().Set("JoystickToggles", joystick);
            var controlsUi = controls.AddComponent<ControlsUi>();
            controlsUi.Players = Switchbox<Switchbox>(controls.transform, "Players", Prefabs.PlayerItem);
            controlsUi.Input = Switchbox<Switchbox>(controls.transform, "Input");
            controlsUi.Tilt = Switchbox<Switchbox>(controls.transform, "Tilt");
            controlsUi.Sensitivity = Switchbox<Switchbox>(controls.transform, "Sensitivity");
            // The mapping switchbox uses the mapping item prefab and has its label field set to
            // null.
            controlsUi.Mapping = Switchbox<Switchbox>(controls.transform, "Mapping", Prefabs.MappingItem).Set("label", null);
            controlsUi.Reset = Button(controls.transform, "Reset Controls", "RESET");
            // The info glyph text carries an InfoDialog given the dialog prefab, a title and a
            // message.
            Text(controls.transform, "Info", "\uE88E").gameObject.AddComponent<InfoDialog>().Set("DialogPrefab", Prefabs.Dialog)
                .Set("title", "Key mapping").Set("message", "Choose a mapping, then press the key that replaces it");

            var videoUi = video.AddComponent<VideoUi>();
            videoUi.SuportedResolutions = Switchbox<Switchbox>(video.transform, "Resolution");
            videoUi.Quality = Switchbox<Switchbox>(video.transform, "Quality");
            videoUi.Orientation = Switchbox<Switchbox>(video.transform, "Orientation");
            // The VSync and Fullscreen toggles each get a row panel of their own on the video
            // page.
            videoUi.VSync = Toggle(Panel(video.transform, "VSync Row").transform, "VSync");
            videoUi.Fps = Switchbox<Switchbox>(video.transform, "Fps");
            videoUi.FullscreenToggle = Toggle(Panel(video.transform, "Fullscreen Row").transform, "Fullscreen");

            Text(audio.transform, "Audio Title", "AUDIO");
            audio.AddComponent<AudioUi>().Music = Toggle(Panel(audio.transform, "Music Row").transform, "Music");
            Text(hud.transform, "HUD Title", "HUD");
            hud.AddComponent<GameplayUi>().Padding = Switchbox<Switchbox>(hud.transform, "Padding");

            // The reset page's two buttons and the dialog prefab are assigned to ResetUi.
            var resetUi = reset.AddComponent<ResetUi>();
            resetUi.ResetSettings = Button(reset.transform, "Reset Settings");
            resetUi.DeleteProgress = Button(reset.transform, "Delete Progress");
            resetUi.DialogPrefab = Prefabs.Dialog;
        }

        /// <summary>
        /// Debug overlay: an input preview with knob and label, a console given the button prefab
        /// and that preview, and an object with FPSCounter and Stats.
        /// </summary>
        static void DebugConsole()
        {
            var canvas = Canvas("Debug Console", 50).transform;
            var preview = Go("Input Preview", canvas, rect: true).AddComponent<InputPreview>()
                .Set("knob", Container(canvas, "Knob")).Set("label", Text(canvas, "Input"));
            Go("Console", canvas, rect: true).AddComponent<DebugConsole>().Set("ButtonPrfab", Prefabs.ConsoleButton).Set("inputPreview", preview);
            var stats = Go("Stats", canvas, rect: true);
            stats.AddComponent<FPSCounter>();
            stats.AddComponent<Stats>();
        }

        static void Game()
        {
            Common();
            Manager();
            // The game canvas is put together by hand from Canvas, an OverlayCanvasScaler at 1920
            // by 1080, GraphicRaycaster and CanvasScaleSettings instead of the Canvas helper.
            var canvas = Go("Game", rect: true).transform;
            canvas.gameObject.AddComponent<Canvas>();
            canvas.gameObject.AddComponent<OverlayCanvasScaler>().Resolution = new Vector2(1920, 1080);
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            canvas.gameObject.AddComponent<CanvasScaleSettings>();
            Prefabs.HintMessage();

            // The HUD gathers message, countdown, timer, info, results, medals, action containers,
            // star, an audio source and the fail and victory clips.
            var hud = Go("HUD", canvas, "HUD", true).AddComponent<HUD>();
            hud.Message = Go("Message", hud.transform, rect: true).AddComponent<NameRevealAnimation>();
            hud.Message.Background = (RectTransform)Image(hud.Message.transform, "Message Background").transform;
            hud.Message.Text = Tmp(hud.Message.transform, "Message Text");
            var countdown = Tmp(hud.transform, "Countdown");
            // The countdown text gets a CanvasGroup before CountDown is added to the same object.
            countdown.gameObject.AddComponent<CanvasGroup>();
            hud.CountDown = countdown.gameObject.AddComponent<CountDown>();
            hud.Timer = Text(hud.transform, "Timer").gameObject.AddComponent<TimerText>();
            hud.Info = Text(hud.transform, "Info");
            hud.Results = Go("Results", hud.transform, rect: true).AddComponent<Results>();
            hud.Results.ResultBarPrefab = Prefabs.ResultBar;
            hud.Results.ResultContainer = Container(hud.Results.transform, "Result List");
            hud.Medals = Go("Medals", hud.transform, rect: true).AddComponent<Medals>();
            // The medal background is made under the HUD, not under Medals.
            hud.Medals.MedalBackground = Image(hud.transform, "Medal Background").transform;
            hud.Medals.MedalPrefab = Prefabs.Medal;
            hud.ActionPrefab = Prefabs.ActionButton;
            hud.LeftActions = Container(hud.transform, "Left Actions");
            // The left and right action containers each get a Padding for their own side with
            // moveOtherSide on.
            hud.LeftActions.gameObject.AddComponent<Padding>().Set("type", Padding.Type.Left).Set("moveOtherSide", true);
            hud.RightActions = Container(hud.transform, "Right Actions");
            hud.RightActions.gameObject.AddComponent<Padding>().Set("type", Padding.Type.Right).Set("moveOtherSide", true);
            // The star's circle image is likewise made under the HUD rather than under the star.
            var star = Text(hud.transform, "Star", "\uE838").gameObject.AddComponent<Star>();
            star.Circle = Image(hud.transform, "Star Circle").transform;
            hud.Sound = hud.gameObject.AddComponent<AudioSource>();
            hud.FailClip = Clip("Fail");
            hud.VictoryClip = Clip("Victory");

            // Quick menu: six buttons, Edit, Pause, Resume, Restart, Exit and Music, assigned
            // field by field.
            var quick = Go("Quick Menu", canvas, rect: true).AddComponent<QuickMenu>();
            quick.Edit = Button(quick.transform, "Edit");
            quick.Pause = Button(quick.transform, "Pause");
            quick.Play = Button(quick.transform, "Resume");
            quick.Restart = Button(quick.transform, "Restart");
            quick.Exit = Button(quick.transform, "Exit");
            quick.Music = Button(quick.transform, "Music");

            var arena = Go("Arena UI", canvas, rect: true).AddComponent<ArenaUI>();
            arena.ScoreRoot = Container(arena.transform, "Scores");
            arena.ArenaCardPrefab = Prefabs.ArenaScoreCard;
            // The winner object holds an Image, an ArenaScoreCard whose background is that Image,
            // and a ScoreCard; ArenaUI keeps the ScoreCard, and the object is switched off once
            // built.
            var winner = Image(arena.transform, "Winner", true).gameObject;
            var winnerCard = winner.AddComponent<ArenaScoreCard>().Set("background", winner.GetComponent<Image>());
            winnerCard.Text = Tmp(winner.transform, "Winner Score", "0");
            winnerCard.Player = Container(winner.transform, "Winner Player");
            arena.WinnerCard = winner.AddComponent<ScoreCard>();
            winner.SetActive(false);

            // GameMenu sits on the canvas, and the navigation bar goes on last.
            canvas.gameObject.AddComponent<GameMenu>();
            Navigation(canvas);
        }

        /// <summary>
        /// Editor scene: besides Common, an editor camera, selection and gizmo systems, a preview
        /// camera with snapshot, the builder manager, a card camera rendering the Line prefab,
        /// keyboard camera controls and the builder canvas.
        /// </summary>
        static void Editor()
        {
            Common();
            var editorCamera = Go("Editor Camera");
            editorCamera.AddComponent<Camera>();
            editorCamera.AddComponent<EditorCamera>();
            Go("Selection").AddComponent<EditorObjectSelection>();
            Go("Gizmos").AddComponent<EditorGizmoSystem>();
            var preview = Go("Preview Camera");
            preview.AddComponent<Camera>();
            preview.AddComponent<Follow>();
            // The snapshot is set to 256 by 256 with a 128 by 128 result, and BuilderManager
            // receives this instance.
            var snapshot = preview.AddComponent<LevelPreviewSnapshot>().Set("width", 256).Set("height", 256)
                .Set("resultWidth", 128).Set("resultHeight", 128);
            Go("Builder", tag: "InGameEditor").AddComponent<BuilderManager>().Set("levelPreviewSnapshot", snapshot);
            // Resources.Prefab receives a function that creates the Line object; the returned
            // object then gets mesh components and the Line material before RenderMesh is given
            // it.
            var line = Resources.Prefab(() => Go("Line"));
            line.AddComponent<MeshFilter>();
            line.AddComponent<MeshRenderer>().sharedMaterial = Material("Line");
            var cardCamera = Go("Card Camera").AddComponent<Camera>();
            cardCamera.orthographic = true;
            cardCamera.gameObject.AddComponent<RenderMesh>().Set("renderPrefab", line);
            var keyboard = Go("Keyboard").AddComponent<KeyboardListener>();
            // CameraControls sits on the keyboard listener's own object.
            keyboard.CameraControls = keyboard.gameObject.AddComponent<CameraControls>();

            var canvas = Canvas("Editor").transform;
            var ui = Panel(canvas, "Builder Ui");
            var builder = ui.AddComponent<BuilderUi>();
            builder.Breadcrumps = Go("Level Breadcrumbs", ui.transform, rect: true).AddComponent<Breadcrumps>();
            builder.Breadcrumps.BoldText = Prefabs.BoldText;
            builder.Breadcrumps.NormalText = Prefabs.NormalText;
            builder.Edit = Button(ui.transform, "Edit");
            builder.Menu = Button(ui.transform, "Menu");
            builder.Add = Button(ui.transform, "New");
            builder.Play = Button(ui.transform, "Play");
            builder.Back = Button(ui.transform, "Section Back");
            builder.Save = Button(ui.transform, "Save");
            builder.Load = Button(ui.transform, "Load");
            builder.Delete = Button(ui.transform, "Delete");
            builder.Options = Button(ui.transform, "Options");
            builder.selectDialogPrefab = Prefabs.SelectDialog;
            // The remaining BuilderUi fields go through Set: the add-container button, the replace
            // toggle, the level settings panel with LevelSettings, and the dialog prefab.
            builder.Set("AddCointernButton", Button(ui.transform, "Add Container")).Set("ReplaceToggle", Toggle(ui.transform, "Replace"))
                .Set("levelSettingsDialog", Panel(ui.transform, "Level Settings", false).AddComponent<LevelSettings>())
                .Set("dialogPrefab", Prefabs.Dialog);
            // The bezier editor prefab comes from a function returning its BezierEditor, wired to
            // a Plot with a UILineRenderer, a Bezier Point prefab created without a parent, and a
            // Points container.
            var bezierEditor = Resources.Prefab(() =>
            {
                var editor = Go("Bezier Editor", rect: true).AddComponent<BezierEditor>();
                var plot = Go("Plot", editor.transform, rect: true).AddComponent<PlotBezier>();
                plot.Set("lineRenderer", plot.gameObject.AddComponent<UnityEngine.UI.Extensions.UILineRenderer>());
                return editor.Set("plotBezier", plot).Set("bezierPointUiPrefab", Go("Bezier Point", rect: true).AddComponent<BezierPointUi>())
                    .Set("bezierPointUiContainer", Go("Points", editor.transform, rect: true).transform);
            });
            // The inspector receives the bezier editor prefab and the select dialog prefab.
            Go("Inspector", ui.transform, "InspectorUi", true).AddComponent<InspectorUi>()
                .Set("bezierEditorPrefab", bezierEditor).Set("selectDialogPrefab", Prefabs.SelectDialog);
            Go("Palette", ui.transform, rect: true).AddComponent<PrefabPalette>();

            // EditorMenu on the canvas is given the Builder Ui panel.
            canvas.gameObject.AddComponent<EditorMenu>().Set("Ui", ui);
            Navigation(canvas);
        }
    }
}
