/*
 * Runs the whole computation for a Knight built from data.xml and fixed stats and properties. The
 * averaged outputs are checked against hand-worked formulas, single-stat deltas against their
 * expected signs and errors, and the rankings against the error analysis's gains. It also checks
 * how the error categories are named and scaled, that a saved character reloads unchanged, and
 * that foreign or DTD-bearing files are refused.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SwtorStatsComputer;
using Xunit;

/// <summary>
/// Each job as MainWindow joins it: the character is filled from the settings' defaults the way
/// ReadCurrentStats, ReadDeltaStats and ReadCurrentProperties fill it, then computed as Update does.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Turns a percentage into a fraction with no error, e.g. 30 becomes 0.3.
	/// </summary>
	static NumberWithError Percent(double value)
	{
		return new NumberWithError { Value = value / 100.0 };
	}

	static Character Build(bool offhand = false, Action<Stats> deltas = null)
	{
		var character = new Character(new DataModeler(InputData.LoadXml("data.xml")));
		// TryParse writes straight into the character's CharacterClass field; a false return fails
		// the build.
		Assert.True(Enum.TryParse("Knight", true, out character.CharacterClass));

		var stats = character.CurrentStats;
		stats.MainStat = 1900;
		stats.Power = 200;
		stats.CriticalRating = 100;
		stats.AccuracyRating = 100;
		stats.Alacrity = 0;
		stats.Defense = 100;
		stats.Armor = 3000;
		stats.Shield = 100;
		stats.Absorb = 100;
		stats.OffhandWeapon = offhand;
		// A delta goes into DeltaStats only, so CurrentStats is the same in every build.
		deltas?.Invoke(character.DeltaStats);

		var properties = character.CurrentProperties;
		properties.NormalDamage.MinDamage = 2700;
		properties.NormalDamage.MaxDamage = 3200;
		properties.ForceDamage.MinDamage = 1280;
		properties.ForceDamage.MaxDamage = 1280;
		properties.HealAmount.MinDamage = 600;
		properties.HealAmount.MaxDamage = 700;
		properties.NormalCriticalChance = Percent(30);
		properties.CriticalBonus = Percent(77);
		properties.Accuracy = Percent(92);
		properties.SpeedBonus = Percent(0);
		properties.Dodge = Percent(5);
		properties.DamageReduction = Percent(25);
		properties.ShieldChance = Percent(0);
		properties.ShieldAbsorb = Percent(0);
		properties.OffhandWeapon = offhand;
		// Enemy dodge is 10%, copied to the projected outputs so both sides use the same
		// assumption.
		character.CurrentOutputs.AssumedEnemyDodgeChance = 10 / 100.0;
		character.ProjectedOutputs.AssumedEnemyDodgeChance = character.CurrentOutputs.AssumedEnemyDodgeChance;

		// These run in this order only after every input is set, so each test sees outputs, deltas
		// and rankings computed from the same values.
		character.UpdateModel();
		character.ComputeDeltas();
		character.ComputeStatRankings();
		return character;
	}

	[Fact]
	public void StartComputesTheOutputsAndTheOffhandLowersOnlyAttackDamage()
	{
		var outputs = Build().CurrentOutputs;
		// Worked: mean weapon damage (2700 + 3200) / 2 = 2950, times 0.92 accuracy, times 0.9 for
		// the enemy's 10% dodge, times 1 + 0.30 · 0.77 = 1.231 for criticals.
		Assert.Equal(2950 * 0.92 * (1 - 0.1) * (1 + 0.30 * 0.77), outputs.NormalDamage.Value, 6);
		Assert.Equal(1280 * 0.92 * (1 - 0.1) * (1 + 0.30 * 0.77), outputs.ForceDamage.Value, 6);
		// Dodge 5% plus the 25% reduction on the remaining 95%: 0.05 + 0.2375 = 0.2875.
		Assert.Equal(0.05 + 0.95 * 0.25, outputs.DamageReduction.Value, 9);
		// Healing is the mean 650 times the critical factor alone, with no accuracy or dodge
		// factor.
		Assert.Equal(650 * (1 + 0.30 * 0.77), outputs.Healing.Value, 6);

		var withOffhand = Build(offhand: true).CurrentOutputs;
		Assert.True(withOffhand.NormalDamage.Value < outputs.NormalDamage.Value);
		// The offhand lowers normal damage but leaves force damage equal to nine decimals.
		Assert.Equal(outputs.ForceDamage.Value, withOffhand.ForceDamage.Value, 9);
	}

	[Fact]
	public void MainStatChangeRaisesDamageAndAverageAttack()
	{
		var character = Build(deltas: d => d.MainStat = 73);

		// Main stat +73 must add 0.2 · 73 = 14.6 to expected normal damage, to two decimals.
		Assert.Equal(0.2 * 73, character.DeltaProperties.NormalDamage.Expected.Value, 2);
		Assert.True(character.DeltaProperties.NormalCriticalChance.Value > 0);
		Assert.Equal(0, character.DeltaProperties.Dodge.Value);
		Assert.True(character.DeltaOutputs.NormalDamage.Value > 0);
		// The Melee category's entry named by the lowercased main stat must carry the same error
		// as the normal damage delta.
		var mainStatGain = character.ComputeErrors()["Melee"].Single(s => s.Item1 == character.CharacterClass.MainStat().ToLower()).Item2;
		Assert.Equal(mainStatGain.Error, character.DeltaOutputs.NormalDamage.Error, 6);
	}

	[Fact]
	public void RankingsAreOrderedByGainAndLeaveOutStatsWithoutGain()
	{
		var character = Build();
		var rankings = new[] { character.AttackDamageImportance, character.ForceDamageImportance, character.DefenseImportance, character.HealingImportance };

		// Rankings and error categories are paired by position, so ComputeErrors' keys must run
		// attack, force, defense, healing.
		foreach (var (ranking, category) in rankings.Zip(character.ComputeErrors().Values)) {
			Assert.Equal(category.Select(s => s.Item1), ranking);
			var gains = category.Select(s => s.Item2.Value).ToArray();
			// No gain may be zero, and gains run from largest to smallest.
			Assert.All(gains, g => Assert.NotEqual(0.0, g));
			Assert.Equal(gains.OrderByDescending(g => g), gains);
		}
		// Defensive stats must not be ranked for attack damage, while defense itself must appear
		// in the defense ranking.
		Assert.Empty(character.AttackDamageImportance.Intersect(new[] { "def.", "armor", "shield", "abs." }));
		Assert.Contains("def.", character.DefenseImportance);
	}

	[Fact]
	public void ErrorAnalysisNamesCategoriesFromTheClassAndScalesMitigation()
	{
		var errors = Build().ComputeErrors();
		// Category names come from the class: a Knight gets Melee and Force, and the order is
		// fixed.
		Assert.Equal(new[] { "Melee", "Force", "Mitigation x 100", "healing" }, errors.Keys);

		var defenseGain = Build(deltas: d => d.Defense = 73).DeltaOutputs.DamageReduction.Value;
		var defense = errors["Mitigation x 100"].Single(s => s.Item1 == "def.").Item2;
		// Worked: the def. entry equals the damage-reduction gain from +73 defense times 10000.
		Assert.Equal(defenseGain * 10000.0, defense.Value, 6);
		// At least one entry must carry a nonzero error.
		Assert.Contains(errors.Values.SelectMany(c => c), s => s.Item2.Error != 0);
	}

	[Fact]
	public void SavedCharacterLoadsBackAndOtherFilesAreRefused()
	{
		var serializer = new XmlSerializer(typeof(Character));
		// DTDs are prohibited and no resolver is set, both for the round trip and for the data.xml
		// check.
		var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
		var saved = new MemoryStream();
		serializer.Serialize(saved, Build(offhand: true));

		saved.Position = 0;
		Character loaded;
		using (var reader = XmlReader.Create(saved, settings)) {
			loaded = serializer.Deserialize(reader) as Character;
		}
		Assert.Equal(CharacterClass.Knight, loaded.CharacterClass);
		Assert.Equal(1900, loaded.CurrentStats.MainStat);
		Assert.True(loaded.CurrentStats.OffhandWeapon);
		Assert.Equal(3200, loaded.CurrentProperties.NormalDamage.MaxDamage);
		Assert.Equal(0.3, loaded.CurrentProperties.NormalCriticalChance.Value);
		var resaved = new MemoryStream();
		serializer.Serialize(resaved, loaded);
		// Saving the loaded character must give byte-identical XML, so every serialized field
		// survives the round trip.
		Assert.Equal(saved.ToArray(), resaved.ToArray());

		using (var reader = XmlReader.Create("data.xml", settings)) {
			// data.xml is the file InputData.LoadXml reads, so as a Character it is refused with
			// InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => serializer.Deserialize(reader));
		}
	}

	[Fact]
	public void DataFileWithADtdIsRefused()
	{
		var file = Path.GetTempFileName();
		// A minimal InputData document with an internal entity declaration.
		File.WriteAllText(file, "<!DOCTYPE InputData [<!ENTITY e \"1\">]><InputData/>");
		try {
			var error = Assert.Throws<InvalidOperationException>(() => InputData.LoadXml(file));
			// The wrapped XmlException shows the failure is in XML parsing.
			Assert.IsType<XmlException>(error.InnerException);
		} finally {
			// The temporary file is deleted even when an assertion fails.
			File.Delete(file);
		}
	}
}
