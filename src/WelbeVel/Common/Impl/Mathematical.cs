/*
 * Implements the same four arithmetic operations for int, float, double and byte through explicit
 * interface implementations, so each typed version is reachable only through a reference of the
 * matching IMathematical<T> type. Calculate picks the operation with a MathematicalOperator switch
 * and falls back to addition for any other value. The byte versions compute in int and cast the
 * result back to eight bits.
 */
using System;
using WelbeVel.Common.Api;

namespace WelbeVel.Common.Impl
{
	/// <summary>
	/// Simple Mathematical class to add, subtract, multiply, divide in one method
	/// </summary>
    public class Mathematical : IMathematical, IMathematical<Int32>, IMathematical<Single>, IMathematical<Double>, IMathematical<byte>
    {

        #region IMathematical implementation

		int IMathematical<Int32>.Add(Int32 value1, Int32 value2)
		{
			return value1 + value2;
		}

		int IMathematical<Int32>.Subtract(Int32 value1, Int32 value2)
		{
			return value1 - value2;
		}

		int IMathematical<Int32>.Multiply(Int32 value1, Int32 value2)
		{
			return value1 * value2;
		}

		int IMathematical<Int32>.Divide(Int32 value1, Int32 value2)
		{
			// Integer division truncates toward zero (7 / 2 is 3, -7 / 2 is -3) and throws
			// DivideByZeroException when value2 is 0.
			return value1 / value2;
		}

		int IMathematical<Int32>.Calculate(MathematicalOperator type, Int32 value1, Int32 value2)
		{
			switch(type)
			{
				case MathematicalOperator.Add:
					return value1 + value2;
				case MathematicalOperator.Divide:
					return value1 / value2;
				case MathematicalOperator.Multiply:
					return value1 * value2;
				case MathematicalOperator.Subtract:
					return value1 - value2;
				// Operator values not matched above are treated as Add, so an unknown value still
				// returns a sum instead of throwing.
				default:
					return value1 + value2;
			}
		}

		float IMathematical<Single>.Add(Single value1, Single value2)
		{
			return value1 + value2;
		}

		float IMathematical<Single>.Subtract(Single value1, Single value2)
		{
			return value1 - value2;
		}

		float IMathematical<Single>.Multiply(Single value1, Single value2)
		{
			return value1 * value2;
		}

		float IMathematical<Single>.Divide(Single value1, Single value2)
		{
			// Float division by zero does not throw: 1 / 0 gives positive infinity and 0 / 0 gives
			// NaN.
			return value1 / value2;
		}

		float IMathematical<Single>.Calculate(MathematicalOperator type, Single value1, Single value2)
		{
			switch(type)
			{
				case MathematicalOperator.Add:
					return value1 + value2;
				case MathematicalOperator.Divide:
					return value1 / value2;
				case MathematicalOperator.Multiply:
					return value1 * value2;
				case MathematicalOperator.Subtract:
					return value1 - value2;
				default:
					return value1 + value2;
			}
		}

		double IMathematical<Double>.Add(Double value1, Double value2)
		{
			return value1 + value2;
		}

		double IMathematical<Double>.Subtract(Double value1, Double value2)
		{
			return value1 - value2;
		}

		double IMathematical<Double>.Multiply(Double value1, Double value2)
		{
			return value1 * value2;
		}

		double IMathematical<Double>.Divide(Double value1, Double value2)
		{
			return value1 / value2;
		}

		double IMathematical<Double>.Calculate(MathematicalOperator type, Double value1, Double value2)
		{
			switch(type)
			{
				case MathematicalOperator.Add:
					return value1 + value2;
				case MathematicalOperator.Divide:
					return value1 / value2;
				case MathematicalOperator.Multiply:
					return value1 * value2;
				case MathematicalOperator.Subtract:
					return value1 - value2;
				default:
					return value1 + value2;
			}
		}

		byte IMathematical<Byte>.Add(Byte value1, Byte value2)
		{
			// The sum is computed as int and cast back, so in the default unchecked context 200 +
			// 100 = 300 becomes 44 (300 mod 256).
			return (byte)(value1 + value2);
		}

		byte IMathematical<Byte>.Subtract(Byte value1, Byte value2)
		{
			// A negative difference such as 3 - 5 = -2 wraps to 254 when cast back to byte.
			return (byte)(value1 - value2);
		}

		byte IMathematical<Byte>.Multiply(Byte value1, Byte value2)
		{
			return (byte)(value1 * value2);
		}

		byte IMathematical<Byte>.Divide(Byte value1, Byte value2)
		{
			// Like the int version, this throws DivideByZeroException when value2 is 0.
			return (byte)(value1 / value2);
		}

		byte IMathematical<Byte>.Calculate(MathematicalOperator type, Byte value1, Byte value2)
		{
			// Each case repeats the matching single-operation method, with the same cast back to
			// byte.
			switch(type)
			{
				case MathematicalOperator.Add:
					return (byte)(value1 + value2);
				case MathematicalOperator.Divide:
					return (byte)(value1 / value2);
				case MathematicalOperator.Multiply:
					return (byte)(value1 * value2);
				case MathematicalOperator.Subtract:
					return (byte)(value1 - value2);
				default:
					return (byte)(value1 + value2);
			}
		}

        #endregion
    }
}
