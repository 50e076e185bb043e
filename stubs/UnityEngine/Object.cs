// Stand-in for Unity's engine (not Unity's code): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, written from what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object never equals null here. In Unity,
        /// Equals treats a destroyed object like null, as == does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the short type name, as in "Cube (GameObject)". Unity prints the full name, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj) { Engine.Keep(obj); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool kept;
        /// <summary>
        /// Any string is accepted here. In Unity, setting a tag that is not defined in the project
        /// throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Created(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool on)
        {
            if (active == on) return;
            bool was = activeInHierarchy;
            active = on;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Serializer.Defaults(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, List<Component> found)
        {
            if (!go.active) return;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, type, found);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (Transform t = transform; t != null; t = t.parent) got |= Engine.Send(t.gameObject, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name) { return Engine.Find(name); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }
    }

    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 position
        {
            // Only the parents' positions and scales go into the world position; rotation is left
            // out. In Unity, a parent's rotation also turns its children's offsets.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale, localPosition); }
        }

        static Vector3 Divide(Vector3 v, Vector3 by, Vector3 keep)
        {
            return new Vector3(by.x != 0 ? v.x / by.x : keep.x, by.y != 0 ? v.y / by.y : keep.y, by.z != 0 ? v.z / by.z : keep.z);
        }

        // Like Unity's setter, the world position and scale stay where they were.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (gameObject.isAsset && !Engine.Building)
                {
                    Debug.LogError("Setting the parent of a transform which resides in a Prefab Asset is refused: " + name);
                    return;
                }
                Vector3 world = position, scale = lossyScale;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
                localScale = parentTransform == null ? scale : Divide(scale, parentTransform.lossyScale, localScale);
                Engine.WakeTree(gameObject);
            }
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        internal void AttachTo(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == other) return true;
            return false;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            // In Self space only the z Euler angle turns the step, so a 2D turn is kept but x and
            // y turns are dropped. Unity applies the whole rotation.
            if (relativeTo == Space.Self)
            {
                float a = localEulerAngles.z * Mathf.Deg2Rad;
                translation = new Vector3(translation.x * (float)Math.Cos(a) - translation.y * (float)Math.Sin(a),
                    translation.x * (float)Math.Sin(a) + translation.y * (float)Math.Cos(a), translation.z);
            }
            position += translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            // The relativeTo argument is ignored and the angles are simply added. In Unity,
            // Space.World and Space.Self give different results once the object is turned.
            localEulerAngles += eulers;
        }
    }
}
