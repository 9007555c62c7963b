using System;

namespace WelbeVel.Common.Api
{
    /// <summary>
    /// Comparison operators; Equal is the zero value, so an unset operator compares for equality.
    /// </summary>
    public enum EqualityOperator
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual
    }

    /// <summary>
    /// Compares two values with a given operator.
    /// </summary>
    public interface IEquality
    {
        bool Check<T>(EqualityOperator type, T value1, T value2) where T : IComparable;
    }
}
