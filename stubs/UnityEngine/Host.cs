// Stand-in for the Unity engine: the world behind it (objects, messages, the frame loop, coroutines,
// scenes, prefabs, Resources). Host is the stand-in's own API, not Unity's: the program that plays the
// engine's part (example/ and tests/) registers content, runs frames and feeds input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>();
        private static readonly Stack<List<GameObject>> builds = new Stack<List<GameObject>>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        private static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "SaveData");

        internal static readonly List<GameObject> Objects = new List<GameObject>();  // live objects, creation order
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static AsyncOperation PendingLoad;

        public static List<string> Log { get; } = new List<string>();

        public static event Action<string> OnLog;

        public static bool QuitRequested { get; internal set; }

        public static Vector3 Acceleration { get; set; }

        public static List<Touch> Touches { get; set; } = new List<Touch>();

        public static Vector3 MousePosition { get; set; }

        public static string PersistentDataPath
        {
            get => persistentDataPath;
            set
            {
                persistentDataPath = value;
                PlayerPrefs.Load();
            }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        public static GameObject Prefab(string path)
        {
            if (!prefabAssets.TryGetValue(path, out GameObject asset))
            {
                if (!prefabBuilders.TryGetValue(path, out Func<GameObject> builder))
                {
                    throw new ArgumentException("No prefab registered at " + path);
                }
                Build(builder, out asset);
                asset.PrefabPath = path;
                prefabAssets[path] = asset;
            }
            return asset;
        }

        public static void LoadFirstScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                throw new ArgumentException("No scene registered as " + name);
            }
            LoadScene(name);
        }

        public static IEnumerable<GameObject> Roots() => Objects.Where(o => o.transform.parent is null).ToList();

        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        public static void Frame()
        {
            Time.Advance();
            KeysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            List<MonoBehaviour> behaviours = Objects.SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();
            SendToAll(behaviours, "Start");
            // FixedUpdate runs at most once a frame here and not at all while timeScale is 0;
            // Unity runs it as many times as the fixed timestep fits into the elapsed time, which
            // may be zero or several.
            if (Time.timeScale > 0f)
            {
                SendToAll(behaviours, "FixedUpdate");
                Collider.Step();
            }
            // No LateUpdate follows here, unlike Unity, which sends LateUpdate to running
            // behaviours after Update and the coroutines that resume after it.
            SendToAll(behaviours, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            Object[] destroys = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            Array.ForEach(destroys, DestroyNow);
            if (PendingLoad is not null && PendingLoad.allowSceneActivation)
            {
                AsyncOperation op = PendingLoad;
                PendingLoad = null;
                LoadScene(op.Scene);
                op.isDone = true;
            }
            KeysDown.Clear();
        }

        public static void Reset()
        {
            Objects.SelectMany(go => go.Components).ToList().ForEach(c => c.Destroyed = true);
            Objects.ForEach(go => go.Destroyed = true);
            Objects.Clear();
            builds.Clear();
            prefabAssets.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            PendingLoad = null;
            keysPressed.Clear();
            KeysDown.Clear();
            Touches = new List<Touch>();
            Acceleration = Vector3.zero;
            MousePosition = Vector3.zero;
            QuitRequested = false;
            Log.Clear();
            Time.Reset();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Collider.ResetOverlaps();
            PlayerPrefs.Load();
        }

        internal static void WriteLog(string line)
        {
            Log.Add(line);
            OnLog?.Invoke(line);
        }

        // Objects made while a scene or prefab is being built wait in that build; others join the world.
        internal static void Created(GameObject go)
        {
            if (builds.Count > 0)
            {
                builds.Peek().Add(go);
            }
            else
            {
                go.Live = true;
                Objects.Add(go);
            }
        }

        private static List<GameObject> Build(Func<GameObject> builder, out GameObject root)
        {
            List<GameObject> created = new List<GameObject>();
            builds.Push(created);
            try
            {
                root = builder();
            }
            finally
            {
                builds.Pop();
            }
            return created;
        }

        // Objects of a finished build join the world (or the enclosing build) and the active ones wake.
        private static void Enter(List<GameObject> created)
        {
            if (builds.Count > 0)
            {
                builds.Peek().AddRange(created);
                return;
            }
            created.RemoveAll(go => go.Destroyed);
            foreach (GameObject go in created)
            {
                go.Live = true;
                Objects.Add(go);
            }
            foreach (GameObject go in created)
            {
                if (!go.Destroyed && go.activeInHierarchy)
                {
                    WakeObject(go);
                }
            }
        }

        internal static Object Copy(Object original, Transform parent)
        {
            if (original is null || !original.IsAlive)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject asset = original as GameObject ?? (original as Component)?.gameObject;
            // Unlike Unity, which clones any object, including one already in the scene, only a
            // registered prefab asset or a component on its root is accepted here, and the copy is
            // rebuilt from the prefab's builder rather than cloned, so changes made to the asset
            // afterwards are not carried over.
            if (asset?.PrefabPath is null)
            {
                throw new NotSupportedException("Only a prefab asset or a component on its root can be instantiated: " + original.name);
            }
            List<GameObject> created = Build(prefabBuilders[asset.PrefabPath], out GameObject copy);
            copy.name = asset.name + "(Clone)";
            if (parent is not null)
            {
                copy.transform.SetParent(parent, false);
            }
            Enter(created);
            return original is Component c ? copy.Components[asset.Components.IndexOf(c)] : copy;
        }

        private static void LoadScene(string name)
        {
            Roots().Where(root => !root.KeepOnLoad).ToList().ForEach(DestroyNow);
            Enter(Build(() =>
            {
                scenes[name]();
                return null;
            }, out _));
        }

        internal static void RequestLoad(AsyncOperation op)
        {
            if (scenes.ContainsKey(op.Scene))
            {
                PendingLoad = op;
            }
            else
            {
                Debug.LogError("Scene '" + op.Scene + "' couldn't be loaded because it has not been registered.");
            }
        }

        internal static bool HasPrefab(string path) => prefabBuilders.ContainsKey(path);

        internal static void DestroyLater(Object o)
        {
            if (!pendingDestroys.Contains(o))
            {
                pendingDestroys.Add(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            // A Transform is skipped silently here; Unity logs an error that a Transform cannot be
            // destroyed and the GameObject should be destroyed instead.
            if (o.Destroyed || o is Transform)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.Live && go.activeInHierarchy)
                {
                    Sleep(go);
                }
                Kill(go);
                go.transform.parent?.Children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject.Components.Remove(c);
            }
        }

        // Gone without OnDisable (already sent): the object, its components and its children.
        private static void Kill(Object o)
        {
            if (o is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                DisableBehaviour(mb);
                if (mb.Awoken && mb.gameObject.Live)
                {
                    Send(mb, "OnDestroy");
                }
            }
            if (o is GameObject go)
            {
                go.Components.ToList().ForEach(Kill);
                go.transform.Children.ToList().ForEach(child => Kill(child.gameObject));
                Objects.Remove(go);
            }
            o.Destroyed = true;
        }

        // Messages --------------------------------------------------------------------------------

        internal static void Wake(GameObject go)
        {
            WakeObject(go);
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Wake(child.gameObject);
                }
            }
        }

        private static void WakeObject(GameObject go) => go.Components.OfType<MonoBehaviour>().ToList().ForEach(WakeBehaviour);

        internal static void WakeBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (!go.Live || !mb.IsAlive || !go.activeInHierarchy)
            {
                return;
            }
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.EnabledSent && mb.IsAlive && go.activeInHierarchy)
            {
                mb.EnabledSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(mb);
                DisableBehaviour(mb);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (mb.EnabledSent)
            {
                mb.EnabledSent = false;
                Send(mb, "OnDisable");
            }
        }

        private static bool Runs(MonoBehaviour mb) => mb.IsAlive && mb.Awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        // Start goes to the behaviours not started yet; the other frame messages to the started ones.
        private static void SendToAll(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.Started == (message != "Start") && Runs(mb))
                {
                    mb.Started = true;
                    Send(mb, message);
                }
            }
        }

        // Sends a message to every live, active MonoBehaviour on the object (OnTriggerEnter, OnCollisionEnter).
        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToList())
            {
                if (go.Live && Runs(mb))
                {
                    Send(mb, message, argument);
                }
            }
        }

        // Finds the message by name on the type and its bases, public or not; a script exception is
        // logged and the frame goes on, as in Unity.
        private static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            MethodInfo method = FindMessage(mb.GetType(), message);
            if (method is null)
            {
                return;
            }
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
            }
            messages[(type, message)] = found;
            return found;
        }

        // Coroutines ------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { Owner = owner, Routine = routine };
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            Coroutines.FindAll(c => ReferenceEquals(c.Owner, owner)).ForEach(c => c.Done = true);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            Coroutines.RemoveAll(c => c.Done);
            foreach (Coroutine c in Coroutines.ToArray())
            {
                bool due = endOfFrame ? c.AtEndOfFrame : !c.AtEndOfFrame && c.Frame < Time.frameCount && Time.Now + 1e-6 >= c.ResumeAt;
                if (due && !c.Done && c.Owner.IsAlive)
                {
                    Step(c);
                }
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.Done = true;
                return;
            }
            object current = c.Routine.Current;
            c.Frame = Time.frameCount;
            c.AtEndOfFrame = current is WaitForEndOfFrame;
            // Any other yielded value, including an AsyncOperation or another Coroutine, waits
            // only one frame here, while Unity waits until that operation or coroutine has
            // finished.
            c.ResumeAt = current is WaitForSeconds wait ? Time.Now + wait.Seconds : 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(new AsyncOperation(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation(sceneName);
            Host.RequestLoad(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string Scene;

        internal AsyncOperation(string scene)
        {
            Scene = scene;
        }

        private readonly int start = Time.frameCount;

        // The scene loads in the background: progress rises 0.03 a frame up to 0.9, where it waits
        // for allowSceneActivation; 1 once the scene is loaded.
        public float progress => isDone ? 1f : Math.Min(0.9f, 0.03f * (Time.frameCount - start + 1));

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Host.HasPrefab(path))
            {
                return Host.Prefab(path);
            }
            // Only .xml and .txt files are found, in a Resources folder beside the program;
            // Unity's Resources.Load also reads other text assets such as .json or .bytes.
            string file = new[] { ".xml", ".txt" }.Select(extension => Path.Combine(AppContext.BaseDirectory, "Resources", path + extension))
                .FirstOrDefault(File.Exists);
            return file is null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }
}
