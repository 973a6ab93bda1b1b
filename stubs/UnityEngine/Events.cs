// Stand-in for UnityEngine.Events: UnityEvent with listeners kept in order. Listeners set by the
// scene (the inspector's persistent calls) are method delegates; Instantiate points a listener on
// an object inside the copied hierarchy at its copy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        protected void Fire(params object[] args)
        {
            // DynamicInvoke wraps any exception a listener throws in a TargetInvocationException,
            // while Unity calls the listener delegate directly and the original exception comes
            // through.
            foreach (var d in calls.ToList()) d.DynamicInvoke(args);
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in calls)
                copy.calls.Add(d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        /// <summary>
        /// List.Remove drops only the first matching listener in this stub, while Unity removes
        /// every runtime listener with the same target and method.
        /// </summary>
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() => Fire();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 a) => Fire(a);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => calls.Remove(call);
        public void Invoke(T0 a, T1 b) => Fire(a, b);
    }
}
