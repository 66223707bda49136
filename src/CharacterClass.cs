/*
 * Four character classes; Undefined, listed first, is the enum's default zero value.
 */
namespace SwtorStatsComputer
{
	public enum CharacterClass
	{
		Undefined,
		Knight,
		Consular,
		Trooper,
		Smuggler
	}
}
