// Stands in for Unity's engine: objects, components and the frame loop, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o != null && o.alive;
        public static void Destroy(Object o) => Engine.doomed.Add(o);
        public static T FindObjectOfType<T>() where T : Object => Engine.live.OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.parent = parent;
            // MemberwiseClone is shallow, so list fields are shared between original and copy;
            // Unity gives the clone its own copy of serialized fields.
            copy.components.AddRange(original.components.Skip(1).Select(c => (Component)c.MemberwiseClone()));
            copy.components.ForEach(c => c.gameObject = copy);
            foreach (var child in original.transform.children) Instantiate(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// Awake waits for the next Engine.Step here, while Unity calls Awake at once on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // Unity's loader gives a serialized list field an empty list.
            foreach (var field in typeof(T).GetFields())
                if (field.FieldType.Name == "List`1" && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently, while Unity's default logs an
            // error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => !destroyed && gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent ? transform.parent.GetComponentInParent<T>() : default);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.tree.Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public void BroadcastMessage(string methodName) => transform.tree.ToList().ForEach(t => t.gameObject.SendMessage(methodName));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This position ignores the parent, so moving a parent leaves its children in place,
        /// unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 forward => rotation * Vector3.forward;
        internal IEnumerable<Transform> tree => children.SelectMany(child => child.tree).Prepend(this);
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
    }

    // Host-side: plays frames as Unity's player loop would.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static IEnumerable<Component> live => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components);
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = live.OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(awoken.Add).ToList()) behaviour.Call("Awake");
            // Start runs on disabled behaviours too, while Unity waits until the behaviour is
            // enabled.
            foreach (var behaviour in behaviours.Where(started.Add).ToList()) behaviour.Call("Start");
            foreach (var behaviour in behaviours.Where(b => b && b.enabled)) behaviour.Call("Update");
            // Only the object itself is marked here; its child objects stay alive, while Unity
            // destroys them with it.
            foreach (var o in doomed) { o.destroyed = true; objects.Remove(o as GameObject); }
            doomed.Clear();
            Input.released.Clear();
        }
    }
}
