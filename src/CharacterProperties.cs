/*
 * Holds one character's derived combat properties as NumberWithError or DamagePair values and
 * combines them member by member. Projected asks the damage, critical, accuracy, healing and
 * defense models, all built over one DataModeler, for each property at a given Stats point. Delta
 * projects twice, with and without a stat change, and subtracts, giving what that change adds. The
 * class is XML-serializable, which is why it keeps a parameterless constructor.
 */
using System;
using System.Xml.Serialization;

namespace SwtorStatsComputer
{
	[Serializable]
	public class CharacterProperties
	{
		#region Public Constructors

		/// <summary>
		/// Initializes every property except ForceCriticalChance, so the operators never meet a
		/// null member; ForceCriticalChance stays null.
		/// </summary>
		public CharacterProperties()
		{
			NormalDamage = new DamagePair();
			ForceDamage = new DamagePair();
			HealAmount = new DamagePair();
			NormalCriticalChance = new NumberWithError();
			CriticalBonus = new NumberWithError();
			Accuracy = new NumberWithError();
			Dodge = new NumberWithError();
			DamageReduction = new NumberWithError();
			ShieldChance = new NumberWithError();
			ShieldAbsorb = new NumberWithError();
			SpeedBonus = new NumberWithError();
		}

		#endregion Public Constructors

		#region Public Properties

		public NumberWithError Accuracy { get; set; }

		public NumberWithError CriticalBonus { get; set; }

		public NumberWithError DamageReduction { get; set; }

		public NumberWithError Dodge { get; set; }

		public DamagePair ForceDamage { get; set; }

		/// <summary>
		/// Not set by the constructor, the operators or Projected, so it remains null on those
		/// instances.
		/// </summary>
		[Obsolete("Leftover from 3.0")]
		public NumberWithError ForceCriticalChance { get; set; }

		public DamagePair HealAmount { get; set; }

		/// <summary>
		/// Excluded from XML, so a deserialized instance reads false here.
		/// </summary>
		[XmlIgnore]
		public bool OffhandWeapon { get; set; }

		public DamagePair NormalDamage { get; set; }

		public NumberWithError NormalCriticalChance { get; set; }

		public NumberWithError ShieldAbsorb { get; set; }

		public NumberWithError ShieldChance { get; set; }

		public NumberWithError SpeedBonus { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Member-wise sum using the DamagePair and NumberWithError operators; OffhandWeapon comes
		/// from the left operand only and ForceCriticalChance is not carried over.
		/// </summary>
		public static CharacterProperties operator +(CharacterProperties lhs, CharacterProperties rhs)
		{
			return new CharacterProperties()
			{
				NormalDamage = lhs.NormalDamage + rhs.NormalDamage,
				ForceDamage = lhs.ForceDamage + rhs.ForceDamage,
				NormalCriticalChance = lhs.NormalCriticalChance + rhs.NormalCriticalChance,
				CriticalBonus = lhs.CriticalBonus + rhs.CriticalBonus,
				Accuracy = lhs.Accuracy + rhs.Accuracy,
				Dodge = lhs.Dodge + rhs.Dodge,
				DamageReduction = lhs.DamageReduction + rhs.DamageReduction,
				ShieldChance = lhs.ShieldChance + rhs.ShieldChance,
				ShieldAbsorb = lhs.ShieldAbsorb + rhs.ShieldAbsorb,
				HealAmount = lhs.HealAmount + rhs.HealAmount,
				SpeedBonus = lhs.SpeedBonus + rhs.SpeedBonus,
				OffhandWeapon = lhs.OffhandWeapon
			};
		}

		/// <summary>
		/// Same member-wise pattern as addition; Delta relies on it to isolate the change caused by
		/// a stat delta.
		/// </summary>
		public static CharacterProperties operator -(CharacterProperties lhs, CharacterProperties rhs)
		{
			return new CharacterProperties()
			{
				NormalDamage = lhs.NormalDamage - rhs.NormalDamage,
				ForceDamage = lhs.ForceDamage - rhs.ForceDamage,
				NormalCriticalChance = lhs.NormalCriticalChance - rhs.NormalCriticalChance,
				CriticalBonus = lhs.CriticalBonus - rhs.CriticalBonus,
				Accuracy = lhs.Accuracy - rhs.Accuracy,
				Dodge = lhs.Dodge - rhs.Dodge,
				DamageReduction = lhs.DamageReduction - rhs.DamageReduction,
				ShieldChance = lhs.ShieldChance - rhs.ShieldChance,
				ShieldAbsorb = lhs.ShieldAbsorb - rhs.ShieldAbsorb,
				HealAmount = lhs.HealAmount - rhs.HealAmount,
				SpeedBonus = lhs.SpeedBonus - rhs.SpeedBonus,
				OffhandWeapon = lhs.OffhandWeapon
			};
		}

		/// <summary>
		/// Replaces the three DamagePair members with their Center values; the other members are
		/// the same NumberWithError objects, not copies, so changing one through the result changes
		/// this instance too.
		/// </summary>
		public CharacterProperties ZeroErrorDamage()
		{
			return new CharacterProperties()
			{
				NormalDamage = NormalDamage.Center,
				ForceDamage = ForceDamage.Center,
				HealAmount = HealAmount.Center,
				NormalCriticalChance = NormalCriticalChance,
				CriticalBonus = CriticalBonus,
				Accuracy = Accuracy,
				Dodge = Dodge,
				DamageReduction = DamageReduction,
				ShieldChance = ShieldChance,
				ShieldAbsorb = ShieldAbsorb,
				SpeedBonus = SpeedBonus,
				OffhandWeapon = OffhandWeapon
			};
		}

		#endregion Public Methods

		#region Internal Methods

		/// <summary>
		/// The deltas are passed to both projections as well as added to the first, so the
		/// subtraction leaves only the part each property gains from the change; e.g. with MainStat
		/// raised by 100, each field holds what those 100 points add.
		/// </summary>
		internal static CharacterProperties Delta(Stats inputs, Stats deltas, DataModeler data)
		{
			CharacterProperties withDelta = Projected(inputs + deltas, data, deltas);
			CharacterProperties withOut = Projected(inputs, data, deltas);
			return withDelta - withOut;
		}

		internal static CharacterProperties Projected(Stats inputs, DataModeler data, Stats deltas)
		{
			// New model objects are built on every call, all reading the same DataModeler.
			DamageModel damageModel = new DamageModel(data);
			CriticalModel criticalModel = new CriticalModel(data);
			AccuracyModel accuracyModel = new AccuracyModel(data);
			HealingModel healingModel = new HealingModel(data);
			DefenseModel defenseModel = new DefenseModel(data);
			// OffhandWeapon is copied from the stats and ForceCriticalChance is left unset.
			return new CharacterProperties()
				{
					NormalDamage = new DamagePair(damageModel.NormalDamage(inputs, deltas)),
					ForceDamage = new DamagePair(damageModel.ForceDamage(inputs, deltas)),
					NormalCriticalChance = criticalModel.NormalCriticalChance(inputs, deltas),
					CriticalBonus = criticalModel.Bonus(inputs, deltas),
					Accuracy = accuracyModel.Accuracy(inputs, deltas),
					HealAmount = new DamagePair(healingModel.Healing(inputs, deltas)),
					ShieldChance = defenseModel.Chance(inputs, deltas),
					ShieldAbsorb = defenseModel.Absorb(inputs, deltas),
					DamageReduction = defenseModel.ArmorReduction(inputs, deltas),
					Dodge = defenseModel.Dodge(inputs, deltas),
					SpeedBonus = healingModel.SpeedBonus(inputs, deltas),
					OffhandWeapon = inputs.OffhandWeapon
				};
		}

		#endregion Internal Methods
	}
}
