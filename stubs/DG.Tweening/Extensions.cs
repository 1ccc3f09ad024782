// Stand-in for DOTween (DG.Tweening): the settings, sequence building and shortcut methods that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Both overloads ignore the ease and overshoot, where DOTween applies them.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        /// <summary>The tween is killed once the GameObject is destroyed.</summary>
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        /// <summary>
        /// Both overloads ignore their arguments, so the tween always uses the time passed to Tick;
        /// in DOTween, isIndependentUpdate uses unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween => t;
        /// <summary>
        /// Ignored here, so the end value stays absolute; DOTween would add it to the start value.
        /// </summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.LastStart, t, null);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s.Add(atPosition, null, callback);
        public static Sequence AppendInterval(this Sequence s, float interval) => s.Interval(interval);
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
        /// <summary>
        /// This always kills the tween, even with autoKill off, while DOTween's Complete leaves
        /// such a tween alive at its end.
        /// </summary>
        public static void Complete(this Tween t) => t.Kill(true);
        public static bool IsActive(this Tween t) => !t.killed;
        public static bool IsPlaying(this Tween t) => !t.killed && t.playing;
        public static bool IsComplete(this Tween t) => t.completed;
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            DOTween.Make(t, get, set, end, d, Vector3.LerpUnclamped);
        static Tweener F(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float d) =>
            DOTween.Make(target, get, set, end, d, (a, b, f) => a + (b - a) * f);
        static Tweener C(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float d) =>
            DOTween.Make(target, get, set, end, d, (a, b, f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V3(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DOScaleX(this Transform t, float end, float d) => F(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, d);
        public static Tweener DOScaleY(this Transform t, float end, float d) => F(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, d);
        /// <summary>
        /// Snapping is ignored in every shortcut here, where DOTween rounds values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) => V3(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) => F(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) => F(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, d);
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => V3(t, () => t.position, v => t.position = v, end, d);
        public static Tweener DOMoveX(this Transform t, float end, float d, bool snapping = false) => F(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, d);
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) => F(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, d);
        /// <summary>
        /// RotateMode is ignored and Euler angles are lerped per component, so a turn can go the
        /// long way round, unlike DOTween's Fast mode.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => V3(t, () => t.eulerAngles, v => t.eulerAngles = v, end, d);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => V3(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, d);
        public static Tweener DOShakePosition(this Transform t, float d, float strength = 1f, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            t.DOShakePosition(d, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
        /// <summary>
        /// Vibrato and randomness are ignored here; every frame takes a fresh random offset.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float d, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 origin = default;
            return new Tweener
            {
                target = t, duration = d, begin = () => origin = t.localPosition,
                apply = f => t.localPosition = f >= 1f ? origin : origin + Vector3.Scale(strength, UnityEngine.Random.insideUnitSphere) * (fadeOut ? 1f - f : 1f)
            };
        }
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false) =>
            V3(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, d);
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d, bool snapping = false) => F(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end, d);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false) => F(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, d);

        public static Tweener DOFade(this Graphic g, float end, float d) => F(g, () => g.color.a, v => g.color = Alpha(g.color, v), end, d);
        public static Tweener DOColor(this Graphic g, Color end, float d) => C(g, () => g.color, v => g.color = v, end, d);
        public static Tweener DOFillAmount(this Image g, float end, float d) => F(g, () => g.fillAmount, v => g.fillAmount = v, end, d);
        public static Tweener DOFade(this SpriteRenderer s, float end, float d) => F(s, () => s.color.a, v => s.color = Alpha(s.color, v), end, d);
        public static Tweener DOColor(this SpriteRenderer s, Color end, float d) => C(s, () => s.color, v => s.color = v, end, d);
        public static Tweener DOFade(this CanvasGroup g, float end, float d) => F(g, () => g.alpha, v => g.alpha = v, end, d);
        public static Tweener DOFade(this AudioSource a, float end, float d) => F(a, () => a.volume, v => a.volume = v, end, d);
        public static Tweener DOValue(this Slider s, float end, float d, bool snapping = false) => F(s, () => s.value, v => s.value = v, end, d);
    }
}
