/*
 * Code-behind for a WPF window in which the user types a character's stats and derived properties,
 * and the window shows computed outputs, per-stat changes and stat rankings. Every path that
 * recomputes goes through Update(string): the class-selection change, an input change and a
 * character load. That method copies the form into the single shared character, runs its model,
 * delta and ranking steps in order, and writes the results back to labels. Form values persist in
 * two ways: application settings restored at startup and written on close, and XML files that
 * serialize the Character type through file dialogs. The isInitialized flag makes Update do
 * nothing until the constructor has filled the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using SwtorStatsComputer;

namespace SwtorStatsComputer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays false while InitializeComponent and ReadSettings run, so any handler raised while
        /// controls are built or filled returns at once; it becomes true only in the constructor,
        /// right before the first full Update.
        /// </summary>
        bool isInitialized = false;
        /// <summary>
        /// The one Character instance used for every computation and for saving; it is built once
        /// from data.xml through InputData.LoadXml and a DataModeler, and loading a file copies
        /// values into the controls instead of replacing this object.
        /// </summary>
        readonly Character character = new Character(new DataModeler(InputData.LoadXml("data.xml")));

        public MainWindow()
        {
            InitializeComponent();
            // Settings fill the controls while isInitialized is still false, so partially filled
            // forms are never computed.
            ReadSettings();


            isInitialized = true;
            // One explicit computation after the form is complete, using whatever class text the
            // settings restored.
            Update(ClassSelect.Text);   
        }

        private void ReadSettings()
        {
            // Percent fields are restored exactly as they were saved from the text boxes, for
            // example 25 for a 25% critical chance, so no scaling is needed here, unlike in the
            // overload that takes a Character.
            ClassSelect.Text = Properties.Settings.Default.Class;
            Main.Text = Properties.Settings.Default.MainStat.ToString();
            Power.Text = Properties.Settings.Default.Power.ToString();
            CritRating.Text = Properties.Settings.Default.CritRating.ToString();
            AccRat.Text = Properties.Settings.Default.AccuracyRating.ToString();
            AlacrityRat.Text = Properties.Settings.Default.Alacrity.ToString();
            DefRat.Text = Properties.Settings.Default.DefenseRating.ToString();
            Armor.Text = Properties.Settings.Default.Armor.ToString();
            ShieldRat.Text = Properties.Settings.Default.SheildRating.ToString();
            AbsorbRat.Text = Properties.Settings.Default.AbsorbRating.ToString();
            AttackMin.Text = Properties.Settings.Default.AttackMin.ToString();
            AttackMax.Text = Properties.Settings.Default.AttackMax.ToString();
            ForceMin.Text = Properties.Settings.Default.ForceMin.ToString();
            ForceMax.Text = Properties.Settings.Default.ForceMax.ToString();
            HealMin.Text = Properties.Settings.Default.HealMin.ToString();
            HealMax.Text = Properties.Settings.Default.HealMax.ToString();
            AttCrit.Text = Properties.Settings.Default.AttackCrit.ToString();
            CritBonus.Text = Properties.Settings.Default.CritBonus.ToString();
            Accuracy.Text = Properties.Settings.Default.Accuracy.ToString();
            Alacrity.Text = Properties.Settings.Default.SpeedBonus.ToString();
            Dodge.Text = Properties.Settings.Default.Dodge.ToString();
            DrReduce.Text = Properties.Settings.Default.DamageReduction.ToString();
            ShieldChance.Text = Properties.Settings.Default.SheildChance.ToString();
            ShieldAbsorb.Text = Properties.Settings.Default.SheildAbsorb.ToString();
            EnemyDodgeChance.Text = Properties.Settings.Default.EnemyDodge.ToString();
            OffhandWeapon.IsChecked = Properties.Settings.Default.OffhandWeapon;
        }

        private void ReadSettings(Character loadedCharacter)
        {
            // Character holds chance-type properties as fractions, so each one is multiplied by
            // 100 for display, for example 0.25 becomes "25"; the enemy dodge box is not part of
            // Character and keeps its current text.
            ClassSelect.Text = loadedCharacter.CharacterClass.ToString();
            Main.Text = loadedCharacter.CurrentStats.MainStat.ToString();
            Power.Text = loadedCharacter.CurrentStats.Power.ToString();
            CritRating.Text = loadedCharacter.CurrentStats.CriticalRating.ToString();
            AccRat.Text = loadedCharacter.CurrentStats.AccuracyRating.ToString();
            AlacrityRat.Text = loadedCharacter.CurrentStats.Alacrity.ToString();
            DefRat.Text = loadedCharacter.CurrentStats.Defense.ToString();
            Armor.Text = loadedCharacter.CurrentStats.Armor.ToString();
            ShieldRat.Text = loadedCharacter.CurrentStats.Shield.ToString();
            AbsorbRat.Text = loadedCharacter.CurrentStats.Absorb.ToString();
            AttackMin.Text = loadedCharacter.CurrentProperties.NormalDamage.MinDamage.ToString();
            AttackMax.Text = loadedCharacter.CurrentProperties.NormalDamage.MaxDamage.ToString();
            ForceMin.Text = loadedCharacter.CurrentProperties.ForceDamage.MinDamage.ToString();
            ForceMax.Text = loadedCharacter.CurrentProperties.ForceDamage.MaxDamage.ToString();
            HealMin.Text = loadedCharacter.CurrentProperties.HealAmount.MinDamage.ToString();
            HealMax.Text = loadedCharacter.CurrentProperties.HealAmount.MaxDamage.ToString();
            AttCrit.Text = (loadedCharacter.CurrentProperties.NormalCriticalChance.Value*100).ToString();
            CritBonus.Text = (loadedCharacter.CurrentProperties.CriticalBonus.Value * 100).ToString();
            Accuracy.Text = (loadedCharacter.CurrentProperties.Accuracy.Value * 100).ToString();
            Alacrity.Text = (loadedCharacter.CurrentProperties.SpeedBonus.Value * 100).ToString();
            Dodge.Text = (loadedCharacter.CurrentProperties.Dodge.Value * 100).ToString();
            DrReduce.Text = (loadedCharacter.CurrentProperties.DamageReduction.Value * 100).ToString();
            ShieldChance.Text = (loadedCharacter.CurrentProperties.ShieldChance.Value * 100).ToString();
            ShieldAbsorb.Text = (loadedCharacter.CurrentProperties.ShieldAbsorb.Value * 100).ToString();   
            OffhandWeapon.IsChecked = loadedCharacter.CurrentStats.OffhandWeapon;
        }

        private void WriteSettings()
        {
            // Any box whose text does not parse is saved as 0 through Parse, so the next start
            // shows 0 instead of the invalid text.
            Properties.Settings.Default.Class = ClassSelect.Text;
            Properties.Settings.Default.MainStat = Parse(Main.Text);
            Properties.Settings.Default.Power = Parse(Power.Text);
            Properties.Settings.Default.CritRating = Parse(CritRating.Text);
            Properties.Settings.Default.AccuracyRating = Parse(AccRat.Text);
            Properties.Settings.Default.Alacrity = Parse(AlacrityRat.Text);
            Properties.Settings.Default.DefenseRating = Parse(DefRat.Text);
            Properties.Settings.Default.Armor = Parse(Armor.Text);
            Properties.Settings.Default.SheildRating = Parse(ShieldRat.Text);
            Properties.Settings.Default.AbsorbRating = Parse(AbsorbRat.Text);
            Properties.Settings.Default.AttackMin = Parse(AttackMin.Text);
            Properties.Settings.Default.AttackMax = Parse(AttackMax.Text);
            Properties.Settings.Default.ForceMin = Parse(ForceMin.Text);
            Properties.Settings.Default.ForceMax = Parse(ForceMax.Text);
            Properties.Settings.Default.HealMin = Parse(HealMin.Text);
            Properties.Settings.Default.HealMax = Parse(HealMax.Text);
            Properties.Settings.Default.AttackCrit = Parse(AttCrit.Text);
            Properties.Settings.Default.CritBonus = Parse(CritBonus.Text);
            Properties.Settings.Default.Accuracy = Parse(Accuracy.Text);
            Properties.Settings.Default.SpeedBonus = Parse(Alacrity.Text);
            Properties.Settings.Default.Dodge = Parse(Dodge.Text);
            Properties.Settings.Default.DamageReduction = Parse(DrReduce.Text);
            Properties.Settings.Default.SheildChance = Parse(ShieldChance.Text);
            Properties.Settings.Default.SheildAbsorb = Parse(ShieldAbsorb.Text);
            Properties.Settings.Default.EnemyDodge = Parse(EnemyDodgeChance.Text);
            // IsChecked is a nullable bool; comparing with true turns an indeterminate (null)
            // state into false.
            Properties.Settings.Default.OffhandWeapon = OffhandWeapon.IsChecked == true;
            // Without Save the assignments above would last only for this run.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Invoked when the selected class changes
        /// </summary>
        private void Update(object sender, SelectionChangedEventArgs e)
        {
            // The handler takes the class from the newly selected item's content instead of
            // ClassSelect.Text.
            if (e.AddedItems.Count > 0)
            {
                Update((e.AddedItems[0] as ContentControl).Content.ToString());
                return;
            }

            // When nothing was added, for example when the selection is cleared, null is passed,
            // which Update turns into CharacterClass.Undefined.
            Update(null);
        }

        /// <summary>
        /// Invoked when an input value changes
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Update(object sender, RoutedEventArgs e)
        {
            Update(ClassSelect.Text);
        }

        /// <summary>
        /// Pulls information from text boxes and puts into the character objects, then triggers calculations.
        /// </summary>
        private void Update(string selectedClass)
        {
            // Guards against computing during construction; see isInitialized.
            if (!isInitialized)
                // if main window is not yet loaded, return.
                return;

             // Matching ignores case and writes straight into the character's field; null, empty
             // or unknown text fails and is replaced by Undefined.
             if (!Enum.TryParse<CharacterClass>(selectedClass, true, out character.CharacterClass))
                 character.CharacterClass = CharacterClass.Undefined;

             // Labels are set right after the class is resolved, because their wording depends on
             // it.
             UpdateLabels();

            // All inputs (current stats, delta stats and current properties) are copied into the
            // character before UpdateModel, so the model never sees a mix of old and new values.
            ReadCurrentStats();
            ReadDeltaStats();

            ReadCurrentProperties();
            // The box holds a percent, so 10 becomes 0.1; the same value is copied to the
            // projected outputs so that current and projected results share one enemy dodge
            // assumption.
            character.CurrentOutputs.AssumedEnemyDodgeChance = Parse(EnemyDodgeChance.Text)/100;
            character.ProjectedOutputs.AssumedEnemyDodgeChance = character.CurrentOutputs.AssumedEnemyDodgeChance;

            // The print methods below read what these three calls leave on the character, so
            // printing must come after them.
            character.UpdateModel();

            character.ComputeDeltas();
            character.ComputeStatRankings();

            PrintDeltaProperties();
            PrintOutputs();
        }

        private void PrintOutputs()
        {
            // Current outputs are shown with one decimal and deltas with two; damage reduction, a
            // fraction, is scaled to a percent in both.
            AverageAttackCurrent.Content = character.CurrentOutputs.NormalDamage.Value.ToString("0.0");
            AverageForceCurrent.Content = character.CurrentOutputs.ForceDamage.Value.ToString("0.0");
            AverageDRCurrent.Content = (character.CurrentOutputs.DamageReduction.Value*100).ToString("0.0");
            AverageHealCurrent.Content = character.CurrentOutputs.Healing.Value.ToString("0.0");

            AverageAttackDelta.Content = character.DeltaOutputs.NormalDamage.Value.ToString("0.00");
            AverageForceDelta.Content = character.DeltaOutputs.ForceDamage.Value.ToString("0.00");
            AverageDRDelta.Content = (character.DeltaOutputs.DamageReduction.Value * 100).ToString("0.00");
            AverageHealDelta.Content = character.DeltaOutputs.Healing.Value.ToString("0.00");
        }

        /// <summary>
        /// Prints the full set of change of resulting effects per unit increase in stat.
        /// </summary>
        private void PrintDeltaProperties()
        {
            // Shows how much each expected amount and each percentage property changes for the
            // delta stats entered, two decimals each; fractions are multiplied by 100.
            DeltaAttack.Content = character.DeltaProperties.NormalDamage.Expected.Value.ToString("0.00");
            DeltaForce.Content = character.DeltaProperties.ForceDamage.Expected.Value.ToString("0.00");
            DeltaHeal.Content = character.DeltaProperties.HealAmount.Expected.Value.ToString("0.00");

            DeltaAttCrit.Content = (character.DeltaProperties.NormalCriticalChance.Value * 100).ToString("0.00");
            DeltaCritBonus.Content = (character.DeltaProperties.CriticalBonus.Value * 100).ToString("0.00");
            DeltaAccuracy.Content = (character.DeltaProperties.Accuracy.Value * 100).ToString("0.00");
            DeltaAlacrity.Content = (character.DeltaProperties.SpeedBonus.Value * 100).ToString("0.00");
            DeltaDodge.Content = (character.DeltaProperties.Dodge.Value * 100).ToString("0.00");
            DeltaDR.Content = (character.DeltaProperties.DamageReduction.Value * 100).ToString("0.00");
            DeltaShieldChance.Content = (character.DeltaProperties.ShieldChance.Value * 100).ToString("0.00");
            DeltaShieldAbsorb.Content = (character.DeltaProperties.ShieldAbsorb.Value * 100).ToString("0.00");

            // Each importance sequence is shown as a comma-separated list in the order the
            // character produced it; an empty sequence gives an empty label.
            StatRankingAttack.Content = string.Join(",", character.AttackDamageImportance);
            StatRankingForce.Content = string.Join(",", character.ForceDamageImportance);
            StatRankingDefense.Content = string.Join(",", character.DefenseImportance);
            StatRankingHealing.Content = string.Join(",", character.HealingImportance);
        }

        /// <summary>
        /// Reads the current updatedproperties.
        /// </summary>
        private void ReadCurrentProperties()
        {
            // Minimum and maximum amounts are taken as entered; each percent box is wrapped in a
            // NumberWithError with zero error and divided by 100, so "12.5" becomes 0.125.
            character.CurrentProperties.NormalDamage.MinDamage = Parse(AttackMin.Text);
            character.CurrentProperties.NormalDamage.MaxDamage = Parse(AttackMax.Text);
            character.CurrentProperties.ForceDamage.MinDamage = Parse(ForceMin.Text);
            character.CurrentProperties.ForceDamage.MaxDamage = Parse(ForceMax.Text);
            character.CurrentProperties.HealAmount.MinDamage = Parse(HealMin.Text);
            character.CurrentProperties.HealAmount.MaxDamage = Parse(HealMax.Text);

            character.CurrentProperties.NormalCriticalChance = ParseNumber(AttCrit.Text)/100.0;
            character.CurrentProperties.CriticalBonus = ParseNumber(CritBonus.Text) / 100.0;
            character.CurrentProperties.Accuracy = ParseNumber(Accuracy.Text) / 100.0;
            character.CurrentProperties.SpeedBonus = ParseNumber(Alacrity.Text) / 100.0;
            character.CurrentProperties.Dodge = ParseNumber(Dodge.Text) / 100.0;
            character.CurrentProperties.DamageReduction = ParseNumber(DrReduce.Text) / 100.0;
            character.CurrentProperties.ShieldChance = ParseNumber(ShieldChance.Text) / 100.0;
            character.CurrentProperties.ShieldAbsorb = ParseNumber(ShieldAbsorb.Text) / 100.0;
            // The offhand flag is stored here as well as in CurrentStats (see ReadCurrentStats),
            // so both parts of the character agree.
            character.CurrentProperties.OffhandWeapon = OffhandWeapon.IsChecked == true;

        }

        /// <summary>
        /// Reads the  delta stats from the user form
        /// </summary>
        private void ReadDeltaStats()
        {
            // Delta stats come from their own boxes; unlike current stats they are never written
            // to or restored from settings, and loading a character does not fill them.
            character.DeltaStats.MainStat = Parse(DeltaMain.Text);
            character.DeltaStats.Power = Parse(DeltaPower.Text);
            character.DeltaStats.CriticalRating = Parse(DeltaCritRating.Text);
            character.DeltaStats.AccuracyRating = Parse(DeltaAccRat.Text);
            character.DeltaStats.Alacrity = Parse(DeltaAlacrityRat.Text);
            character.DeltaStats.Defense = Parse(DeltaDefRat.Text);
            character.DeltaStats.Armor = Parse(DeltaArmor.Text);
            character.DeltaStats.Shield = Parse(DeltaShieldRat.Text);
            character.DeltaStats.Absorb = Parse(DeltaAbsorbRat.Text);
        }

        /// <summary>
        /// Reads the current stats from the user form
        /// </summary>
        private void ReadCurrentStats()
        {
            // These are the same boxes that WriteSettings saves and that both ReadSettings
            // overloads fill.
            character.CurrentStats.MainStat = Parse(Main.Text);
            character.CurrentStats.Power = Parse(Power.Text);
            character.CurrentStats.CriticalRating = Parse(CritRating.Text);
            character.CurrentStats.AccuracyRating = Parse(AccRat.Text);
            character.CurrentStats.Alacrity = Parse(AlacrityRat.Text);
            character.CurrentStats.Defense = Parse(DefRat.Text);
            character.CurrentStats.Armor = Parse(Armor.Text);
            character.CurrentStats.Shield = Parse(ShieldRat.Text);
            character.CurrentStats.Absorb = Parse(AbsorbRat.Text);
            character.CurrentStats.OffhandWeapon = OffhandWeapon.IsChecked == true;
        }

        /// <summary>
        /// Parses the specified string and returns the value as a double. If it fails to parse, it will return zero.
        /// </summary>
        /// <param name="p">The string to parse.</param>
        /// <returns></returns>
        double Parse(string p)
        {
            // TryParse uses the current culture; blank, null or malformed text gives 0, so an
            // empty box counts as a zero stat and no exception reaches the UI.
            double v;
            if (!double.TryParse(p, out v))
                return 0;
            return v;
        }

        /// <summary>
        /// Wraps a parsed form value as an exact number: Error is always 0, and only computed
        /// results can carry an error.
        /// </summary>
        NumberWithError ParseNumber(string p)
        {
            return new NumberWithError()
                {
                Value = Parse(p),
                Error = 0
            };
        }

        /// <summary>
        /// Updates labels to perspective of a specified class
        /// </summary>
        void UpdateLabels()
        {
            // The wording follows the class resolved in Update; an Undefined class still goes
            // through the same CharacterClass extension methods.
            LabelAccuracy.Content = string.Format("{0} accuracy", character.CharacterClass.AttackTypeString());
            LabelAttack.Content = string.Format("{0} damage", character.CharacterClass.AttackTypeString());
            LabelForceAttack.Content = string.Format("{0} attack damage", character.CharacterClass.UtilityTypeString());
            LabelAttackCritical.Content = string.Format("{0} critical chance", character.CharacterClass.AttackTypeString());
            LabelAverageAttack.Content = string.Format("Average {0} damage", character.CharacterClass.AttackTypeString().ToLower());
            LabelAverageForce.Content = string.Format("Average {0} damage", character.CharacterClass.UtilityTypeString().ToLower());
            LabelMainStat.Content = character.CharacterClass.MainStat();
        }

        /// <summary>
        /// Runs on the window's closing event and never sets Cancel, so the form is saved each time
        /// the window closes.
        /// </summary>
        private void SaveSettings(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WriteSettings();
        }

        /// <summary>
        /// Lets the user pick one existing XML file, deserializes a Character from it, shows its
        /// values in the form and recomputes.
        /// </summary>
        private void LoadCharacter(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog()
                {
                   AddExtension = true,
                   CheckFileExists = true,
                   DefaultExt = "xml",
                   Multiselect = false,
                   ValidateNames = true,
                   Filter = "XML Document|*.xml"
                };

            if (openFileDialog.ShowDialog(this) == true)
            {
                Character loadedCharacter;

                // The reader prohibits DTDs and has no XmlResolver, so the document cannot pull in
                // external entities or resources while it is read.
                using (Stream file = openFileDialog.OpenFile())
                using (var reader = System.Xml.XmlReader.Create(file, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Character));

                    try
                    {
                        // The as cast gives null if the root is not a Character; XmlSerializer
                        // reports malformed or mismatched XML as InvalidOperationException, which
                        // is also turned into null so that both cases show the same error box.
                        loadedCharacter = xmlSerializer.Deserialize(reader) as Character;
                    }
                    catch (InvalidOperationException)
                    {
                        loadedCharacter = null;
                    }
                }

                if (loadedCharacter != null)
                {
                    // Only the fields that ReadSettings(Character) copies are used, and only
                    // through the text boxes; the loaded object is then discarded.
                    ReadSettings(loadedCharacter);

                    // Update reads the boxes back into the live character, so percentages pass
                    // through the ×100 display and ÷100 parse round trip.
                    Update(ClassSelect.Text);

                }
                else
                    MessageBox.Show("Invalid file.", "Error Loading", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Serializes the live character in the state the last Update left it, which is not
        /// necessarily the current form text if a change has not triggered an Update.
        /// </summary>
        private void SaveCharacter(object sender, RoutedEventArgs e)
        {
            // OverwritePrompt asks before replacing an existing file; CheckFileExists is off so
            // new names are allowed.
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                AddExtension = true,
                CheckFileExists = false,
                DefaultExt = "xml",
                OverwritePrompt = true,
                ValidateNames = true,
                Filter = "XML Document|*.xml"
            };

            if (saveFileDialog.ShowDialog(this) == true)
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Character));
                // OpenFile on a SaveFileDialog creates or truncates the chosen file, and the using
                // block closes it even if serialization throws.
                using (Stream file = saveFileDialog.OpenFile())
                {
                    xmlSerializer.Serialize(file, character);
                }
            }

            
        }

        /// <summary>
        /// Shows the output of ComputeErrors for the current character state without running Update
        /// first.
        /// </summary>
        private void ErrorAnalysis(object sender, RoutedEventArgs e)
        {
            var result = character.ComputeErrors();

            // ComputeErrors is grouped by category key; each entry gives a stat label and a
            // NumberWithError, shown with one decimal and an absolute error to three decimals;
            // categories are separated by blank lines, and the header names the static
            // Character.deltaAmount added to each stat.
            MessageBox.Show("Contribution from +" + Character.deltaAmount + " of each stat:" + Environment.NewLine + Environment.NewLine +
                            string.Join(Environment.NewLine + Environment.NewLine, result.Select(
                                cat =>
                                cat.Key + ":" + Environment.NewLine + string.Join(Environment.NewLine,
                                                                                  cat.Value.Select(
                                                                                      stat => 
                                                                                      string.Format("\t{0}:\t{1:0.0}\t+/- {2:0.000}", stat.Item1, stat.Item2.Value, Math.Abs(stat.Item2.Error)))

                                )
                            )
                            ), @"Contributions by stat");
        }

        /// <summary>
        /// Selects the whole text when a box gains keyboard focus, so typing replaces the value
        /// instead of being added to it.
        /// </summary>
        private void SelectOnFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            textbox.SelectAll();
        }
    }
}
