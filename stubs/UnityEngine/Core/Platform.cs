// Stand-in for UnityEngine (Unity engine): Time, Application, Screen, SystemInfo, QualitySettings, Debug, Random, attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60;
        static float scaledDelta;
        internal static bool inFixedStep;
        public static float timeScale { get; set; } = 1;
        public static float time { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Defaults to 1/60 s here, while Unity's default is 0.02 s.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = Step;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Each frame adds a fixed 1/60 s, scaled by timeScale for time and deltaTime, however much
        /// real time has passed, unlike Unity, which measures the real frame time.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            scaledDelta = Step * timeScale;
            unscaledTime += Step;
            time += scaledDelta;
            timeSinceLevelLoad += scaledDelta;
        }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Taken from the GAME_DATA environment variable or else a data folder under the working
        /// directory, and created on every read; Unity uses a per-user folder named after company
        /// and product.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") is string d && d.Length > 0 ? d : "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static int width => current.width;
        public static int height => current.height;
        public static float dpi => 96;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution => current;
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        /// <summary>
        /// Applies the new size at once and notifies root RectTransforms, whereas Unity applies a
        /// resolution change only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            fullScreen = fullscreen;
            if (width == current.width && height == current.height) return;
            current.width = width;
            current.height = height;
            foreach (var g in GameObject.AllLive)
                if (g.tr.parentT == null && g.tr is RectTransform rt) rt.DimensionsChanged();
        }
    }

    public enum DeviceType { Handheld = 1, Desktop = 3 }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        public static bool supportsAccelerometer => false;
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Max(0, Math.Min(index, names.Length - 1));
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) =>
            Console.Error.WriteLine($"Exception: {exception.GetType().FullName}: {exception.Message}\n" + string.Join("\n",
                (exception.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Never returns 1, since NextDouble excludes it, while Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    // Unity's script execution order; here it orders the Awake and OnEnable of one object's scripts that wake together.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute() : this(3, 3) { }
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
