/*
 * An IAsyncResult that is finished from construction and holds the state the caller supplies.
 * Callers can reset IsCompleted, but CompletedSynchronously stays true and AsyncWaitHandle throws
 * NotSupportedException, so completion must be checked by polling rather than waiting.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System;
    using System.ServiceModel;
    using System.Threading;

    class MyAsyncResult : IAsyncResult
    {
        object m_state;
        bool m_IsCompleted;

        public MyAsyncResult(object state)
        {
            m_IsCompleted = true;
            m_state = state;
        }

        public object AsyncState
        {
            get { return m_state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { throw new NotSupportedException(); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return m_IsCompleted; }
            set { m_IsCompleted = value; }
        }
    }
}
