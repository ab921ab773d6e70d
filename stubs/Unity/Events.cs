// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with its runtime and persistent
// listeners, and for UnityEditor.Events.UnityEventTools (Unity editor), which adds the persistent ones as a prefab holds them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        // the calls the prefab holds: target, method and its fixed arguments (none for a void call)
        internal readonly List<(Object target, MethodInfo method, object[] arguments)> persistent =
            new List<(Object target, MethodInfo method, object[] arguments)>();

        // the runtime listeners only; the persistent calls stay
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void Add(Delegate call)
        {
            listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            listeners.RemoveAll(d => d.Equals(call));
        }

        // listeners added or removed while invoking take effect on the next Invoke
        internal Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }

        // before the runtime listeners: each persistent call whose target still exists
        internal void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
                if (call.target != null) call.method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, call.arguments, null);
        }

        // a copy for an instantiated object: no runtime listeners, each persistent target and object argument inside the
        // copied tree at its copy
        internal UnityEventBase CopyFor(Dictionary<object, object> copies)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistent)
                copy.persistent.Add(((Object)Life.Copied(call.target, copies), call.method, Array.ConvertAll(call.arguments, a => Life.Copied(a, copies))));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent();
            foreach (Delegate d in runtime)
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            Delegate[] runtime = Snapshot();
            InvokePersistent();
            foreach (Delegate d in runtime)
                ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            Add(unityEvent, call);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, argument);
        }

        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            Add(unityEvent, call, argument);
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object
        {
            Add(unityEvent, call, argument);
        }

        // the target must be an engine object, as the editor asks
        static void Add(UnityEventBase unityEvent, Delegate call, params object[] arguments)
        {
            unityEvent.persistent.Add(((UnityEngine.Object)call.Target, call.Method, arguments));
        }
    }
}
