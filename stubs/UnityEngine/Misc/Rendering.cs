// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Shader, Texture,
// Texture2D, Sprite and TextMesh (no Unity on this machine): rendering data only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        /// <summary>The renderer's own copies of its materials, made on first use as the engine does
        /// (a cloned renderer makes its own again). Setting assigns the given ones.</summary>
        public Material[] materials
        {
            get
            {
                OwnMaterials();
                return (Material[])_materials.Clone();
            }
            set { _materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>The first of materials.</summary>
        public Material material
        {
            get
            {
                OwnMaterials();
                return _materials.Length > 0 ? _materials[0] : null;
            }
            set
            {
                if (_materials.Length == 0) _materials = new Material[1];
                else _materials = (Material[])_materials.Clone();
                _materials[0] = value;
            }
        }

        private void OwnMaterials()
        {
            int id = GetInstanceID();
            for (int i = 0; i < _materials.Length; i++)
            {
                Material m = _materials[i];
                if (m != null && m.Owner != id)
                {
                    _materials[i] = new Material(m) { name = m.name + " (Instance)", Owner = id };
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Dictionary<int, float> _weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            _weights[index] = value;
        }

        public float GetBlendShapeWeight(int index)
        {
            return _weights.TryGetValue(index, out float w) ? w : 0f;
        }
    }

    /// <summary>Shader properties kept by name; one that was never set reads as zero.</summary>
    public class Material : Object
    {
        private const string MainTex = "_MainTex";
        private readonly Dictionary<string, float> _floats;
        private readonly Dictionary<string, Color> _colors;
        private readonly Dictionary<string, Vector4> _vectors;
        private readonly Dictionary<string, Texture> _textures;
        private readonly Dictionary<string, Vector2> _offsets;

        /// <summary>Instance id of the renderer this material is the own copy of (0: shared).</summary>
        internal int Owner;

        public Material(Shader shader)
        {
            _floats = new Dictionary<string, float>();
            _colors = new Dictionary<string, Color>();
            _vectors = new Dictionary<string, Vector4>();
            _textures = new Dictionary<string, Texture>();
            _offsets = new Dictionary<string, Vector2>();
        }

        /// <summary>A copy with the same name and property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
            _vectors = new Dictionary<string, Vector4>(source._vectors);
            _textures = new Dictionary<string, Texture>(source._textures);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return _textures.TryGetValue(MainTex, out Texture t) ? t : null; }
            set { _textures[MainTex] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return _offsets.TryGetValue(MainTex, out Vector2 o) ? o : Vector2.zero; }
            set { _offsets[MainTex] = value; }
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return _colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetVector(string name, Vector4 value)
        {
            _vectors[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            return _vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0f, 0f, 0f, 0f);
        }
    }

    /// <summary>There are no shader assets: Find gives a shader of that name.</summary>
    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
