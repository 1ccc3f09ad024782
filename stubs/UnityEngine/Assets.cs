// Stand-in for the engine (UnityEngine): assets (text, sprites, textures, clips) and Resources, which reads src/Resources and makes blank placeholder prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        /// <summary>
        /// Built from the text as UTF-8 in this stub, so a binary .bytes file does not come back
        /// byte for byte, whereas Unity gives the file's raw contents.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class Texture : Object
    {
        public int width { get; set; } = 2;
        public int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Any non-empty data counts as a loaded image in this stub and the size stays as it was,
        /// whereas Unity decodes PNG or JPG data, resizes the texture to it and returns false for
        /// data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        /// <summary>
        /// The rect and pivot are ignored, so rect always spans the whole texture, whereas Unity's
        /// sprite keeps the rect it was given.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class Font : Object { }
    public class Material : Object { public Color color { get; set; } = Color.white; }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type[]> declared = new Dictionary<string, Type[]>();

        /// <summary>Folder read by Load: "Resources" next to the running program.</summary>
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Stand-in only: the placeholder prefab at this path holds these components from the start (the engine's prefab would).</summary>
        public static void DeclarePrefab(string path, params Type[] components) { declared[path] = components; cache.Remove(path + "|GameObject"); }

        internal static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>();

        /// <summary>Stand-in only: a placeholder object that gets a holder component also holds these (the engine's prefab would, e.g. a button handler beside its references).</summary>
        public static void DeclareCompanions(Type holder, params Type[] components) => companions[holder] = components;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            var file = FindFile(path);
            bool text = file != null && IsText(file);
            if (type == typeof(Object)) type = text ? typeof(TextAsset) : typeof(GameObject);
            var key = path + "|" + type.Name;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object asset;
            // Any path gives a GameObject in this stub, even with no file behind it, whereas Unity
            // returns null when nothing is at the path.
            if (type == typeof(GameObject)) asset = MakePrefab(path);
            else if (type == typeof(TextAsset)) asset = text ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
            else asset = Blank(type, Path.GetFileName(path));
            if (asset != null) cache[key] = asset;
            return asset;
        }

        /// <summary>Every file under Resources/folder, as blank assets named after the files (text assets hold the text).</summary>
        public static T[] LoadAll<T>(string folder) where T : Object => LoadAll(folder, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string folder) => LoadAll(folder, typeof(Object));
        public static Object[] LoadAll(string folder, Type type)
        {
            var dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => type == typeof(TextAsset) || (type == typeof(Object) && IsText(f))
                    ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }
                    : Blank(type == typeof(Object) ? typeof(Texture2D) : type, Path.GetFileNameWithoutExtension(f)))
                .Where(a => a != null).ToArray();
        }

        /// <summary>
        /// Both do nothing in this stub, whereas in Unity they free asset memory and
        /// UnloadUnusedAssets returns an AsyncOperation.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static void UnloadUnusedAssets() { }
        internal static void ClearCache() => cache.Clear();

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            // A name matches here with or without its extension, whereas Unity expects the path
            // without an extension.
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
        }

        static bool IsText(string file) =>
            new[] { ".txt", ".json", ".csv", ".tsv", ".xml", ".bytes", ".html", ".md", "" }.Contains(Path.GetExtension(file).ToLowerInvariant());

        static Object Blank(Type type, string name)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            if (o is Sprite s) s.texture.name = name;
            return o;
        }

        static GameObject MakePrefab(string path)
        {
            var g = Placeholders.NewObject(Path.GetFileName(path), false);
            if (declared.TryGetValue(path, out var types))
                foreach (var t in types) g.AddComponent(t);
            return g;
        }
    }

    /// <summary>Blank placeholders: objects that hold what the code asks of them.</summary>
    internal static class Placeholders
    {
        /// <summary>Elements in every array or list field of a placeholder component.</summary>
        public const int ArraySize = 6;
        /// <summary>Children made when GetComponentsInChildren is asked of a placeholder holding none.</summary>
        public const int ChildCount = 32;
        const int MaxDepth = 6;
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static GameObject NewObject(string name, bool scene) => new GameObject(name, scene) { placeholder = true };

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        /// <summary>Fills the component's empty reference fields with blank objects (children of its game object).</summary>
        internal static void Fill(Component c, int depth)
        {
            if (depth >= MaxDepth) return;
            for (var t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        var a = Array.CreateInstance(ft.GetElementType(), ArraySize);
                        for (int i = 0; i < ArraySize; i++) a.SetValue(Make(ft.GetElementType(), f.Name + " " + i, c.gameObject, depth), i);
                        f.SetValue(c, a);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < ArraySize; i++) list.Add(Make(ft.GetGenericArguments()[0], f.Name + " " + i, c.gameObject, depth));
                        f.SetValue(c, list);
                    }
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (!ft.IsValueType) f.SetValue(c, Make(ft, f.Name, c.gameObject, depth));
                }
        }

        static object Make(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                // A game component that an enclosing object already holds is referred back to, not made again.
                if (type.Assembly != stubs)
                    for (var t = owner.transform; t != null; t = t.parentT)
                        foreach (var c in t.go.components)
                            if (type.IsInstanceOfType(c)) return c;
                var g = NewObject(name, owner.inScene);
                g.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? g : (object)Engine.AddComponent(g, type, depth + 1);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = (Object)Activator.CreateInstance(type.IsAbstract || type == typeof(Texture) ? typeof(Texture2D) : type);
                o.name = name;
                return o;
            }
            return null;
        }
    }
}
