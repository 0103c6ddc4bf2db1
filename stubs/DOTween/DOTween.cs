// Stand-in for DOTween (Demigiant): DOTween, DOVirtual, the enums and the updater that advances tweens every frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Restart and Yoyo here; DOTween's LoopType also has Incremental.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only WorldAxisAdd here; DOTween's RotateMode also has Fast, FastBeyond360 and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { WorldAxisAdd }

    /// <summary>
    /// A subset of DOTween's Ease values, which also include the Sine, Quint, Circ, Bounce and
    /// Flash families and more.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, InExpo, OutExpo, InOutExpo, OutElastic, OutBack
    }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static DOTweenComponent updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float>(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Register(new TweenerCore<int>(() => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t)));
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            live.Add(tween);
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            return tween;
        }

        internal static void Update()
        {
            foreach (var t in live.ToArray())
                if (t.active && t.parent == null)
                    t.Step(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            live.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage);
        }
    }
}
