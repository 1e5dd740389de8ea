// Stand-in for the Unity engine: the scene, the frame loop (Start, physics, Update, Invokes and
// coroutines, LateUpdate, destroys), Instantiate's cloning and the registered Resources.
// Engine itself is not Unity's API: it holds the entry points that the host and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<string> layers = new List<string>();
        internal static readonly HashSet<KeyValuePair<int, int>> ignoredLayers = new HashSet<KeyValuePair<int, int>>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<Routine> coroutines = new List<Routine>();
        static readonly List<Action> later = new List<Action>();
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Where Debug.Log goes; the console unless a test catches it.</summary>
        public static Action<string> log = Console.WriteLine;
        /// <summary>Exceptions that callbacks threw (logged, and the frame went on).</summary>
        public static int errors;
        static int frameCount;
        public static bool quitRequested;

        class Routine
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator steps;
            public float time, repeat;
            public int frame;
        }

        /// <summary>Empties the scene, the assets and every stand-in's state.</summary>
        public static void Clear()
        {
            roots.Clear(); assets.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); later.Clear();
            touching.Clear(); keysUp.Clear(); layers.Clear(); ignoredLayers.Clear();
            errors = 0; frameCount = 0; quitRequested = false;
            Time.time = 0f; Time.timeScale = 1f; AudioListener.volume = 1f; Input.mousePosition = Vector3.zero;
            GoogleMobileAd.Reset();
            AndroidInAppPurchaseManager.Reset();
            AndroidDialog.current = null;
        }

        /// <summary>Makes an object an asset under a Resources path: out of the scene, never updated.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g)
            {
                g.asset = true;
                roots.Remove(g);
            }
            if (path != null) assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static void SetLayers(params string[] names) { layers.Clear(); layers.AddRange(names); }

        public static void PressKey(KeyCode key) { keysUp.Add(key); }

        /// <summary>Runs an action at the start of the next frame, as an answer that comes later.</summary>
        public static void Later(Action action) { later.Add(action); }

        internal static Object Load(string path)
        {
            KeyValuePair<string, Object> found = assets.Find(a => a.Key == path);
            return found.Value;
        }

        internal static List<Object> LoadAll(string folder)
        {
            List<Object> list = new List<Object>();
            foreach (KeyValuePair<string, Object> a in assets)
            {
                int cut = a.Key.LastIndexOf('/');
                if (cut >= 0 && a.Key.Substring(0, cut) == folder) list.Add(a.Value);
            }
            return list;
        }

        /// <summary>Every active scene object, parents before their children.</summary>
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in roots.ToArray()) Collect(g, list);
            return list;
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            if (g.destroyed || !g.activeSelf) return;
            list.Add(g);
            foreach (Transform child in g.transform) Collect(child.gameObject, list);
        }

        /// <summary>One frame of the given step in seconds, in Unity's order.</summary>
        public static void Frame(float step)
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Action action in later.ToArray())
            {
                later.Remove(action);
                Guard(action);
            }

            // Start runs in rounds until none is left, so a behaviour made inside another's Start
            // still starts this frame. One whose object is inactive in its round is marked started
            // all the same, so its Start is never called later, where Unity calls Start when the
            // object first becomes active.
            for (List<MonoBehaviour> todo = Unstarted(); todo.Count > 0; todo = Unstarted())
            {
                foreach (MonoBehaviour b in todo)
                {
                    b.started = true;
                    if (b && b.gameObject.activeInHierarchy) Call(b, "Start", null, false);
                }
            }
            // Bodies move and triggers are checked once per drawn frame with the scaled deltaTime,
            // where Unity steps physics at its fixed timestep. No FixedUpdate is called.
            Physics(Time.deltaTime);
            Each("Update");

            foreach (Routine r in invokes.ToArray())
            {
                if (!r.owner) invokes.Remove(r);
                else if (r.time <= Time.time)
                {
                    if (r.repeat > 0f) r.time = Math.Max(r.time + r.repeat, Time.time);
                    else invokes.Remove(r);
                    Call(r.owner, r.method, null, false);
                }
            }
            foreach (Routine r in coroutines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) coroutines.Remove(r);
                else if (r.frame < frameCount && r.time <= Time.time) Step(r);
            }

            Each("LateUpdate");

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            keysUp.Clear();
        }

        static List<MonoBehaviour> Unstarted()
        {
            return new List<MonoBehaviour>(Object.FindObjectsOfType<MonoBehaviour>()).FindAll(b => !b.started && b.enabled);
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.started && b.enabled && b && b.gameObject.activeInHierarchy) Call(b, method, null, false);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Fault(e); }
        }

        static void Fault(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors++;
            log("Exception: " + e);
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a behaviour's method by name, with the value when it takes one; false when it has none.</summary>
        internal static bool Call(MonoBehaviour b, string name, object value, bool message)
        {
            MethodInfo m = (message ? Method(b.GetType(), name, 1) : null) ?? Method(b.GetType(), name, 0);
            if (m == null) return false;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type type = m.GetParameters()[0].ParameterType;
                args = new[] { value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) };
            }
            Guard(() =>
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine) AddCoroutine(b, routine);
            });
            return true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Routine { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void AddCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            coroutines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) { coroutines.Remove(r); return; }
                // Only WaitForSeconds delays the next step. Any other yielded value, a nested
                // coroutine or WaitForEndOfFrame included, resumes at the next frame's coroutine
                // pass, where Unity waits for the nested coroutine to finish or for the end of the
                // frame.
                WaitForSeconds wait = r.steps.Current as WaitForSeconds;
                r.time = wait == null ? 0f : Time.time + wait.seconds;
                r.frame = frameCount;
            }
            catch (Exception e)
            {
                coroutines.Remove(r);
                Fault(e);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                if (!(g.transform.parent is null)) g.transform.parent = null;
                roots.Remove(g);
                MarkDestroyed(g);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Transform child in g.transform) MarkDestroyed(child.gameObject);
        }

        /// <summary>Moves the bodies and reports the trigger overlaps that have just begun.</summary>
        static void Physics(float dt)
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);

            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (Physics2D.Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                    Vector3 d = a.transform.position - b.transform.position;
                    d.z = 0f;
                    // Colliders overlap as circles of their radius in x and y. Only an overlap
                    // that has just begun calls OnTriggerEnter2D on both sides, and there is no
                    // OnTriggerStay2D, OnTriggerExit2D or collision response, all of which Unity
                    // has.
                    if (Vector3.SqrMagnitude(d) > (a.radius + b.radius) * (a.radius + b.radius)) continue;
                    KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;
            foreach (KeyValuePair<Collider2D, Collider2D> pair in entered)
            {
                Trigger(pair.Key, pair.Value);
                Trigger(pair.Value, pair.Key);
            }
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            if (!self) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour b && b) Call(b, "OnTriggerEnter2D", other, true);
        }

        /// <summary>Instantiate: the whole hierarchy, with references inside it pointed at the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Only public fields are copied, where Unity also copies private fields marked
                // SerializeField. A list or other non-array value stays shared by reference with
                // the original, where Unity gives the copy its own serialized list.
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (!(value is Array array)) return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
