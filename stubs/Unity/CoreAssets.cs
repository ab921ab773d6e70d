// Stand-in for UnityEngine (Unity engine): Resources, AssetBundle (placeholder JSON bundles) and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public sealed class Resources
    {
        static Dictionary<(Type, string), Object> blanks = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// Unity returns null when no asset exists at the path. Here, a Sprite, Texture2D,
        /// AudioClip, Font, Material or TextAsset asked for by any path comes back as a blank,
        /// cached per type and path and named after the last path segment (a TextAsset with empty
        /// text). Other types give null unless a prefab is found.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab = StandIn.GetPrefab(path);
            if (prefab != null) return Assets.FromPrefab(prefab, typeof(T)) as T;
            if (!Assets.IsBlankKind(typeof(T)) && typeof(T) != typeof(TextAsset)) return null;
            if (!blanks.TryGetValue((typeof(T), path), out Object blank) || blank == null)
                blanks[(typeof(T), path)] = blank = Assets.Blank(typeof(T), path.Substring(path.LastIndexOf('/') + 1));
            return (T)blank;
        }

        /// <summary>
        /// Does nothing here, whereas Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Returns an operation that is already done, whereas Unity unloads unused assets
        /// asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void Clear() { blanks.Clear(); }
    }

    internal static class Assets
    {
        static readonly Type[] blankKinds = { typeof(Sprite), typeof(Texture2D), typeof(AudioClip), typeof(Font), typeof(Material) };

        internal static bool IsBlankKind(Type type) { return blankKinds.Contains(type); }

        internal static Object Blank(Type type, string name)
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // a prefab asked for as a GameObject, a component of it, or a plain Object
        internal static Object FromPrefab(GameObject prefab, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            return null;
        }
    }

    public class AssetBundle : Object
    {
        class Entry
        {
            public string name;
            public string type;
            public string text;
            public JObject fields;
            public Dictionary<Type, Object> loaded = new Dictionary<Type, Object>();
        }

        List<Entry> entries = new List<Entry>();

        /// <summary>
        /// The file is read as JSON with an "assets" array, not as a built bundle as in Unity. Each
        /// entry's name, type, text and fields become assets only when loaded.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            JObject json = JObject.Parse(File.ReadAllText(path));
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            if (json["assets"] is JArray assets)
                foreach (JObject a in assets)
                    bundle.entries.Add(new Entry
                    {
                        name = (string)a["name"],
                        type = (string)a["type"],
                        text = (string)a["text"],
                        fields = a["fields"] as JObject
                    });
            return bundle;
        }

        public bool Contains(string name) { return Find(name) != null; }

        public string[] GetAllAssetNames() { return entries.Select(e => e.name).ToArray(); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            Entry e = Find(name);
            return e == null ? null : Load(e, type);
        }

        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (Entry e in entries)
            {
                Object asset = Load(e, type);
                if (asset != null) list.Add(asset);
            }
            return list.ToArray();
        }

        /// <summary>
        /// With unloadAllLoadedObjects true, Unity destroys every object loaded from the bundle.
        /// Here, loaded GameObjects are not marked destroyed.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Entry e in entries)
                    foreach (Object asset in e.loaded.Values)
                        if (!(asset is GameObject)) asset.destroyed = true;
            entries.Clear();
            destroyed = true;
        }

        Entry Find(string name)
        {
            return entries.FirstOrDefault(e => string.Equals(e.name, name, StringComparison.OrdinalIgnoreCase));
        }

        // the entry as the asked kind, or null if it is not of that kind
        Object Load(Entry e, Type type)
        {
            if (e.loaded.TryGetValue(type, out Object done)) return done;
            Object asset = null;
            if (string.IsNullOrEmpty(e.type) || e.type == type.Name)
            {
                if (IsBlankKindOrBase(type, out Type kind)) asset = Assets.Blank(kind, e.name);
            }
            if (e.type == "TextAsset")
            {
                if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(e.text ?? "") { name = e.name };
            }
            else if (e.type == "GameObject")
            {
                GameObject prefab = StandIn.GetPrefab(e.name);
                if (prefab != null) asset = Assets.FromPrefab(prefab, type);
            }
            else if (!string.IsNullOrEmpty(e.type) && asset == null)
            {
                Type soType = FindScriptableObjectType(e.type);
                if (soType != null && type.IsAssignableFrom(soType))
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(soType);
                    if (e.fields != null) JsonConvert.PopulateObject(e.fields.ToString(), so);
                    so.name = e.name;
                    asset = so;
                }
            }
            if (asset != null) e.loaded[type] = asset;
            return asset;
        }

        static bool IsBlankKindOrBase(Type type, out Type kind)
        {
            kind = type == typeof(Texture) ? typeof(Texture2D) : type;
            return Assets.IsBlankKind(kind);
        }

        static Dictionary<string, Type> soTypes = new Dictionary<string, Type>();

        static Type FindScriptableObjectType(string simpleName)
        {
            if (!soTypes.TryGetValue(simpleName, out Type found))
                soTypes[simpleName] = found = SearchScriptableObjectType(simpleName);
            return found;
        }

        static Type SearchScriptableObjectType(string simpleName)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    if (t.Name == simpleName && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
