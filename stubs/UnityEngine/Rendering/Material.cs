// Stand-in for the Unity engine: a material that keeps its shader and property values (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Made on first use, since Resources may hand out a material that no constructor has run on.
        Dictionary<int, object> values;

        // The renderer that made this material as its own copy.
        internal Renderer instanceOf;

        public Shader shader { get; set; }
        public Vector2 mainTextureScale { get; set; }

        /// <summary>
        /// Always 1 in this stub, unlike Unity, where passCount is the number of passes in the
        /// material's shader.
        /// </summary>
        public int passCount
        {
            get { return 1; }
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null) name = shader.name;
            mainTextureScale = Vector2.one;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureScale = source.mainTextureScale;
            values = new Dictionary<int, object>(source.Values);
        }

        // The shader source names its shader in its first quoted string.
        public Material(string contents)
        {
            int start = contents.IndexOf('"') + 1;
            int end = start > 0 ? contents.IndexOf('"', start) : -1;
            shader = new Shader(end > start ? contents.Substring(start, end - start) : string.Empty);
            name = shader.name;
            mainTextureScale = Vector2.one;
        }

        Dictionary<int, object> Values
        {
            get { return values ?? (values = new Dictionary<int, object>()); }
        }

        T Get<T>(int id)
        {
            object value;
            return Values.TryGetValue(id, out value) && value is T ? (T)value : default(T);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(Shader.PropertyToID("_MainTex")); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { Values[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { return Get<float>(id); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int id, Color value) { Values[id] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int id) { return Get<Color>(id); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int id, Vector4 value) { Values[id] = value; }
        public Vector4 GetVector(int id) { return Get<Vector4>(id); }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { Values[id] = value; }
        public Texture GetTexture(int id) { return Get<Texture>(id); }

        public void SetMatrix(string name, Matrix4x4 value) { SetMatrix(Shader.PropertyToID(name), value); }
        public void SetMatrix(int id, Matrix4x4 value) { Values[id] = value; }
        public Matrix4x4 GetMatrix(int id) { return Get<Matrix4x4>(id); }

        /// <summary>
        /// Does nothing and always returns true here; in Unity, SetPass activates the pass for
        /// rendering and returns false when nothing should be drawn with it.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }
}
