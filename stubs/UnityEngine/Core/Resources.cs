// Stand-in for the Unity engine: Resources (text files from the Resources folder, prefabs that the host builds, blank placeholders for art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }

        public string text
        {
            get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd(); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        // Prefabs by Resources path, built by the host on first load (the player's asset files).
        public static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (!loaded.TryGetValue(key, out Object asset))
                loaded[key] = asset = Find(path, type);
            return asset;
        }

        public static Object[] LoadAll(string path)
        {
            string folder = Path.Combine(Folder, path);
            if (!Directory.Exists(folder))
                return new Object[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Folder, Path.ChangeExtension(f, null)).Replace('\\', '/'))
                .Select(p => Load(p)).Where(o => o != null).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineLoop.FindObjects(typeof(T), true).Cast<T>().ToArray();
        }

        static Object Find(string path, Type type)
        {
            if (PrefabBuilders.TryGetValue(path, out Func<GameObject> builder) && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject prefab = BuildAsset(builder);
                return type == typeof(Component) || typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            string file = FindFile(path);
            // Any file with a matching name loads as a TextAsset, whatever its extension. Unity
            // makes TextAssets only from text-type files such as .txt, .json or .bytes.
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (type == typeof(Object))
                type = ArtType(path) ?? type;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(TextAsset))
                return null;
            // A concrete type with no file behind it still gives a blank object named after the
            // path. Unity returns null for a path that holds no asset.
            Object placeholder = (Object)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        // An untyped load of art takes its type from AssetTypes.txt (path prefix, then type name), as the
        // engine's asset database would.
        static Type ArtType(string path)
        {
            string file = Path.Combine(Folder, "AssetTypes.txt");
            if (!File.Exists(file))
                return null;
            string[] best = File.ReadAllLines(file).Select(l => l.Split(' '))
                .Where(p => p.Length == 2 && !p[0].StartsWith("#") && path.StartsWith(p[0], StringComparison.Ordinal))
                .OrderByDescending(p => p[0].Length).FirstOrDefault();
            return best == null ? null : typeof(Object).Assembly.GetType(best[1]);
        }

        static string FindFile(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(folder))
                return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        static GameObject BuildAsset(Func<GameObject> builder)
        {
            EngineLoop.buildingAssets++;
            try
            {
                return builder();
            }
            finally
            {
                EngineLoop.buildingAssets--;
            }
        }

        internal static void ClearCache()
        {
            loaded.Clear();
        }
    }
}
