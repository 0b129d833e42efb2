// Stand-in for the Unity engine's player loop: object registry, lifecycle (Awake, OnEnable,
// Start, Update), coroutines, Invoke, messages, deferred Destroy and scene switching.
// A headless rebuild written for this project, not the engine's code. The host (stubs/Player)
// and the tests drive it with Engine.Start and Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer { public float at; public Action action; }
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float rate; }

        static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static List<Timer> s_Timed = new List<Timer>();
        internal static List<Object> s_ToDestroy = new List<Object>();
        internal static int s_BuildingAsset;
        internal static int s_Suspend;
        static bool s_InFrame;
        internal static string s_PendingScene;
        internal static bool s_PendingAdditive;
        internal static AsyncOperation s_PendingOp;
        public static bool Quitting;

        /// Every live (not asset, not destroyed) game object, in creation order.
        public static IEnumerable<GameObject> AllObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }

        internal static void Register(GameObject go) { s_Objects.Add(go); go.m_Scene = SceneManagement.SceneManager.s_Active; }

        static readonly Dictionary<string, MethodInfo> s_MethodCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argCount)
        {
            string key = t.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            if (s_MethodCache.TryGetValue(key, out m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
            s_MethodCache[key] = m;
            return m;
        }

        /// Calls a message method (Awake, Start, Update, ...) if the script has one; an exception is
        /// logged and the loop goes on, as in Unity.
        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, args.Length == 0 ? null : args);
                if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static HashSet<Behaviour> ActiveBehaviours(GameObject go)
        {
            var set = new HashSet<Behaviour>();
            if (go == null || go.m_IsAsset) return set;
            foreach (Component c in Subtree(go)) if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled && !c.m_Destroyed) set.Add((Behaviour)c);
            return set;
        }

        static IEnumerable<Component> Subtree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToList()) yield return c;
            foreach (Transform t in go.transform.m_Children.ToList())
                foreach (Component c in Subtree(t.gameObject)) yield return c;
        }

        internal static void ActivationChanged(GameObject go, HashSet<Behaviour> before)
        {
            if (go.m_IsAsset || s_Suspend > 0) return;
            var awoken = new List<MonoBehaviour>();
            foreach (Component c in Subtree(go))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Awoken && c.gameObject.activeInHierarchy && !c.m_Destroyed) { mb.m_Awoken = true; Call(mb, "Awake"); awoken.Add(mb); }
                Behaviour b = c as Behaviour;
                if (b == null || c.m_Destroyed) continue;
                bool now = b.isActiveAndEnabled;
                if (now && !before.Contains(b)) Enable(b);
                else if (!now && before.Contains(b)) Disable(b, !c.gameObject.activeInHierarchy);
            }
            // As in Unity, a script that starts is told once, after Awake, that the app runs.
            foreach (MonoBehaviour mb in awoken) if (!mb.m_Destroyed) Call(mb, "OnApplicationPause", false);
        }

        static void Enable(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_OnEnabled) return;
            mb.m_OnEnabled = true;
            Call(mb, "OnEnable");
        }
        static void Disable(Behaviour b, bool deactivated)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            if (deactivated) foreach (Coroutine c in s_Coroutines) if (c.m_Owner == mb) c.m_Done = true;
            if (!mb.m_OnEnabled) return;
            mb.m_OnEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.m_IsAsset || s_Suspend > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b); else Disable(b, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_IsAsset) return;
            if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
            if (c.gameObject.m_IsAsset || s_Suspend > 0 || !c.gameObject.activeInHierarchy) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && !mb.m_Destroyed) Enable(mb);
                if (!mb.m_Destroyed) Call(mb, "OnApplicationPause", false);
            }
        }

        /// Runs Awake and OnEnable on a newly built tree (scene or instantiated copy), in tree order.
        internal static void Activate(GameObject root) { ActivationChanged(root, new HashSet<Behaviour>()); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToList()) DestroyNow(child.gameObject);
                var before = ActiveBehaviours(go);
                foreach (Component c in go.m_Components.ToList())
                {
                    if (c is Behaviour && before.Contains((Behaviour)c)) Disable((Behaviour)c, true);
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call(c, "OnDestroy");
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
            }
            else
            {
                Component c = (Component)obj;
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Disable((Behaviour)c, false);
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            s_Invokes.RemoveAll(i => !i.owner);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        /// Advances one coroutine until it waits; nested coroutines and requests are waited on.
        internal static void StepCoroutine(Coroutine c)
        {
            while (!c.m_Done)
            {
                object w = c.m_Wait;
                if (w is WaitForSeconds && Time.time < c.m_WaitUntil) return;
                if (w is Coroutine && !((Coroutine)w).m_Done) return;
                if (w is AsyncOperation && !((AsyncOperation)w).isDone) return;
                if (w is IEnumerator && !(w is CustomYieldInstruction) && c.m_Stack.Contains((IEnumerator)w)) return;
                if (w is CustomYieldInstruction && ((CustomYieldInstruction)w).keepWaiting) return;
                if (w == null && c.m_WaitFrame >= Time.frameCount && c.m_WaitFrame > 0) return;
                c.m_Wait = null; c.m_WaitFrame = 0;
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.m_Stack.Push((IEnumerator)y); c.m_Wait = y; continue; }
                c.m_Wait = y;
                if (y is WaitForSeconds) c.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                // WaitForEndOfFrame and WaitForFixedUpdate only wait for the next frame here, as
                // null does, whereas in Unity the first resumes at the end of the same frame and
                // the second resumes after the next FixedUpdate.
                if (y == null || y is WaitForEndOfFrame || y is WaitForFixedUpdate) { c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return; }
                if (y is Coroutine || y is AsyncOperation || y is CustomYieldInstruction || y is WaitForSeconds) continue;
                c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return;
            }
        }

        /// Loads the first scene (the build's scene 0) and runs its Awake/OnEnable.
        public static void Start(string scene)
        {
            SceneManagement.SceneManager.LoadNow(scene, false);
        }

        /// One frame of the player loop: Start, Update, coroutines, invokes, LateUpdate, then the
        /// end-of-frame destroys and any scene switch asked for in the frame.
        public static void Frame()
        {
            Http.Settle();
            s_InFrame = true;
            Time.frameCount++;
            // Each frame advances time by exactly fixedDeltaTime, scaled by timeScale for time and
            // deltaTime, and advances realtimeSinceStartup by the same unscaled step, whereas in
            // Unity these follow the real clock and vary from frame to frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.unscaledDeltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.fixedDeltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.realtimeSinceStartup += Time.fixedDeltaTime;
            StartPending();
            // No FixedUpdate message and no physics step run anywhere in this loop, whereas Unity
            // calls FixedUpdate on its fixed timestep.
            foreach (MonoBehaviour b in s_Behaviours.ToList())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (Coroutine c in s_Coroutines.ToList()) if (!c.m_Owner) c.m_Done = true; else StepCoroutine(c);
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (InvokeEntry i in s_Invokes.ToList())
            {
                if (!i.owner || Time.time < i.at || !s_Invokes.Contains(i)) continue;
                if (i.rate >= 0) i.at += Math.Max(i.rate, Time.fixedDeltaTime); else s_Invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (Timer t in s_Timed.ToList()) if (Time.time >= t.at) { s_Timed.Remove(t); t.action(); }
            foreach (MonoBehaviour b in s_Behaviours.ToList())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            EndOfFrame();
            s_InFrame = false;
        }

        /// Start of the scripts made since the last frame; as in Unity it comes before physics.
        internal static void StartPending()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToList())
                if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) { b.m_Started = true; Call(b, "Start"); }
        }

        static void EndOfFrame()
        {
            while (s_ToDestroy.Count > 0)
            {
                var list = s_ToDestroy.ToList();
                s_ToDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene; bool additive = s_PendingAdditive; AsyncOperation op = s_PendingOp;
                s_PendingScene = null; s_PendingOp = null;
                SceneManagement.SceneManager.LoadNow(scene, additive);
                if (op != null) op.Complete();
            }
        }

        internal static bool InFrame { get { return s_InFrame; } }

        /// Destroys every object of the scenes that are not kept across loads.
        internal static void ClearScene(string onlyScene)
        {
            foreach (GameObject go in AllObjects())
                if (go.transform.parent == null && !go.m_DontDestroy && (onlyScene == null || go.m_Scene == onlyScene)) DestroyNow(go);
            s_Coroutines.RemoveAll(c => !c.m_Owner);
        }

        /// The operating system pauses or resumes the app: OnApplicationPause and OnApplicationFocus to all.
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationFocus", !paused);
            Broadcast("OnApplicationPause", paused);
        }
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            Quitting = true;
        }
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToList())
                if (!b.m_Destroyed && b.isActiveAndEnabled) Call(b, method, args);
        }
    }

    internal static class Messages
    {
        internal static IEnumerable<GameObject> Down(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.m_Children.ToList())
                if (t.gameObject.activeInHierarchy) foreach (GameObject g in Down(t.gameObject)) yield return g;
        }

        /// Calls the named method on every script of the objects: the overload with no parameter or
        /// with one parameter that accepts the value; private methods too.
        internal static void Send(IEnumerable<GameObject> targets, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToList())
                foreach (Component c in go.m_Components.ToList())
                {
                    if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                    MethodInfo best = null;
                    for (Type x = c.GetType(); x != null && best == null; x = x.BaseType)
                        foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name != method) continue;
                            var ps = m.GetParameters();
                            if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { best = m; break; }
                            if (ps.Length == 0 && best == null) best = m;
                        }
                    if (best == null) continue;
                    received = true;
                    try
                    {
                        object r = best.Invoke(c, best.GetParameters().Length == 1 ? new[] { value } : null);
                        if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
                    }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }
}
