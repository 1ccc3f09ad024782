// Stand-in for DOTween (DG.Tweening): tweens and sequences that take their time in the engine loop, set their end values and call their callbacks in order. Eases are linear.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        const float Eps = 1e-4f;
        internal float duration, position, delay, delayed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool killed, completed, started, playing = true, autoKill = true, ranOnce;
        internal Tween parent;
        internal object target;
        internal object id;
        internal UnityEngine.GameObject link;
        internal TweenCallback onComplete, onKill, onStart, onUpdate, onStepComplete;

        internal Tween() => DOTween.tweens.Add(this);
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal Tween Root => parent == null ? this : parent.Root;
        public bool active => !killed;

        internal abstract void Begin();
        internal abstract void Run(float from, float to, bool forward);
        internal abstract void Seek(float p);
        internal virtual void Rewind() { }

        int LoopOf(float p)
        {
            if (duration <= 0) return 0;
            int i = (int)Math.Floor(p / duration);
            return loops > 0 && i >= loops ? loops - 1 : i;
        }
        internal float Local(float p, out bool forward)
        {
            int i = LoopOf(p);
            forward = loopType != LoopType.Yoyo || i % 2 == 0;
            return Math.Min(duration, p - i * duration);
        }

        /// <summary>Moves the tween to this point of its whole timeline, firing what lies between.</summary>
        internal void Goto(float to)
        {
            if (killed) return;
            if (!started) { started = true; Begin(); onStart?.Invoke(); }
            float full = FullDuration;
            if (to > full - Eps) to = full;
            float from = position;
            position = to;
            if (duration <= 0) Run(-Eps, 0, true);
            else
            {
                int a = LoopOf(from), b = LoopOf(to);
                for (int i = a; i <= b && !killed; i++)
                {
                    if (i > a && loopType == LoopType.Restart) Rewind();
                    float lf = i > a ? -Eps : !ranOnce ? -Eps : from - i * duration;
                    float lt = i < b ? duration : to - i * duration;
                    bool forward = loopType != LoopType.Yoyo || i % 2 == 0;
                    Run(lf, lt, forward);
                    ranOnce = true;
                    if (i < b && !killed) onStepComplete?.Invoke();
                }
                if (loops < 0 && position > 2 * duration) position -= 2 * duration * (float)Math.Floor(position / (2 * duration) - 1);
            }
            ranOnce = true;
            if (killed) return;
            onUpdate?.Invoke();
            if (!completed && to >= full)
            {
                completed = true;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                if (parent == null && autoKill) Kill(false);
            }
        }

        internal void Advance(float dt)
        {
            if (!playing || killed) return;
            if (!ReferenceEquals(link, null) && link == null) { Kill(false); return; }
            if (delayed < delay) { delayed += dt; if (delayed < delay) return; dt = delayed - delay; }
            Goto(position + dt);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !float.IsInfinity(FullDuration)) Goto(FullDuration);
            if (killed) return;
            killed = true;
            onKill?.Invoke();
        }

        /// <summary>A tween whose target is destroyed is dropped silently, with what it belongs to.</summary>
        internal bool TargetLost()
        {
            if (target is UnityEngine.Object o && o == null) { Root.killed = true; killed = true; return true; }
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal override void Begin() { if (!TargetLost()) begin?.Invoke(); }
        internal override void Run(float from, float to, bool forward)
        {
            if (TargetLost()) return;
            // The fraction grows linearly with time whatever ease was set; DOTween would shape it
            // with the ease, which is OutQuad by default.
            float f = duration <= 0 ? 1f : to / duration;
            apply(forward ? f : 1f - f);
        }
        internal override void Seek(float p)
        {
            if (!started || TargetLost()) return;
            if (duration <= 0) { apply(1f); return; }
            float l = Local(Math.Min(p, FullDuration), out bool forward);
            apply(forward ? l / duration : 1f - l / duration);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float lastStart;

        internal override void Begin() { }

        internal Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, at + t.FullDuration);
            }
            else duration = Math.Max(duration, at);
            items.Add((at, t, cb));
            lastStart = at;
            return this;
        }
        internal Sequence Interval(float d) { lastStart = duration; duration += d; return this; }
        internal float LastStart => lastStart;

        internal override void Run(float from, float to, bool forward)
        {
            if (!forward) { Seek(duration - to); return; }
            var due = items.Select((it, idx) => (it, idx))
                .Where(e => e.it.tween == null ? from < e.it.at && e.it.at <= to : to >= e.it.at && !e.it.tween.completed)
                .OrderBy(e => e.it.tween == null ? e.it.at : Math.Min(to, e.it.at + e.it.tween.FullDuration)).ThenBy(e => e.idx)
                .ToList();
            foreach (var (it, _) in due)
            {
                if (killed) return;
                if (it.tween == null) it.callback?.Invoke();
                else it.tween.Goto(Math.Max(0, to - it.at));
            }
        }

        internal override void Seek(float p)
        {
            foreach (var it in items.Where(i => i.tween != null && i.tween.started && i.at <= p))
                it.tween.Seek(p - it.at);
        }

        internal override void Rewind()
        {
            foreach (var it in Enumerable.Reverse(items).Where(i => i.tween != null))
            {
                if (it.tween.started) it.tween.Seek(0);
                it.tween.Rewind();
                it.tween.completed = false;
                it.tween.ranOnce = false;
                it.tween.position = 0;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f);
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => f >= 1 ? b : (int)Math.Round(a + (b - a) * f));
        public static Tweener To(DOGetter<UnityEngine.Vector3> getter, DOSetter<UnityEngine.Vector3> setter, UnityEngine.Vector3 endValue, float duration) =>
            Make(null, () => getter(), v => setter(v), endValue, duration, UnityEngine.Vector3.LerpUnclamped);

        public static int Kill(object targetOrId, bool complete = false)
        {
            var hit = tweens.Where(t => !t.killed && t.parent == null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();
            foreach (var t in hit) t.Kill(complete);
            return hit.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var all = tweens.Where(t => t.parent == null && !t.killed).ToList();
            if (complete) foreach (var t in all) t.Kill(true);
            foreach (var t in all) t.killed = true;
            tweens.Clear();
            return all.Count;
        }
        public static int TotalPlayingTweens() => tweens.Count(t => !t.killed && t.parent == null && t.playing);

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener { target = target, duration = duration, begin = () => start = get(), apply = f => set(f >= 1f ? end : lerp(start, end, f)) };
        }

        /// <summary>Advances every playing tween by dt seconds (the loop calls it each frame).</summary>
        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                try { t.Advance(dt); }
                catch (Exception ex) { UnityEngine.Debug.LogException(ex); t.killed = true; }
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }
    }
}
