// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines and invokes,
// Instantiate and Destroy. A plain runtime that runs the game's scripts frame by frame; no rendering.
// Engine is the stand-in-only class that the host (example, tests) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        [NonSerialized] internal bool destroyed, dying;
        [NonSerialized] internal string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b) {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

        public static void Destroy(Object obj) {
            if (obj && !obj.dying) {
                obj.dying = true;
                Engine.destroyQueue.Add(obj);
            }
        }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool activeField = true, prefab;
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] Transform transformField;

        public GameObject(string name = "New Game Object") {
            objectName = name;
            transformField = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return transformField; } }
        public bool activeSelf { get { return activeField; } }
        public bool active { get { return activeField; } set { activeField = value; } }
        public bool activeInHierarchy { get { return activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable runs on activation or
        /// deactivation.
        /// </summary>
        public void SetActive(bool value) { activeField = value; }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Unlike Unity, which runs Awake at once when a script is added to an active object, this
        /// stub leaves Awake for the next Step.
        /// </summary>
        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() {
            T found = activeInHierarchy ? GetComponent<T>() : default(T);
            foreach (Transform child in transform.children) {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SendMessage(string methodName, object value = null) {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) {
                // A message no script can take is dropped silently here, while Unity's SendMessage
                // logs an error by default when there is no receiver.
                Engine.Call(mb, methodName, value, true);
            }
        }

        public static GameObject Find(string name) {
            // Matches the object's name only; Unity's Find also accepts a path with slashes.
            return Engine.objects.FirstOrDefault(o => o.objectName == name && !o.destroyed && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Engine.objects.Where(o => o.tag == tag && !o.destroyed && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field: changing it runs no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int wakeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            Engine.Advance(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this)) co.done = true;
        }

        public void Invoke(string methodName, float time) {
            Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, time = Time.time + time });
        }

        /// <summary>
        /// Goes to Engine.Log rather than to the console, where Unity's print writes.
        /// </summary>
        public static void print(object message) { Engine.Log.Add(Convert.ToString(message)); }
    }

    // The host's side of the stand-in: scenes, frames, keys, prefabs.
    public static class Engine {
        public const float FrameTime = 0.02f;
        public static int Frame;
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }
        public static List<string> Errors = new List<string>();
        public static List<string> Log = new List<string>();
        public static List<string> OpenedURLs = new List<string>();
        public static bool QuitCalled;
        public static string PrefsFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-stand-in", "PlayerPrefs.txt");

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static string nextScene;
        internal static float time;

        internal class Pending {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        public static void Reset(int seed = 1) {
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            held.Clear(); down.Clear(); up.Clear(); Errors.Clear(); Log.Clear(); OpenedURLs.Clear();
            Physics2D.pairs.Clear();
            Random.rng = new System.Random(seed);
            Frame = 0; time = 0; nextScene = null; QuitCalled = false;
            Application.loadedLevelName = "";
            AudioListener.volume = 1;
            AndroidJavaObject.Calls.Clear();
        }

        // Unloads the scene (OnDestroy on its started scripts) and runs the builder registered for name, in any case.
        public static void LoadScene(string name) {
            if (!Scenes.ContainsKey(name)) { Errors.Add("no scene " + name); return; }
            foreach (GameObject o in objects.ToArray()) {
                if (o.transform.parent == null) Object.Destroy(o);
            }
            FlushDestroys();
            objects.Clear(); coroutines.Clear(); invokes.Clear(); Physics2D.pairs.Clear();
            Application.loadedLevelName = Scenes.Keys.First(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
            Scenes[name]();
        }

        public static GameObject Prefab(GameObject root) {
            foreach (GameObject o in Hierarchy(root)) {
                o.prefab = true;
                objects.Remove(o);
            }
            return root;
        }

        public static void KeyDown(KeyCode key) { held.Add(key); down.Add(key); }
        public static void KeyUp(KeyCode key) { held.Remove(key); up.Add(key); }

        public static void Step(int frames = 1) {
            for (int f = 0; f < frames && !QuitCalled; f++) {
                Frame++;
                time = Frame * FrameTime;
                List<MonoBehaviour> live = Behaviours();
                foreach (MonoBehaviour mb in live.Where(b => !b.awoken)) {
                    mb.awoken = true;
                    Call(mb, "Awake", null, false);
                }
                foreach (MonoBehaviour mb in live.Where(b => !b.started && b.enabled && !b.destroyed)) {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
                // Exactly one FixedUpdate per frame with a fixed 0.02 s step; Unity may run none
                // or several per frame.
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.enabled)) Call(mb, "FixedUpdate", null, false);
                Physics2D.Simulate(FrameTime);
                // Unity would call LateUpdate after Update; this stub has no such step.
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.enabled)) Call(mb, "Update", null, false);
                foreach (Coroutine co in coroutines.ToArray()) {
                    if (!co.done && co.wakeFrame <= Frame && time >= co.wakeTime - 0.0001f) Advance(co);
                }
                coroutines.RemoveAll(c => c.done);
                foreach (Pending p in invokes.Where(i => time >= i.time - 0.0001f).ToArray()) {
                    invokes.Remove(p);
                    if (!p.target.destroyed) Call(p.target, p.method, null, false);
                }
                down.Clear(); up.Clear();
                FlushDestroys();
                if (nextScene != null) {
                    string scene = nextScene;
                    nextScene = null;
                    LoadScene(scene);
                }
            }
        }

        static List<MonoBehaviour> Behaviours() {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root) {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray()) {
                foreach (GameObject o in Hierarchy(child.gameObject)) yield return o;
            }
        }

        internal static void Advance(Coroutine co) {
            // Only destruction of the owner ends a coroutine here; Unity also stops it when the
            // object is deactivated.
            if (co.owner.destroyed) { co.done = true; return; }
            try {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            } catch (Exception e) {
                Errors.Add(e.ToString());
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.wakeFrame = Frame + 1;
            // Anything yielded other than WaitForSeconds waits one frame, so yielding a Coroutine
            // does not wait for it to finish as it does in Unity.
            co.wakeTime = y is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void FlushDestroys() {
            while (destroyQueue.Count > 0) {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) {
                    List<GameObject> all = Hierarchy(go).ToList();
                    foreach (GameObject o in all) {
                        o.dying = true;
                        foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>()) {
                            if (mb.awoken) Call(mb, "OnDestroy", null, false);
                        }
                    }
                    foreach (GameObject o in all) {
                        o.destroyed = true;
                        foreach (Component c in o.components) c.destroyed = true;
                        objects.Remove(o);
                    }
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                } else {
                    Component c = (Component)obj;
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null, false);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // Calls a script's method by name, private too; an IEnumerator result is started as a coroutine.
        internal static void Call(MonoBehaviour target, string name, object arg, bool withArg) {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name, withArg), out MethodInfo m)) {
                for (Type t = type; t != null && m == null; t = t.BaseType) {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                    m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
                }
                methods[(type, name, withArg)] = m;
            }
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
            try {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                Errors.Add(target.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        static object Convert(object value, Type type) {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type);
        }

        // Instantiate: clones the whole hierarchy; public fields (all fields of engine components) are copied,
        // arrays copied, references into the cloned hierarchy pointed at their clones; Awake runs at once.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneObject(root, null, map);
            copy.name = root.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            foreach (GameObject o in Hierarchy(copy).Where(g => g.activeInHierarchy).ToList()) {
                foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>()) {
                    mb.awoken = true;
                    // Only Awake runs on the copy; Unity's Instantiate also calls OnEnable on
                    // active scripts.
                    Call(mb, "Awake", null, false);
                }
            }
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject o = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeField = source.activeField };
            o.transform.localPosition = source.transform.localPosition;
            o.transform.localScale = source.transform.localScale;
            o.transform.rotation = source.transform.rotation;
            if (parent != null) o.transform.Attach(parent);
            map[source] = o;
            map[source.transform] = o.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed)) {
                map[c] = o.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, o.transform, map);
            return o;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Non-public fields of game scripts are skipped, so a private field marked
                    // SerializeField keeps the value a new instance starts with, unlike Unity,
                    // which copies it.
                    if (f.IsNotSerialized || !(f.IsPublic || t.Assembly == engine)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map) {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a) {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// One stored value, not composed with the parents' rotations as Unity's world rotation is;
        /// positions turn only about z.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        [NonSerialized] Transform parentField;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 lossyScale {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parentField == null ? localPosition : parentField.position + parentField.Turn(Vector3.Scale(parentField.lossyScale, localPosition), 1); }
            set {
                if (parentField == null) { localPosition = value; return; }
                Vector3 s = parentField.lossyScale, d = parentField.Turn(value - parentField.position, -1);
                localPosition = new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        // Turns v about z by this transform's rotation (way 1) or back (way -1).
        Vector3 Turn(Vector3 v, float way) {
            float n = rotation.z * rotation.z + rotation.w * rotation.w;
            if (n == 0) return v;
            float c = (rotation.w * rotation.w - rotation.z * rotation.z) / n, s = way * 2 * rotation.z * rotation.w / n;
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        public void SetParent(Transform newParent) {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent) {
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
    }
}
