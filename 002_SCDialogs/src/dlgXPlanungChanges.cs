/*
 * Builds an SQL script of the rows added to a new XPlanung SQLite database compared with an older
 * one. The user picks both database files with file dialogs or by typing, and the script button is
 * enabled only while both paths name existing files. On click, the new database is opened and the
 * old one is attached under the alias Old. The list of tables is read from XPLANTABLES in
 * SCSys.db, and for each table, the rows whose primary key values are missing from the old
 * database are written as insert statements to a .sql file next to the new database. Failures are
 * only written to the error log, so the user gets no message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace SCDialogs
{
    /// <summary>
    /// Dialogklasse für das Erstellen einer SQL-Datei in der sich die Unterschiede zweier XPlanung-Datenbanken befinden.
    /// </summary>
    public class dlgXPlanungChanges : Form
    {
        private Button buttonClose;
        private ToolTip toolTip1;
        private Label labelNewDatabase;
        private Label labelOldDatabase;
        private HPControls.HPTextbox hpTextboxNewDatabase;
        private HPControls.HPTextbox hpTextboxOldDatabase;
        private Button buttonSearchNewDatabase;
        private Button buttonSearchOldDatabase;
        private Button buttonSQL;
        private System.ComponentModel.IContainer components = null;
        #region Klassenmethoden
        /// <summary>
        /// Initialisierung.
        /// </summary>
        public dlgXPlanungChanges()
        {
            InitializeComponent();
            // Both textboxes start empty, so the SQL button is disabled from the start.
            CheckButtonSQL();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonSearchNewDatabase_Click(object sender, EventArgs e)
        {
            hpTextboxNewDatabase.Text = SearchXPlanDB();
        }

        private void buttonSearchOldDatabase_Click(object sender, EventArgs e)
        {
            hpTextboxOldDatabase.Text = SearchXPlanDB();
        }

        /// <summary>
        /// Returns the chosen file path, or an empty string when the dialog is cancelled; the
        /// callers assign the result directly, so cancelling clears the textbox and disables the
        /// SQL button again.
        /// </summary>
        private string SearchXPlanDB()
        {
            string strFilename = string.Empty;
            OpenFileDialog oOpenImageDlg = new OpenFileDialog();
            oOpenImageDlg.Multiselect = false;
            oOpenImageDlg.Title = "XPlan-DB wählen";
            oOpenImageDlg.Filter = "SQLite-Datenbank| *.db";
            // The stored LASTPATH setting is used as the starting folder only when it is non-empty
            // and still exists; otherwise the dialog opens in its default folder.
            string strLastPath = SCStandard.SCStd.GetUserSettingAsString("SQLScript", "LASTPATH");
            if (strLastPath.Length > 0)
            {
                if (Directory.Exists(strLastPath))
                {
                    oOpenImageDlg.InitialDirectory = strLastPath;
                }
            }
            if (oOpenImageDlg.ShowDialog() == DialogResult.OK)
            {
                strFilename = oOpenImageDlg.FileName;
            }
            return strFilename;
        }

        private void CheckButtonSQL()
        {
            // File.Exists is checked on every keystroke, so partially typed paths keep the button
            // disabled until the text names an existing file.
            buttonSQL.Enabled = hpTextboxNewDatabase.Text.Length > 0 && hpTextboxOldDatabase.Text.Length > 0 && File.Exists(hpTextboxNewDatabase.Text) && File.Exists(hpTextboxOldDatabase.Text);
        }

        private void hpTextboxNewDatabase_TextChanged(object sender, EventArgs e)
        {
            CheckButtonSQL();
        }

        private void hpTextboxOldDatabase_TextChanged(object sender, EventArgs e)
        {
            CheckButtonSQL();
        }

        private void buttonSQL_Click(object sender, EventArgs e)
        {
            try
            {
                // The new database is the main connection, so unqualified table names in the
                // generated selects refer to it, while "Old." refers to the attached file.
                using (SQLiteConnection m_cnWork = new SQLiteConnection("Data Source=" + this.hpTextboxNewDatabase.Text + ";Pooling=True"))
                {
                    try
                    {
                        m_cnWork.Open();
                        m_cnWork.BusyTimeout = 3;
                        if (m_cnWork.State == ConnectionState.Open)
                        {
                            using (SQLiteCommand oCommand = new SQLiteCommand(m_cnWork))
                            {
                                string strAttachFileName = "attach database @oldDatabase as Old";
                                oCommand.CommandText = strAttachFileName;
                                oCommand.Parameters.AddWithValue("@oldDatabase", this.hpTextboxOldDatabase.Text);
                                // If attaching fails, the error is logged and the loop still
                                // starts; its first select that references Old then throws and is
                                // caught by the handler below, ending the script early.
                                try
                                {
                                    oCommand.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    SCStandard.SCStd.WriteSCErrorLog(ex, "SQL-Skript für XPlanung erzeugen - Fehler beim Anbinden der alten SQL-Datenbank");
                                }
                                // The same command object is reused for every select, so the
                                // @oldDatabase parameter is dropped before the command text is
                                // replaced.
                                oCommand.Parameters.Clear();
                                // Erster Listendiff: Neue XPlanung-DB: alle Einträge in Tabellen, die in Neuer DB aber nicht in alter bestehen
                                SelveDor.JALVOVO oSQLLasteValuesList = new SelveDor.JALVOVO(System.IO.Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCSys.db"), "XPLANTABLES");
                                // Each row of this table supplies one table name in its NAME
                                // column, and the tables are processed in the order the DataTable
                                // returns them.
                                DataTable pTableXPlanTable = oSQLLasteValuesList.GetDataTable("*", "", "POS");
                                // The script is written beside the new database, e.g. XPlanGML.V5.2.db gives XPlanGML.V5.2.sql.
                                using (StreamWriter oScript = new StreamWriter(Path.ChangeExtension(this.hpTextboxNewDatabase.Text, ".sql")))
                                foreach (DataRow row in pTableXPlanTable.Rows)
                                {
                                    string strXPlanTable = (string)row["NAME"];
                                    // Column names are taken from the new database's structure,
                                    // and the first element of each entry is used as the name in
                                    // both the select filter and the insert column list.
                                    List<string[]> lPrimaryKeys = SelveDor.JALVOVO.GetPrimaryKey(this.hpTextboxNewDatabase.Text, strXPlanTable);
                                    List<string[]> lFieldsOfTable = SelveDor.JALVOVO.GetStructure(this.hpTextboxNewDatabase.Text, strXPlanTable, true);
                                    // "where 1" gives a base condition that each key column
                                    // extends with "and". For example, with key ID on table T:
                                    // select * from T where 1 and ID not in (select ori.ID from
                                    // Old.T ori). With two key columns, a row is written only when
                                    // each of its key values is missing from the old table
                                    // separately. A table without a primary key keeps only "where
                                    // 1", so all of its rows are written.
                                    oCommand.CommandText = $"select * from {strXPlanTable} where 1";
                                    foreach (string[] lPrimaryKey in lPrimaryKeys)
                                    {
                                        oCommand.CommandText += $" and {lPrimaryKey[0]} not in (select ori.{lPrimaryKey[0]} from Old.{strXPlanTable} ori)";
                                    }
                                    // Each result row becomes one line listing every column by
                                    // name, with its value formatted by SqlLiteral in the same
                                    // order.
                                    using (SQLiteDataReader oDataReader = oCommand.ExecuteReader())
                                        while (oDataReader.Read())
                                            oScript.WriteLine($"insert into {strXPlanTable} ({string.Join(",", lFieldsOfTable.Select(f => f[0]))}) values ({string.Join(",", lFieldsOfTable.Select(f => SqlLiteral(oDataReader[f[0]])))});");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Erzeugen des SQL-Skripts");
                    }
                }

            }
            catch (Exception ex)
            {
                SCStandard.SCStd.WriteSCErrorLog(ex, "Fehler beim Erzeugen des SQL-Skripts");
            }
        }

        /// <summary>
        /// Produces the literal used in the insert values: DBNull becomes null, and strings are
        /// quoted with single quotes doubled, so it's becomes 'it''s'. Any other value is formatted
        /// with the invariant culture, so 3.5 stays 3.5 even under a German culture that would
        /// write 3,5.
        /// </summary>
        private static string SqlLiteral(object Value)
        {
            return Value is DBNull ? "null" : Value is string s ? "'" + s.Replace("'", "''") + "'" : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Designer Funktionen
        /// <summary>
        /// Löschen aller zugewiesenen Systemressourcen.
        /// </summary>
        /// <param name="disposing">true, wenn Systemressourcen verwaltet wurden; ansonsten false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgXPlanungChanges));
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSearchNewDatabase = new System.Windows.Forms.Button();
            this.buttonSearchOldDatabase = new System.Windows.Forms.Button();
            this.labelNewDatabase = new System.Windows.Forms.Label();
            this.labelOldDatabase = new System.Windows.Forms.Label();
            this.hpTextboxNewDatabase = new HPControls.HPTextbox();
            this.hpTextboxOldDatabase = new HPControls.HPTextbox();
            this.buttonSQL = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(672, 120);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(140, 52);
            this.buttonClose.TabIndex = 7;
            this.buttonClose.Text = "&Fertig";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonSearchNewDatabase
            // 
            this.buttonSearchNewDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearchNewDatabase.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.buttonSearchNewDatabase.Location = new System.Drawing.Point(756, 18);
            this.buttonSearchNewDatabase.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSearchNewDatabase.Name = "buttonSearchNewDatabase";
            this.buttonSearchNewDatabase.Size = new System.Drawing.Size(56, 35);
            this.buttonSearchNewDatabase.TabIndex = 2;
            this.toolTip1.SetToolTip(this.buttonSearchNewDatabase, "SQL-DB mit geänderten Daten auswählen");
            this.buttonSearchNewDatabase.UseVisualStyleBackColor = true;
            this.buttonSearchNewDatabase.Click += new System.EventHandler(this.buttonSearchNewDatabase_Click);
            // 
            // buttonSearchOldDatabase
            // 
            this.buttonSearchOldDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearchOldDatabase.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
            this.buttonSearchOldDatabase.Location = new System.Drawing.Point(756, 57);
            this.buttonSearchOldDatabase.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSearchOldDatabase.Name = "buttonSearchOldDatabase";
            this.buttonSearchOldDatabase.Size = new System.Drawing.Size(56, 35);
            this.buttonSearchOldDatabase.TabIndex = 5;
            this.toolTip1.SetToolTip(this.buttonSearchOldDatabase, "SQL-DB ohne geänderte Daten auswählen");
            this.buttonSearchOldDatabase.UseVisualStyleBackColor = true;
            this.buttonSearchOldDatabase.Click += new System.EventHandler(this.buttonSearchOldDatabase_Click);
            // 
            // labelNewDatabase
            // 
            this.labelNewDatabase.AutoSize = true;
            this.labelNewDatabase.Location = new System.Drawing.Point(32, 26);
            this.labelNewDatabase.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNewDatabase.Name = "labelNewDatabase";
            this.labelNewDatabase.Size = new System.Drawing.Size(165, 20);
            this.labelNewDatabase.TabIndex = 0;
            this.labelNewDatabase.Text = "Neue Datenbankdatei";
            // 
            // labelOldDatabase
            // 
            this.labelOldDatabase.AutoSize = true;
            this.labelOldDatabase.Location = new System.Drawing.Point(32, 65);
            this.labelOldDatabase.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelOldDatabase.Name = "labelOldDatabase";
            this.labelOldDatabase.Size = new System.Drawing.Size(155, 20);
            this.labelOldDatabase.TabIndex = 3;
            this.labelOldDatabase.Text = "Alte Datenbankdatei";
            // 
            // hpTextboxNewDatabase
            // 
            this.hpTextboxNewDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxNewDatabase.DecimalPointAsComma = false;
            this.hpTextboxNewDatabase.InValidChars = "";
            this.hpTextboxNewDatabase.IsNumeric = false;
            this.hpTextboxNewDatabase.Location = new System.Drawing.Point(261, 22);
            this.hpTextboxNewDatabase.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxNewDatabase.Name = "hpTextboxNewDatabase";
            this.hpTextboxNewDatabase.Size = new System.Drawing.Size(484, 26);
            this.hpTextboxNewDatabase.TabIndex = 1;
            this.hpTextboxNewDatabase.ValidChars = "";
            this.hpTextboxNewDatabase.TextChanged += new System.EventHandler(this.hpTextboxNewDatabase_TextChanged);
            // 
            // hpTextboxOldDatabase
            // 
            this.hpTextboxOldDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxOldDatabase.DecimalPointAsComma = false;
            this.hpTextboxOldDatabase.InValidChars = "";
            this.hpTextboxOldDatabase.IsNumeric = false;
            this.hpTextboxOldDatabase.Location = new System.Drawing.Point(261, 60);
            this.hpTextboxOldDatabase.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxOldDatabase.Name = "hpTextboxOldDatabase";
            this.hpTextboxOldDatabase.Size = new System.Drawing.Size(484, 26);
            this.hpTextboxOldDatabase.TabIndex = 4;
            this.hpTextboxOldDatabase.ValidChars = "";
            this.hpTextboxOldDatabase.TextChanged += new System.EventHandler(this.hpTextboxOldDatabase_TextChanged);
            // 
            // buttonSQL
            // 
            this.buttonSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSQL.Location = new System.Drawing.Point(482, 120);
            this.buttonSQL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSQL.Name = "buttonSQL";
            this.buttonSQL.Size = new System.Drawing.Size(164, 52);
            this.buttonSQL.TabIndex = 6;
            this.buttonSQL.Text = "&SQL-Skript erstellen";
            this.buttonSQL.UseVisualStyleBackColor = true;
            this.buttonSQL.Click += new System.EventHandler(this.buttonSQL_Click);
            // 
            // dlgXPlanungChanges
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(852, 191);
            this.Controls.Add(this.buttonSQL);
            this.Controls.Add(this.buttonSearchOldDatabase);
            this.Controls.Add(this.buttonSearchNewDatabase);
            this.Controls.Add(this.hpTextboxOldDatabase);
            this.Controls.Add(this.hpTextboxNewDatabase);
            this.Controls.Add(this.labelOldDatabase);
            this.Controls.Add(this.labelNewDatabase);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgXPlanungChanges";
            this.Text = "XPlanung-Änderungen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
