// Stand-in for the Unity engine (UnityEngine), a host program that is not rebuilt here: only the members
// this game calls, plus what example/ needs to play the engine's part (building scenes, clicking, advancing
// game time through Engine). Every GameObject's transform is a RectTransform; rotations are about z only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing in this stub, unlike Unity, which removes that
            // component; only a GameObject is marked, and it is dropped with its children at the
            // end of the frame.
            if (obj is GameObject g) Engine.toDestroy.Add(g);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.kept = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;
        private bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new RectTransform());
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Only Awake is sent here; unlike Unity, showing or hiding an object sends no OnEnable
            // or OnDisable.
            active = value;
            Engine.Wake(this);
        }

        // Unity finds active objects only.
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
        }

        internal GameObject CopyShell()
        {
            GameObject g = new GameObject(name);
            g.components.Clear();
            g.active = active;
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        internal Component Copy()
        {
            // Copies every field, private and unserialized ones too, and shares lists and other
            // reference values with the original. Unity's Instantiate copies only serialized
            // fields and gives the clone its own lists.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so changing it sends no OnEnable or OnDisable, unlike
        /// Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once, as Unity does.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, unlike Unity, where StartCoroutine returns a Coroutine.
            Engine.Resume(new Engine.Routine { owner = this, iterator = routine });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Wake(gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        private Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            return parent == null ? v : parent.TransformPoint(v);
        }

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = localRotation.Inverse() * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string playingState;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(string stateName)
        {
            // Only the state name is recorded; nothing animates and no transition follows the
            // bools, unlike Unity's Animator.
            playingState = stateName;
        }
    }

    // A blank placeholder: this stand-in draws nothing.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static int Min(params int[] values) { return values.Min(); }
        public static int Max(params int[] values) { return values.Max(); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        // The top is excluded, as in Unity's int Range.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }

    // Kept in a file outside the checkout, so that saved settings survive a restart as in Unity.
    public static class PlayerPrefs
    {
        private static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "HexSort", "PlayerPrefs.txt");
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        // Sends OnApplicationQuit to every active script; the host then exits.
        public static void Quit()
        {
            foreach (MonoBehaviour m in Engine.behaviours.ToArray())
            {
                if (Engine.Runs(m)) Engine.Send(m, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }
    }

    // The player loop, run by the host on game time in fixed frames: not a Unity API.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        private static double time;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public double wake;
        }

        public static void Advance(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) Frame();
        }

        // One frame: scene load, Start, Update, coroutines, tweens, then the frame's Destroy calls.
        public static void Frame()
        {
            time += frameTime;
            SceneManagement.SceneManager.LoadPending();
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (!m.started && Runs(m))
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.started && Runs(m)) Send(m, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (time >= r.wake - 1e-6) Resume(r);
            }
            DG.Tweening.DOTween.Update(frameTime);
            foreach (GameObject g in toDestroy) Remove(g);
            toDestroy.Clear();
            Compact();
        }

        // Destroys every object, kept ones too, and forgets time, coroutines and tweens (a fresh start for tests).
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            routines.Clear();
            DG.Tweening.DOTween.Clear();
            SceneManagement.SceneManager.Clear();
            time = 0;
        }

        internal static bool Runs(MonoBehaviour m)
        {
            return !m.gameObject.destroyed && m.enabled && m.gameObject.activeInHierarchy;
        }

        // Calls a message method found by name, private ones too; an exception is logged, as Unity does.
        internal static void Send(MonoBehaviour m, string message)
        {
            if (!messages.TryGetValue((m.GetType(), message), out MethodInfo method))
            {
                method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(m.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Awake for each script of an active hierarchy that has not had it.
        internal static void Wake(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.awoken) continue;
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (Transform child in g.transform) Wake(child.gameObject);
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            try
            {
                if (!r.iterator.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            r.wake = time + (r.iterator.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        internal static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            g.transform.parent?.children.Remove(g.transform);
            Drop(g);
        }

        private static void Drop(GameObject g)
        {
            g.destroyed = true;
            foreach (Transform child in g.transform.children) Drop(child.gameObject);
        }

        internal static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(m => m.gameObject.destroyed);
        }

        // Copies a whole hierarchy with its components, pointing references into the original at the copies, as for a prefab.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CopyTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (object copy in map.Values)
            {
                if (copy is MonoBehaviour m) Repoint(m, map);
            }
            Wake(root);
            return root;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = source.CopyShell();
            map[source] = g;
            foreach (Component c in source.components)
            {
                Component copy = c.Copy();
                map[c] = copy;
                g.Attach(copy);
                if (copy is MonoBehaviour m) m.awoken = m.started = false;
            }
            Transform t = g.transform;
            t.children = new List<Transform>();
            t.parentTransform = parent;
            parent?.children.Add(t);
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map);
            return g;
        }

        private static void Repoint(MonoBehaviour m, Dictionary<object, object> map)
        {
            for (Type type = m.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(m);
                    if (value == null) continue;
                    if (map.TryGetValue(value, out object copy))
                    {
                        f.SetValue(m, copy);
                    }
                    else if (value is Object[] array)
                    {
                        Object[] copies = (Object[])array.Clone();
                        for (int i = 0; i < copies.Length; i++)
                        {
                            if (copies[i] != null && map.TryGetValue(copies[i], out object c)) copies[i] = (Object)c;
                        }
                        f.SetValue(m, copies);
                    }
                }
            }
        }
    }
}
