// Stand-in of the Unity engine (Unity is a host these machines lack): objects, components and the
// transform hierarchy, with only the members the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is { destroyed: false };
        public static void Destroy(Object obj) => Host.doomed.Add(obj);
        public static void DestroyImmediate(Object obj) => Host.Kill(obj);
        public static void DontDestroyOnLoad(Object target) =>
            Host.Root((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        public static Object FindObjectOfType(Type type) =>
            Host.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        /// <summary>
        /// Only a GameObject can be copied here; any other Object throws InvalidCastException,
        /// unlike Unity, which also copies components and assets.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Host.Clone((GameObject)(Object)original, position, rotation);
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool prefab, kept;
        internal List<Component> components = new List<Component>();

        /// <summary>A RectTransform among the types becomes the transform; the others are added.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Add(transform);
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
                Add((Component)Activator.CreateInstance(t));
            Host.objects.Add(this);
        }
        internal bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This stub only sets the flag, unlike Unity, which also calls OnEnable or OnDisable, and
        /// Awake on an object's first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add((Component)Activator.CreateInstance(typeof(T)));
            if (!Host.building) Host.AwakeNew();
            return c;
        }
        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// A name containing / is compared whole, unlike Unity, which reads it as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.awoken = c.started = false;
            return c;
        }
        public void StartCoroutine(string methodName) =>
            Host.Run(this, methodName, (System.Collections.IEnumerator)Host.Call(this, methodName));
        public void StopCoroutine(string methodName)
        {
            foreach (var r in Host.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.Run(this, methodName, Repeat(methodName, time, repeatRate));
        System.Collections.IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Host.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Position and a turn about y, local to the parent.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal Quaternion localRotation;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>A path of child names, inactive children included; null when one is missing.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.Find(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            // This stub turns about y alone and ignores height, unlike Unity, which also tilts
            // toward the target.
            rotation = Quaternion.Euler(0, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class RectTransform : Transform { }
}
