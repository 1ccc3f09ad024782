// Stand-in for the engine's scenes (UnityEngine.SceneManagement): the host registers how a scene is built; loading destroys every object and builds it again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active;
        internal static string pending;

        /// <summary>Stand-in only: how the scene of this name is built (its objects and components).</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Inside a frame this takes effect at its end; outside one, at once.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            pending = name;
            if (!Engine.inFrame) LoadPending();
        }
        public static void LoadScene(int index) => LoadScene(scenes.Keys.ElementAt(index));

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            foreach (var g in GameObject.live.Where(g => g.transform.parent == null).ToArray()) Engine.DestroyNow(g);
            active = name;
            scenes[name]();
        }
    }
}
