// Stand-in for the Unity engine: only the members that the scripts in src/ call, doing the real
// work as scope.md says. The host's side (scenes, frames, keys, fields) is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public Vector2 normalized { get { float m = MathF.Sqrt(x * x + y * y); return m > 0 ? new Vector2(x / m, y / m) : this; } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down => new Vector3(0, -1, 0);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public Vector3 normalized { get { float m = Distance(this, default); return m > 0 ? this * (1 / m) : this; } }
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// identity here is the all-default struct, unlike Unity's identity, whose w is 1.
    /// </summary>
    public struct Quaternion { public static Quaternion identity => default; }

    public struct LayerMask { public int value; }

    /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool gone => destroyed;
        internal Object Clone() => (Object)MemberwiseClone();
        public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroying a Component here only sets its own flag and leaves it attached and still
        /// found, unlike Unity, which removes the component.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        /// <summary>
        /// Here the copy keeps the original's world position under parent; Unity by default keeps
        /// the original's local position relative to parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.SetParent(parent);
            return copy;
        }
        /// <summary>
        /// The rotation argument is ignored here and the copy keeps the original's forward, whereas
        /// Unity gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable wait for the next Engine.Step here, unlike Unity, which calls
            // them during AddComponent.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool gone => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A child keeps its offset from its parent. forward is kept as a vector, not a rotation.</summary>
    public class Transform : Component
    {
        Vector3 local;
        public Vector3 forward = new Vector3(0, 0, 1);
        public Transform parent { get; private set; }
        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }
        public void SetParent(Transform newParent)
        {
            Vector3 keep = position;
            parent = newParent;
            position = keep;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => new Routine(this, routine).Next();
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.body == routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int scene;
        /// <summary>
        /// Starts false here; in Unity it starts true.
        /// </summary>
        public bool allowSceneActivation;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>One frame is 0.02 s of scaled time.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { A, D, E, Q, S, W, X, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Keypad7, Keypad8, Keypad9 }

    /// <summary>Answers from the keys that the host holds in this frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() => Engine.quit = true;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        /// <summary>
        /// This writes public fields and public properties; Unity's JsonUtility writes public and
        /// [SerializeField] fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Keeps the parameters set; a copy made by Instantiate keeps its own.</summary>
    public class Animator : Component
    {
        ImmutableDictionary<string, bool> parameters = ImmutableDictionary<string, bool>.Empty;
        public void SetBool(string name, bool value) => parameters = parameters.SetItem(name, value);
        /// <summary>
        /// Here the trigger stays true; in Unity a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    /// <summary>Art and sound are named blank placeholders.</summary>
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Canvas : Component { }
    public class Rigidbody : Component { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    /// <summary>A box of size around the transform's position plus center.</summary>
    public class Collider : Component
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        public bool isTrigger;
        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;
        internal bool Overlaps(Collider other)
        {
            Vector3 low = min, high = max, otherLow = other.min, otherHigh = other.max;
            return Enumerable.Range(0, 3).All(i => low[i] < otherHigh[i] && otherLow[i] < high[i]);
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>A move down through the top of a solid collider rests on it.</summary>
        public void Move(Vector3 motion)
        {
            float bottom = min.y;
            transform.position += motion;
            foreach (Collider other in Engine.Colliders())
            {
                if (other.gameObject != gameObject && !other.isTrigger && Overlaps(other) && bottom >= other.max.y - 0.001f)
                {
                    transform.position += new Vector3(0, other.max.y - min.y, 0);
                }
            }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            foreach (Collider box in Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < box.min[i] || origin[i] > box.max[i]) far = -1;
                        continue;
                    }
                    float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// value is a plain field with no clamp, whereas Unity's Slider keeps it between minValue and
    /// maxValue, 0 and 1 by default.
    /// </summary>
    public class Slider : Component { public float value; }
    public class Image : Component { public Sprite sprite; }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation { scene = sceneBuildIndex };
            Engine.loads.Add(operation);
            return operation;
        }
    }
}
