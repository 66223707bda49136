/*
 * Builds one FunctionFitter for each of twelve datapoint series read from InputData and exposes
 * each as a lookup that returns a NumberWithError. The fitters are created once in the constructor
 * and held in readonly fields; only their internal fit changes afterwards. UpdateModel refits each
 * fitter around the current value of the stat it depends on, so lookups made after it reflect a
 * fit local to that character rather than the whole series.
 */
using System.Collections.Generic;
using System.Linq;

namespace SwtorStatsComputer
{
	/// <summary>
	/// Fits a function to each datapoint series of an InputData instance and evaluates it
	/// </summary>
	internal class DataModeler
	{
		#region Private Fields

		private readonly FunctionFitter accuracy;
		private readonly FunctionFitter alacrity;
		private readonly FunctionFitter armor;
		private readonly FunctionFitter critical;
		private readonly FunctionFitter defense;
		private readonly FunctionFitter powerDamage;
		private readonly FunctionFitter powerHealing;
		private readonly FunctionFitter shield;
		private readonly FunctionFitter statCrit;
		private readonly FunctionFitter statDamage;
		private readonly FunctionFitter statHealing;

		private readonly FunctionFitter absorption;

		#endregion Private Fields

		#region Public Constructors

		public DataModeler(InputData data)
		{
			// The second argument picks the fitter's starting guess: true starts from a straight
			// line through the point with the largest key, false from a saturating curve scaled by
			// the largest value and key.
			statDamage = new FunctionFitter(FromArray(data.statDamage), true);
			statCrit = new FunctionFitter(FromArray(data.statCrit), false);
			statHealing = new FunctionFitter(FromArray(data.statHealing), true);
			powerDamage = new FunctionFitter(FromArray(data.powerDamage), true);
			powerHealing = new FunctionFitter(FromArray(data.powerHealing), true);
			accuracy = new FunctionFitter(FromArray(data.accuracy), false);
			alacrity = new FunctionFitter(FromArray(data.alacrity), true);
			critical = new FunctionFitter(FromArray(data.critical), false);
			shield = new FunctionFitter(FromArray(data.shield), false);
			absorption = new FunctionFitter(FromArray(data.absorption), false);
			defense = new FunctionFitter(FromArray(data.defense), false);
			armor = new FunctionFitter(FromArray(data.armor), true);
		}

		#endregion Public Constructors

		#region Public Methods

		/// <summary>
		/// Every lookup below returns the fitted value at x with an Error taken from the residual
		/// curve between x and x + delta; see FunctionFitter.Value.
		/// </summary>
		public NumberWithError Absorption(double x, double delta)
		{
			return absorption.Value(x, delta);
		}

		public NumberWithError Accuracy(double x, double delta)
		{
			return accuracy.Value(x, delta);
		}

		public NumberWithError Alacrity(double x, double delta)
		{
			return alacrity.Value(x, delta);
		}

		public NumberWithError Armor(double x, double delta)
		{
			return armor.Value(x, delta);
		}

		public NumberWithError Critical(double x, double delta)
		{
			return critical.Value(x, delta);
		}

		public NumberWithError Defense(double x, double delta)
		{
			return defense.Value(x, delta);
		}

		public NumberWithError PowerDamage(double x, double delta)
		{
			return powerDamage.Value(x, delta);
		}

		public NumberWithError PowerHealing(double x, double delta)
		{
			return powerHealing.Value(x, delta);
		}

		public NumberWithError Shield(double x, double delta)
		{
			return shield.Value(x, delta);
		}

		public NumberWithError StatCrit(double x, double delta)
		{
			return statCrit.Value(x, delta);
		}

		public NumberWithError StatDamage(double x, double delta)
		{
			return statDamage.Value(x, delta);
		}

		public NumberWithError StatHealing(double x, double delta)
		{
			return statHealing.Value(x, delta);
		}

		#endregion Public Methods

		#region Internal Methods

		/// <summary>
		/// Each fitter is refit on the ten datapoints nearest the rounded stat value; fitters with
		/// ten or fewer points, or whose refit fails, keep their previous coefficients. The three
		/// stat fitters all follow MainStat and the two power fitters both follow Power.
		/// </summary>
		internal void UpdateModel(Stats stats)
		{
			statDamage.Recalculate(stats.MainStat);
			statCrit.Recalculate(stats.MainStat);
			statHealing.Recalculate(stats.MainStat);
			powerDamage.Recalculate(stats.Power);
			powerHealing.Recalculate(stats.Power);
			accuracy.Recalculate(stats.AccuracyRating);
			alacrity.Recalculate(stats.Alacrity);
			critical.Recalculate(stats.CriticalRating);
			shield.Recalculate(stats.Shield);
			absorption.Recalculate(stats.Absorb);
			defense.Recalculate(stats.Defense);
			armor.Recalculate(stats.Armor);
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Builds a dictionary sorted by key; ToDictionary throws ArgumentException on a repeated
		/// Key, so each series needs distinct keys.
		/// </summary>
		private static IDictionary<int, double> FromArray(IEnumerable<InputData.DataPoint> arr)
		{
			return new SortedDictionary<int, double>(
				arr.ToDictionary((p) => p.Key, (p) => p.Value)
			);
		}

		#endregion Private Methods
	}
}
