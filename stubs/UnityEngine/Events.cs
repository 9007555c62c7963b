// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with the listeners a scene wires (persistent)
// and those added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;
        public void RemoveAllListeners() => runtime.Clear();

        /// <summary>A copy for an instantiated object: the scene's listeners, retargeted into the copy.</summary>
        internal UnityEventBase CloneFor(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in persistent)
                copy.persistent.Add(d.Target == null ? d : Delegate.CreateDelegate(d.GetType(), remap(d.Target), d.Method));
            return copy;
        }

        protected List<Delegate> Listeners()
        {
            var all = new List<Delegate>(persistent);
            all.AddRange(runtime);
            return all;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() { foreach (UnityAction d in Listeners()) d(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Listeners()) d(arg0); }
    }
}

namespace UnityEditor.Events
{
    /// <summary>How a scene wires a listener into an event (the editor's persistent listeners).</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent ev, UnityEngine.Events.UnityAction call) => ev.persistent.Add(call);
        public static void AddPersistentListener<T0>(UnityEngine.Events.UnityEvent<T0> ev, UnityEngine.Events.UnityAction<T0> call) => ev.persistent.Add(call);
    }
}
