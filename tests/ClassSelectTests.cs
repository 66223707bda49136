/*
 * Checks that the class combo box in MainWindow.xaml offers every class except Undefined, in enum
 * order, and that the attack and utility labels follow the chosen class, with generic labels for
 * an unknown name.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SwtorStatsComputer;
using Xunit;

public class ClassSelectTests
{
	static CharacterClass Parse(string selectedClass)
	{
		// As MainWindow.Update parses the selected item's content.
		CharacterClass characterClass;
		// Case is ignored; any name that fails to parse, including a null from a missing Content
		// attribute, becomes Undefined.
		if (!Enum.TryParse<CharacterClass>(selectedClass, true, out characterClass))
			characterClass = CharacterClass.Undefined;
		return characterClass;
	}

	[Fact]
	public void ClassBoxListsEveryClassAndTheLabelsFollowIt()
	{
		XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
		var items = XDocument.Load("window/MainWindow.xaml").Descendants(wpf + "ComboBoxItem")
			.Select(i => Parse((string)i.Attribute("Content"))).ToArray();

		// Order matters: the items must match the enum's declaration order, Knight, Consular,
		// Trooper, Smuggler.
		Assert.Equal(Enum.GetValues(typeof(CharacterClass)).Cast<CharacterClass>().Where(c => c != CharacterClass.Undefined), items);
		Assert.Equal(new[] { "Melee", "Melee", "Ranged", "Ranged" }, items.Select(c => c.AttackTypeString()));
		Assert.Equal(new[] { "Force", "Force", "Tech", "Tech" }, items.Select(c => c.UtilityTypeString()));
		// Bounty is no class name, so it parses to Undefined, which must get the generic labels.
		var unknown = Parse("Bounty");
		Assert.Equal("Attack", unknown.AttackTypeString());
		Assert.Equal("Utility", unknown.UtilityTypeString());
	}
}
