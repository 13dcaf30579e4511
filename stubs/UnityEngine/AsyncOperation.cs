// Stand-in for the Unity engine's AsyncOperation (not the engine): work that completes on a later
// frame (scene loads); a coroutine that yields it waits until isDone.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame;
        internal Action m_Work;
        bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_IsDone ? 1f : 0f; } }

        internal override bool KeepWaiting { get { return !m_IsDone; } }

        internal void Complete()
        {
            if (m_IsDone) return;
            if (m_Work != null) m_Work();
            m_IsDone = true;
        }
    }
}
