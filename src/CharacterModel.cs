/*
 * Models a character's combat outputs from its stats and ranks which stats would raise each output
 * most. Three small models (damage, critical, healing) add per-stat contributions looked up in a
 * shared DataModeler and return NumberWithError values. Character keeps current and delta stats,
 * turns stat changes into property changes through CharacterProperties.Delta, and feeds those into
 * CharacterOutputs. It then subtracts the current outputs to get the gains. For rankings it probes
 * each stat separately by a fixed increment. DamagePair stores a min–max range and converts to and
 * from a value-plus-error form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace SwtorStatsComputer
{
    /// <summary>
    /// Adds the main-stat and power contributions, passing each stat's current value together with
    /// its change; force damage uses the same sum as normal damage.
    /// </summary>
    class DamageModel
    {
        DataModeler data;
        public DamageModel(DataModeler data)
        {
            this.data = data;
        }

        public NumberWithError NormalDamage(Stats inputs, Stats deltas)
        {
            return data.StatDamage(inputs.MainStat, deltas.MainStat) + data.PowerDamage(inputs.Power, deltas.Power);
        }

        public NumberWithError ForceDamage(Stats inputs, Stats deltas)
        {
            return NormalDamage(inputs, deltas);
        }
    }

    class CriticalModel
    {
        DataModeler data;
        public CriticalModel(DataModeler data) { this.data = data; }

        public NumberWithError NormalCriticalChance(Stats inputs, Stats deltas)
        {
            // Both contributions are summed before scaling, so a combined 25 becomes 0.25.
            return (data.StatCrit(inputs.MainStat, deltas.MainStat) + data.Critical(inputs.CriticalRating, deltas.CriticalRating)) / 100.0;
        }

        public NumberWithError ForceCriticalChance(Stats inputs, Stats deltas)
        {
            return NormalCriticalChance(inputs, deltas);
        }

        public NumberWithError Bonus(Stats inputs, Stats deltas)
        {
            // Unlike the chance above, this uses only the critical rating term, with no main-stat
            // term, and applies the same division by 100.
            return data.Critical(inputs.CriticalRating, deltas.CriticalRating) / 100.0;
        }
    }

    class HealingModel
    {
        DataModeler data;
        public HealingModel(DataModeler data) { this.data = data; }

        public NumberWithError Healing(Stats inputs, Stats deltas)
        {
            return data.StatHealing(inputs.MainStat, deltas.MainStat) + data.PowerHealing(inputs.Power, deltas.Power);
        }

        public NumberWithError SpeedBonus(Stats inputs, Stats deltas)
        {
            // The alacrity contribution is divided by 100, so 5 becomes 0.05.
            return data.Alacrity(inputs.Alacrity, deltas.Alacrity) / 100.0;
        }
    }

    [Serializable]
    public class Character
    {
        /// <summary>
        /// Size of each single-stat probe in AllOutputDeltas: one stat at a time is raised by 73
        /// while all others stay unchanged.
        /// </summary>
        public const double deltaAmount = 73.0;
        public CharacterClass CharacterClass;

        /// <summary>
        /// The parameterless constructor used by XmlSerializer never assigns this readonly field,
        /// and it leaves the outputs and delta containers null. Computing methods therefore need an
        /// instance built with the internal constructor.
        /// </summary>
        [XmlIgnore]
        readonly DataModeler Data;

        public Character()
        {
        }

        /// <summary>
        /// Starts every container empty and every importance array empty, so the rankings read as
        /// empty lists until the first computation.
        /// </summary>
        internal Character(DataModeler data)
        {
            CurrentStats = new Stats();
            DeltaStats = new Stats();
            CurrentProperties = new CharacterProperties();
            DeltaProperties = new CharacterProperties();
            CurrentOutputs = new CharacterOutputs();
            ProjectedOutputs = new CharacterOutputs();
            DeltaOutputs = new CharacterOutputs();
            AttackDamageImportance = new string[] { };
            ForceDamageImportance = new string[] { };
            DefenseImportance = new string[] { };
            HealingImportance = new string[] { };
            this.Data = data;
        }

        public Stats CurrentStats { get; set; }
        /// <summary>
        /// Only CharacterClass, CurrentStats and CurrentProperties are written to XML; deltas,
        /// outputs and rankings are rebuilt after loading.
        /// </summary>
        [XmlIgnore]
        public Stats DeltaStats { get; private set; }

        public CharacterProperties CurrentProperties { get; set; }
        [XmlIgnore]
        public CharacterProperties DeltaProperties { get; private set; }

        [XmlIgnore]
        internal CharacterOutputs CurrentOutputs { get; private set; }
        [XmlIgnore]
        internal CharacterOutputs ProjectedOutputs { get; private set; }
        [XmlIgnore]
        internal CharacterOutputs DeltaOutputs { get; private set; }

        [XmlIgnore]
        public string[] AttackDamageImportance { get; private set; }
        [XmlIgnore]
        public string[] ForceDamageImportance { get; private set; }
        [XmlIgnore]
        public string[] DefenseImportance { get; private set; }
        [XmlIgnore]
        public string[] HealingImportance { get; private set; }

        /// <summary>
        /// The order matters here. CurrentOutputs must be refreshed before the subtraction and
        /// before ComputeStatRankings, because OutputDelta subtracts CurrentOutputs and copies its
        /// dodge assumption.
        /// </summary>
        public void ComputeDeltas()
        {
            // Converts the pending stat changes into property changes using Data's current model.
            DeltaProperties = CharacterProperties.Delta(CurrentStats, DeltaStats, Data);

            CurrentOutputs.Update(CurrentProperties.ZeroErrorDamage());
            ProjectedOutputs.Update(CurrentProperties.ZeroErrorDamage() + DeltaProperties);
            // This is the difference between the projection (current plus delta properties, the
            // current ones with ZeroErrorDamage as for CurrentOutputs) and the current outputs.
            // The rankings below are refreshed from the current state at the end.
            DeltaOutputs = ProjectedOutputs - CurrentOutputs;
            ComputeStatRankings();
        }

        /// <summary>
        /// For each output, keeps only the probe names whose gain is nonzero and orders them by
        /// gain, largest first. An array can therefore hold fewer than the nine probes.
        /// </summary>
        public void ComputeStatRankings()
        {
            var deltasPerOutputDictionary = AllOutputDeltas();

            AttackDamageImportance = deltasPerOutputDictionary.Where(p => p.Value.NormalDamage.Value != 0.0).OrderByDescending(s => s.Value.NormalDamage).Select(s => s.Key).ToArray();
            ForceDamageImportance = deltasPerOutputDictionary.Where(p => p.Value.ForceDamage.Value != 0.0).OrderByDescending(s => s.Value.ForceDamage).Select(s => s.Key).ToArray();
            DefenseImportance = deltasPerOutputDictionary.Where(p => p.Value.DamageReduction.Value != 0.0).OrderByDescending(s => s.Value.DamageReduction).Select(s => s.Key).ToArray();
            HealingImportance = deltasPerOutputDictionary.Where(p => p.Value.Healing.Value != 0.0).OrderByDescending(s => s.Value.Healing).Select(s => s.Key).ToArray();
        }

        /// <summary>
        /// Uses the same filter and order as the rankings but pairs each stat name with its gain,
        /// error included. The first two keys are labels taken from the character class.
        /// </summary>
        public Dictionary<string, Tuple<string, NumberWithError>[]> ComputeErrors()
        {
            var deltasPerOutputDictionary = AllOutputDeltas();
            return new Dictionary<string, Tuple<string, NumberWithError>[]>
            {
                { CharacterClass.AttackTypeString(), deltasPerOutputDictionary.Where(p => p.Value.NormalDamage.Value != 0.0).OrderByDescending(s => s.Value.NormalDamage).Select(s => Tuple.Create(s.Key, s.Value.NormalDamage)).ToArray() },
                { CharacterClass.UtilityTypeString(), deltasPerOutputDictionary.Where(p => p.Value.ForceDamage.Value != 0.0).OrderByDescending(s => s.Value.ForceDamage).Select(s => Tuple.Create(s.Key, s.Value.ForceDamage)).ToArray() },
                { "Mitigation x 100", deltasPerOutputDictionary.Where(p => p.Value.DamageReduction.Value != 0.0).OrderByDescending(s => s.Value.DamageReduction).Select(s => Tuple.Create(s.Key, s.Value.DamageReduction * 10000.0)).ToArray() },
                { "healing", deltasPerOutputDictionary.Where(p => p.Value.Healing.Value != 0.0).OrderByDescending(s => s.Value.Healing).Select(s => Tuple.Create(s.Key, s.Value.Healing)).ToArray() },
            };
        }

        private Dictionary<string, CharacterOutputs> AllOutputDeltas()
        {
            // Keys must be distinct. If the lowercased main stat name equals another key such as
            // "power", the collection initializer throws.
            var deltaStatsForImportanceDictionary = new Dictionary<string, Stats>
            {
                { CharacterClass.MainStat().ToLower(), new Stats{ MainStat = deltaAmount } },
                { "power", new Stats{ Power = deltaAmount } },
                { "crit", new Stats{ CriticalRating = deltaAmount } },
                { "acc.", new Stats{ AccuracyRating = deltaAmount } },
                { "def.", new Stats{ Defense = deltaAmount } },
                { "armor", new Stats{ Armor = deltaAmount } },
                { "shield", new Stats{ Shield = deltaAmount } },
                { "abs.", new Stats{ Absorb = deltaAmount } },
                { "alac.", new Stats{ Alacrity = deltaAmount } },
            };

            return deltaStatsForImportanceDictionary.ToDictionary(p => p.Key, p => OutputDelta(p.Value));
        }

        /// <summary>
        /// Computes the gain from one probe as the projected outputs minus the current outputs. The
        /// projection reuses the current properties with ZeroErrorDamage, the same way
        /// ComputeDeltas does.
        /// </summary>
        CharacterOutputs OutputDelta(Stats deltaStats)
        {
            var newDeltas = CharacterProperties.Delta(CurrentStats, deltaStats, Data);
            // Copies the dodge assumption so the projection is computed under the same enemy dodge
            // chance as CurrentOutputs.
            var output = new CharacterOutputs {AssumedEnemyDodgeChance = CurrentOutputs.AssumedEnemyDodgeChance};
            output.Update(CurrentProperties.ZeroErrorDamage() + newDeltas);
            return output - CurrentOutputs;
        }

        internal void UpdateModel()
        {
            Data.UpdateModel(CurrentStats);
        }
    }

    /// <summary>
    /// Stores a range as separate bounds. Expected turns it into a midpoint with half the width as
    /// its error, so 100 and 140 give 120 with error 20. The NumberWithError constructor reverses
    /// this, turning 120 with error 20 back into 100 and 140.
    /// </summary>
    [Serializable]
    public class DamagePair
    {
        public double MinDamage { get; set; }
        [XmlIgnore]
        public NumberWithError Expected { get { return new NumberWithError() { Value = (MinDamage + MaxDamage) / 2, Error = (MaxDamage - MinDamage) / 2 }; } }
        public double MaxDamage { get; set; }

        public DamagePair() { }
        public DamagePair(NumberWithError value)
        {
            MinDamage = value.Value - value.Error;
            MaxDamage = value.Value + value.Error;
        }

        /// <summary>
        /// Adds the bounds pairwise, so the widths add up as well: (100,140) + (10,20) gives
        /// (110,160).
        /// </summary>
        public static DamagePair operator +(DamagePair lhs, DamagePair rhs)
        {
            return new DamagePair { MinDamage = lhs.MinDamage + rhs.MinDamage, MaxDamage = lhs.MaxDamage + rhs.MaxDamage };
        }

        public static DamagePair operator -(DamagePair lhs, DamagePair rhs)
        {
            return new DamagePair { MinDamage = lhs.MinDamage - rhs.MinDamage, MaxDamage = lhs.MaxDamage - rhs.MaxDamage };
        }

        /// <summary>
        /// A plain number shifts both bounds by the same amount and leaves the width unchanged.
        /// </summary>
        public static DamagePair operator +(DamagePair lhs, double rhs)
        {
            return new DamagePair { MinDamage = lhs.MinDamage + rhs, MaxDamage = lhs.MaxDamage + rhs };
        }

        public static DamagePair operator -(DamagePair lhs, double rhs)
        {
            return new DamagePair { MinDamage = lhs.MinDamage - rhs, MaxDamage = lhs.MaxDamage - rhs };
        }

        /// <summary>
        /// Collapses the range to zero width at its midpoint, so (100,140) becomes (120,120).
        /// </summary>
        public DamagePair Center
        {
            get
            {
                var value = (MinDamage + MaxDamage) / 2.0;
                return new DamagePair { MinDamage = value, MaxDamage = value };
            }
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", MinDamage, MaxDamage);
        }
    }
}
