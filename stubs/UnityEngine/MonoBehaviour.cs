// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions:
// a headless rebuild written for this project, not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until;
        public WaitForSecondsRealtime(float t) { m_Until = Time.realtimeSinceStartup + t; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { m_Done = true; if (completed != null) completed(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_WaitFrame;
        internal bool m_Done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled;

        public bool useGUILayout = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { m_Owner = this };
            c.m_Stack.Push(routine);
            Engine.s_Coroutines.Add(c);
            Engine.StepCoroutine(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.s_Coroutines) if (c.m_Owner == this && c.m_Stack.Contains(routine)) c.m_Done = true;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this && c.m_Stack.Count > 0 && c.m_Stack.ToArray()[c.m_Stack.Count - 1].GetType().Name.Contains("<" + methodName + ">")) c.m_Done = true;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.s_Coroutines) if (c.m_Owner == this) c.m_Done = true; }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.s_Invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Engine.s_Invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Engine.s_Invokes.Exists(i => i.owner == this && i.method == methodName); }
    }
}
