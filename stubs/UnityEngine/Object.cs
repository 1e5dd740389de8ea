// Stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
// Only the members that the game's scripts call; the frame loop and the scene live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool Alive { get { return !destroyed; } }

        // Unity's "fake null": a destroyed object equals null and is false in a condition.
        static bool IsNull(Object o) { return o is null || !o.Alive; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and passing a component throws
            // InvalidCastException, whereas Unity also clones components.
            return Engine.Clone((GameObject)original);
        }

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which sets it on the clone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone((GameObject)original);
            clone.transform.position = position;
            return clone;
        }

        /// <summary>The active scene objects of that type (GameObjects or components).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Engine.ActiveObjects())
            {
                if (g is T t) list.Add(t);
                foreach (Component c in g.components) if (c is T tc && !c.destroyed) list.Add(tc);
            }
            return list.ToArray();
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool asset;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable runs, which Unity calls on the object's
        /// behaviours when its active state changes.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        /// <summary>
        /// No Awake runs in this call, whereas Unity calls it at once when the component is added
        /// to an active object; RequireComponent is not honoured either.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>Calls the method of that name on every behaviour of the object, as Unity does.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && Engine.Call(b, methodName, value, true)) received = true;
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject g in Engine.ActiveObjects())
            {
                if (g.name != parts[0]) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.FindChild(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.ActiveObjects().FindAll(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        internal override bool Alive { get { return !destroyed && go.Alive; } }

        // The engine version these scripts were written for: a component's active is its object's.
        public bool active { get { return go.activeSelf; } set { go.SetActive(value); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        /// <summary>Calls the method by name; the routine it returns runs as a coroutine.</summary>
        public void StartCoroutine(string methodName) { Engine.Call(this, methodName, null, false); }

        public void StartCoroutine(IEnumerator routine) { Engine.AddCoroutine(this, routine); }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 world = position;
                if (parentT is null) Engine.roots.Remove(go);
                else parentT.children.Remove(this);
                parentT = value;
                if (value is null) { if (!go.asset) Engine.roots.Add(go); }
                else value.children.Add(this);
                position = world;
            }
        }

        Vector3 lossyScale
        {
            get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT is null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>The child at a path of names such as "unitInfo/Icon", active or not.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part && !c.go.destroyed);
                if (t is null) return null;
            }
            return t;
        }
    }
}
