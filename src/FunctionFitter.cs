/*
 * Fits the curve c0 + c1·x + c2·ln(x+1) − c0·c3/(c3+x), with the last term only when c3 is
 * positive, to integer-keyed datapoints using the LMDotNet Levenberg–Marquardt solver, then stores
 * each point's residual. Value evaluates the curve and subtracts a quadratic interpolation of
 * those residuals, so coefficients and residual table must stay in step; the constructor and
 * Recalculate both rebuild the residuals right after a successful Solve. Recalculate narrows the
 * fit to the ten points nearest a given value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LMDotNet;

namespace SwtorStatsComputer
{
	public class FunctionFitter
	{
		#region Private Fields

		/// <summary>
		/// Four entries matching the terms of ComputeValue; Solve replaces the whole array with the
		/// optimizer's result.
		/// </summary>
		private double[] coefficients;
		/// <summary>
		/// Residuals, model minus data, per key, always over the full data set even after a local
		/// refit.
		/// </summary>
		private Dictionary<int, double> errors;
		private IDictionary<int, double> data;

		#endregion Private Fields

		#region Public Constructors

		public FunctionFitter(IDictionary<int, double> data, bool linear)
		{
			coefficients = new double[4];
			// The linear start sets only the slope, leaving c3 at zero so the rational term is
			// off; the other start uses c0 as twice the largest value and c3 as the largest key. A
			// failed Solve throws ApplicationException out of the constructor.
			if (linear) {
				coefficients[1] = LinearSlope(data);
			} else {
				// This should hopefully be good initial data
				coefficients[0] = 2 * data.Values.Max();
				coefficients[3] = data.Keys.Max();
			}

			Solve(data);
			this.data = data;
			this.errors = data.ToDictionary(p => p.Key, p => ComputeValue(coefficients, p.Key) - p.Value);
		}

		#endregion Public Constructors

		#region Public Methods

		public void Recalculate(double nearValue)
		{
			// Only sets with more than ten points are refit; on a failed fit the coefficients and
			// residuals stay as they were.
			int nearValueI = (int)Math.Round(nearValue);
			if (data.Count > 10) {
				try {
					// E.g. keys 0, 100, … 1500 and nearValue 420: the ten closest keys are 0
					// through 900, so the fit uses those.
					Solve(data.OrderBy(x => Math.Abs(x.Key - nearValueI))
						.Take(10).ToDictionary(p => p.Key, p => p.Value));
				} catch (ApplicationException) {
					return;
				}
				// Residuals are recomputed over every point, not just the ten fitted.
				this.errors = data.ToDictionary(p => p.Key, p => ComputeValue(coefficients, p.Key) - p.Value);
			}
		}

		/// <summary>
		/// Fits a parabola through the three keys nearest targetValue and evaluates it there.
		/// </summary>
		public static double QuadraticInterpolation(IEnumerable<KeyValuePair<int, double>> sourceData, double targetValue)
		{
			// Choose up to three fitting datapoints
			var points = sourceData.OrderBy(v => Math.Abs(v.Key - targetValue))
				.Take(3).ToArray();
			// Three points are the minimum for a parabola; the single-point default series of
			// InputData would fail here.
			if (points.Length != 3) {
				throw new ArgumentException("Source data must contain at least 3 points.", "sourceData");
			}

			// When all three nearest keys lie below the target, the farthest is swapped for the
			// smallest key above it so the parabola brackets the target; e.g. keys 0, 100, 200,
			// 1000 and target 250 use 200, 100 and 1000.
			if (points.All(p => p.Key < targetValue)) {
				// We are looking for one outside the range of existing datapoints,
				// so let's try again with a bigger spacing bewteen points but closer to the target
				var surroundingPoints = sourceData.Where(p => p.Key > targetValue).ToArray();
				if (surroundingPoints.Length > 0) {
					points[2] = surroundingPoints.OrderBy(p => p.Key).First();
				}
			}

			// The quadratic math uses x,y variables
			double x = points[0].Key;
			double a = points[0].Value;
			double y = points[1].Key;
			double b = points[1].Value;
			double z = points[2].Key;
			double c = points[2].Value;

			// Math committed on the subway, not guaranteed to be correct.
			double divide = (x - y) * (y - z) * (x - z);
			double alpha = (y * a - z * a - x * b + z * b + x * c - y * c) / divide;
			double beta = (x * x * (b - c) - y * y * (a - c) - z * z * (b - a)) / divide;
			double gamma = (z * (y * a * (y - z) - x * b * (x - z)) + y * x * c * (x - y)) / divide;

			// Do the actual interpolation
			return alpha * targetValue * targetValue + beta * targetValue + gamma;
		}

		/// <summary>
		/// Walks residuals in key order, stops at the first key above the argument and returns the
		/// slope between that point and the one before; e.g. residuals 0 at key 0 and 2 at key 100
		/// give 0.02 for key 50. If the first key already exceeds the argument, the slope from the
		/// origin is used.
		/// </summary>
		public double SlopeError(double key)
		{
			if (errors.Count < 1) {
				throw new InvalidOperationException("No data to compute error");
			}
			KeyValuePair<int, double>? last = null;
			KeyValuePair<int, double>? item = null;
			foreach (var point in errors.OrderBy(p => p.Key)) {
				last = item;
				item = point;
				if (point.Key > key) {
					break;
				}
			}
			if (last == null) {
				// Assume it to be the origin slope
				return item.Value.Value / item.Value.Key;
			}

			return (item.Value.Value - last.Value.Value) / (item.Value.Key - last.Value.Key);
		}

		/// <summary>
		/// Subtracting the interpolated residual makes Value reproduce the data near datapoints;
		/// Error is how far the interpolated residual moves between x and x + delta.
		/// </summary>
		public NumberWithError Value(double x, double delta)
		{
			double zero = QuadraticInterpolation(this.errors, x);
			return new NumberWithError()
			{
				Value = ComputeValue(coefficients, x) - zero,
				Error = QuadraticInterpolation(this.errors, x + delta) - zero
			};
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// The rational term is used only when c3 is positive.
		/// </summary>
		private static double ComputeValue(double[] coefficients, double x)
		{
			if (coefficients[3] <= 0) {
				return coefficients[0] + coefficients[1] * x + coefficients[2] * Math.Log(x + 1);
			}
			return coefficients[0] + coefficients[1] * x +
				coefficients[2] * Math.Log(x + 1) -
				coefficients[0] * coefficients[3] / (coefficients[3] + x);
		}

		/// <summary>
		/// Slope of the line from the origin to the point with the largest key.
		/// </summary>
		private static double LinearSlope(IDictionary<int, double> data)
		{
			KeyValuePair<int, double> biggest = new KeyValuePair<int, double>();
			foreach (var point in data) {
				if (point.Key > biggest.Key) {
					biggest = point;
				}
			}
			return biggest.Value / biggest.Key;
		}

		/// <summary>
		/// The first residual is the curve's value at x = 0, which pulls the fit toward passing
		/// through the origin; the rest are model minus data for each point.
		/// </summary>
		private static IEnumerable<double> Error(double[] coefficients, IDictionary<int, double> data)
		{
			yield return ComputeValue(coefficients, 0);
			foreach (var point in data) {
				yield return ComputeValue(coefficients, point.Key) - point.Value;
			}
		}

		/// <summary>
		/// Solver callback: copies the residuals into the solver's output array, which Solve sizes
		/// as data.Count + 1 to hold the extra origin term.
		/// </summary>
		private static void ErrorSet(double[] input, double[] output, IDictionary<int, double> data)
		{
			double[] err = Error(input, data).ToArray();
			err.CopyTo(output, 0);
		}

		private void Solve(IDictionary<int, double> data)
		{
			// Initial error norm scales with the sum of squared values, so data with larger values
			// starts from a larger norm.
			double initErrorNorm = data.Sum(p => p.Value * p.Value) * 0.000001;
			var solver = new LMSolver(
				initErrorNorm: initErrorNorm, // Max error: 1 hp with lots of data points
				stopErrorNorm: 0.000001, // Very good fit required
				stopDelta: 0.00000001, // Tiny change in change leads to stopping
				initParameterStep: 0.0001, // Not too sure of the scale of the parameters
				parameterStepGrowth: 100, // Seems to work
				iterMax: 20000, // Accuracy is all
				stopOnNan: true,
				verbose: false);

			var minimizeResult =
				solver.Minimize((input, output) => ErrorSet(input, output, data), coefficients, data.Count + 1);
			// A fit is accepted when the solver stopped on one of the three named criteria or its
			// error norm is at most four times the point count; otherwise coefficients are
			// untouched and ApplicationException is thrown.
			if (minimizeResult.Outcome != SolverStatus.InitErrorNormSpecified &&
				minimizeResult.Outcome != SolverStatus.StopDeltaSpecified &&
				minimizeResult.Outcome != SolverStatus.StopErrorNormSpecified &&
				minimizeResult.ErrorNorm > 4 * data.Count) {
				throw new ApplicationException("No solution found:" + minimizeResult.Message);
			}
			coefficients = minimizeResult.OptimizedParameters;
		}

		#endregion Private Methods
	}
}
