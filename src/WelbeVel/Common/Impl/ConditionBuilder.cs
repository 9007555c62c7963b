/*
 * A fluent builder for an integer comparison condition. It creates a single Condition<int> backed
 * by an EqualityComparer. WithEquality overwrites that condition's operator and both values, and
 * Build returns that same instance each time.
 */
using System.Collections.Generic;
using WelbeVel.Common.Api;
using WelbeVel.Common.Impl;

namespace WelbeVel.Common.Impl
{
    /// <summary>
    /// ConditionBuilder.
    /// </summary>
    public class ConditionBuilder : IBuilder
    {
        #region Attributes.

        private IEquality _equality;
        private Condition<int> _condition;

        #endregion

        #region Constructors.

        public ConditionBuilder()
        {
            _equality = new EqualityComparer();
            // One condition per builder. Every Build call hands out this same object.
            _condition = new Condition<int>(_equality);
        }

        #endregion

        #region Builder methods.

        /// <summary>
        /// A later call replaces all three settings, and because the object is shared, it also
        /// changes conditions already returned by Build.
        /// </summary>
        public ConditionBuilder WithEquality(WelbeVel.Common.Api.EqualityOperator type, int value1, int value2)
        {
            _condition.SetType(type);
            _condition.SetValue1(value1);
            _condition.SetValue2(value2);
            return this;
        }

        #endregion

        #region IBuilder Implementation.

        public ICondition Build()
        {
            return _condition;
        }

        #endregion
    }
}
