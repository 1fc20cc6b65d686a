// Stand-in for the Unity engine, which can't be had here: only the members that src/, the example and the
// tests call. The example does the engine's part of loading the scene and running frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool alive => true;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || !a.alive ? b is null || !b.alive : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.scene.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, which names a clone after its original plus "(Clone)", a copy here keeps
        /// the original's name unchanged.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => original.Clone(null);

        /// <summary>
        /// The rotation is ignored here; Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject g = original.Clone(null);
            g.transform.position = position;
            return g;
        }

        /// <summary>
        /// The object leaves the scene at once, where Unity destroys it only at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(GameObject g)
        {
            g.transform.parent = null;
            g.Remove();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        internal override bool alive => !destroyed;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// OnEnable is sent whenever activeSelf turns on, even under an inactive parent, and
        /// OnDisable is never sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                SendMessage("OnEnable");
            }
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Calls the method of that name on each script of this object, private ones too.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject g = new GameObject(name) { tag = tag, activeSelf = this.activeSelf };
            g.transform.parent = parent;
            g.transform.localPosition = transform.localPosition;
            foreach (Component c in components)
            {
                g.components.Add(c.CopyTo(g));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(g.transform);
            }
            return g;
        }

        internal void Remove()
        {
            destroyed = true;
            scene.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // As in the engine, only on active objects unless asked; a prefab's own parent isn't checked.
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component =>
            !includeInactive && !gameObject.activeSelf ? null : GetComponent<T>()
                ?? transform.children.Select(c => c.GetComponentInChildren<T>(includeInactive)).FirstOrDefault(c => c != null);

        internal Component CopyTo(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        Transform p;
        public readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale;

        public Transform parent
        {
            get => p;
            set
            {
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only the parent's position is added; rotation and scale, which Unity takes into
            // account, are ignored.
            get => p == null ? localPosition : p.position + localPosition;
            set => localPosition = p == null ? value : value - p.position;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Screen
    {
        public static int width = 1200, height = 1000;
    }

    // An orthographic camera: orthographicSize is half the view's height.
    public class Camera : Component
    {
        public float orthographicSize;

        /// <summary>
        /// Any camera counts here, where Unity takes the first enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
        }
    }

    public static class Random
    {
        static System.Random r = new System.Random();

        public static void InitState(int seed) => r = new System.Random(seed);

        public static int Range(int min, int max) => r.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static implicit operator Color(Color32 c) =>
            new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        Material m;

        // Made on first use, as the engine gives each renderer its own copy.
        public Material material => m ??= new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device: a clip played is written to the console.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(clip.name);
    }

    // Values are kept in PlayerPrefs.txt in the working folder, one "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) =>
            Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value.ToString();
            File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
