// Stand-in for the engine (UnityEngine): the frame loop that the host and the tests both drive, with the engine's callbacks, coroutines, destruction and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Loop
    {
        /// <summary>Raised at the start of every frame, before Update.</summary>
        public static event Action OnFrame;

        /// <summary>Runs one frame of deltaTime seconds: Start, Update, coroutines, tweens, then end-of-frame destruction.</summary>
        public static void Step(float deltaTime)
        {
            Engine.inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                if (OnFrame != null)
                    foreach (Action a in OnFrame.GetInvocationList())
                        Engine.Guard(a, "Loop.OnFrame");
                foreach (var b in Engine.behaviours.ToArray())
                    if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        Engine.Call(b, "Start");
                    }
                // Only Start and Update are called in a frame; Unity also calls FixedUpdate and
                // LateUpdate, which no behaviour gets from this loop.
                foreach (var b in Engine.behaviours.ToArray())
                    if (b.started && b.isActiveAndEnabled && !b.destroyed)
                        Engine.Call(b, "Update");
                Engine.RunCoroutines();
                DG.Tweening.DOTween.Tick(Time.deltaTime);
                Engine.EndOfFrame();
            }
            finally { Engine.inFrame = false; Input.EndFrame(); }
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
        {
            RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);
        }

        /// <summary>Destroys every object and drops coroutines, tweens and pending calls, so a test starts anew.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.live.ToArray()) Engine.MarkDestroyed(g);
            GameObject.live.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            DG.Tweening.DOTween.KillAll();
            SceneManagement.SceneManager.pending = null;
            Resources.ClearCache();
            PlayerPrefs.Drop();
            Input.Clear();
            Application.isQuitting = false;
            Time.Restart();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> f) { this.f = f; } public override bool keepWaiting => !f(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> f) { this.f = f; } public override bool keepWaiting => f(); }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped, done;
        internal string invokeName;
        internal object waitFor;
        internal double resumeAt;
        internal int lastFrame;
    }

    /// <summary>The engine's internals: who gets called when.</summary>
    internal static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        internal static bool inFrame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Assembly stubs = typeof(Object).Assembly;

        // ---- callbacks by name ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t.Assembly != stubs && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void Guard(Action a, string where)
        {
            try { a(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        // ---- components and activation ----
        internal static Component AddComponent(GameObject g, Type type, int depth)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return g.transform;
            var c = (Component)Activator.CreateInstance(type);
            c.go = g;
            g.components.Add(c);
            if (g.placeholder) Placeholders.Fill(c, depth);
            if (g.placeholder && Resources.companions.TryGetValue(type, out var extra))
                foreach (var t in extra) if (g.GetComponent(t) == null) AddComponent(g, t, depth);
            if (c is MonoBehaviour m && g.inScene)
            {
                behaviours.Add(m);
                if (g.activeInHierarchy) Wake(m);
            }
            return c;
        }

        static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.enabledCalled && !m.destroyed && m.go.activeInHierarchy) Enable(m);
        }
        internal static void Enable(MonoBehaviour m) { m.enabledCalled = true; Call(m, "OnEnable"); }
        internal static void Disable(MonoBehaviour m) { if (m.enabledCalled) { m.enabledCalled = false; Call(m, "OnDisable"); } }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Tree(c.go)) yield return d;
        }

        internal static void Activate(GameObject root)
        {
            if (!root.inScene) return;
            foreach (var g in Tree(root))
            {
                if (!g.activeInHierarchy) continue;
                foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!m.destroyed) Wake(m);
            }
        }

        internal static void Deactivate(GameObject root)
        {
            if (!root.inScene) return;
            foreach (var g in Tree(root))
                foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                    Disable(m);
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyPending) return;
            if (obj is Transform) { Debug.LogError("Destroying a Transform is not permitted; destroy its GameObject."); return; }
            if (t <= 0) obj.destroyPending = true;
            pendingDestroy.Add((obj, Time.timeAsDouble + t));
        }

        internal static void EndOfFrame()
        {
            var due = pendingDestroy.Where(p => p.at <= Time.timeAsDouble + 1e-6).ToList();
            pendingDestroy.RemoveAll(p => p.at <= Time.timeAsDouble + 1e-6);
            foreach (var p in due) DestroyNow(p.obj);
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.inScene && g.activeInHierarchy) Deactivate(g);
                foreach (var d in Tree(g).ToList())
                    foreach (var m in d.components.OfType<MonoBehaviour>())
                        if (m.awoken && !m.destroyed) Call(m, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (var d in Tree(g).ToList()) MarkDestroyed(d);
                GameObject.live.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c && c.go != null)
            {
                if (c is MonoBehaviour m)
                {
                    if (c.go.activeInHierarchy) Disable(m);
                    if (m.awoken) Call(m, "OnDestroy");
                    behaviours.Remove(m);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m) behaviours.Remove(m);
            }
        }

        // ---- cloning ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneObject(g, parent);
            if (original is Component c)
            {
                var copy = CloneObject(c.go, parent);
                return copy.components[c.go.components.IndexOf(c)];
            }
            var asset = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, asset, new Dictionary<Object, Object>());
            asset.name = original.name + "(Clone)";
            return asset;
        }

        static GameObject CloneObject(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var d in Tree(copy))
                foreach (var m in d.components.OfType<MonoBehaviour>()) behaviours.Add(m);
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, true) { tag = g.tag, layer = g.layer, placeholder = g.placeholder, hideFlags = g.hideFlags };
            if (!g.activeSelf) copy.SetActive(false);
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (var c in g.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in g.transform.children)
            {
                var cc = CloneTree(child.go, map);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        // The engine copies serialized fields; references inside the cloned tree point to the clones.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly != stubs && !Placeholders.IsSerialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) r.Add(Remap(x, map));
                return r;
            }
            // Any other reference value, such as an instance of a plain serializable class, ends
            // up shared between original and clone here; Unity's Instantiate gives the clone its
            // own copy of such a value.
            return v;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go != null && owner.go.inScene && !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && which(c)) c.stopped = true;
        }

        static bool Alive(Coroutine c) =>
            !c.stopped && !c.done && !c.owner.destroyed && (c.owner.go == null || !c.owner.go.inScene || c.owner.go.activeInHierarchy);

        internal static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!Alive(c) || c.lastFrame == Time.frameCount) continue;
                if (!Ready(c)) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => !Alive(c));
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case null: return true;
                case WaitForSeconds _: return Time.timeAsDouble + 1e-4 >= c.resumeAt;
                case Coroutine inner: return inner.done || inner.stopped || !Alive(inner);
                case CustomYieldInstruction y: return !y.keepWaiting;
                // WaitForEndOfFrame, WaitForFixedUpdate and any other yielded value land here, so
                // the coroutine resumes in the next frame's coroutine pass, since Advance stamped
                // the current frame; in Unity, WaitForEndOfFrame resumes late in the same frame
                // and WaitForFixedUpdate after the next physics step.
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more)
            {
                // The engine resumes a coroutine waiting on this one at once.
                c.done = true;
                foreach (var waiter in coroutines.ToArray())
                    if (waiter.waitFor == c && Alive(waiter)) Advance(waiter);
                return;
            }
            var y = c.routine.Current;
            if (y is WaitForSeconds w) c.resumeAt = Time.timeAsDouble + w.seconds;
            if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = StartCoroutine(c.owner, e);
            c.waitFor = y;
        }

        internal static IEnumerator InvokeLater(MonoBehaviour owner, string name, float time, float repeat)
        {
            if (time > 0) yield return new WaitForSeconds(time);
            do
            {
                Call(owner, name);
                if (repeat < 0) yield break;
                yield return new WaitForSeconds(repeat);
            } while (true);
        }
    }
}
