/*
 * Holds one set of character ratings as a serializable record and lets two sets be summed into a
 * new set, field by field.
 */
using System;
using System.Xml.Serialization;

namespace SwtorStatsComputer
{
	[Serializable]
	public class Stats
	{
		public double MainStat { get; set;}
		/// <summary>
		/// Kept so XML carrying this element still loads, but the + operator leaves it at 0.
		/// </summary>
		[Obsolete("retained for compatibility with 3.0 xml")]
		public double SecondStat { get; set; }
		public double Power { get; set; }
		public double CriticalRating { get; set; }
		[Obsolete("retained for compatibility with 3.0 xml")]
		public double Surge { get; set; }
		public double AccuracyRating { get; set; }
		public double Defense { get; set; }
		public double Armor { get; set; }
		public double Shield { get; set; }
		public double Absorb { get; set; }
		public double Alacrity { get; set; }
        public bool OffhandWeapon { get; set; }

        /// <summary>
        /// Adds each numeric rating, for example Armor 3000 plus 200 gives 3200, and takes
        /// OffhandWeapon from lhs only, so a + b and b + a can differ in that flag; a null operand
        /// throws NullReferenceException.
        /// </summary>
        public static Stats operator+( Stats lhs, Stats rhs )
        {
            return new Stats()
            {
                MainStat = lhs.MainStat + rhs.MainStat,
                Power = lhs.Power + rhs.Power,
                CriticalRating = lhs.CriticalRating + rhs.CriticalRating,
                AccuracyRating = lhs.AccuracyRating + rhs.AccuracyRating,
                Defense = lhs.Defense + rhs.Defense,
                Armor = lhs.Armor + rhs.Armor,
                Shield = lhs.Shield + rhs.Shield,
                Absorb = lhs.Absorb + rhs.Absorb,
                Alacrity = lhs.Alacrity + rhs.Alacrity,
                OffhandWeapon = lhs.OffhandWeapon
            };
        }
    }
}
