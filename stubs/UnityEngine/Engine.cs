// Stand-in for Unity's engine (not Unity's code). This file is the host interface, which is not
// Unity's API: the host registers its scenes and prefabs, sets the input and runs frames. It also
// does the engine's own work: the scripts' life cycle by reflection, Instantiate and Destroy, scene
// loads and the mouse messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<string> Errors = new List<string>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<MonoBehaviour> waiting;
        static bool buildingAsset;
        internal static bool Building { get { return buildingAsset; } }
        static string nextScene;
        static GameObject pressed;
        public static string SceneName { get; private set; } = "";

        // ---- the host's side ----

        public static void Scene(string name, Action builder) { scenes[name] = builder; }

        // Builds an asset: its objects are in no scene and its scripts never come alive. A name
        // makes it what Resources.Load finds.
        public static GameObject Prefab(string name, Func<GameObject> builder)
        {
            bool outer = buildingAsset;
            buildingAsset = true;
            try
            {
                GameObject root = builder();
                if (name != null) prefabs[name] = root;
                return root;
            }
            finally { buildingAsset = outer; }
        }

        public static void Key(string name, bool down) { if (down) Input.held.Add(name); else Input.held.Remove(name); }
        public static void MouseButton(bool down) { Input.mouse = down; }
        public static void Type(string text) { Input.typed += text; }
        public static void Pointer(Vector3 screen) { Input.mousePosition = screen; }
        public static GameObject UnderPointer() { return ObjectAt(Input.mousePosition); }
        public static GameObject[] Roots() { return objects.Where(o => !o.destroyed && o.transform.parent == null).ToArray(); }

        public static void Frame()
        {
            // Each frame counts a fixed 0.02 seconds scaled by timeScale, whereas Unity's
            // deltaTime is the real time the frame took.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs at most once a frame here, and not at all while timeScale is 0.
            // Unity runs it as many times as fixed steps fit into the elapsed time, which can be
            // none or several.
            if (Time.timeScale > 0) Phase("FixedUpdate");
            MouseMessages();
            Phase("Update");
            Phase("LateUpdate");
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (nextScene != null)
            {
                string s = nextScene;
                nextScene = null;
                LoadNow(s);
            }
            Input.EndFrame();
        }

        // Destroys every root not kept by DontDestroyOnLoad, then builds the scene; its scripts
        // come alive once the builder has returned.
        public static void LoadNow(string name)
        {
            foreach (GameObject root in Roots())
                if (!root.kept) KillTree(root);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            SceneName = name;
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            waiting = new List<MonoBehaviour>();
            try { builder(); }
            finally
            {
                List<MonoBehaviour> woken = waiting;
                waiting = null;
                foreach (MonoBehaviour b in woken)
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        // Forgets every object, asset, scene and setting (for tests).
        public static void Clear()
        {
            foreach (GameObject go in objects.Concat(prefabs.Values).ToArray()) KillTree(go, false);
            objects.Clear();
            behaviours.Clear();
            scenes.Clear();
            prefabs.Clear();
            doomed.Clear();
            Errors.Clear();
            waiting = null;
            nextScene = null;
            pressed = null;
            SceneName = "";
            Time.time = 0;
            Time.timeScale = 1;
            Input.held.Clear();
            Input.before.Clear();
            Input.mouse = Input.mouseBefore = false;
            Input.typed = "";
            Input.mousePosition = Vector3.zero;
        }

        // ---- the engine's side ----

        internal static void RequestScene(string name) { nextScene = name; }
        internal static Object Prefab(string name) { return prefabs.TryGetValue(name, out GameObject go) ? go : null; }

        internal static void Created(GameObject go)
        {
            if (buildingAsset) go.isAsset = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.isAsset) return;
            behaviours.Add(b);
            if (waiting != null) waiting.Add(b);
            else if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        static void Phase(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started) Call(b, method);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (GameObject c in Tree(go.transform.GetChild(i).gameObject)) yield return c;
        }

        internal static void WakeTree(GameObject go)
        {
            if (waiting != null || go.isAsset || !go.activeInHierarchy) return;
            foreach (GameObject o in Tree(go).ToArray())
                if (o.activeInHierarchy)
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (waiting != null || go.isAsset || was == go.activeInHierarchy) return;
            foreach (GameObject o in Tree(go).ToArray())
            {
                if (!o.active) continue;
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!was && !b.awoken) Wake(b);
                    else if (b.awoken && b.enabled) Call(b, was ? "OnDisable" : "OnEnable");
                }
            }
        }

        internal static void Keep(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted: " + obj.name);
                return;
            }
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed in is ignored here without a message, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                KillTree(go);
                go.transform.Detach();
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Every OnDestroy runs while the whole tree is still alive.
        static void KillTree(GameObject go, bool tell = true)
        {
            GameObject[] tree = Tree(go).Where(o => !o.destroyed).ToArray();
            if (tell)
                foreach (MonoBehaviour b in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
                    if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (GameObject o in tree)
            {
                foreach (Component c in o.components) c.destroyed = true;
                o.destroyed = true;
            }
        }

        internal static Object[] FindAll(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        internal static GameObject Find(string name)
        {
            // Only the whole object name is matched. Unity's GameObject.Find also reads a path
            // with slashes, but here such a string matches only an object whose name is that whole
            // string.
            return objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        internal static IEnumerable<Camera> Cameras()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Camera c = go.GetComponent<Camera>();
                if (c != null && c.enabled) yield return c;
            }
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }

        static bool Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] p = m.GetParameters();
            object[] args = new object[p.Length];
            if (p.Length == 1)
                args[0] = value != null ? value : p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException.ToString());
                Console.WriteLine("EXCEPTION in " + b.GetType().Name + "." + name + " on " + b.gameObject.name + ": " + e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) got |= Call(b, name, value);
            return got;
        }

        static void Tell(GameObject go, string name)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (Live(b)) Call(b, name);
        }

        static void MouseMessages()
        {
            // Only OnMouseOver, OnMouseDown, OnMouseUp and OnMouseUpAsButton are sent here. Unity
            // also sends OnMouseEnter, OnMouseExit and OnMouseDrag, which never reach scripts in
            // this stub.
            GameObject over = UnderPointer();
            if (over) Tell(over, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                pressed = over;
                if (over) Tell(over, "OnMouseDown");
            }
            if (!Input.mouse && Input.mouseBefore && pressed != null)
            {
                GameObject p = pressed;
                pressed = null;
                if (!p) return;
                Tell(p, "OnMouseUp");
                if (p == over) Tell(p, "OnMouseUpAsButton");
            }
        }

        // Cameras from the highest depth down; through each, the nearest object whose collider box
        // holds the point.
        internal static GameObject ObjectAt(Vector3 screen)
        {
            foreach (Camera cam in Cameras().OrderByDescending(c => c.depth).ToArray())
            {
                Vector3 v = cam.ScreenToViewportPoint(screen);
                if (v.x < 0 || v.x > 1 || v.y < 0 || v.y > 1) continue;
                Vector3 w = cam.ScreenToWorldPoint(screen);
                float camZ = cam.transform.position.z;
                GameObject best = null;
                float bestZ = float.MaxValue;
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    Collider2D col = go.GetComponent<Collider2D>();
                    if (col == null || !col.enabled) continue;
                    Vector3 p = go.transform.position, s = go.transform.lossyScale;
                    // A Collider2D that is not a BoxCollider2D counts as a unit box, and the box
                    // test below ignores rotation. In Unity the collider keeps its own shape and
                    // turns with its transform, so a rotated object is hit differently there.
                    Vector2 size = col is BoxCollider2D box ? box.size : new Vector2(1, 1);
                    if (p.z < camZ || p.z >= bestZ) continue;
                    if (Math.Abs(w.x - p.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(w.y - p.y) <= Math.Abs(size.y * s.y) / 2)
                    {
                        best = go;
                        bestZ = p.z;
                    }
                }
                if (best != null) return best;
            }
            return null;
        }

        // ---- Instantiate ----

        // Copies the object with its children and components; serialised fields are copied deep,
        // and references inside the copied hierarchy point to their counterparts in the copy.
        internal static Object Clone(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            copy.transform.localPosition = root.transform.position;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) Serializer.Copy(c, (Component)pair.Value, map);
            if (copy.isAsset) return map[original];
            List<MonoBehaviour> born = Tree(copy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            behaviours.AddRange(born);
            if (waiting != null) waiting.AddRange(born);
            else if (copy.activeInHierarchy) WakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.active = src.active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            for (int i = 0; i < src.transform.childCount; i++)
            {
                GameObject child = src.transform.GetChild(i).gameObject;
                if (!child.destroyed) CopyTree(child, map).transform.AttachTo(go.transform);
            }
            return go;
        }
    }
}
