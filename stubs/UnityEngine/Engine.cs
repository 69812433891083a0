// Stand-in for Unity's player loop, editor and OS (engine not available here). Engine is a host-only
// addition (Unity has no such class): the host runs frames, feeds touches, marks prefabs, puts
// resources, pauses and quits through it. It also keeps the scene: the live objects, the
// behaviours in creation order and the running coroutines, and sends the messages (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnApplicationPause/Quit) by reflection to the
// most derived declaration, whatever its access. An exception thrown by a message, a coroutine or
// a Later action is logged and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// Host-only part of the stand-in: what Unity's player loop, editor and OS do.
    public static class Engine
    {
        /// Where Debug.Log, print and errors go.
        public static Action<string> Log = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();         // live scene objects and prefabs
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // live ones, creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int suspend;   // > 0 while Instantiate builds a copy: no messages yet
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly object laterLock = new object();
        private static List<Action> later = new List<Action>();
        private static string prefsFile;

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly string[] standIns = { "UnityEngine", "TMPro", "RTLTMPro", "CodeStage", "Tapsell", "Bazaar.Poolakey", "GameAnalyticsSDK" };

        // ---- host API ----

        /// JSON file for PlayerPrefs: loaded when set, written at Pause(true) and Quit.
        public static string PrefsFile
        {
            get => prefsFile;
            set { prefsFile = value; PlayerPrefs.Reset(value); }
        }

        /// A fresh, empty scene, as entering play mode gives: every object gone (without messages),
        /// prefabs, resources, coroutines, Later actions, touches and Time cleared, PlayerPrefs
        /// reloaded from PrefsFile, and the game's own static fields back to their first values.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            resources.Clear();
            doomed.Clear();
            lock (laterLock) later = new List<Action>();
            suspend = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset(prefsFile);
            SceneManagement.SceneManager.SetActiveSceneName("Main");
            ResetGameStatics();
        }

        /// One player-loop frame: Time advances; Later actions; this frame's touches; Start of the
        /// new active behaviours; FixedUpdate once per fixed step of scaled time now due; Start again
        /// (objects made meanwhile); Update; coroutines; LateUpdate; the destroyed objects go. Each
        /// phase works on a snapshot taken when it begins.
        public static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunLater();
            Input.BeginFrame();
            RunStarts();
            while (Time.NextFixedStep()) Broadcast("FixedUpdate");
            RunStarts();
            Broadcast("Update");
            Networking.UnityWebRequest.WaitInFlight();
            Coroutine.RunAll();
            Broadcast("LateUpdate");
            while (doomed.Count > 0)
            {
                Object[] now = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// Makes the object and everything under it an asset: never found, never updated, no Awake.
        public static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            Refresh(go);
        }

        /// For Resources.Load(path): a prefab.
        public static void PutResource(string path, Object asset) { resources[path] = asset; }

        /// Runs at the start of the next Frame (any thread may call it).
        public static void Later(Action action)
        {
            lock (laterLock) later.Add(action);
        }

        /// OnApplicationPause(paused) on every awoken behaviour of an active scene object; going to the
        /// background (paused) then writes PlayerPrefs, as Unity's mobile players do.
        public static void Pause(bool paused)
        {
            SendAll("OnApplicationPause", paused);
            if (paused) PlayerPrefs.Flush();
        }

        /// OnApplicationQuit on every awoken behaviour of an active scene object, then PlayerPrefs written.
        public static void Quit()
        {
            SendAll("OnApplicationQuit");
            PlayerPrefs.Flush();
        }

        /// Queued: Input reports it during the next Frame only.
        public static void Touch(Vector2 screenPosition, TouchPhase phase)
        {
            Input.queued.Add(new Touch { position = screenPosition, phase = phase });
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// A scene object by name, inactive ones included (an active one preferred).
        public static GameObject FindAny(string name)
        {
            GameObject fallback = null;
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.IsAsset || go.name != name) continue;
                if (go.activeInHierarchy) return go;
                fallback ??= go;
            }
            return fallback;
        }

        // ---- scene ----

        internal static IEnumerable<T> SceneObjects<T>(bool includeInactive) where T : Object
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.destroyed || (includeInactive ? go.IsAsset : !go.activeInHierarchy)) continue;
                if (go is T g) yield return g;
                for (int j = 0; j < go.components.Count; j++)
                    if (go.components[j] is T c) yield return c;
            }
        }

        // ---- lifecycle ----

        /// Brings the behaviours of go and below up to date with their active state.
        internal static void Refresh(GameObject go)
        {
            if (suspend > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.go);
        }

        /// Awake the first time its object is active in the hierarchy; OnEnable/OnDisable when
        /// active-and-enabled changes; coroutines stopped when its object is inactive.
        internal static void Refresh(MonoBehaviour b)
        {
            if (suspend > 0 || b.destroyed) return;
            GameObject go = b.go;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.awoken && b.isEnabled && go.activeInHierarchy;
            if (on != b.isOn)
            {
                b.isOn = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy) Coroutine.StopAll(b);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.isOn && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isOn && !b.destroyed) Send(b, message);
        }

        private static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Send(b, message, args);
        }

        private static void RunLater()
        {
            List<Action> now;
            lock (laterLock)
            {
                now = later;
                later = new List<Action>();
            }
            foreach (Action action in now)
            {
                try { action(); }
                catch (Exception e) { LogException(e, Where(action.Method)); }
            }
        }

        /// Calls the message on target if its class (or a base class) declares it.
        internal static void Send(Object target, string message, params object[] args)
        {
            MethodInfo m = Message(target.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e, Name(target.GetType()) + "." + message); }
        }

        private static MethodInfo Message(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
            return messages[(type, name)] = found;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            foreach (Object o in doomed)
                if (ReferenceEquals(o, obj)) return;
            doomed.Add(obj);
        }

        /// The game destroys GameObjects only.
        private static void DestroyNow(Object o)
        {
            if (o.destroyed || !(o is GameObject go)) return;
            Teardown(go);
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
        }

        private static void Teardown(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Teardown(c);
            foreach (Transform child in go.transform.children.ToArray()) Teardown(child.go);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Teardown(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.isOn)
                {
                    b.isOn = false;
                    Send(b, "OnDisable");
                }
                Coroutine.StopAll(b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- logging ----

        /// "Exception: Type: message (in Where)", plus where it was thrown when that is elsewhere.
        internal static void LogException(Exception e, string where)
        {
            string thrown = e.TargetSite == null ? null : Where(e.TargetSite);
            Log?.Invoke("Exception: " + e.GetType().Name + ": " + e.Message
                        + " (in " + where + (thrown != null && thrown != where ? ", thrown in " + thrown : "") + ")");
        }

        /// "Class.Method"; a lambda or iterator body is named after the method it was written in.
        internal static string Where(MethodBase m) => Where(m.DeclaringType, m.Name);

        internal static string Where(Type t, string method)
        {
            while (t != null && t.Name.StartsWith("<") && t.DeclaringType != null)
            {
                int close = t.Name.IndexOf('>');
                if (close > 1) method = t.Name.Substring(1, close - 1);
                t = t.DeclaringType;
            }
            if (method.StartsWith("<") && method.IndexOf('>') > 1) method = method.Substring(1, method.IndexOf('>') - 1);
            return t == null ? method : Name(t) + "." + method;
        }

        private static string Name(Type t)
        {
            int tick = t.Name.IndexOf('`');
            return tick < 0 ? t.Name : t.Name.Substring(0, tick);
        }

        // ---- statics ----

        /// A type of a stand-in (engine, UI, SDKs) rather than of the game.
        internal static bool IsStandIn(Type t)
        {
            string ns = t.Namespace ?? "";
            foreach (string s in standIns)
                if (ns.StartsWith(s, StringComparison.Ordinal)) return true;
            return false;
        }

        /// As entering play mode reloads the domain: each static field of the game's own types (and
        /// of closed generic bases such as Singleton<GameManager>) zeroed unless readonly, then each
        /// static constructor run again.
        private static void ResetGameStatics()
        {
            var seen = new HashSet<Type>();
            var types = new List<Type>();
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                string ns = t.Namespace ?? "";
                if (IsStandIn(t) || ns.StartsWith("System") || ns.StartsWith("Microsoft") || t.Name.StartsWith("<")
                    || t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    if ((b == t || b.IsGenericType) && !IsStandIn(b) && seen.Add(b)) types.Add(b);
            }
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (Type t in types)
            {
                ConstructorInfo cctor = t.TypeInitializer;
                if (cctor == null) continue;
                // ConstructorInfo.Invoke would not run an initializer twice: call it from IL.
                var rerun = new DynamicMethod("Rerun" + t.Name, null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, cctor);
                il.Emit(OpCodes.Ret);
                try { ((Action)rerun.CreateDelegate(typeof(Action)))(); }
                catch (Exception e) { LogException(e, Name(t) + " static constructor"); }
            }
        }
    }
}
