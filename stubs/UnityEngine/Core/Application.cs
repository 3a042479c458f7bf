// Stand-in for Unity's engine (UnityEngine.Application, Resources, TextAsset, PlayerPrefs, LayerMask): scenes, assets and saved values; a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.Simulation;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) { Runtime.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Runtime.RequestLoadAsync(levelName); }
        public static string loadedLevelName { get { return Runtime.loadedLevelName; } }
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(Runtime.DataFolder); return Runtime.DataFolder.Replace('\\', '/'); }
        }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable here, with English as the default; in Unity this is read-only and reports the
        /// device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Reports no network unless set; in Unity this is read-only and reflects the device's real
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
    }

    public class TextAsset : Object
    {
        internal string content = "";
        public TextAsset() { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    // Assets: prefabs from the builders host/ registered, text files under Runtime.ResourcesFolder,
    // and blank placeholders for art (textures, sprites, materials, audio clips...).
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var type = systemTypeInstance;
            if (Runtime.HasPrefab(path))
            {
                var go = Runtime.LoadPrefab(path);
                if (type == null || type.IsInstanceOfType(go)) return go;
                if (typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) != null) return go.GetComponent(type);
            }
            if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
            {
                var t = LoadText(path);
                if (t != null) return t;
            }
            if (type == null || typeof(GameObject).IsAssignableFrom(type) || type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            string key = path + "|" + type.FullName;
            var cached = Runtime.CachedAsset(key);
            if (cached != null) return cached;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object o;
            if (typeof(Component).IsAssignableFrom(type)) o = Runtime.NewAssetObject(name).AddComponent(type);
            else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
            else return null;
            Runtime.CacheAsset(key, o);
            return o;
        }

        static TextAsset LoadText(string path)
        {
            var cached = Runtime.CachedAsset(path + "|text") as TextAsset;
            if (cached != null) return cached;
            string folder = Runtime.ResourcesFolder;
            if (string.IsNullOrEmpty(folder)) return null;
            string full = Path.Combine(folder, path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string found = null;
            if (File.Exists(full)) found = full;
            else
                foreach (var f in Directory.GetFiles(dir, file + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")) { found = f; break; }
            if (found == null) return null;
            var t = new TextAsset(File.ReadAllText(found)) { name = file };
            Runtime.CacheAsset(path + "|text", t);
            return t;
        }

        public static ResourceRequest LoadAsync(string path) { return Request(Load(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return Request(Load(path, type)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return Request(Load(path, typeof(T))); }
        /// <summary>
        /// Done at once with progress 1; in Unity the request finishes on a later frame.
        /// </summary>
        static ResourceRequest Request(Object o) { return new ResourceRequest { loaded = o, done = true, prog = 1f }; }
        /// <summary>
        /// Frees nothing in this stub; in Unity it unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, prog = 1f }; }
    }

    // Saved in <Runtime.DataFolder>/PlayerPrefs.txt, one "key<TAB>kind<TAB>value" a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Runtime.DataFolder, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, string>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }
        /// <summary>
        /// Each set writes the file at once, unlike Unity, which keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        static string Get(string key) { return Values.TryGetValue(key, out var v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        }
        public static void Save()
        {
            Directory.CreateDirectory(Runtime.DataFolder);
            var sb = new StringBuilder();
            foreach (var kv in Values) sb.Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            // Layer names are fixed here rather than read from the project's layer settings as in
            // Unity.
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Navigation"; names[9] = "Player"; names[10] = "Interactive";
            names[11] = "Physic Objects"; names[12] = "Hideout"; names[13] = "Bounds";
        }
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
