// Stand-in for the Unity engine: shaders by name, property ids and global shader values (kept, not drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Material globals = new Material((Shader)null);
        static readonly HashSet<string> keywords = new HashSet<string>();

        internal Shader(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// An unknown name gives a new shader of that name in this stub, unlike Unity, where Find
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader(name);
                shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { globals.SetFloat(name, value); }
        public static float GetGlobalFloat(string name) { return globals.GetFloat(name); }
        public static void SetGlobalColor(string name, Color value) { globals.SetColor(name, value); }
        public static Color GetGlobalColor(string name) { return globals.GetColor(name); }
        public static void SetGlobalMatrix(int id, Matrix4x4 value) { globals.SetMatrix(id, value); }
        public static Matrix4x4 GetGlobalMatrix(int id) { return globals.GetMatrix(id); }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public static void WarmupAllShaders() { }
    }
}
