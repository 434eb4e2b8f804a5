// Stand-in for the Unity engine (not the engine, not a renderer): physics boxes, camera projection,
// media and UI components that hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract (Vector3 min, Vector3 max) Bounds { get; }
        internal bool Overlaps(Collider o)
        {
            var (a, b) = (Bounds, o.Bounds);
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }
    }

    /// <summary>An axis-aligned box around the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Ignores the transform's rotation and scale, unlike Unity's BoxCollider, which turns and
        /// scales with its object.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds => (transform.position + center - size / 2, transform.position + center + size / 2);
    }

    public static class Physics
    {
        /// <summary>The nearest collider box that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // A box holding the ray's origin is hit at distance 0, unlike Unity, which does not
            // report colliders the ray starts inside.
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                var (min, max) = c.Bounds;
                float near = 0, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-7f) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.MaxValue; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>A plain perspective projection over Screen.width and Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float Tan => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + p.x / (p.z * Tan * Aspect) / 2, 0.5f + p.y / (p.z * Tan) / 2, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2 - 1) * Tan * Aspect, (position.y / Screen.height * 2 - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;
        public bool enabled = true;
        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
        /// <summary>The renderer's own copy, made on first read, as in the engine.</summary>
        public Material material
        {
            get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
            set => sharedMaterial = value;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying and makes no sound, and isPlaying never turns false on its own,
        /// as it does in Unity when a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        float current;
        public float minValue = 0, maxValue = 1;
        /// <summary>
        /// Setting value only clamps it to minValue..maxValue, while Unity's Slider also invokes
        /// onValueChanged.
        /// </summary>
        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
    }
}
