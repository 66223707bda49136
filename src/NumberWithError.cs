/*
 * A value paired with an uncertainty, combined by operators that propagate the error: sums and
 * differences of two uncertain numbers add errors in quadrature, products use the first-order
 * rule, and operations with a plain double shift or scale only. The clamp methods limit the value
 * to the range 0 to 1 and shrink the error by how far the value moved. Comparison looks at Value
 * alone.
 */
using System;
using System.Xml.Serialization;

namespace SwtorStatsComputer
{
	[Serializable]
	public class NumberWithError : IComparable<NumberWithError>
	{
		public double Value { get; set; }

		/// <summary>
		/// Not serialized, so a deserialized number has zero error.
		/// </summary>
		[XmlIgnore]
		public double Error { get; set; }

		public static NumberWithError operator +(NumberWithError lhs, NumberWithError rhs)
		{
			return new NumberWithError() { 
				Value = lhs.Value + rhs.Value, Error = Math.Sqrt(lhs.Error * lhs.Error + rhs.Error * rhs.Error)
			};
		}

		public static NumberWithError operator +(NumberWithError lhs, double rhs)
		{
			return new NumberWithError() { Value = lhs.Value + rhs, Error = lhs.Error };
		}

		public static NumberWithError operator +(double lhs, NumberWithError rhs)
		{
			return new NumberWithError() { Value = lhs + rhs.Value, Error = rhs.Error };
		}

		public static NumberWithError operator -(NumberWithError lhs, double rhs)
		{
			return new NumberWithError() { Value = lhs.Value - rhs, Error = lhs.Error };
		}

		public static NumberWithError operator -(double lhs, NumberWithError rhs)
		{
			return new NumberWithError() { Value = lhs - rhs.Value, Error = rhs.Error };
		}

		public static NumberWithError operator -(NumberWithError lhs, NumberWithError rhs)
		{
			return new NumberWithError()
			{
				Value = lhs.Value - rhs.Value,
				Error = Math.Sqrt(lhs.Error * lhs.Error + rhs.Error * rhs.Error)
			};
		}

		public static NumberWithError operator /(NumberWithError lhs, double rhs)
		{
			return new NumberWithError() { Value = lhs.Value / rhs, Error = lhs.Error / rhs };
		}

		/// <summary>
		/// E.g. 2±0.1 times 3±0.2: value 6, error sqrt(4·0.04 + 9·0.01) = 0.5.
		/// </summary>
		public static NumberWithError operator *(NumberWithError lhs, NumberWithError rhs)
		{
			return new NumberWithError()
			{
				Value = lhs.Value * rhs.Value,
				Error = Math.Sqrt(lhs.Value * lhs.Value * rhs.Error * rhs.Error + rhs.Value * rhs.Value * lhs.Error * lhs.Error)
			};
		}

		/// <summary>
		/// The error is scaled by rhs as given, so a negative factor yields a negative Error;
		/// ConstrainPositive takes its absolute value.
		/// </summary>
		public static NumberWithError operator *(NumberWithError lhs, double rhs)
		{
			return new NumberWithError() { Value = lhs.Value * rhs, Error = lhs.Error * rhs };
		}

		/// <summary>
		/// E.g. −0.2±0.5 becomes 0±0.3, and −0.5±0.2 becomes 0±0 since the error does not reach
		/// zero; a nonnegative value returns this same instance.
		/// </summary>
		public NumberWithError ConstrainPositive()
		{
			if (Value < 0) {
				var newError = Math.Max(Math.Abs(Error) + this.Value, 0);
				return new NumberWithError() { Value = 0, Error = newError };
			} else {
				return this;
			}
		}

		/// <summary>
		/// E.g. 1.2±0.5 becomes 1±0.3; values at or below 1 return this same instance.
		/// </summary>
		public NumberWithError ConstrainLessThanOne()
		{
			if (Value > 1) {
				var newError = Math.Max(Math.Abs(Error) - (Value - 1), 0);
				return new NumberWithError() { Value = 1, Error = newError };
			} else {
				return this;
			}
		}

		public NumberWithError Constrain()
		{
			// Upper clamp first, then lower.
			return ConstrainLessThanOne().ConstrainPositive();
		}

		public override string ToString()
		{
			return string.Format("{0} +/- {1}", Value, Error);
		}

		public int CompareTo(NumberWithError other)
		{
			// Compares values only, so numbers with different errors compare equal; other must not
			// be null.
			return this.Value.CompareTo(other.Value);
		}
	}
}
