// Stand-in for the game engine (UnityEngine): the frame loop, script lifecycle, invokes and
// coroutines, time, logging, and the host's entry points (Engine). Frames are stepped by the host
// at 60 per second of virtual time, so runs are fast and repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host (and the tests) use to drive the engine stand-in.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static bool buildingAssets;
        internal static bool buildingScene;
        internal static int frame;
        internal static double time, fixedTime, frameDelta;
        internal static bool inFixedStep;

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>Every log line: the game's, the stand-ins' and the exceptions scripts throw.</summary>
        public static event Action<string> Logged;

        /// <summary>Exceptions thrown by scripts, with their stack traces.</summary>
        public static readonly List<string> Errors = new List<string>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double time;
            public float repeat;
        }

        /// <summary>Builds a prefab or other asset: it lives outside every scene and is never woken.</summary>
        public static T Asset<T>(Func<T> build)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try { return build(); }
            finally { buildingAssets = was; }
        }

        /// <summary>Steps frames for the given seconds of virtual time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: starts, fixed steps with physics, input events, updates, invokes and
        /// coroutines, late updates, GUI, destruction, scene loading.</summary>
        public static void Step()
        {
            frame++;
            Input.BeginFrame();
            frameDelta = Math.Min(FrameTime * Time.timeScale, 1.0 / 3.0);
            time += frameDelta;
            RunStarts();
            int steps = 0;
            while (fixedTime + Time.fixedDeltaTime <= time)
            {
                fixedTime += Time.fixedDeltaTime;
                if (++steps > 10) { fixedTime = time; break; }
                inFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            Input.SendMouseEvents();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            Broadcast("OnGUI");
            GUI.EndFrame();
            RunDestroys();
            SceneManager.EndOfFrame();
        }

        public static void Log(string line)
        {
            if (Logged != null) Logged(line);
        }

        internal static void ReportException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Errors.Add(ex.ToString());
            Log("Exception: " + ex);
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static void Registered(Component c)
        {
            if (c.go.isAsset) return;
            if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
            else if (c is Collider) colliders.Add((Collider)c);
            else if (c is Rigidbody) rigidbodies.Add((Rigidbody)c);
            else if (c is Camera) cameras.Add((Camera)c);
        }

        internal static void Added(Component c)
        {
            Registered(c);
            Refresh(c.go);
        }

        internal static List<GameObject> SceneObjects() { return new List<GameObject>(objects); }

        internal static List<GameObject> Roots()
        {
            return objects.FindAll(o => o.transform.parentField == null);
        }

        internal static void Reparented(GameObject go)
        {
            Refresh(go);
        }

        /// <summary>Brings every script under go to the state its activity asks for: Awake the first
        /// time it is active, OnEnable and OnDisable as it turns on and off.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || buildingScene) return;
            foreach (var c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken && go.activeInHierarchy && !go.destroyed)
                {
                    b.awoken = true;
                    pendingStart.Add(b);
                    Call(b, "Awake", null);
                }
                bool on = go.activeInHierarchy && b.enabledField && !b.destroyed && !go.destroyed;
                if (on && !b.enableDelivered)
                {
                    b.enableDelivered = true;
                    Call(b, "OnEnable", null);
                }
                else if (!on && b.enableDelivered)
                {
                    b.enableDelivered = false;
                    Call(b, "OnDisable", null);
                }
                if (!go.activeInHierarchy) StopCoroutines(b, null);
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.go);
        }

        internal static void BuildScene(Action build)
        {
            var before = new HashSet<GameObject>(objects);
            buildingScene = true;
            try { build(); }
            catch (Exception ex) { ReportException(ex); }
            finally { buildingScene = false; }
            foreach (var root in Roots()) if (!before.Contains(root)) Refresh(root);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
            byName[name] = found;
            return found;
        }

        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        static void Broadcast(string name)
        {
            foreach (var b in scripts.ToArray())
                if (b.started && b.enabledField && !b.destroyed && b.go.activeInHierarchy && FindMethod(b.GetType(), name) != null)
                    Call(b, name, null);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (var b in pendingStart.ToArray())
                {
                    if (b.destroyed) { pendingStart.Remove(b); continue; }
                    if (!b.enabledField || !b.go.activeInHierarchy) continue;
                    pendingStart.Remove(b);
                    b.started = true;
                    again = true;
                    Call(b, "Start", null);
                }
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour b, string name, float delay, float repeat)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = b, name = name, method = m, time = Time.timeAsDouble + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour b, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b) && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.time <= time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (var i in due)
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.time += i.repeat;
                else invokes.Remove(i);
                Call(i.owner, i.name, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, methodName = name };
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner) && (name == null || co.methodName == name)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { ReportException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                co.waitUntil = null;
                co.resumeFrame = frame + 1;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds)
                {
                    double until = Time.timeAsDouble + ((WaitForSeconds)y).seconds;
                    co.waitUntil = () => time >= until;
                }
                else if (y is Coroutine) { var other = (Coroutine)y; co.waitUntil = () => other.done; co.resumeFrame = frame; }
                else if (y is AsyncOperation) { var op = (AsyncOperation)y; co.waitUntil = () => op.isDone; }
                else if (y is WWW) { var www = (WWW)y; co.waitUntil = () => www.isDone; }
                // Any other yielded value, null included, only waits for the next frame here;
                // Unity resumes WaitForFixedUpdate after the next fixed step and WaitForEndOfFrame
                // at the end of the current frame.
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.resumeFrame > frame || (co.waitUntil != null && !co.waitUntil())) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value > time) continue;
                destroyQueue.Remove(entry);
                if (entry.Key) DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                var all = new List<GameObject>();
                Flatten(go.transform, all);
                foreach (var o in all)
                    foreach (var c in o.components.ToArray()) Disable(c);
                foreach (var o in all)
                    foreach (var c in o.components.ToArray()) Forget(c);
                foreach (var o in all)
                {
                    o.destroyed = true;
                    objects.Remove(o);
                }
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                Disable(comp);
                Forget(comp);
                comp.go.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Flatten(Transform t, List<GameObject> all)
        {
            all.Add(t.go);
            foreach (var c in t.children) Flatten(c, all);
        }

        static void Disable(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.destroyed) return;
            if (b.enableDelivered)
            {
                b.enableDelivered = false;
                Call(b, "OnDisable", null);
            }
        }

        static void Forget(Component c)
        {
            if (c.destroyed) return;
            var b = c as MonoBehaviour;
            if (b != null && b.awoken) Call(b, "OnDestroy", null);
            c.destroyed = true;
            if (b != null)
            {
                scripts.Remove(b);
                pendingStart.Remove(b);
                CancelInvokes(b, null);
                StopCoroutines(b, null);
            }
            colliders.Remove(c as Collider);
            rigidbodies.Remove(c as Rigidbody);
            cameras.Remove(c as Camera);
        }
    }

    public static class Time
    {
        static float scale = 1f;

        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return (float)timeAsDouble; } }
        internal static double timeAsDouble { get { return Engine.inFixedStep ? Engine.fixedTime : Engine.time; } }
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : (float)Engine.frameDelta; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true in the Editor and in development builds, and false
        /// in other player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// The context object is dropped here, as in the other context overloads below; Unity uses
        /// it to point at that object from the Editor's console.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        /// <summary>
        /// Draws nothing; Unity draws this line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        /// <summary>
        /// Also draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }
}
