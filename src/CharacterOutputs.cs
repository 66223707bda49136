/*
 * Turns a set of CharacterProperties into expected damage, mitigation and healing figures, each
 * carried as a NumberWithError so uncertainty flows through the arithmetic. Update reads the
 * inputs and overwrites all four result properties, and AccuracyEffect reads the dodge assumption
 * held on this instance. The subtraction operator compares two computed outputs field by field, so
 * call Update on both first, since the result properties start out null.
 */
namespace SwtorStatsComputer
{
	public class CharacterOutputs
	{
		#region Public Constructors

		public CharacterOutputs()
		{
			// The dodge assumption starts at the offhand share constant, 0.1; callers can change
			// it before Update, which reads it through AccuracyEffect.
			AssumedEnemyDodgeChance = damagePortionFromOffhand;
		}

		#endregion Public Constructors

		#region Public Properties

		public double AssumedEnemyDodgeChance { get; set; }

		public NumberWithError DamageReduction { get; private set; }

		public NumberWithError ForceDamage { get; private set; }

		public NumberWithError Healing { get; private set; }

		public NumberWithError NormalDamage { get; private set; }

		#endregion Public Properties

		#region Public Methods

		public static CharacterOutputs operator -(CharacterOutputs lhs, CharacterOutputs rhs)
		{
			return new CharacterOutputs()
			{
				NormalDamage = lhs.NormalDamage - rhs.NormalDamage,
				ForceDamage = lhs.ForceDamage - rhs.ForceDamage,
				DamageReduction = lhs.DamageReduction - rhs.DamageReduction,
				Healing = lhs.Healing - rhs.Healing,
				AssumedEnemyDodgeChance = lhs.AssumedEnemyDodgeChance
			};
		}

		public void Update(CharacterProperties inputs)
		{
			// Expected hit times speed factor times hit probability times critical factor; e.g.
			// crit chance 0.3 and bonus 0.5 give a multiplier of 1 + 0.15 = 1.15.
			NormalDamage = inputs.NormalDamage.Expected *
				(1 + inputs.SpeedBonus) *
				AccuracyEffect(inputs.Accuracy, inputs.OffhandWeapon) *
				(1 + inputs.NormalCriticalChance.Constrain() * inputs.CriticalBonus.ConstrainPositive());
			ForceDamage = inputs.ForceDamage.Expected *
				(1 + inputs.SpeedBonus) *
				AccuracyEffect(inputs.Accuracy, false) *
				(1 + inputs.NormalCriticalChance.Constrain() * inputs.CriticalBonus.ConstrainPositive());
			// Layered mitigation: dodge first, armor on what is not dodged, then shield chance
			// times absorb on what passes both; e.g. dodge 0.1, reduction 0.3, shield 0.2, absorb
			// 0.25 give 0.1 + 0.27 + 0.0315 = 0.4015.
			DamageReduction = inputs.Dodge +
				(1 - inputs.Dodge) * inputs.DamageReduction +
				(1 - inputs.Dodge) * (1 - inputs.DamageReduction) * inputs.ShieldChance.Constrain() * inputs.ShieldAbsorb;
			Healing = inputs.HealAmount.Expected *
				(1 + inputs.SpeedBonus) *
				(1 + inputs.NormalCriticalChance.Constrain() * inputs.CriticalBonus.ConstrainPositive());
		}

		private NumberWithError AccuracyEffect(NumberWithError accuracy, bool secondaryWeapon)
		{
			if (secondaryWeapon) {
				// Dual wielding blends a mainhand hit rate weighted 0.9 with an offhand one
				// computed at accuracy lowered by 0.33 and weighted 0.1.
				return AccuracyEffect(accuracy, false) * (1 - damagePortionFromOffhand) +
					AccuracyEffect(accuracy - offhandAccuracyPenalty, false) * damagePortionFromOffhand;
			}

			// Accuracy above 1 cuts the enemy dodge chance one for one, floored at zero; e.g.
			// accuracy 1.05 with dodge 0.1 leaves a 0.05 miss chance and returns 1 × 0.95.
			NumberWithError missChance =
				(AssumedEnemyDodgeChance - (accuracy - 1).ConstrainPositive()).ConstrainPositive();
			return accuracy.ConstrainLessThanOne() * (1 - missChance);
		}

		#endregion Public Methods

		#region Private Fields

		private const double damagePortionFromOffhand = 0.1;
		private const double offhandAccuracyPenalty = 0.33;

		#endregion Private Fields
	}
}
