// Stand-in for DOTween (Demigiant): Tween, Tweener, Sequence, their settings and controls (position, loops, callbacks).
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool active = true, playing = true, backwards, started, complete, autoKill = true, independentUpdate;
        internal float delay, delayDone, duration, full;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete, onStepComplete, onRewind;

        public bool IsPlaying() { return active && playing; }
        public float Duration(bool includeLoops = true) { return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops; }

        public void PlayForward() { if (active) { backwards = false; playing |= !complete; } } // a complete tween stays at its end
        public void PlayBackwards() { if (active) { backwards = true; playing = true; } }
        public void Complete() { if (!active || loops < 0) return; MoveTo(Duration()); playing = false; }
        public void Goto(float to, bool andPlay = false) { if (!active) return; MoveTo(to); if (active) playing = andPlay; }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = playing = false;
            OnKilled();
        }

        internal virtual void OnKilled() { }
        internal abstract void Startup();
        internal abstract void Apply(float pos, int loop);

        int LoopIndex(float x)
        {
            return duration <= 0 ? 0 : (int)Math.Min(Math.Floor(x / duration), loops < 0 ? int.MaxValue : loops - 1);
        }

        internal void Step(float dt)
        {
            if (!playing) return;
            if (!backwards && delayDone < delay)
            {
                delayDone += dt;
                if (delayDone < delay) return;
                dt = delayDone - delay;
            }
            MoveTo(full + (backwards ? -dt : dt));
            if (active && (backwards ? full <= 0 : full >= Duration())) playing = false;
        }

        internal void MoveTo(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (active) onStart?.Invoke();
                if (!active) return;
            }
            float total = Duration(), from = full;
            to = Math.Max(0, Math.Min(to, total));
            bool fwd = to > from || (to == from && !backwards);
            int a = LoopIndex(from), b = LoopIndex(to);
            for (; a < b && active; a++) { Apply(duration, a); onStepComplete?.Invoke(); Apply(0, a + 1); }
            for (; a > b && active; a--) { Apply(0, a); onStepComplete?.Invoke(); Apply(duration, a - 1); }
            if (!active) return;
            full = to;
            Apply(to - b * duration, b);
            if (!active) return;
            onUpdate?.Invoke();
            if (fwd && to >= total && !complete)
            {
                complete = true;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                if (parent == null && autoKill) Kill();
            }
            else if (to < total) complete = false;
            if (!fwd && to <= 0 && from > 0) onRewind?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void Set(float eased);

        internal override void Apply(float pos, int loop)
        {
            float t = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Set(EaseManager.Evaluate(ease, t));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; }

        readonly List<Item> items = new List<Item>();
        float inner, lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            t.parent = this;
            lastStart = atPosition + t.delay;
            t.delay = 0;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { at = lastStart, tween = t });
            duration = Math.Max(duration, lastStart + t.Duration());
            return this;
        }

        internal override void Startup() { }

        internal override void OnKilled()
        {
            foreach (var i in items) i.tween.active = i.tween.playing = false;
        }

        internal override void Apply(float pos, int loop)
        {
            float p = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
            if (ease != Ease.Linear && duration > 0) p = duration * EaseManager.Evaluate(ease, p / duration);
            float from = inner;
            inner = p;
            var order = p >= from ? items.OrderBy(i => i.at) : items.OrderByDescending(i => i.at);
            foreach (var i in order.ToList())
            {
                if (!active) return;
                if (i.tween.active && i.at <= Math.Max(p, from) && i.at + i.tween.Duration() >= Math.Min(p, from))
                    i.tween.MoveTo(p - i.at);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
    }

    /// <summary>
    /// Only Pause here. DOTween's TweenExtensions also hold controls such as PlayForward,
    /// PlayBackwards, Complete, Goto and Kill, which this stub puts on Tween itself.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }
}
