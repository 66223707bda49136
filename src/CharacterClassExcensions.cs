/*
 * Extension methods that map a CharacterClass to display labels: Knight and Consular give Melee
 * and Force, Trooper and Smuggler give Ranged and Tech, and any other value falls back to generic
 * words.
 */
namespace SwtorStatsComputer
{
	public static class CharacterClassExcensions
	{
		public static string AttackTypeString(this CharacterClass characterClass)
		{
			switch (characterClass) {
				case CharacterClass.Knight:
				case CharacterClass.Consular:
					return "Melee";
				case CharacterClass.Trooper:
				case CharacterClass.Smuggler:
					return "Ranged";
				default:
					return "Attack";
			}
		}

		public static string UtilityTypeString(this CharacterClass characterClass)
		{
			switch (characterClass) {
				case CharacterClass.Knight:
				case CharacterClass.Consular:
					return "Force";
				case CharacterClass.Trooper:
				case CharacterClass.Smuggler:
					return "Tech";
				default:
					return "Utility";
			}
		}

		/// <summary>
		/// Returns the same label for every class; the argument is not read.
		/// </summary>
		public static string MainStat(this CharacterClass characterClass)
		{
			return "Mastery";
		}
	}
}
