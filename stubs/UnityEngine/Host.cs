// Stand-in for the Unity engine (UnityEngine): the scene list, the frame loop and the host's side.
// Unity itself cannot run here; a host program (example/ or the tests) registers one builder per
// scene, loads the first one and runs simulated frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the simulated engine. Scene builders are registered by name and run by LoadScene, which
    /// first destroys every root that is not persistent and then wakes the new objects. Each Frame
    /// advances input and time, starts new scripts, catches physics up in fixed steps, and then
    /// calls Update, coroutines, component updates, LateUpdate, OnPostRender and OnGUI. The frame
    /// ends by destroying queued objects and loading any pending level. Script messages are found
    /// by reflection and cached per type and name, and every printed line goes to both log and
    /// Output. Instantiate clones a whole object tree and remaps references that point into it.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        static bool loading;
        internal static string pendingLevel;

        // Every line that the engine prints: scenes loaded, URLs, quit, errors, sounds, calls.
        public static readonly List<string> log = new List<string>();
        public static Action<string> Output;
        public static bool quitRequested;

        public static void Print(string line)
        {
            log.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static IEnumerable<GameObject> Objects => objects;

        // Forgets every object, the time and the input (the tests start each run from here).
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            log.Clear();
            pendingLevel = null;
            quitRequested = false;
            Application.loadedLevelName = null;
            Time.Reset();
            Input.Reset();
            GUI.records.Clear();
            Debug.lines.Clear();
            Random.seed = 1;
        }

        // A prefab: an object kept out of the scene, only copied by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.GetAllTransforms())
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // Builds the scene at once; every object but the DontDestroyOnLoad ones goes first.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Print("error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            }
            destroyQueue.RemoveAll(d => d.obj == null);
            Application.loadedLevelName = name;
            Print("scene: " + name);
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToArray()) Wake(go, false);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !quitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Input.NextFrame();
            Time.NextFrame();
            Debug.lines.Clear();
            // Scripts made by another script's Start start in the same frame.
            MonoBehaviour[] starting;
            while ((starting = Behaviours().Where(b => !b.started && !Destroying(b)).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour b in starting) Run(b, null);
            }
            // Physics runs in fixed steps of game time, caught up to the frame's time.
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-7)
            {
                Time.BeginFixed();
                foreach (MonoBehaviour b in Behaviours()) Run(b, "FixedUpdate");
                Physics.Step();
                Time.EndFixed();
            }
            foreach (MonoBehaviour b in Behaviours()) Run(b, "Update");
            foreach (MonoBehaviour b in Behaviours()) StepCoroutines(b);
            foreach (Component c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray())
            {
                if (!c.destroyed) c.EngineUpdate();
            }
            foreach (MonoBehaviour b in Behaviours()) Run(b, "LateUpdate");
            GUI.records.Clear();
            foreach (Camera cam in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Camera>()).ToArray())
            {
                foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>()) Run(b, "OnPostRender");
            }
            // Each script's OnGUI starts with the GUI colour reset, as in Unity.
            foreach (MonoBehaviour b in Behaviours())
            {
                GUI.color = Color.white;
                // OnGUI runs once per script per frame here. Unity calls it at least twice a
                // frame, for the layout and repaint events, plus once more for each input event.
                Run(b, "OnGUI");
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.ToArray())
            {
                if (d.time <= Time.timeValue + 1e-7)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static MonoBehaviour[] Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled).ToArray();

        // Start comes before a script's first other call; a null method runs only that.
        static void Run(MonoBehaviour b, string method)
        {
            if (b.destroyed || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy || Destroying(b)) return;
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start");
            }
            if (method != null) Call(b, method);
        }

        // A script whose object is to go at the end of this frame gets no more calls.
        static bool Destroying(Component c)
        {
            if (c.destroying) return true;
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.gameObject.destroying) return true;
            }
            return false;
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m != null && !b.destroyed) Invoke(b, m, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        // An exception in a script is printed and the frame goes on, as in Unity.
        internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                PrintException(e.InnerException, b.GetType().Name + "." + m.Name);
                return null;
            }
        }

        static void PrintException(Exception e, string where)
        {
            Print("error: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        // Advances a coroutine by one step; false once it has ended.
        internal static bool Step(MonoBehaviour owner, Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                PrintException(e, owner.GetType().Name + " coroutine");
                return false;
            }
            // Any yielded value other than WaitForSeconds, including a nested coroutine or
            // WaitForEndOfFrame, resumes the coroutine on the next frame here. Unity instead waits
            // for the nested coroutine to finish, or for the end of the frame.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.timeValue + w.seconds : 0;
            return true;
        }

        static void StepCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.coroutines.ToArray())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
                if (c.steppedFrame == Time.frameCount || c.resumeAt > Time.timeValue + 1e-7) continue;
                if (!Step(b, c)) b.coroutines.Remove(c);
            }
        }

        // Awake for the scripts that come to life on an active object, then OnEnable.
        static void Wake(GameObject go, bool children)
        {
            if (go.destroyed || go.prefab || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                Call(b, "Awake");
                if (b.enabled) Call(b, "OnEnable");
            }
            if (children)
            {
                foreach (Transform t in go.transform.children.ToArray()) Wake(t.gameObject, true);
            }
        }

        internal static void Added(Component c)
        {
            if (!loading && c is MonoBehaviour) Wake(c.gameObject, false);
        }

        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken && b.enabled) Call(b, "OnDisable");
                b.coroutines.Clear();
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf) Disable(t.gameObject);
            }
        }

        internal static void SetActive(GameObject go, bool state, bool recursive)
        {
            bool was = go.activeInHierarchy;
            if (was && (!state || recursive)) Disable(go);
            if (recursive)
            {
                foreach (Transform t in go.GetAllTransforms()) t.gameObject.activeSelf = state;
            }
            go.activeSelf = state;
            if (go.activeInHierarchy && !loading) Wake(go, true);
        }

        static IEnumerable<Transform> GetAllTransforms(this GameObject go) =>
            new[] { go.transform }.Concat(go.transform.children.SelectMany(c => c.gameObject.GetAllTransforms()));

        internal static void DestroyLater(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add((obj, Time.timeValue + delay));
            if (delay <= 0) obj.destroying = true;
        }

        // OnDisable for the scripts, then the object and its children are gone and equal null.
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Disable(go);
                foreach (Transform t in go.GetAllTransforms().ToArray())
                {
                    GameObject g = t.gameObject;
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    b.coroutines.Clear();
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        // Instantiate: the whole object with its children, components and field values; references
        // into the copied tree point at the copies. Returns the copy of what was passed.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is MonoBehaviour from) CopyFields(from, (MonoBehaviour)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!loading) Wake(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true)
            {
                tag = source.tag, layer = source.layer, isStatic = source.isStatic, activeSelf = source.activeSelf
            };
            objects.Add(copy);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneComponent();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        // Copies what Unity would serialise: public fields and [SerializeField] ones.
        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
        {
            to.enabled = from.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, a public field marked NonSerialized is copied too. A field
                    // holding a plain serialisable class, or any other non-Unity reference that is
                    // not a one-dimensional array or generic list, is shared with the original
                    // here. Unity's serialiser would give the copy its own instance.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a && a.Rank == 1)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
