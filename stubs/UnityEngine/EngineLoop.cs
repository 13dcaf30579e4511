// Part of the Unity engine stand-in (not the engine): the frame loop that the engine would run. A host
// (the program's start, a test) drives it:
//
//     EngineLoop.RunFrame();          // one frame of 1/30 s
//     EngineLoop.RunFrame(0.5f);      // one frame that moves Time.time by half a second
//
// One frame: Time moves on (time, deltaTime, frameCount, realtimeSinceStartup); the input raised
// since the last frame is reported (Input); operations due
// complete (scene loads); Start for scripts not yet started; Update; Invoke timers; coroutines
// (yield null, WaitForSeconds, AsyncOperation, WWW, another Coroutine); LateUpdate; OnGUI; coroutines
// waiting on WaitForEndOfFrame; then what Destroy asked for is destroyed.
// EngineLoop.Pause(true/false) is the device sending the program to the background and back: every
// active script gets OnApplicationPause.
// An exception thrown by a script is logged (LogType.Exception, Application.logMessageReceived) and
// the frame goes on, as in the engine.
// EngineLoop.DataPath is the folder behind Application.persistentDataPath and PlayerPrefs;
// EngineLoop.ResourceFolders are the Resources/ folders that Resources.Load reads;
// EngineLoop.SetScreenSize sets the size that Screen reports;
// EngineLoop.SceneLoading is called with a scene's name when SceneManager loads it (the host puts the
// scene's objects in place, and prefab files in it with EngineLoop.PlacePrefab; scenes are not written).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static string s_DataPath;
        static List<string> s_ResourceFolders;

        // The folder that holds the game's saved data (Application.persistentDataPath, PlayerPrefs).
        // Until the host sets one, a fresh folder of this process's own, so that runs don't share data.
        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                    DataPath = Path.Combine(Path.GetTempPath(), "GKClient-data-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
                return s_DataPath;
            }
            set
            {
                Directory.CreateDirectory(value);
                s_DataPath = value;
                PlayerPrefs.Reload();
            }
        }

        // The Resources/ folders that Resources.Load reads, in order. By default the Resources folders
        // beside the nearest source folders above the running program.
        public static List<string> ResourceFolders
        {
            get
            {
                if (s_ResourceFolders == null) s_ResourceFolders = DefaultResourceFolders();
                return s_ResourceFolders;
            }
        }

        static List<string> DefaultResourceFolders()
        {
            List<string> found = new List<string>();
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null && found.Count == 0; d = d.Parent)
            {
                DirectoryInfo[] subs;
                try { subs = d.GetDirectories(); } catch (Exception) { continue; }
                Array.Sort(subs, (a, b) => string.CompareOrdinal(a.Name, b.Name));
                foreach (DirectoryInfo sub in subs)
                {
                    string r = Path.Combine(sub.FullName, "Resources");
                    if (Directory.Exists(r)) found.Add(r);
                }
            }
            return found;
        }

        // The size of the screen that Screen and the cameras report.
        public static void SetScreenSize(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        // A prefab's instance in a scene that the host puts in place: copied under parent, keeping
        // its name, and waking with the parent (at once if the parent is active).
        public static GameObject PlacePrefab(GameObject prefab, Transform parent)
        {
            return (GameObject)Cloner.CloneHierarchy(prefab, parent)[prefab];
        }

        // Called with the scene's name when SceneManager loads a scene.
        public static Action<string> SceneLoading;

        // Runs one frame that moves Time.time by deltaTime seconds.
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();

            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (op.m_DoneFrame > Time.frameCount) continue;
                s_Operations.Remove(op);
                op.Complete();
            }

            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                object r = Messages.CallStart(b);
                System.Collections.IEnumerator routine = r as System.Collections.IEnumerator;
                if (routine != null && b.isActiveAndEnabled) b.StartCoroutine(routine);
            }

            CallAll("Update");

            foreach (InvokeTimer inv in s_Invokes.ToArray())
            {
                if (inv.Cancelled || Time.time < inv.Due) continue;
                if (inv.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (inv.Repeat > 0f) inv.Due += inv.Repeat;
                else s_Invokes.Remove(inv);
                if (!Messages.Call(inv.Owner, inv.Method))
                    Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
            }

            RunCoroutines(false);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            RunCoroutines(true);

            List<Object> due = new List<Object>();
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (s_DestroyQueue[i].Value > Time.time) continue;
                due.Add(s_DestroyQueue[i].Key);
                s_DestroyQueue.RemoveAt(i--);
            }
            foreach (Object o in due) DestroyNow(o);
        }

        // The program goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.isActiveAndEnabled) Messages.Send(b, "OnApplicationPause", paused);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Messages.Call(b, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.OwnerGone) c.Stop();
                if (c.m_Done)
                {
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (c.Ready(endOfFrame)) c.Step();
            }
        }

        internal static void AddCoroutine(Coroutine c)
        {
            s_Coroutines.Add(c);
        }

        internal static void AddOperation(AsyncOperation op)
        {
            op.m_DoneFrame = Time.frameCount + 1;
            s_Operations.Add(op);
        }

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            RemoveSame(s_GameObjects, go);
        }

        internal static GameObject[] AllGameObjects()
        {
            return s_GameObjects.ToArray();
        }

        // Scene load (single mode): every root object not kept by DontDestroyOnLoad goes.
        internal static void UnloadScene()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
        }

        // A component now on an active object: Awake once, then OnEnable if enabled.
        internal static void ComponentAwoken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.m_Destroyed || b.gameObject.m_IsAsset) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Messages.Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        static void Disabled(MonoBehaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Messages.Call(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) ComponentAwoken(b);
            else Disabled(b);
        }

        // The object became active or inactive in the hierarchy, and with it the children that are
        // active themselves.
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (active && !go.activeInHierarchy || go.m_IsAsset) return;
            if (active)
            {
                // The scripts of the whole tree that became active wake, in tree order: each gets
                // Awake, also where one woken before it has switched its object off again, and
                // OnEnable where it is still active.
                List<MonoBehaviour> woken = new List<MonoBehaviour>();
                CollectActive(go, woken);
                foreach (MonoBehaviour b in woken)
                    if (!b.m_Destroyed) ComponentAwoken(b);
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed) continue;
                Disabled(b);
                b.StopAllCoroutines();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) HierarchyActiveChanged(child.m_GameObject, active);
        }

        static void CollectActive(GameObject go, List<MonoBehaviour> woken)
        {
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour && !c.m_Destroyed) woken.Add((MonoBehaviour)c);
            foreach (Transform child in go.m_Transform.m_Children)
                if (child.m_GameObject.m_ActiveSelf) CollectActive(child.m_GameObject, woken);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) HierarchyActiveChanged(go, false);
                DestroyTree(go);
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null) RemoveSame(parent.m_Children, go.m_Transform);
                go.m_Transform.m_Parent = null;
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c != null)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.gameObject.activeInHierarchy) Disabled(b);
                DestroyComponent(c);
                RemoveSame(c.m_GameObject.m_Components, c);
                return;
            }
            obj.m_Destroyed = true;
        }

        // By reference: a destroyed object equals every other destroyed one.
        internal static void RemoveSame<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (!ReferenceEquals(list[i], item)) continue;
                list.RemoveAt(i);
                return;
            }
        }

        // Every script of the tree gets OnDestroy while the tree is still whole, then all of it goes.
        static void DestroyTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c, false);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
                RemoveSame(s_GameObjects, g);
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CollectTree(child.m_GameObject, tree);
        }

        static void DestroyComponent(Component c, bool mark = true)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                b.StopAllCoroutines();
                CancelInvoke(b, null);
                RemoveSame(s_Behaviours, b);
                if (b.m_Awoken) Messages.Call(b, "OnDestroy");
            }
            if (mark) c.m_Destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeTimer { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer inv in s_Invokes.ToArray())
            {
                if (!ReferenceEquals(inv.Owner, owner) || (method != null && inv.Method != method)) continue;
                inv.Cancelled = true;
                s_Invokes.Remove(inv);
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer inv in s_Invokes)
                if (ReferenceEquals(inv.Owner, owner) && (method == null || inv.Method == method)) return true;
            return false;
        }

        sealed class InvokeTimer
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
            internal float Repeat;
            internal bool Cancelled;
        }
    }
}
