/*
 * A modal dialog that lists the import schemas of a schema version in a drop-down and, for the
 * chosen schema, its rows from CONV_IMPORT joined with the conversion case and the object name.
 * The constructor builds the controls and wires the events. OnLoad fills the combo box when the
 * form loads and selects the preset schema. That selection raises SelectedIndexChanged, so
 * FillRelations fills the list. A caller may set Version and SelectedSchema before showing the
 * dialog; afterwards SelectedSchema returns the schema chosen in the combo box.
 */
namespace braraVia.SelraTix.XPlanGML.Forms
{
   using System;
   using System.Linq;
   using System.Windows.Forms;

   using braraVia.Forms;

   /// <summary>
   /// Zeigt die Importtabellen (Importschemata) der Schemaversion und die Zuordnungen der gewählten Tabelle:
   /// Konvertierungsfall, Objektart, Fall, Profil, SelraTix-Code und Text (CONV_IMPORT).
   /// </summary>
   public class ImportTableDialog : StdModal
   {
      private readonly ComboBox   cbbSchemas  = new ComboBox { Name = "cbbSchemas", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
      /// <summary>
      /// The list is not docked. It sits at y 24, under the top-docked combo box, and is anchored
      /// on all sides so it grows with the sizable form.
      /// </summary>
      private readonly ListView   lstRelations = new ListView { Name = "lstRelations", View = View.Details, FullRowSelect = true, Location = new System.Drawing.Point(0, 24), Size = new System.Drawing.Size(600, 300), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
      /// <summary>
      /// The schema to preselect. OnLoad reads it, and the getter falls back to it while the combo
      /// box has no selection.
      /// </summary>
      private XImportSchema       selectedSchema;

      public ImportTableDialog()
      {
         this.Version                     = SchemaVersion.Default;
         this.Text                        = "XPlanGML-Importtabellen";
         this.FormBorderStyle             = FormBorderStyle.Sizable;
         this.ClientSize                  = new System.Drawing.Size(600, 360);
         foreach (var col in new[] { "Fall", "Objektart", "Bezeichnung", "Profil", "Code", "Text" })
            this.lstRelations.Columns.Add(col, 100);
         this.Controls.Add(this.lstRelations);
         this.Controls.Add(this.cbbSchemas);
         // Every change of selection refills the list, including the one OnLoad makes in code.
         this.cbbSchemas.SelectedIndexChanged += (s, e) => this.FillRelations();
         this.Load                        += this.OnLoad;
      }

      public SchemaVersion Version { get; set; }

      /// <summary>Das gewählte Importschema (vor dem Öffnen: das vorzuwählende)</summary>
      public XImportSchema SelectedSchema
      {
         get { return this.cbbSchemas.SelectedItem as XImportSchema ?? this.selectedSchema; }
         set { this.selectedSchema = value; }
      }

      private void OnLoad(object sender, EventArgs e)
      {
         this.Text                        = "XPlanGML-Importtabellen (Version " + this.Version.ReleaseString + ")";
         var schemas                      = XImportSchema.All(this.Version);
         this.cbbSchemas.Items.AddRange(schemas.ToArray());
         // Matching is by Id, not by reference. Without a preset or a match, the first schema is
         // taken. With no schemas at all, current is null, nothing is selected and the list stays
         // empty.
         var current                      = schemas.FirstOrDefault(s => this.selectedSchema != null && s.Id == this.selectedSchema.Id) ?? schemas.FirstOrDefault();
         if (current != null)
            this.cbbSchemas.SelectedItem  = current;
      }

      private void FillRelations()
      {
         var schema                       = this.cbbSchemas.SelectedItem as XImportSchema;
         // BeginUpdate and EndUpdate suppress redrawing while the rows are replaced. Clear removes
         // the previous schema's rows even when the new schema has none.
         this.lstRelations.BeginUpdate();
         this.lstRelations.Items.Clear();
         if (schema != null)
         {
            // These are inner joins, so import rows whose case or object is missing from
            // CONV_CASES or DEF_OBJNAME are not shown. The six values follow the column headers in
            // order.
            foreach (var data in XDb.Select(this.Version.DatabaseFile, "select i.CASE_ID, o.OBJ_NAME, c.OBJ_DESC, i.SC_PROF, i.SC_CODE, i.SC_TEXT from CONV_IMPORT i join CONV_CASES c on c.ID = i.CASE_ID join DEF_OBJNAME o on o.ID = c.OBJ_ID where i.SCHEMA_ID = @p0 order by i.CASE_ID", schema.Id))
            {
               this.lstRelations.Items.Add(new ListViewItem(new[] { data.GetString("CASE_ID"), data.GetString("OBJ_NAME"), data.GetString("OBJ_DESC"), data.GetString("SC_PROF"), data.GetString("SC_CODE"), data.GetString("SC_TEXT") }));
            }
         }
         this.lstRelations.EndUpdate();
      }
   }
}
