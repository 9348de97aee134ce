// Small working replacement of DOTween (DG.Tweening): linear tweens and sequences that advance with the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Real DOTween's Ease enum has many curves, such as sine, quad and elastic ones, and tweens
    /// default to OutQuad; this stub defines only these two names and has no way to set an ease.
    /// </summary>
    public enum Ease { Unset, Linear }

    /// <summary>A running animation. It starts by itself at the next frame and is killed when it ends.</summary>
    public abstract class Tween
    {
        internal bool alive = true;
        internal Sequence owner;
        internal float delay, delayLeft, position;
        internal int loops = 1, completedLoops;
        internal TweenCallback onComplete, onKill;

        internal Tween() { TweenManager.Add(this); }

        internal abstract float Duration { get; }
        internal abstract bool TargetGone { get; }
        // Puts the tween at time p of one loop (0..Duration), starting it up first when needed.
        internal abstract void Goto(float p);
        // Back to the start of a loop for the next one.
        internal abstract void Rewind();

        internal void Advance(float dt)
        {
            if (TargetGone) { Kill(); return; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            position += dt;
            float d = Duration;
            while (alive)
            {
                if (position < d) { Goto(position); return; }
                Goto(d);
                if (!alive) return;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { Finish(); return; }
                position -= d;
                Rewind();
                if (d <= 0) return; // an empty loop runs once per frame
            }
        }

        // Ends the tween: final values, OnComplete, then killed.
        internal void Complete()
        {
            if (TargetGone) { Kill(); return; }
            Goto(Duration);
            if (alive) Finish();
        }

        void Finish()
        {
            TweenManager.Call(onComplete);
            if (alive) Kill();
        }

        internal virtual void Kill()
        {
            if (!alive) return;
            alive = false;
            TweenManager.Call(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;
        internal bool started;
        internal override float Duration { get { return duration; } }
    }

    // A tween of one value of one target, from the value it has when the tween starts.
    sealed class TweenerCore<T> : Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.end = end;
            this.duration = duration;
        }

        internal override bool TargetGone { get { return target == null; } }

        internal override void Goto(float p)
        {
            if (!started) { started = true; start = getter(); }
            // Progress goes straight into the lerp, so every tween here moves linearly, while real
            // DOTween shapes progress with an ease curve, OutQuad unless set otherwise.
            setter(lerp(start, end, duration <= 0 ? 1 : Mathf.Clamp01(p / duration)));
        }

        internal override void Rewind() { if (started) setter(start); }
    }

    /// <summary>Tweens, callbacks and intervals played one after another.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Step
        {
            public Tween tween;
            public TweenCallback callback;
            public float at, length;
            public bool done;
        }

        readonly List<Step> steps = new List<Step>();
        float duration;
        internal bool started;

        internal override float Duration { get { return duration; } }
        internal override bool TargetGone { get { return false; } }

        internal void Add(Tween t, TweenCallback callback, float length)
        {
            if (started || !alive) return;
            if (t != null)
            {
                if (!t.alive || t.owner != null || t == this) return;
                t.owner = this;
                length = t.delay + t.Duration;
            }
            steps.Add(new Step { tween = t, callback = callback, at = duration, length = length });
            duration += length;
        }

        internal override void Goto(float p)
        {
            started = true;
            foreach (var s in steps)
            {
                if (!alive || s.at > p) return;
                if (s.done) continue;
                Tween t = s.tween;
                if (t == null)
                {
                    if (p < s.at + s.length) return; // inside an interval
                    s.done = true;
                    TweenManager.Call(s.callback);
                    continue;
                }
                bool finished = p >= s.at + s.length;
                float local = p - s.at - t.delay;
                if (!finished && local < 0) return;
                if (t.alive && !t.TargetGone) t.Goto(finished ? t.Duration : Math.Min(local, t.Duration));
                if (!finished) return;
                s.done = true;
                if (t.alive && !t.TargetGone) TweenManager.Call(t.onComplete);
            }
        }

        internal override void Rewind()
        {
            for (int i = steps.Count - 1; i >= 0; i--)
            {
                steps[i].done = false;
                if (steps[i].tween != null && steps[i].tween.alive && !steps[i].tween.TargetGone) steps[i].tween.Rewind();
            }
        }

        internal override void Kill()
        {
            if (!alive) return;
            base.Kill();
            foreach (var s in steps)
                if (s.tween != null) s.tween.Kill();
        }
    }

    // Advances the free-standing tweens once per engine frame.
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Tick += Update;
            Engine.Resetting += Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        static void Clear()
        {
            foreach (var t in tweens) t.alive = false;
            tweens.Clear();
        }

        static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.alive && t.owner == null) t.Advance(dt);
            tweens.RemoveAll(t => !t.alive || t.owner != null);
        }

        // A failing callback is reported as the engine reports script exceptions, and the loop goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e)
            {
                Engine.Exceptions.Add(e);
                Debug.LogError(e.ToString());
            }
        }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T end, float duration)
        {
            return new TweenerCore<T>(target, getter, setter, lerp, end, duration);
        }

        internal static Tweener To(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return To(target, getter, setter, (a, b, t) => a + (b - a) * t, end, duration);
        }

        internal static Vector3 Lerp3(Vector3 a, Vector3 b, float t, bool snap)
        {
            Vector3 v = Vector3.LerpUnclamped(a, b, t);
            return snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }

    /// <summary>
    /// This stub offers only Sequence here, while real DOTween's static class also has members such
    /// as To, Init and KillAll.
    /// </summary>
    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position, v => target.position = v, (a, b, t) => TweenManager.Lerp3(a, b, t, snapping), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, (a, b, t) => TweenManager.Lerp3(a, b, t, false), endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, (a, b, t) => TweenManager.Lerp3(a, b, t, snapping), endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(snapping ? (float)Math.Round(x) : x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.sizeDelta, v => target.sizeDelta = v, (a, b, t) => TweenManager.Lerp3(a, b, t, snapping), endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration) { return ColorTo(target, endValue, duration); }

        public static Tweener DOColor(this Text target, Color endValue, float duration) { return ColorTo(target, endValue, duration); }

        static Tweener ColorTo(Graphic target, Color endValue, float duration)
        {
            return TweenManager.To(target, () => target.color, c => target.color = c, Color.Lerp, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }
    }

    public static class TweenExtensions
    {
        // Tweens play by themselves; Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween { return t; }

        /// <summary>Kill(true) first jumps to the end (final values, OnComplete); an endless loop has no end and is only killed.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.alive || t.owner != null) return;
            if (complete && t.loops >= 0) t.Complete();
            else t.Kill();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null) s.Add(t, null, 0);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.Add(null, callback, 0);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null) s.Add(null, null, Math.Max(0, interval));
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.owner == null && t.position == 0)
            {
                t.delay = Math.Max(0, delay);
                t.delayLeft = t.delay;
            }
            return t;
        }

        /// <summary>Number of plays; -1 repeats forever (and never completes).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }
    }
}
