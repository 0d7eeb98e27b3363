// Stand-in for the game engine (UnityEngine): render, text, audio and UI state that the game reads
// back. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Unlike Unity, where Find gives null for a shader it cannot find, this stub gives a new
        /// shader with any name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored here, unlike Unity, where the texture takes that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Cubemap : Texture { }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    var m = sharedMaterial;
                    shared = new[] { m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material((Shader)null) };
                    instanced = true;
                }
                return shared[0];
            }
            set { shared = new[] { value }; instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    // The copies keep their source's name, unlike Unity, which adds " (Instance)"
                    // to the name here as the material getter does.
                    for (int i = 0; i < shared.Length; i++) shared[i] = shared[i] != null ? new Material(shared[i]) : null;
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            var r = (Renderer)source;
            enabled = r.enabled;
            shared = (Material[])r.shared.Clone();
            instanced = false;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        /// <summary>
        /// The field hands out the mesh's own array, so editing its elements changes the mesh,
        /// unlike Unity, whose vertices getter returns a copy.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                Vector3 min = vertices[0], max = vertices[0];
                foreach (var v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
                return new Bounds((min + max) / 2, max - min);
            }
        }

        internal override Object CloneAsset() { return new Mesh { name = name, vertices = (Vector3[])vertices.Clone() }; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool instanced;

        /// <summary>The first read gives this filter its own copy of the mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (!instanced && sharedMesh != null) sharedMesh = (Mesh)sharedMesh.CloneAsset();
                instanced = true;
                return sharedMesh;
            }
            set { sharedMesh = value; instanced = true; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Projector : Behaviour { }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Handheld
    {
        public static void ClearShaderCache() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Scrollbar : MonoBehaviour
    {
        public float size;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        public virtual void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) { }

        /// <summary>Moves the content by the drag.</summary>
        public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The raw delta is added with no movement bounds, elasticity or inertia, unlike
            // Unity's ScrollRect, which keeps the content within those limits.
            if (content != null) content.anchoredPosition = content.anchoredPosition + eventData.delta;
        }

        public virtual void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public bool dragging;
        public Vector2 delta;
    }
}
