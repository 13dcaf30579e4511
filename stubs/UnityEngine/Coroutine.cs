// Stand-in for the Unity engine's Coroutine (not the engine): a running IEnumerator of a
// MonoBehaviour. Nested IEnumerators run in place; the yielded wait (null: next frame,
// WaitForSeconds, WaitForEndOfFrame, another Coroutine, AsyncOperation, WWW) is checked by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_ResumeAt;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal override bool KeepWaiting { get { return !m_Done; } }

        internal bool OwnerGone
        {
            get { return m_Owner.m_Destroyed || m_Owner.gameObject == null || !m_Owner.gameObject.activeInHierarchy; }
        }

        // Ready to go on in the coroutine phase of the current frame (WaitForEndOfFrame waits for its own phase).
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount <= m_WaitFrame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeAt;
            YieldInstruction y = m_Wait as YieldInstruction;
            if (y != null) return !y.KeepWaiting;
            return true;
        }

        internal void Step()
        {
            while (m_Stack.Count > 0 && !m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = y;
                m_WaitFrame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }
    }
}
