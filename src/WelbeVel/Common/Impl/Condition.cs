/*
 * A comparison held in mutable state: an operator and two values set one by one through setters.
 * Check passes them to the IEquality given at construction each time it is called, so changing a
 * value afterwards changes the result of later checks.
 */
using System;
using WelbeVel.Common.Api;

namespace WelbeVel.Common.Impl
{
    /// <summary>
    /// Condition.
    /// </summary>
    public class Condition<T> : Api.ICondition where T : IComparable
    {
        #region Attributes.

        private IEquality _equality;
        /// <summary>
        /// Until SetType is called, this is the enum's zero value. The values start as default(T),
        /// which is 0 for int.
        /// </summary>
        private EqualityOperator _type;
        private T _value1;
        private T _value2;

        #endregion

        #region Constructors.

        public Condition(IEquality equality) : base()
        {
            _equality = equality;            
        }

        #endregion

        #region ICondition Implementation.

        public void SetType(EqualityOperator type)
        {
            _type = type;
        }

        public void SetValue1(T value1)
        {
            _value1 = value1;
        }

        public void SetValue2(T value2)
        {
            _value2 = value2;
        }

        /// <summary>
        /// Evaluated fresh on every call; no result is cached.
        /// </summary>
        public bool Check()
        {
            return _equality.Check(_type, _value1, _value2);
        }
        #endregion
    }
}
