/*
 * Tests DataModeler's fitting and NumberWithError's arithmetic. Series sampled from known curves
 * must be reproduced at their own points, both right after construction and after UpdateModel
 * refits around given stats. A series too short to fit must fail only when a value is asked. Error
 * propagation and clamping are checked with small worked numbers.
 */
using System;
using System.Linq;
using SwtorStatsComputer;
using Xunit;

public class FittingTests
{
	/// <summary>
	/// Thirteen stat values, 0 to 1200 in steps of 100.
	/// </summary>
	static readonly int[] keys = Enumerable.Range(0, 13).Select(i => i * 100).ToArray();

	static InputData.DataPoint[] Series(Func<int, double> f)
	{
		return keys.Select(k => new InputData.DataPoint(k, f(k))).ToArray();
	}

	[Fact]
	public void FittedSeriesGiveBackTheirPointsBeforeAndAfterTheLocalRefit()
	{
		// Rises from 0 toward 30, e.g. about 19.1 at k = 1000.
		Func<int, double> saturating = k => 30 * (1 - Math.Pow(0.97, k / 30.0));
		Func<int, double> linear = k => 0.2 * k;
		var input = new InputData { statDamage = Series(linear), critical = Series(saturating) };
		var data = new DataModeler(input);

		// The same exact-recovery check runs first on the initial fit and then after UpdateModel,
		// so a refit must not move the curves at the sampled points.
		foreach (var refit in new[] { false, true }) {
			if (refit) {
				data.UpdateModel(new Stats { MainStat = 1100, CriticalRating = 1000 });
			}
			foreach (var key in keys) {
				Assert.Equal(linear(key), data.StatDamage(key, 73).Value, 6);
				Assert.Equal(saturating(key), data.Critical(key, 73).Value, 6);
			}
		}
	}

	[Fact]
	public void SeriesWithFewerThanThreePointsFailsWhenAValueIsAsked()
	{
		// Only two armor points: construction must succeed, and the failure comes from Armor with
		// the parameter named sourceData.
		var data = new DataModeler(new InputData { armor = new[] { new InputData.DataPoint(0, 0), new InputData.DataPoint(1000, 10) } });

		var error = Assert.Throws<ArgumentException>(() => data.Armor(500, 73));
		Assert.Equal("sourceData", error.ParamName);
	}

	[Fact]
	public void ErrorsAddInQuadratureAndConstraintsShrinkThem()
	{
		var a = new NumberWithError { Value = 1, Error = 3 };
		var b = new NumberWithError { Value = 2, Error = 4 };
		Assert.Equal(5, (a + b).Error, 12);
		Assert.Equal(5, (a - b).Error, 12);
		// |b|·ea and |a|·eb in quadrature: sqrt(6² + 4²).
		Assert.Equal(Math.Sqrt(52), (a * b).Error, 12);

		// A value below zero is clamped to 0 and the error shrinks by the overshoot, 0.3 − 0.1 =
		// 0.2; likewise 1.2 clamps to 1 with error 0.3 − 0.2 = 0.1.
		var negative = new NumberWithError { Value = -0.1, Error = 0.3 }.ConstrainPositive();
		Assert.Equal(0, negative.Value);
		Assert.Equal(0.2, negative.Error, 12);
		var overOne = new NumberWithError { Value = 1.2, Error = 0.3 }.ConstrainLessThanOne();
		Assert.Equal(1, overOne.Value);
		Assert.Equal(0.1, overOne.Error, 12);
		// The overshoot of 1 exceeds the error 0.3, so Constrain leaves an error of 0.
		var farOver = new NumberWithError { Value = 2, Error = 0.3 }.Constrain();
		Assert.Equal(1, farOver.Value);
		Assert.Equal(0, farOver.Error);
	}
}
