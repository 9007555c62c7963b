/*
 * Null-safe invocation for Action delegates taking zero to four arguments. Extension methods can
 * be called on a null delegate, so Raise on an action with no subscribers simply does nothing.
 */
using System;

namespace WelbeVel.Common.Extentions
{
    public static class ActionExtentions
    {
        public static void Raise(this Action action)
        {
            // Copying into a local means the delegate that passed the null check is the same one
            // that gets invoked.
            var handler = action;
            if (handler != null)
                handler();
        }
        /// <summary>
        /// The argument is passed once to every subscriber in the invocation list.
        /// </summary>
        public static void Raise<T>(this Action<T> action, T t1)
        {
            var handler = action;
            if (handler != null)
                handler(t1);
        }
        public static void Raise<T1, T2>(this Action<T1, T2> action, T1 t1, T2 t2)
        {
            var handler = action;
            if (handler != null)
                handler(t1, t2);
        }
        public static void Raise<T1, T2, T3>(this Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3)
        {
            var handler = action;
            if (handler != null)
                handler(t1, t2, t3);
        }
        public static void Raise<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4)
        {
            var handler = action;
            if (handler != null)
                handler(t1, t2, t3, t4);
        }
    }
}
