/*
 * Looks up accuracy for a stat set and its deltas through DataModeler, then divides the result by
 * 100.
 */
using System.Xml.Serialization;
using LMDotNet;

namespace SwtorStatsComputer 
{
	class AccuracyModel
	{
		private DataModeler data;

		public AccuracyModel( DataModeler data )
		{
			this.data = data;
		}

		public NumberWithError Accuracy(Stats stats, Stats deltas)
		{
			return data.Accuracy(stats.AccuracyRating, deltas.AccuracyRating) / 100.0;
		}
	}
}
