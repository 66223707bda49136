// Stand-in for the LMDotNet library, which no registry here serves. It holds only the members
// that FunctionFitter calls and hands the Levenberg-Marquardt minimisation on to MathNet.Numerics.
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Optimization;

namespace LMDotNet
{
	/// <summary>
	/// Why a run stopped. The first three are the solver's own stopping rules.
	/// </summary>
	public enum SolverStatus
	{
		InitErrorNormSpecified,
		StopDeltaSpecified,
		StopErrorNormSpecified,
		IterationLimitReached,
		NanEncountered,
		Failed
	}

	public class OptimizationResult
	{
		public SolverStatus Outcome { get; set; }
		public double ErrorNorm { get; set; }
		public string Message { get; set; }
		public double[] OptimizedParameters { get; set; }
	}

	/// <summary>
	/// Minimises the L2 norm of a residual vector. A start whose error norm is already within
	/// initErrorNorm is returned as it is; otherwise the run stops when the error norm falls to
	/// stopErrorNorm, when a step falls to stopDelta (relative to the parameters), or after iterMax
	/// iterations. MathNet always stops on NaN and adapts its damping itself, so stopOnNan and
	/// parameterStepGrowth are taken as given.
	/// </summary>
	public class LMSolver
	{
		private readonly double initErrorNorm;
		private readonly double stopErrorNorm;
		private readonly double stopDelta;
		private readonly double initParameterStep;
		private readonly int iterMax;
		private readonly bool verbose;

		public LMSolver(double initErrorNorm, double stopErrorNorm, double stopDelta, double initParameterStep,
			double parameterStepGrowth, int iterMax, bool stopOnNan, bool verbose)
		{
			this.initErrorNorm = initErrorNorm;
			this.stopErrorNorm = stopErrorNorm;
			this.stopDelta = stopDelta;
			this.initParameterStep = initParameterStep;
			this.iterMax = iterMax;
			this.verbose = verbose;
		}

		/// <summary>
		/// Never throws: a run that MathNet cannot finish comes back as Failed, with the start
		/// parameters and their error norm.
		/// </summary>
		public OptimizationResult Minimize(Action<double[], double[]> residuals, double[] startParameters, int residualCount)
		{
			Func<double[], double[]> evaluate = p => {
				var output = new double[residualCount];
				residuals(p, output);
				return output;
			};
			Func<double[], double> errorNorm = p => Math.Sqrt(evaluate(p).Sum(r => r * r));

			SolverStatus outcome;
			double[] parameters = (double[])startParameters.Clone();
			if (errorNorm(parameters) <= initErrorNorm) {
				outcome = SolverStatus.InitErrorNormSpecified;
			} else {
				try {
					// The model's values are the residuals and every observation is zero, so MathNet's
					// residual sum of squares is the squared error norm.
					var model = ObjectiveFunction.NonlinearModel(
						(p, x) => Vector<double>.Build.DenseOfArray(evaluate(p.ToArray())),
						Vector<double>.Build.Dense(residualCount, i => i),
						Vector<double>.Build.Dense(residualCount));
					var minimizer = new LevenbergMarquardtMinimizer(initParameterStep, 1E-15, stopDelta,
						stopErrorNorm * stopErrorNorm, iterMax);
					var result = minimizer.FindMinimum(model, startParameters);
					parameters = result.MinimizingPoint.ToArray();
					outcome = ToStatus(result.ReasonForExit);
				} catch (Exception) {
					outcome = SolverStatus.Failed;
				}
			}

			var optimizationResult = new OptimizationResult
			{
				Outcome = outcome,
				ErrorNorm = errorNorm(parameters),
				Message = outcome.ToString(),
				OptimizedParameters = parameters
			};
			if (verbose) {
				Console.WriteLine("{0}, error norm {1}", optimizationResult.Message, optimizationResult.ErrorNorm);
			}
			return optimizationResult;
		}

		private static SolverStatus ToStatus(ExitCondition exitCondition)
		{
			switch (exitCondition) {
				case ExitCondition.Converged:
					return SolverStatus.StopErrorNormSpecified;
				case ExitCondition.RelativePoints:
				// A zero gradient gives a zero step.
				case ExitCondition.RelativeGradient:
					return SolverStatus.StopDeltaSpecified;
				case ExitCondition.ExceedIterations:
				case ExitCondition.ManuallyStopped:
					return SolverStatus.IterationLimitReached;
				case ExitCondition.InvalidValues:
					return SolverStatus.NanEncountered;
				default:
					return SolverStatus.Failed;
			}
		}
	}
}
