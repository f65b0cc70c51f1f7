namespace braraVia.SelraTix.XPlanGML.Properties
{
    /// <summary>
    /// Stark typisierte Ressourcenklasse für Resources.resx: die SQL-Anweisungen, mit denen Version10001 die
    /// generierten Formulare des XPlanGML-Datenmodells in den Systemtabellen nachbearbeitet.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("braraVia.SelraTix.XPlanGML.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>Paare "Tabelle|FID_-Feld" und Name der Klasse, auf die das Feld verweist (Oracle-Syntax).</summary>
        internal static string GetDestClassesOracle => ResourceManager.GetString("GetDestClassesOracle");
        /// <summary>Steuerelemente der Ja/Nein-Felder (NUMBER(1,0)) werden Kontrollkästchen mit dem Wert 1 für "ja".</summary>
        internal static string SqlUpdateCheckboxTrue => ResourceManager.GetString("SqlUpdateCheckboxTrue");
        /// <summary>Kontrollkästchen bekommen den Wert 0 für "nein".</summary>
        internal static string SqlUpdateCheckboxFalse => ResourceManager.GetString("SqlUpdateCheckboxFalse");
        /// <summary>Steuerelemente der Datumsfelder werden Datumsfelder (SQL Server: Typ DATETIME).</summary>
        internal static string SqlUpdateDateControlSQLServer => ResourceManager.GetString("SqlUpdateDateControlSQLServer");
        /// <summary>Steuerelemente der Datumsfelder werden Datumsfelder (Oracle: Typ DATE).</summary>
        internal static string SqlUpdateDateControlOracle => ResourceManager.GetString("SqlUpdateDateControlOracle");
        /// <summary>Zahlenfelder mit Nachkommastellen bekommen ein Zahlenformat (SQL Server: Typ NUMERIC).</summary>
        internal static string SqlUpdateNumericControlSQLServer => ResourceManager.GetString("SqlUpdateNumericControlSQLServer");
        /// <summary>Zahlenfelder mit Nachkommastellen bekommen ein Zahlenformat (Oracle: Typ NUMBER).</summary>
        internal static string SqlUpdateNumericControlOracle => ResourceManager.GetString("SqlUpdateNumericControlOracle");
    }
}
