// A stand-in for the Unity engine: the frame loop that a host drives (Engine), time, input, levels
// and the console. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the stand-in: it runs frames. Each frame is one step of
    /// Time.fixedDeltaTime, scaled by Time.timeScale: Start, FixedUpdate, physics, Update, due
    /// invokes and coroutines, then due destroys.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool loading;
        static bool inFrame;
        static int frameCount;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Invocation> invocations = new List<Invocation>();
        static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        /// <summary>Clears the scene, time and input, as a new start of the host.</summary>
        public static void Reset()
        {
            Clear();
            Time.now = 0;
            Time.timeScale = 1;
            Input.SetInput(new string[0], new Dictionary<string, float>());
            Input.mousePosition = new Vector3(Camera.screenWidth / 2, Camera.screenHeight / 2, 0);
            Application.quitRequested = false;
        }

        internal static void Clear()
        {
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            roots.Clear();
            coroutines = new List<Coroutine>();
            invocations = new List<Invocation>();
            destroys = new List<KeyValuePair<Object, double>>();
            Physics.Clear();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Application.quitRequested; i++)
                Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            // Each frame advances a fixed 0.02 times the time scale and runs FixedUpdate exactly
            // once, or not at all when the scale is 0. In Unity, frame time varies and FixedUpdate
            // can run zero or several times per frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            RunStarts();
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour script in LiveScripts())
                    Call(script, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour script in LiveScripts())
                Call(script, "Update");
            RunInvocations();
            RunCoroutines();
            RunDestroys();
            Input.EndFrame();
            inFrame = false;
            if (Application.pendingLevel >= 0)
                Application.LoadLevel(Application.pendingLevel);
        }

        /// <summary>The objects at the scene's root.</summary>
        public static GameObject[] Roots() { return roots.ToArray(); }

        internal static bool InFrame { get { return inFrame; } }

        internal static IEnumerable<GameObject> AllObjects(bool activeOnly)
        {
            var stack = new List<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
                stack.Add(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                if (t.gameObject.destroyed || (activeOnly && !t.gameObject.activeSelf))
                    continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    stack.Add(t.children[i]);
            }
        }

        static List<MonoBehaviour> LiveScripts()
        {
            var result = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects(true))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour script && script.enabled && script.started)
                        result.Add(script);
            return result;
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (GameObject go in new List<GameObject>(AllObjects(true)))
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour script && script.awoken && !script.started && script.enabled && script.IsAlive)
                        {
                            script.started = true;
                            any = true;
                            Call(script, "Start");
                        }
            }
        }

        internal static void AwakeTree(GameObject root)
        {
            var scripts = new List<MonoBehaviour>();
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
                foreach (Component c in t.gameObject.components)
                    if (c is MonoBehaviour script && !script.awoken)
                        scripts.Add(script);
            foreach (MonoBehaviour script in scripts)
                Awake(script);
        }

        internal static void Awake(MonoBehaviour script)
        {
            script.awoken = true;
            Call(script, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t is object && found is null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named method on the script, if it has one; prints what it throws.</summary>
        internal static bool Call(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method = FindMethod(script.GetType(), name);
            if (method is null)
                return false;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour script && script.awoken)
                    Call(script, name, value);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (Step(coroutine))
                coroutines.Add(coroutine);
            return coroutine;
        }

        // Runs the coroutine to its next yield; false once it has ended or thrown.
        static bool Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = Time.now + (wait is object ? wait.seconds : 0);
            coroutine.resumeFrame = frameCount + 1;
            return true;
        }

        static void RunCoroutines()
        {
            List<Coroutine> running = coroutines;
            coroutines = new List<Coroutine>();
            foreach (Coroutine coroutine in running)
            {
                bool keep = coroutine.owner.IsAlive;
                if (keep && frameCount >= coroutine.resumeFrame && Time.now >= coroutine.resumeAt - 1e-6)
                    keep = Step(coroutine);
                if (keep)
                    coroutines.Add(coroutine);
            }
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, next = Time.now + time, rate = rate });
        }

        static void RunInvocations()
        {
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (!invocation.owner.IsAlive)
                    invocations.Remove(invocation);
                else if (Time.now >= invocation.next - 1e-6)
                {
                    invocation.next += invocation.rate;
                    Call(invocation.owner, invocation.method);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void RunDestroys()
        {
            for (int i = 0; i < destroys.Count; i++)
                if (Time.now >= destroys[i].Value - 1e-6)
                {
                    Object obj = destroys[i].Key;
                    destroys.RemoveAt(i--);
                    DestroyNow(obj);
                }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour script && script.awoken)
                        Call(script, "OnDestroy");
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                if (go.transform.parent is object)
                    go.transform.parent.children.Remove(go.transform);
                else
                    roots.Remove(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour script && script.awoken)
                    Call(script, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        // Copies a component's settings onto its copy: a script's public and [SerializeField]
        // fields, every field of an engine component; references into the copied tree go to copies.
        internal static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Transform t)
            {
                ((Transform)copy).CopyLocal(t);
                if (source is RectTransform rect)
                    ((RectTransform)copy).anchoredPosition = rect.anchoredPosition;
                return;
            }
            bool script = source is MonoBehaviour;
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!script || field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        field.SetValue(copy, Remap(field.GetValue(source), map));
            if (source is Behaviour b)
                ((Behaviour)copy).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter in this stub. Unity's default is also 0.02, but there
        /// scripts can assign it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only R and Escape exist in this stub; Unity's KeyCode has a member for every key and button.
    /// </summary>
    public enum KeyCode { R, Escape }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> previous = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The host holds these buttons and keys (Mouse0 for the left button) and sets these axes.</summary>
        public static void SetInput(IEnumerable<string> buttons, IDictionary<string, float> axisValues)
        {
            held = new HashSet<string>(buttons);
            axes = new Dictionary<string, float>(axisValues);
        }

        internal static void EndFrame() { previous = new HashSet<string>(held); }

        public static Vector3 mousePosition { get; set; }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }

        public static float GetAxis(string axisName)
        {
            // Returns exactly what the host set, with no smoothing. Unity eases keyboard axes
            // toward their target by the axis's sensitivity and gravity.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key.ToString()) && !previous.Contains(key.ToString());
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !held.Contains("Mouse" + button) && previous.Contains("Mouse" + button);
        }
    }

    public static class Application
    {
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static int pendingLevel = -1;

        public static int loadedLevel { get; private set; }

        /// <summary>Set by Quit; the host ends its run.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>The host registers the code that builds the scene of a level.</summary>
        public static void RegisterLevel(int index, Action build) { levels[index] = build; }

        /// <summary>Destroys every object and builds the level's scene, at the end of the frame when called from one.</summary>
        public static void LoadLevel(int index)
        {
            if (Engine.InFrame)
            {
                pendingLevel = index;
                return;
            }
            pendingLevel = -1;
            Engine.Clear();
            loadedLevel = index;
            Engine.loading = true;
            try
            {
                levels[index]();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (GameObject root in Engine.roots.ToArray())
                if (root.activeInHierarchy)
                    Engine.AwakeTree(root);
        }

        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        public static void Break() { Log("Debug.Break: the editor would pause here"); }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Both gizmo calls draw nothing in this stub; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
