// Stand-in for the Unity engine: a plain replacement with only the members that the game scripts,
// the example host and the tests call. The host builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        private static readonly HashSet<Object> kept = new HashSet<Object>();

        public static void DontDestroyOnLoad(Object target) { kept.Add(target); }

        internal static bool IsKept(GameObject obj) {
            return kept.Contains(obj) || (obj.transform.parent is Transform parent && IsKept(parent.gameObject));
        }

        // As in the engine, an object dropped with its scene compares equal to null.
        protected virtual bool alive => true;
        public static bool operator ==(Object a, Object b) {
            return ReferenceEquals(a, b) || (a?.alive != true && b?.alive != true);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        protected override bool alive => gameObject.inScene;
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour { }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    public class GameObject : Object {
        /// <summary>The loaded scene's objects, in the order they were made.</summary>
        public static readonly List<GameObject> sceneObjects = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal bool inScene => sceneObjects.Contains(this);
        protected override bool alive => inScene;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            sceneObjects.Add(this);
        }

        /// <summary>
        /// This stub only stores the flag. Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Unity runs Awake as soon as a component is added to an active object. This stub calls
        /// nothing, and Host.Build calls Awake itself.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A tag that was never defined gives an empty array in this stub. Unity throws instead.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return sceneObjects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    }

    public class Transform : Component, IEnumerable {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string name) { return children.Find(c => c.gameObject.name == name); }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    /// <summary>
    /// The values live only in memory for this process. Unity saves PlayerPrefs to disk between
    /// runs.
    /// </summary>
    public static class PlayerPrefs {
        /// <summary>What has been written, by key.</summary>
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application {
        public static string loadedLevelName = "";
        /// <summary>Set by whatever builds the scenes; called with the level's name once it is loaded.</summary>
        public static Action<string> onLevelLoaded;

        public static void LoadLevel(string name) {
            loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            GameObject.sceneObjects.RemoveAll(o => !Object.IsKept(o));
            onLevelLoaded?.Invoke(name);
        }
    }

    public static class Time {
        public static float time;
        public static float deltaTime;
        public static float timeSinceLevelLoad;
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public class Texture : Object { }
    public class Cubemap : Texture { }

    public class Material : Object {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { return textures.GetValueOrDefault(property); }
    }

    public class Renderer : Component { public Material material = new Material(); }
}
