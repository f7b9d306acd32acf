// A plain stand-in for the Unity engine's player loop, not the engine: fixed frames of 1/60 s on the
// keys that the host gives, messages by name, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public float wait;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static int frame;
        public static int? sceneAsked;
        public static bool quitAsked;
        public static List<string> labels = new List<string>();
        public static Action<GameObject> spawned, destroyed;

        /// <summary>Empties the scene, for a new level.</summary>
        public static void Reset()
        {
            objects.Clear(); destroying.Clear(); routines.Clear(); labels.Clear(); Physics2D.contacts.Clear();
            keys.Clear(); lastKeys.Clear();
            frame = 0; sceneAsked = null; quitAsked = false; Time.timeScale = 1; spawned = destroyed = null;
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) Prefab(child.gameObject);
        }

        /// <summary>Runs one frame with these keys held.</summary>
        public static void Step(IEnumerable<KeyCode> held)
        {
            frame++;
            lastKeys = keys;
            keys = new HashSet<KeyCode>(held);
            Send("Awake", b => !b.awoken && (b.awoken = true));
            Send("Start", b => !b.started && (b.started = true));
            Send("Update", b => b.started);
            foreach (var r in routines.ToList())
            {
                if (r.frame == frame) continue;
                if (!r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if ((r.wait -= Time.deltaTime) > 1e-4f) continue;
                routines.Remove(r);
                if (r.steps == null) Call(r.owner, r.method);
                else Resume(r);
            }
            // No FixedUpdate is sent, and physics steps once per frame after Update and the
            // coroutines. Unity runs physics and FixedUpdate before Update, at its own fixed step.
            if (Time.timeScale > 0) Physics2D.Step();
            foreach (var a in Live().OfType<Animator>().ToList()) a.Step(Time.deltaTime);
            Send("LateUpdate", b => b.started);
            labels.Clear();
            // OnGUI is sent once per step, whereas Unity may call it several times a frame, once
            // per GUI event.
            Send("OnGUI", b => b.started);
            foreach (var g in destroying.ToList())
                if (!g.destroyed) { Remove(g); destroyed?.Invoke(g); }
            destroying.Clear();
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var child in g.transform.children) Remove(child.gameObject);
        }

        /// <summary>The enabled components of the active objects in the scene.</summary>
        internal static IEnumerable<Component> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !(c is Behaviour b) || b.enabled);

        static void Send(string message, Func<MonoBehaviour, bool> due)
        {
            foreach (var b in Live().OfType<MonoBehaviour>().ToList())
                if (due(b)) Call(b, message);
        }

        internal static void Send(GameObject target, string message, object value = null)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && target.activeInHierarchy) Call(b, message, value);
        }

        internal static object Call(object target, string name, object value = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            var p = m.GetParameters();
            if (p.Length == 0) return m.Invoke(target, null);
            return m.Invoke(target, new[] { value is IConvertible ? Convert.ChangeType(value, p[0].ParameterType) : value });
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext()) return;
            r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            r.frame = frame;
            routines.Add(r);
        }

        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            foreach (var pair in map)
                for (var t = pair.Key.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            spawned?.Invoke(copy);
            foreach (var b in map.Values.OfType<MonoBehaviour>().ToList())
                if (b.enabled && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => c != original.transform))
                map[c] = (Object)Activator.CreateInstance(c.GetType());
            foreach (var child in original.transform.children) Clone(child.gameObject, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return value;
        }
    }
}
