namespace SwtorStatsComputer.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings()
        {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Knight")]
        public string Class
        {
            get
            {
                return ((string)(this["Class"]));
            }
            set
            {
                this["Class"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1900")]
        public double MainStat
        {
            get
            {
                return ((double)(this["MainStat"]));
            }
            set
            {
                this["MainStat"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double Power
        {
            get
            {
                return ((double)(this["Power"]));
            }
            set
            {
                this["Power"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double CritRating
        {
            get
            {
                return ((double)(this["CritRating"]));
            }
            set
            {
                this["CritRating"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double AccuracyRating
        {
            get
            {
                return ((double)(this["AccuracyRating"]));
            }
            set
            {
                this["AccuracyRating"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double DefenseRating
        {
            get
            {
                return ((double)(this["DefenseRating"]));
            }
            set
            {
                this["DefenseRating"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        public double Armor
        {
            get
            {
                return ((double)(this["Armor"]));
            }
            set
            {
                this["Armor"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double SheildRating
        {
            get
            {
                return ((double)(this["SheildRating"]));
            }
            set
            {
                this["SheildRating"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double AbsorbRating
        {
            get
            {
                return ((double)(this["AbsorbRating"]));
            }
            set
            {
                this["AbsorbRating"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2700")]
        public double AttackMin
        {
            get
            {
                return ((double)(this["AttackMin"]));
            }
            set
            {
                this["AttackMin"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3200")]
        public double AttackMax
        {
            get
            {
                return ((double)(this["AttackMax"]));
            }
            set
            {
                this["AttackMax"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1280")]
        public double ForceMin
        {
            get
            {
                return ((double)(this["ForceMin"]));
            }
            set
            {
                this["ForceMin"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1280")]
        public double ForceMax
        {
            get
            {
                return ((double)(this["ForceMax"]));
            }
            set
            {
                this["ForceMax"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double HealMin
        {
            get
            {
                return ((double)(this["HealMin"]));
            }
            set
            {
                this["HealMin"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        public double HealMax
        {
            get
            {
                return ((double)(this["HealMax"]));
            }
            set
            {
                this["HealMax"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public double AttackCrit
        {
            get
            {
                return ((double)(this["AttackCrit"]));
            }
            set
            {
                this["AttackCrit"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("77")]
        public double CritBonus
        {
            get
            {
                return ((double)(this["CritBonus"]));
            }
            set
            {
                this["CritBonus"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("92")]
        public double Accuracy
        {
            get
            {
                return ((double)(this["Accuracy"]));
            }
            set
            {
                this["Accuracy"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public double Dodge
        {
            get
            {
                return ((double)(this["Dodge"]));
            }
            set
            {
                this["Dodge"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public double DamageReduction
        {
            get
            {
                return ((double)(this["DamageReduction"]));
            }
            set
            {
                this["DamageReduction"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double SheildChance
        {
            get
            {
                return ((double)(this["SheildChance"]));
            }
            set
            {
                this["SheildChance"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double SheildAbsorb
        {
            get
            {
                return ((double)(this["SheildAbsorb"]));
            }
            set
            {
                this["SheildAbsorb"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double EnemyDodge
        {
            get
            {
                return ((double)(this["EnemyDodge"]));
            }
            set
            {
                this["EnemyDodge"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Alacrity
        {
            get
            {
                return ((double)(this["Alacrity"]));
            }
            set
            {
                this["Alacrity"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double SpeedBonus
        {
            get
            {
                return ((double)(this["SpeedBonus"]));
            }
            set
            {
                this["SpeedBonus"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OffhandWeapon
        {
            get
            {
                return ((bool)(this["OffhandWeapon"]));
            }
            set
            {
                this["OffhandWeapon"] = value;
            }
        }
    }
}
