// Stand-in for DOTween (Demigiant): DG.Tweening.Core (getter/setter delegates, the value tweener, the updater component)
// and DG.Tweening.Core.Easing (the standard easing equations).
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue, endValue;

        internal TweenerCore(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0, duration);
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (Gone()) return;
            try { startValue = getter(); }
            catch (Exception e) { Fail(e); }
        }

        internal override void Set(float eased)
        {
            if (Gone()) return;
            try { setter(lerp(startValue, endValue, eased)); }
            catch (Exception e) { Fail(e); }
        }

        bool Gone()
        {
            if (target is UnityEngine.Object o && o == null) { Kill(); return true; }
            return false;
        }

        void Fail(Exception e)
        {
            if (!e.GetType().Name.Contains("MissingReference") && !Gone())
                Debug.LogWarning("DOTween: tween stopped, its setter failed: " + e.Message);
            Kill();
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// Takes time as a 0..1 fraction and uses fixed curve constants. DOTween's own
        /// EaseManager.Evaluate takes elapsed time and duration, plus overshoot or amplitude and
        /// period arguments.
        /// </summary>
        public static float Evaluate(Ease ease, float time)
        {
            double t = time, c1 = 1.70158, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear: return time;
                case Ease.InQuad: return Power(t, 2, 0);
                case Ease.OutQuad: case Ease.Unset: return Power(t, 2, 1);
                case Ease.InOutQuad: return Power(t, 2, 2);
                case Ease.InCubic: return Power(t, 3, 0);
                case Ease.OutCubic: return Power(t, 3, 1);
                case Ease.InOutCubic: return Power(t, 3, 2);
                case Ease.InQuart: return Power(t, 4, 0);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    return t <= 0 ? 0 : t >= 1 ? 1 : (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.OutBack: return (float)(1 + c3 * Math.Pow(t - 1, 3) + c1 * Math.Pow(t - 1, 2));
                case Ease.OutElastic:
                    return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                default: return time;
            }
        }

        static float Power(double t, int p, int kind)
        {
            if (kind == 0) return (float)Math.Pow(t, p);
            if (kind == 1) return (float)(1 - Math.Pow(1 - t, p));
            return (float)(t < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(t, p) : 1 - Math.Pow(-2 * t + 2, p) / 2);
        }
    }
}
