// Stand-in for UnityEngine (Unity engine): the player loop, lifecycle messages, coroutines, invokes and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int assetDepth, buildDepth, holdDepth;
        internal static GameObject pendingOwner;
        static readonly List<GameObject> built = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), (MethodInfo, bool)> methods = new Dictionary<(Type, string, int), (MethodInfo, bool)>();

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal float time;
            internal readonly float repeat;
            internal Invocation(MonoBehaviour owner, string method, float time, float repeat) { this.owner = owner; this.method = method; this.time = time; this.repeat = repeat; }
        }

        static bool Deferred => buildDepth > 0 || holdDepth > 0;

        /// <summary>
        /// Objects noted while any Build or hold is open wake only when the outermost Build ends,
        /// in turns until none remain, so all scripts added in one batch exist before any Awake
        /// runs; Unity's AddComponent instead calls Awake at once on an active object.
        /// </summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (Deferred) return;
            while (built.Count > 0)
            {
                var list = built.ToArray();
                built.Clear();
                foreach (var g in list) ActivateOne(g);
            }
        }

        internal static void NoteBuilt(GameObject g)
        {
            if (buildDepth > 0 && (built.Count == 0 || built[built.Count - 1] != g)) built.Add(g);
        }

        internal static Component Create(Type type, GameObject owner)
        {
            var prev = pendingOwner;
            pendingOwner = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.go = owner;
                return c;
            }
            finally { pendingOwner = prev; }
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.go.isAsset) return;
            if (Deferred) NoteBuilt(mb.go);
            else if (mb.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.live && !mb.destroyed && !mb.dying && mb.go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
        }

        static void ActivateOne(GameObject g)
        {
            if (g.destroyed || g.dying || g.isAsset || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().OrderBy(ExecutionOrder).ToArray())
                if (!mb.destroyed && g.activeInHierarchy) Wake(mb);
        }

        static int ExecutionOrder(MonoBehaviour mb) => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        internal static void Activate(GameObject g)
        {
            if (g.isAsset) return;
            if (Deferred) { foreach (var x in g.Subtree(true)) NoteBuilt(x); return; }
            foreach (var x in g.Subtree(false)) ActivateOne(x);
        }

        internal static void Deactivate(GameObject g)
        {
            if (g.isAsset) return;
            foreach (var x in g.Subtree(true))
                foreach (var mb in x.components.OfType<MonoBehaviour>().ToArray())
                {
                    mb.StopAllCoroutines();
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || mb.go.isAsset) return;
            if (!mb.enabled) { if (mb.live) { mb.live = false; Call(mb, "OnDisable"); } }
            else if (Deferred) NoteBuilt(mb.go);
            else if (mb.go.activeInHierarchy) Wake(mb);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed || o.dying) return;
            switch (o)
            {
                case GameObject g: DestroyTree(g); break;
                case Transform t:
                    Debug.LogError($"Can't destroy Transform component of '{t.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    c.dying = true;
                    if (c is MonoBehaviour mb && !c.go.isAsset)
                    {
                        if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                        if (mb.awoken) Call(mb, "OnDestroy");
                        mb.StopAllCoroutines();
                        mb.CancelInvoke();
                    }
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default: o.destroyed = true; break;
            }
        }

        static void DestroyTree(GameObject g)
        {
            var all = g.Subtree(true).ToList();
            foreach (var x in all) x.dying = true;
            if (!g.isAsset)
            {
                var mbs = all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in mbs) { mb.dying = true; mb.StopAllCoroutines(); mb.CancelInvoke(); }
                foreach (var mb in mbs) if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                foreach (var mb in mbs) if (mb.awoken) Call(mb, "OnDestroy");
            }
            var p = g.tr.parentT;
            if (p != null) { p.children.Remove(g.tr); Message(p.go, "OnTransformChildrenChanged"); }
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.components) c.destroyed = true;
            }
        }

        internal static (MethodInfo, bool) FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found.Item1 == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.ContainsGenericParameters && (n == 0 || n == argc)) { found = (m, n > 0); break; }
                }
            return methods[key] = found;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var (m, withArgs) = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, withArgs ? args : null) is IEnumerator routine && !mb.destroyed && mb.go.activeInHierarchy)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Message(GameObject g, string name, params object[] args)
        {
            if (g == null || g.isAsset || g.dying || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken && !mb.destroyed) Call(mb, name, args);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>
        /// Every frame advances by the same fixed step and runs FixedUpdate exactly once, or not at
        /// all unless timeScale is above 0, whereas Unity runs FixedUpdate as many times as elapsed
        /// time needs, which can be zero or several per frame. The order here is Start,
        /// FixedUpdate, Update, coroutines, invokes, LateUpdate, end-of-frame coroutines, then due
        /// destroys.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            SceneManager.RunPending();
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (Runs(b) && !b.started && !Doomed(b)) { b.started = true; Call(b, "Start"); }
            }
            if (Time.timeScale > 0)
            {
                Time.inFixedStep = true;
                try { Phase("FixedUpdate"); }
                finally { Time.inFixedStep = false; }
            }
            Phase("Update");
            Resume(false);
            RunInvokes();
            Phase("LateUpdate");
            Resume(true);
            coroutines.RemoveAll(c => c.done);
            while (doomed.Exists(d => d.Value <= Time.time))
            {
                var due = doomed.Where(d => d.Value <= Time.time).ToList();
                doomed.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) DestroyNow(d.Key);
            }
            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed);
            GameObject.live.RemoveAll(g => g.destroyed);
        }

        static bool Runs(MonoBehaviour b) => b.live && !b.destroyed && !b.dying;

        // Passed to Destroy before its first frame (e.g. a duplicate singleton in Awake): never starts, as in Unity.
        static bool Doomed(MonoBehaviour b) =>
            doomed.Exists(d => d.Value <= Time.time && (ReferenceEquals(d.Key, b) || d.Key is GameObject g && b.transform.IsChildOf(g.transform)));

        /// <summary>
        /// Scripts run in the order they were added, ignoring DefaultExecutionOrder, which in Unity
        /// also orders Update, FixedUpdate and LateUpdate.
        /// </summary>
        static void Phase(string name)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (Runs(b) && b.started) Call(b, name);
            }
        }

        static void Resume(bool endOfFrame)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var c = coroutines[i];
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c, endOfFrame);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame && !(c.atEnd && c.frame == Time.frameCount);
            if (endOfFrame || c.frame == Time.frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void Step(Coroutine c, bool atEnd)
        {
            c.frame = Time.frameCount;
            c.atEnd = atEnd;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds ws) c.until = Time.time + ws.seconds;
                return;
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (!invokes.Contains(inv) || Time.time < inv.time || !inv.owner.go.activeInHierarchy) continue;
                if (inv.repeat > 0) inv.time += inv.repeat;
                else invokes.Remove(inv);
                if (FindMethod(inv.owner.GetType(), inv.method, 0).Item1 == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else Call(inv.owner, inv.method);
            }
        }

        public static void Reset()
        {
            foreach (var g in GameObject.AllLive.Where(g => g.tr.parentT == null)) DestroyNow(g);
            GameObject.live.Clear();
            behaviours.RemoveAll(b => !b.go.isAsset);
            coroutines.Clear(); invokes.Clear(); doomed.Clear(); built.Clear();
            SceneManager.pending.Clear();
            PlayerPrefs.prefs = null;
            Time.timeScale = 1;
            Time.timeSinceLevelLoad = 0;
        }

        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
