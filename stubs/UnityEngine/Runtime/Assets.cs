// Stands in for Unity's asset types (TextAsset and blank placeholder art: Sprite, Texture, Material, AudioClip, ...): they hold values and draw or play nothing.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data)
        {
            bytes = data;
            text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        }
        public string text { get; }
        public byte[] bytes { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public bool IsCreated() => created;
        public bool Create() => created = true;
        public void Release() { created = false; }
        bool created;
    }

    public class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture => tex ?? (tex = new Texture2D { name = name });
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 1 second here, while Unity gives the clip's real length.
        /// </summary>
        public float length => 1f;
    }

    public class AnimationClip : Object
    {
        public float length => 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public class Font : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name yields a shader, cached per name, where Unity's Shader.Find returns null
            // for a shader it does not know.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        internal Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { this.shader = shader; props["_Color"] = Color.white; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        /// <summary>
        /// True only for properties set on this material, not for every property the shader
        /// declares as in Unity.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name);
        T Get<T>(string name) => props.TryGetValue(name, out object v) && v is T t ? t : default;
        public Color GetColor(string name) => Get<Color>(name);
        public float GetFloat(string name) => Get<float>(name);
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);
        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Unlike Unity, whose getter returns a copy, this hands back the stored array, so changing
        /// its elements changes the mesh.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
