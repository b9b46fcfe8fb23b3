// Stand-in for the Unity engine's UnityEngine.Events: UnityAction delegates and UnityEvent (runtime and inspector-wired listeners).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Stand-in only: a listener wired in the prefab (Unity's persistent call). Calls <see cref="method"/>
    /// by name on the components of <see cref="target"/> (or on the GameObject itself, e.g. "SetActive"),
    /// with <see cref="argument"/> converted to the method's parameter type, or with the event's own value
    /// when <see cref="argument"/> is not given and the method takes one.</summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Listeners wired in the prefab; they run before the listeners added by code.</summary>
        public PersistentCall[] calls;

        [NonSerialized]
        private List<Delegate> listeners;

        protected void AddCall(Delegate call)
        {
            if (call == null) return;
            if (listeners == null) listeners = new List<Delegate>();
            listeners.Add(call);
        }

        protected void InvokePersistent(object[] values)
        {
            if (calls == null) return;
            foreach (PersistentCall call in calls)
            {
                if (call == null || call.target == null) continue;
                PersistentCall c = call;
                int n = Messages.Send(c.target, c.method, false, ps =>
                {
                    if (ps.Length == 0) return new object[0];
                    Type t = ps[0].ParameterType;
                    if (c.argument != null)
                        return Messages.TryConvert(c.argument, t, out object v) ? new[] { v } : null;
                    if (values.Length == 1 && (values[0] == null ? !t.IsValueType : t.IsInstanceOfType(values[0])))
                        return new[] { values[0] };
                    return null;
                });
                if (n == 0) Debug.LogWarning("UnityEvent: no method " + c.method + " on " + c.target.name);
            }
        }

        /// <summary>The code-added listeners as they are now (a listener added while invoking runs next time).</summary>
        protected Delegate[] Listeners()
        {
            return listeners == null ? new Delegate[0] : listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (Delegate d in Listeners()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate d in Listeners()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
