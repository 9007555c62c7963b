/*
 * Not, Or, And and Xor for bool, byte, sbyte, int, uint, long and ulong, all written as explicit
 * interface implementations. They can only be called through an IBitwise<T> reference; the class
 * itself exposes nothing but its constructor. Each method applies the matching C# operator. For
 * byte and sbyte, C# promotes the operands to int, so the result is cast back. For the wider types
 * the operators already return the operand type, so no cast is needed.
 */
namespace WelbeVel.Common.Impl
{
    #region Bitwise
    /// <summary>
    /// Bitwise.
    /// 
    /// Bitwise class for bitwise operations.
    /// </summary>
    public class Bitwise : WelbeVel.Common.Api.IBitwise, WelbeVel.Common.Api.IBitwise<bool>, WelbeVel.Common.Api.IBitwise<byte>, WelbeVel.Common.Api.IBitwise<sbyte>, WelbeVel.Common.Api.IBitwise<int>, WelbeVel.Common.Api.IBitwise<uint>, WelbeVel.Common.Api.IBitwise<long>, WelbeVel.Common.Api.IBitwise<ulong>
    {
        public Bitwise() { }

        /// <summary>
        /// For bool, the operators are the logical ones: ! is true when value is false.
        /// </summary>
        bool WelbeVel.Common.Api.IBitwise<bool>.Not(bool value)
        {
            return !value;
        }

        /// <summary>
        /// Both inputs are already evaluated values, so using the non-short-circuit | gives the
        /// same result as ||.
        /// </summary>
        bool WelbeVel.Common.Api.IBitwise<bool>.Or(bool value1, bool value2)
        {
            return value1 | value2;
        }

        bool WelbeVel.Common.Api.IBitwise<bool>.And(bool value1, bool value2)
        {
            return value1 & value2;
        }
        /// <summary>
        /// True exactly when the two inputs differ: true ^ false is true, true ^ true is false.
        /// </summary>
        bool WelbeVel.Common.Api.IBitwise<bool>.Xor(bool value1, bool value2)
        {
            return value1 ^ value2;
        }

        byte WelbeVel.Common.Api.IBitwise<byte>.Not(byte value)
        {
            // ~ works on the int-promoted value. ~15 is -16 (0xFFFFFFF0), and the cast keeps the
            // low byte, 0xF0 = 240.
            return (byte)~value;
        }

        byte WelbeVel.Common.Api.IBitwise<byte>.Or(byte value1, byte value2)
        {
            // | on two bytes yields an int, but its value always fits in a byte, so the cast loses
            // nothing.
            return (byte)(value1 | value2);
        }

        byte WelbeVel.Common.Api.IBitwise<byte>.And(byte value1, byte value2)
        {
            return (byte)(value1 & value2);
        }

        byte WelbeVel.Common.Api.IBitwise<byte>.Xor(byte value1, byte value2)
        {
            return (byte)(value1 ^ value2);
        }

        sbyte WelbeVel.Common.Api.IBitwise<sbyte>.Not(sbyte value)
        {
            // ~ on the sign-extended int, cast back to sbyte: ~5 is -6, which still fits in range.
            return (sbyte)~value;
        }

        sbyte WelbeVel.Common.Api.IBitwise<sbyte>.Or(sbyte value1, sbyte value2)
        {
            // Negative inputs are sign-extended to int first. Casting back keeps the low 8 bits,
            // so the bit pattern is the same as an 8-bit OR.
            return (sbyte)(value1 | value2);
        }

        sbyte WelbeVel.Common.Api.IBitwise<sbyte>.And(sbyte value1, sbyte value2)
        {
            return (sbyte)(value1 & value2);
        }

        sbyte WelbeVel.Common.Api.IBitwise<sbyte>.Xor(sbyte value1, sbyte value2)
        {
            return (sbyte)(value1 ^ value2);
        }

        int WelbeVel.Common.Api.IBitwise<int>.Not(int value)
        {
            // Flips all 32 bits: ~0 is -1, ~(-1) is 0.
            return ~value;
        }

        int WelbeVel.Common.Api.IBitwise<int>.Or(int value1, int value2)
        {
            return value1 | value2;
        }

        int WelbeVel.Common.Api.IBitwise<int>.And(int value1, int value2)
        {
            return value1 & value2;
        }

        int WelbeVel.Common.Api.IBitwise<int>.Xor(int value1, int value2)
        {
            return value1 ^ value2;
        }

        uint WelbeVel.Common.Api.IBitwise<uint>.Not(uint value)
        {
            // For uint, ~0 is 4294967295 (uint.MaxValue).
            return ~value;
        }

        uint WelbeVel.Common.Api.IBitwise<uint>.Or(uint value1, uint value2)
        {
            return value1 | value2;
        }

        uint WelbeVel.Common.Api.IBitwise<uint>.And(uint value1, uint value2)
        {
            return value1 & value2;
        }

        uint WelbeVel.Common.Api.IBitwise<uint>.Xor(uint value1, uint value2)
        {
            return value1 ^ value2;
        }

        long WelbeVel.Common.Api.IBitwise<long>.Not(long value)
        {
            // Flips all 64 bits. No promotion takes place, so no cast is needed.
            return ~value;
        }

        long WelbeVel.Common.Api.IBitwise<long>.Or(long value1, long value2)
        {
            return value1 | value2;
        }

        long WelbeVel.Common.Api.IBitwise<long>.And(long value1, long value2)
        {
            return value1 & value2;
        }

        long WelbeVel.Common.Api.IBitwise<long>.Xor(long value1, long value2)
        {
            return value1 ^ value2;
        }

        ulong WelbeVel.Common.Api.IBitwise<ulong>.Not(ulong value)
        {
            // For ulong, ~0 is ulong.MaxValue.
            return ~value;
        }

        ulong WelbeVel.Common.Api.IBitwise<ulong>.Or(ulong value1, ulong value2)
        {
            return value1 | value2;
        }

        ulong WelbeVel.Common.Api.IBitwise<ulong>.And(ulong value1, ulong value2)
        {
            return value1 & value2;
        }

        ulong WelbeVel.Common.Api.IBitwise<ulong>.Xor(ulong value1, ulong value2)
        {
            return value1 ^ value2;
        }
    }
    #endregion
}
