// Stand-ins for UnityEngine's rendering, sound and animation types. Nothing is drawn or heard:
// Camera projects world points to screen points plainly, materials keep their shader, texture and
// float properties, AudioSource records its clip, volume, pitch and whether it plays, and Animator
// records its parameters and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Screen.height * 0.5f, halfWidth = Screen.width * 0.5f;
            if (orthographic)
            {
                float scale = halfHeight / orthographicSize;
                return new Vector3(halfWidth + local.x * scale, halfHeight + local.y * scale, local.z);
            }
            float focal = halfHeight / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = Math.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
            return new Vector3(halfWidth + local.x / depth * focal, halfHeight + local.y / depth * focal, local.z);
        }
    }

    public class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            return s_Shaders.TryGetValue(name, out shader) && shader ? shader : null;
        }

        /// <summary>
        /// Ids here are ordinal string hashes, so two different names can give the same id and
        /// share one material slot. Unity gives each distinct name its own id.
        /// </summary>
        public static int PropertyToID(string name) { return StringComparer.Ordinal.GetHashCode(name); }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
            name = source.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }

        public float GetFloat(int nameID)
        {
            float v;
            return m_Floats.TryGetValue(nameID, out v) ? v : 0f;
        }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material m_Instance;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // As in the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return m_Instance;
            }
            set { m_Instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            public bool enabled;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool m_Playing;

        /// <summary>
        /// Playback never ends by itself here, and a clip stays playing until Stop. In Unity,
        /// isPlaying turns false when a non-looping clip reaches its end.
        /// </summary>
        public bool isPlaying { get { return m_Playing && enabled && gameObject.activeInHierarchy; } }

        public void Play() { m_Playing = clip != null; }

        public void Stop() { m_Playing = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public bool GetBool(string name)
        {
            bool v;
            return m_Bools.TryGetValue(name, out v) ? v : m_Triggers.Contains(name);
        }

        /// <summary>
        /// Triggers are only ever added here, so GetBool reports a set trigger true for good.
        /// Unity's animator clears a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); }
    }
}
