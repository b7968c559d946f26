// Stand-in for Unity's player loop, which the host and the tests drive: 60 frames a second of game
// time; pending Starts, Updates, due Invokes and coroutines each frame; messages found by
// reflection; serialized references filled as a prefab fills them; the prefabs the host
// registers; and the log of SDK calls and errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Call { public MonoBehaviour owner; public string method; public double at; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public long frame; public double at; }

        internal static long frame;
        /// <summary>
        /// Game time advances exactly 1/60 s a frame, so one second is 60 frames; Unity's time
        /// follows the real length of each frame.
        /// </summary>
        internal static double now { get { return frame / 60.0; } }
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<GameObject> changing = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Call> invokes = new List<Call>();
        static List<Action> nextFrame = new List<Action>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Lengths of serialized arrays by "Type.field", as the host's prefab data gives them.</summary>
        public static Dictionary<string, int> arrayLengths = new Dictionary<string, int>();
        /// <summary>SDK calls and errors in the order they came: "sdk: ...", "error: ...", "log: ...".</summary>
        public static List<string> log = new List<string>();
        /// <summary>Set when the game asked to exit.</summary>
        public static bool quit;
        /// <summary>The scene's root objects.</summary>
        public static GameObject[] roots { get { return GameObject.roots.ToArray(); } }

        public static void Frame()
        {
            frame++;
            foreach (Action a in nextFrame.ToArray())
            {
                nextFrame.Remove(a);
                a();
            }
            MonoBehaviour[] live = behaviours.Where(b => b.isActiveAndEnabled).ToArray();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            foreach (Call c in invokes.Where(i => i.at <= now + 1e-6).ToArray())
                if (invokes.Remove(c)) Send(c.owner, c.method);
            foreach (Routine r in routines.Where(r => r.frame <= frame && r.at <= now + 1e-6).ToArray())
                if (routines.Contains(r)) Step(r);
            Input.keyUp = KeyCode.None;
            Input.anyKeyDown = false;
        }

        /// <summary>Runs the game for that many seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Frame();
        }

        /// <summary>One frame with the screen touched.</summary>
        public static void Tap()
        {
            Input.anyKeyDown = true;
            Frame();
        }

        /// <summary>One frame in which the key is pressed and released.</summary>
        public static void Key(KeyCode key)
        {
            Input.keyUp = key;
            Input.anyKeyDown = true;
            Frame();
        }

        /// <summary>The player leaves for another app (true) or comes back (false).</summary>
        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.isActiveAndEnabled).ToArray())
                Send(mb, "OnApplicationPause", pause);
        }

        /// <summary>A prefab at Resources path `path`, kept out of the scene.</summary>
        public static GameObject RegisterPrefab(string path, params Type[] components)
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            GameObject.roots.Remove(go);
            go.isAsset = true;
            foreach (Type t in components) go.AddComponent(t);
            prefabs[path] = go;
            return go;
        }

        internal static GameObject Prefab(string path)
        {
            prefabs.TryGetValue(path, out GameObject go);
            return go;
        }

        /// <summary>Empties the world: the scene, timers, prefabs, input, log and settings; prefs are read again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.roots.ToArray()) Object.Destroy(go);
            behaviours.Clear(); routines.Clear(); invokes.Clear(); nextFrame.Clear();
            prefabs.Clear(); arrayLengths.Clear(); log.Clear();
            frame = 0;
            quit = false;
            Debug.unityLogger.filterLogType = LogType.Log;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.prefs = null;
            AndroidJavaObject.Reset();
        }

        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            object current;
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
                current = r.body.Current;
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogError(e);
                return;
            }
            r.frame = frame + 1;
            // WaitForSecondsRealtime counts game time here, not real time as in Unity. Any other
            // yielded value, a nested coroutine included, resumes next frame, where Unity would
            // wait for that coroutine to finish.
            r.at = now + (current is WaitForSeconds w ? w.seconds : current is WaitForSecondsRealtime wr ? wr.seconds : 0);
        }

        internal static void Send(MonoBehaviour mb, string method, params object[] args)
        {
            string key = mb.GetType().FullName + "." + method + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null || mb.destroyed) return;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.onEnabled && mb.isActiveAndEnabled)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go, bool on)
        {
            if (!on) changing.Add(go);
            try
            {
                foreach (GameObject g in go.Tree().ToArray())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (on) Wake(mb);
                        else if (mb.onEnabled && !mb.isActiveAndEnabled)
                        {
                            mb.onEnabled = false;
                            Send(mb, "OnDisable");
                            routines.RemoveAll(r => r.owner == mb);
                        }
                    }
            }
            finally
            {
                if (!on) changing.Remove(go);
            }
        }

        internal static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            routines.RemoveAll(r => r.owner == mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        // Fills each empty serialized reference of a game script as a prefab would.
        internal static void Fill(Component c)
        {
            // Unity's AddComponent builds nothing for a script's fields. This stub gives every
            // still-null serialized Object field a child object or asset named after the field.
            // Arrays take their length from arrayLengths, 0 when the key is absent.
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        arrayLengths.TryGetValue(c.GetType().Name + "." + f.Name, out int n);
                        Array items = Array.CreateInstance(ft.GetElementType(), n);
                        for (int i = 0; i < n; i++) items.SetValue(Make(c, f.Name + i, ft.GetElementType()), i);
                        f.SetValue(c, items);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Make(c, f.Name, ft));
                }
        }

        static Object Make(Component owner, string name, Type type)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var child = new GameObject(name);
            child.transform.parent = owner.transform;
            if (type == typeof(GameObject)) return child;
            return typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
        }
    }
}
