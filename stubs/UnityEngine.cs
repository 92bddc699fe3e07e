// Stand-in for the Unity engine's object model (UnityEngine), which does not run here: objects,
// components, transforms and the MonoBehaviour lifecycle. Engine plays the engine's part: the frame
// loop with its Starts, Updates, Invokes, coroutines and end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // Takes effect at the end of the frame, with the object's children and components.
        public static void Destroy(Object obj)
        {
            if (!(obj is null))
                Engine.destroyQueue.Add(obj);
        }

        // Clones the GameObject tree with its components; references inside the tree point at the clone.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Clone(source, map);
            clone.name = source.name + "(Clone)";
            // Every instance field below Component is copied, private ones included, unless marked
            // NonSerialized; Unity copies only serialized fields, so a plain private field's value
            // reaches the clone here but not in Unity.
            foreach (var pair in map.ToList())
                if (pair.Key is Component component && !(component is Transform))
                    for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!field.IsDefined(typeof(NonSerializedAttribute)))
                                field.SetValue(pair.Value, Remap(field.GetValue(component), map));
            Engine.AwakeTree(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { active = source.active };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localEulerAngles = source.transform.localEulerAngles;
            clone.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(clone.transform, false);
            foreach (Component component in source.components)
                if (!(component is Transform))
                    map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            return clone;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out object clone) ? clone : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectsOfType<GameObject>() finds nothing here,
            // while Unity returns the active GameObjects.
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only Awake is sent when an object becomes active; Unity also sends OnEnable, and
            // OnDisable when it is deactivated, and no behaviour here receives either.
            active = value;
            Engine.AwakeTree(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Null public arrays and lists start empty, as Unity's serializer leaves them.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Attach(new T());
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.GetValue(component) == null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(component, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
            Engine.AwakeTree(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here that only gates Start and Update, while setting Unity's enabled
        /// property also sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls the message method by name, as the engine does, wherever it is declared in the class chain.
        internal void Call(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo info))
            {
                for (Type type = GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(GetType(), method)] = info;
            }
            info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        /// <summary>
        /// On an inactive object the routine is dropped without a word and no Coroutine handle is
        /// returned; Unity logs an error that the coroutine couldn't be started.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Positions and angles add up the parents' ones; the parents' rotation and scale are not applied.
    /// </summary>
    public class Transform : Component
    {
        Vector3 angles;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            get => parentTransform == null ? angles : parentTransform.eulerAngles + angles;
            set => localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }

        public Vector3 forward
        {
            get
            {
                double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
            set
            {
                Vector3 v = value.normalized;
                eulerAngles = new Vector3((float)(Math.Asin(-v.y) * 180 / Math.PI), (float)(Math.Atan2(v.x, v.z) * 180 / Math.PI), 0);
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position, worldAngles = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    /// <summary>
    /// Stand-in only, the host's part: one call to Step is one frame of the engine.
    /// </summary>
    public static class Engine
    {
        const double Epsilon = 1e-4;
        internal static double now;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

        // One frame: time, Starts, Updates, due Invokes and coroutines, then the destroys.
        public static void Step(float deltaTime = 1f / 60)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            now += deltaTime;
            // Each frame sends only Start and Update; Unity also sends FixedUpdate, LateUpdate and
            // OnDestroy, which no behaviour gets here.
            foreach (MonoBehaviour behaviour in Live())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.started)
                    behaviour.Call("Update");
            foreach (var pending in invokes.Where(i => i.due <= now + Epsilon).OrderBy(i => i.due).ToList())
                if (invokes.Remove(pending) && !pending.owner.destroyed)
                    pending.owner.Call(pending.method);
            // A routine that yields null during this frame's Starts, Updates or Invokes is due at
            // once, so this pass resumes it again in the same Step, while Unity waits for the next
            // frame.
            foreach (var routine in routines.Where(r => r.due <= now + Epsilon).ToList())
            {
                routines.Remove(routine);
                Resume(routine.owner, routine.routine);
            }
            foreach (Object obj in destroyQueue.ToList())
                Remove(obj);
            destroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
                Step();
        }

        // Every object destroyed, and prefs, time, quality, screen and social platform as at first.
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToList())
                Remove(obj);
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            now = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            PlayerPrefs.values.Clear();
            QualitySettings.level = 0;
            Screen.SetResolution(1080, 1920, true);
            Social.Reset();
        }

        static IEnumerable<MonoBehaviour> Live() => behaviours.ToList().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        internal static void AwakeTree(GameObject obj)
        {
            if (!obj.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            foreach (Transform child in obj.transform.children.ToList())
                AwakeTree(child.gameObject);
        }

        // Runs a coroutine to its next yield; it stops with its object.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && owner.gameObject.activeInHierarchy && routine.MoveNext())
                routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (Transform child in gameObject.transform.children.ToList())
                    Remove(child.gameObject);
                foreach (Component component in gameObject.components.ToList())
                    Remove(component);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour)
                    behaviours.Remove(behaviour);
            }
        }
    }
}
