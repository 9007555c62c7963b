using System;

namespace WelbeVel.Common.Impl
{
    #region Abstract Classes

    #region FactoryBase<T>
    /// <summary>
    /// Base class for factories.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class DefaultFactoryBase<T> : FactoryBase<T> where T : class
    {
        /// <summary>
        /// Like an empty description, this identifier makes GetService take the first non-null
        /// option.
        /// </summary>
        public const string Default = "default";

        public DefaultFactoryBase() : base() { }

        protected override void GetTypes(Type[] typesInThisAssembly)
        {
            foreach (Type type in typesInThisAssembly)
            {
                // Matches T by full name. IsAbstract also excludes interfaces, so only concrete
                // implementers are registered, keyed by lowercased class name.
                if (type.GetInterface(typeof(T).ToString()) != null && !type.IsAbstract)
                {
                    // Two implementers whose names differ only in case map to the same key.
                    _types.Add(type.Name.ToLower(), type);
                }
            }
        }

        public virtual string GetDefaultIdentifier()
        {
            return Default;
        }

        public abstract string GetNullIdentifier();

        public virtual T GetService(string description, params object[] parameters)
        {
            T result = null;

            // The count includes the null service, so more than one entry means at least one other
            // option exists.
            int optionCount = _types.Count;

            var nullId = GetNullIdentifier();

            if (optionCount > 1)
            {
                // description must not be null, since Equals is called on it. "default" and ""
                // stop at the first non-null key in _types order, and a key stops at itself. Any
                // other description keeps the last non-null key the loop reaches.
                bool useDefault = description.Equals(GetDefaultIdentifier()) || description == string.Empty;

                foreach (string desc in _types.Keys)
                {
                    if (!desc.Equals(nullId))
                    {
                        // A null parameters array uses the Get overload that takes none.
                        if (parameters != null)
                        {
                            result = Get(desc, parameters);
                        }
                        else
                        {
                            result = Get(desc);
                        }

                        if (useDefault || desc.Equals(description))
                        {
                            break;
                        }
                    }
                }
            }

            // Falls back to the null service when only it is registered or every Get returned
            // null.
            if (result == null)
            {
                result = Get(nullId);
            }

            return result;
        }
    }
    #endregion

    #endregion
}
