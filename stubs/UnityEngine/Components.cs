// Plain stand-in for the game engine's built-in components and assets: nothing is drawn, heard or
// simulated. Each component keeps its state (physics bodies their velocity, the animator its parameters,
// sources and particle systems whether they are playing) and overlap queries test collider boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps engine components and assets as plain state: forces change velocity directly, overlap
    /// queries test circles against collider boxes, playback is timed against Time.time, and
    /// Resources fills assets from JSON files, caching one per type and path.
    /// </summary>
    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Velocity changes at once here, while Unity applies an added force during the next
            // physics step.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { AddForce(force, mode); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // Only velocity changes here. The position is ignored and angularVelocity is never
            // touched, unlike Unity.
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
    }

    public class Collider : Component { }

    public class AreaEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        /// <summary>Active colliders on the mask's layers whose box (or point) lies within the circle.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Touches(c, point, radius))
                .ToArray();
        }

        /// <summary>
        /// Boxes ignore rotation and scale, and any other collider counts as a single point at its
        /// transform, unlike Unity, which tests each collider's real shape.
        /// </summary>
        private static bool Touches(Collider2D c, Vector2 point, float radius)
        {
            Vector2 centre = c.transform.position;
            Vector2 half = Vector2.zero;
            if (c is BoxCollider2D box)
            {
                centre += box.offset;
                half = box.size / 2f;
            }
            float dx = System.Math.Max(System.Math.Abs(point.x - centre.x) - half.x, 0f);
            float dy = System.Math.Max(System.Math.Abs(point.y - centre.y) - half.y, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true until ResetTrigger is called, while Unity also clears it when a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float m_playingUntil = -1f;

        public bool isPlaying { get { return Time.time < m_playingUntil; } }

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip c)
        {
            m_playingUntil = System.Math.Max(m_playingUntil, Time.time + (c != null ? c.length : 0f));
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>A handle that writes to its system.</summary>
        public struct MainModule
        {
            internal ParticleSystem m_system;
            public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
        }

        internal float m_duration = 5f;
        private float m_playingUntil = -1f;

        public MainModule main { get { return new MainModule { m_system = this }; } }
        public bool isPlaying { get { return Time.time < m_playingUntil; } }

        /// <summary>
        /// Playing ends once the duration has passed, with no looping or particle lifetimes, while
        /// Unity's default system loops and keeps playing.
        /// </summary>
        public void Play() { m_playingUntil = Time.time + m_duration; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    /// <summary>Reads src/Resources/PATH.json (a TextAsset from PATH.txt) beside the program; an asset loads once.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, object> s_cache = new Dictionary<string, object>();

        public static T Load<T>(string path) where T : Object
        {
            string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            string ext = typeof(T) == typeof(TextAsset) ? ".txt" : ".json";
            return System.IO.File.Exists(file + ext) ? (T)LoadFile(typeof(T), file + ext) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            if (!System.IO.Directory.Exists(dir)) return new T[0];
            return System.IO.Directory.GetFiles(dir, "*.json").OrderBy(f => f.Length).ThenBy(f => f)
                .Select(f => (T)LoadFile(typeof(T), f)).ToArray();
        }

        private static object LoadFile(System.Type type, string file)
        {
            string key = type.FullName + "|" + System.IO.Path.GetFullPath(file);
            if (s_cache.TryGetValue(key, out object cached)) return cached;
            Object asset = (Object)System.Activator.CreateInstance(type);
            asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
            string content = System.IO.File.ReadAllText(file);
            if (asset is TextAsset ta) ta.text = content;
            else Newtonsoft.Json.JsonConvert.PopulateObject(content, asset, AssetJson.settings);
            s_cache[key] = asset;
            return asset;
        }
    }

    /// <summary>A field whose type is an engine Object is written in the JSON as a name.</summary>
    internal sealed class AssetJson : Newtonsoft.Json.JsonConverter
    {
        public static readonly Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            Converters = { new AssetJson() },
            ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace
        };

        public override bool CanConvert(System.Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
            Object o = (Object)System.Activator.CreateInstance(objectType);
            o.name = (string)reader.Value;
            return o;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(((Object)value).name);
        }
    }
}
