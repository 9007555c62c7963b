using System;
using WelbeVel.Common.Api;

namespace WelbeVel.Common.Extentions
{
    /// <summary>
    /// Conditional steps for fluent builder chains. When runs either then or otherwise on the
    /// builder and returns the same builder, so the chain continues whichever branch ran.
    /// </summary>
    public static class BuilderExtentions
    {
        #region Methods.

        public static TBuilder When<TBuilder>(this TBuilder builder, bool condition, Action<TBuilder> then, Action<TBuilder> otherwise = null) where TBuilder : IBuilder
        {
            if (condition)
            {
                // then is called without a null check, so it is required. A null otherwise just
                // skips the false branch.
                then(builder);
            }
            else if (otherwise != null)
            {
                otherwise(builder);
            }

            return builder;
        }

        public static TBuilder When<TBuilder>(this TBuilder builder, ICondition condition, Action<TBuilder> then, Action<TBuilder> otherwise = null) where TBuilder : IBuilder
        {
            // The condition is checked exactly once, at this call, and not again later in the
            // chain.
            if (condition.Check())
            {
                then(builder);
            }
            else if (otherwise != null)
            {
                otherwise(builder);
            }

            return builder;
        }

        #endregion
    }
}
