// Stand-in of the Unity engine: the player loop that Unity runs around the scripts. Its public
// members are for the start (the example) alone: register scenes, load the first, run frames,
// press keys, send messages by name and keep prefabs out of play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>A builder per scene name; it makes the scene's objects in plain code.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Set when the game asks the activity to quit.</summary>
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static string scene, loading;
        static KeyCode? pressed;
        static double fixedTime;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Drops whatever ran before and loads the first scene.</summary>
        public static void Start(string first)
        {
            foreach (GameObject g in objects) Kill(g);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Time.now = fixedTime = 0;
            Time.timeScale = 1;
            quit = false;
            PlayerPrefs.Reload();
            SceneManager.LoadScene(first);
            EndFrame();
        }

        /// <summary>A key that is down for exactly the next frame.</summary>
        public static void Press(KeyCode key) => pressed = key;

        /// <summary>Keeps an object out of play (never updated, never found) until instantiated.</summary>
        public static void Prefab(GameObject g) => g.prefab = true;

        /// <summary>The objects in play and active in the hierarchy.</summary>
        public static IEnumerable<GameObject> Live() => objects.Where(g => InPlay(g) && g.activeInHierarchy);

        /// <summary>One frame of the given real seconds: Start, FixedUpdate every 0.02 s of game time,
        /// Update, coroutines, then the end of the frame.</summary>
        public static void Frame(float seconds)
        {
            Input.down = pressed;
            pressed = null;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            Each("Start");
            while (fixedTime + 0.02 <= Time.now + 1e-6)
            {
                fixedTime += 0.02;
                Each("FixedUpdate");
            }
            Each("Update");
            foreach (Routine r in routines.ToArray())
                if (!r.done && Time.now >= r.until) r.Step();
            Input.down = null;
            EndFrame();
        }

        /// <summary>Calls a method by name on each script of the object that has it, as the engine
        /// sends triggers, animation events and native callbacks.</summary>
        public static void Send(GameObject g, string method, params object[] args)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Call(b, method, args, out _);
        }

        /// <summary>Calls a method of a script by name and number of arguments, private ones too;
        /// an exception is logged, as the engine does. False when there is no such method.</summary>
        public static bool Call(MonoBehaviour target, string method, object[] args, out object result)
        {
            result = null;
            var key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return false;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        internal static object Call(MonoBehaviour target, string method)
        {
            Call(target, method, new object[0], out object result);
            return result;
        }

        static void Each(string message)
        {
            foreach (GameObject g in objects.ToArray())
                if (InPlay(g) && g.activeInHierarchy)
                    foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                        if (b.enabled && !b.destroyed && b.started != (message == "Start"))
                        {
                            b.started = true;
                            Call(b, message);
                        }
        }

        internal static void AwakeNew()
        {
            foreach (GameObject g in objects.ToArray())
                if (InPlay(g))
                    foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                        if (!b.awoken && !b.destroyed)
                        {
                            b.awoken = true;
                            Call(b, "Awake");
                        }
        }

        static void EndFrame()
        {
            foreach (Object o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            if (loading != null)
            {
                scene = loading;
                loading = null;
                foreach (GameObject g in objects)
                    if (!Root(g).kept) Kill(g);
                building = true;
                scenes[scene]();
                building = false;
                AwakeNew();
                Each("Start");
            }
            objects.RemoveAll(g => g.destroyed);
            routines.RemoveAll(r => r.done);
        }

        internal static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
        static bool InPlay(GameObject g) => !g.destroyed && !Root(g).prefab;

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            else if (o is GameObject g)
            {
                foreach (Component k in g.components) k.destroyed = true;
                foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
                g.transform.parent?.children.Remove(g.transform);
            }
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator routine)
        {
            if (routine == null) return;
            var r = new Routine { owner = owner, name = name, it = routine };
            routines.Add(r);
            r.Step();
        }

        /// <summary>Copies the hierarchy with its components, points references into it at the
        /// copies, and Awakes the clone.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original.transform, null, map).gameObject;
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object n))
                            f.SetValue(c, n);
                        else if (v is Object[] a && a.Any(x => x != null && map.ContainsKey(x)))
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++)
                                if (b[i] != null && map.TryGetValue(b[i], out n)) b[i] = n;
                            f.SetValue(c, b);
                        }
                    }
            AwakeNew();
            return copy;
        }

        static Transform Copy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, activeSelf = t.gameObject.activeSelf };
            map[t.gameObject] = g;
            map[t] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = t.localPosition;
            g.transform.localRotation = t.localRotation;
            foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                map[c] = k;
                g.components.Add(k);
            }
            foreach (Transform child in t.children) Copy(child, g.transform, map);
            return g.transform;
        }
    }

    /// <summary>A coroutine: resumed once game time reaches until, or every frame after a null.</summary>
    internal class Routine
    {
        public MonoBehaviour owner;
        public string name;
        public IEnumerator it;
        public double until;
        public bool done;

        public void Step()
        {
            if (!owner.destroyed && owner.gameObject.activeInHierarchy && it.MoveNext())
                until = Time.now + ((it.Current as WaitForSeconds)?.seconds ?? 0);
            else
                done = true;
        }
    }
}
