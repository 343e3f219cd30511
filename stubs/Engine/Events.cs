// Stand-in for the Unity engine: UnityEvent and UnityAction (listener lists that Invoke calls in order).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> m_Listeners = new List<System.Delegate>();

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        /// <summary>
        /// Only listeners added in code run; Unity also runs Inspector-set ones.
        /// </summary>
        public void Invoke()
        {
            foreach (var d in m_Listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var d in m_Listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
