// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes registered by the host, loaded single or additive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded;
        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> loaded = new List<SceneData> { new SceneData("") { loaded = true } };
        internal static readonly List<Action> pending = new List<Action>();
        internal static readonly SceneData dontDestroy = new SceneData("DontDestroyOnLoad") { loaded = true };
        static SceneData active = loaded[0], building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData ForNewObjects => building ?? active;
        internal static int BuildIndex(string name) => registered.FindIndex(p => p.Key == name);

        public static void Register(string name, Action build)
        {
            registered.RemoveAll(p => p.Key == name);
            registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() => new Scene(active);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// This stub builds the scene synchronously inside this call, and sceneLoaded fires before
        /// it returns. Unity only finishes a LoadScene call in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var index = BuildIndex(sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in GameObject.AllLive.Where(g => g.tr.parentT == null && g.sceneData != dontDestroy).ToList())
                    Engine.DestroyNow(g);
                foreach (var s in loaded) s.loaded = false;
                loaded.Clear();
                Time.timeSinceLevelLoad = 0;
            }
            var scene = new SceneData(sceneName);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            var prev = building;
            building = scene;
            try { Engine.Build(registered[index].Value); }
            finally { building = prev; }
            scene.loaded = true;
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        internal static void RunPending()
        {
            var list = pending.ToList();
            pending.Clear();
            foreach (var a in list) a();
        }
    }
}
