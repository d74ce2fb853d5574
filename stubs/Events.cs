// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): persistent (inspector-style) listeners kept as target + method name (+ argument), then runtime ones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string method;
            public bool hasArgument;
            public object argument;
        }

        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> runtimeCalls;

        public void AddListener(UnityAction call)
        {
            if (runtimeCalls == null) runtimeCalls = new List<UnityAction>();
            runtimeCalls.Add(call);
        }

        /// <summary>
        /// Unity's UnityEvent has no public overload like this one or the next; there, persistent
        /// calls come from the inspector, and code adds only UnityAction listeners.
        /// </summary>
        public void AddListener(Object target, string method)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method });
        }

        public void AddListener(Object target, string method, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method, hasArgument = true, argument = argument });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                InvokePersistent(call);
            if (runtimeCalls != null)
                foreach (UnityAction call in runtimeCalls.ToArray())
                    call();
        }

        static void InvokePersistent(PersistentCall call)
        {
            MethodInfo found = null;
            object[] args = null;
            foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != call.method) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (call.hasArgument)
                {
                    if (ps.Length == 1 && (call.argument == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(call.argument)))
                    {
                        found = m;
                        args = new object[] { call.argument };
                        break;
                    }
                }
                else if (ps.Length == 0)
                {
                    found = m;
                    args = new object[0];
                    break;
                }
                else if (ps.Length == 1 && ps[0].HasDefaultValue && found == null)
                {
                    found = m;
                    args = new object[] { ps[0].DefaultValue };
                }
            }
            if (found == null)
            {
                Debug.LogError("UnityEvent: no public method " + call.method + " on " + call.target.GetType().Name + " (" + call.target.name + ") for this call");
                return;
            }
            found.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
