/*
 * Maps four defensive stats onto DataModeler lookups, each fed the same field from the inputs and
 * deltas, and divides every result by 100, so a returned 25 becomes 0.25.
 */
using System.Xml.Serialization;
using LMDotNet;

namespace SwtorStatsComputer 
{
	class DefenseModel
	{
		private DataModeler data;

		public DefenseModel( DataModeler data)
		{
			this.data = data;
		}

		internal NumberWithError Chance(Stats inputs, Stats deltas)
		{
			return data.Shield(inputs.Shield, deltas.Shield) / 100.0;
		}

		internal NumberWithError Absorb(Stats inputs, Stats deltas)
		{
			return data.Absorption(inputs.Absorb, deltas.Absorb) / 100.0;
		}

		internal NumberWithError ArmorReduction(Stats inputs, Stats deltas)
		{
			return data.Armor(inputs.Armor, deltas.Armor) / 100.0;
		}

		/// <summary>
		/// Dodge is computed from the Defense rating.
		/// </summary>
		internal NumberWithError  Dodge(Stats inputs, Stats deltas)
		{
			return data.Defense(inputs.Defense, deltas.Defense) / 100.0;
		}
	}
}
