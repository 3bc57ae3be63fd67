// Stand-in for the Unity engine: UnityEvent and UnityAction. A persistent call is what the scene
// stores (target object, method name, argument) and is remapped by Instantiate; runtime listeners
// are not copied. Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Unity keeps persistent calls private and offers no runtime method to add them; there the
        /// editor adds them through UnityEventTools, while this stub exposes the list and two
        /// adding methods.
        /// </summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Adds a call as the scene stores it: the target's method, with a fixed argument or the event's own.</summary>
        public void AddPersistentCall(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.hasArgument ? new[] { call.argument } : eventArgs;
                int count = args == null ? 0 : args.Length;
                MethodInfo method = Engine.FindMethod(call.target.GetType(), call.methodName, count);
                if (method == null && count > 0) { method = Engine.FindMethod(call.target.GetType(), call.methodName, 0); args = null; }
                if (method == null) { Debug.LogError("Missing method " + call.target.GetType().Name + "." + call.methodName); continue; }
                if (args != null) args = new[] { Engine.Convert(args[0], method.GetParameters()[0].ParameterType) };
                Engine.Invoke(method, call.target, args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction listener in Listeners.ToArray()) Engine.Guard(() => listener());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        List<UnityAction<T0>> Listeners { get { return listeners ?? (listeners = new List<UnityAction<T0>>()); } }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> listener in Listeners.ToArray()) Engine.Guard(() => listener(arg0));
        }
    }
}
