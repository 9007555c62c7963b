/*
 * Null-safe Raise helpers for EventHandler. A null handler does nothing. The overloads without a
 * sender pass null as the sender.
 */
using System;

namespace WelbeVel.Common.Extentions
{
    public static class EventExtentions
    {
        #region Methods.

        public static void Raise(this EventHandler eventHandler, object sender, EventArgs args)
        {
            var handler = eventHandler;
            if (handler != null)
                handler(sender, args);
        }

        /// <summary>
        /// T is constrained to EventArgs, so args can be passed where the EventHandler expects
        /// EventArgs.
        /// </summary>
        public static void Raise<T>(this EventHandler eventHandler, object sender, T args) where T : EventArgs
        {
            var handler = eventHandler;
            if (handler != null)
                handler(sender, args);
        }

        /// <summary>
        /// Delegates to the sender overload with a null sender.
        /// </summary>
        public static void Raise(this EventHandler eventHandler, EventArgs args)
        {
            eventHandler.Raise(null, args);
        }

        public static void Raise<T>(this EventHandler eventHandler, T args) where T : EventArgs
        {
            // Explicit <T> selects the generic sender overload, again with a null sender.
            eventHandler.Raise<T>(null, args);
        }

        #endregion
    }
}
