/*
 * Compares two values of the same IComparable type by the sign of CompareTo. Six named comparisons
 * are provided, and Check picks one of them from an EqualityOperator.
 */
using System;
using WelbeVel.Common.Api;

namespace WelbeVel.Common.Impl
{
    public class EqualityComparer : IEquality
    {
        public EqualityComparer() { }

        /// <summary>
        /// Zero from CompareTo means equal, by the type's own ordering rather than by reference.
        /// </summary>
        public bool Equal<T>(T value1, T value2) where T : IComparable
        {
            // value1 is the receiver, so a null value1 of a reference type throws here.
            return value1.CompareTo(value2) == 0;
        }

        public bool NotEqual<T>(T value1, T value2) where T : IComparable
        {
            return value1.CompareTo(value2) != 0;
        }

        public bool GreaterThan<T>(T value1, T value2) where T : IComparable
        {
            // Example: 5.CompareTo(3) is positive, so GreaterThan(5, 3) is true and LessThan(5, 3)
            // is false.
            return value1.CompareTo(value2) > 0;
        }

        public bool LessThan<T>(T value1, T value2) where T : IComparable
        {
            return value1.CompareTo(value2) < 0;
        }

        public bool GreaterThanOrEqual<T>(T value1, T value2) where T : IComparable
        {
            // Only the sign of the result is used, never its size.
            return value1.CompareTo(value2) >= 0;
        }

        public bool LessThanOrEqual<T>(T value1, T value2) where T : IComparable
        {
            return value1.CompareTo(value2) <= 0;
        }

        /// <summary>
        /// Dispatches on the operator and keeps the argument order: Check(LessThan, 2, 7) means 2
        /// &lt; 7, which is true.
        /// </summary>
        public bool Check<T>(EqualityOperator type, T value1, T value2) where T : IComparable
        {
            switch (type)
            {
                case EqualityOperator.Equal:
                    return Equal(value1, value2);
                case EqualityOperator.GreaterThan:
                    return GreaterThan(value1, value2);
                case EqualityOperator.GreaterThanOrEqual:
                    return GreaterThanOrEqual(value1, value2);
                case EqualityOperator.LessThan:
                    return LessThan(value1, value2);
                case EqualityOperator.LessThanOrEqual:
                    return LessThanOrEqual(value1, value2);
                case EqualityOperator.NotEqual:
                    return NotEqual(value1, value2);
                // Any value not matched above, such as an out-of-range cast like
                // (EqualityOperator)99, falls back to equality instead of throwing.
                default:
                    return Equal(value1, value2);
            }
        }
    }
}
