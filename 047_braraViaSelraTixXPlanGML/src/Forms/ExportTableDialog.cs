/*
 * Links object-profile codes to XPlanGML conversion cases, stored as CONV_EXPORT rows in the
 * SQLite file of the current schema version. Selection cascades: once plans are loaded the first
 * plan is selected, which loads its objects and selects the first, which loads its cases and
 * selects the first, which loads its attributes. Each Fill*Async method starts a BackgroundWorker
 * whose DoWork queues the matching Fill method onto the UI thread, where the query and list update
 * run. Two reading flags hold back the link columns until both profile codes and plan objects are
 * loaded. Links are added by drag and drop or double click, removed by Delete or double click,
 * copied in bulk, or exchanged with XML files.
 */
namespace braraVia.SelraTix.XPlanGML.Forms
{
   #region libraries

   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Data;
   using System.Drawing;
   using System.IO;
   using System.Linq;
   using System.Windows.Forms;

   using braraVia.ADO;
   using braraVia.Common;
   using braraVia.Controls;
   using braraVia.Forms;
   using braraVia.Properties;
   using braraVia.SelraTix;

   #endregion libraries

   public partial class ExportTableDialog : StdModal
   {
      #region private fields

      /// <summary>
      /// Receives the error text of every SQLite call as an out argument, so it only reflects the
      /// most recent call; the copy methods read it right after their insert to decide whether to
      /// report a count.
      /// </summary>
      private string                sqliteErrorMessage;

      /// <summary>
      /// Collects messages from the schema version's ErrorOccured event during an XML import, one
      /// per line; it is reset before each import and turned into a hint in OnImportCasesCompleted.
      /// </summary>
      private string                importErrorMessage;

      /// <summary>
      /// True from FillProfileAsync until OnReadProfileCompleted; while set, FillRelationsAsync
      /// starts nothing, so links are not matched against a half-loaded code list.
      /// </summary>
      private bool                  ScDbReading;

      /// <summary>
      /// Same role for the plan objects: set by FillObjectsAsync and cleared in
      /// OnReadObjectsCompleted; whichever of the two completions comes last triggers the relation
      /// refresh.
      /// </summary>
      private bool                  XPDbReading;

      /// <summary>
      /// Set after any write to CONV_EXPORT (add, update, delete, bulk copy), even when a bulk
      /// insert reported an error; nothing here sets it back to false, so it stays true once
      /// anything was written.
      /// </summary>
      private bool                  relationsModified;

      /// <summary>
      /// Supplies the database file for every query here and performs the XML import and export.
      /// </summary>
      private SchemaVersion         version;

      /// <summary>
      /// The worker of the running XML import; the cancel button and the forwarding of the
      /// version's progress events go through it.
      /// </summary>
      private BackgroundWorker      currentWorker;
      #endregion private fields


      #region constructors

      /// <summary>
      /// Starts with the default schema version; callers can replace it through Version before
      /// showing the dialog.
      /// </summary>
      public ExportTableDialog()
      {
         this.version                     = SchemaVersion.Default;

         this.InitializeComponent();
      }
      #endregion constructors


      #region private properties

      /// <summary>
      /// The plan selected in lstPlans; the cast yields null when nothing is selected, which
      /// FillRelations checks for.
      /// </summary>
      private XPlan ActivePlan
      {
         get
         {
            return (XPlan)this.lstPlans.SelectedItem;
         }
      }

      /// <summary>
      /// Id of the profile chosen in the combobox, passed into the SQL for export links and profile
      /// copies.
      /// </summary>
      private string ActiveProfile
      {
         get
         {
            return this.cbbProfiles.SelectedProfileId;
         }
      }

      #endregion private properties


      #region internal properties

      /// <summary>
      /// Lets the caller see after closing whether export links were written to the database.
      /// </summary>
      public bool RelationsModified
      {
         get
         {
            return this.relationsModified;
         }

         private set
         {
            this.relationsModified = value;
         }
      }

      public SchemaVersion Version
      {
         get
         {
            return this.version;
         }

         // Assign before the dialog loads: OnLoad subscribes to the error and progress events of
         // whatever instance is set at that moment, and a later assignment gets no subscriptions.
         set
         {
            this.version  = value;
         }
      }

      #endregion internal properties


      #region private methods

      /// <summary>
      /// Builds one row per object of the profile with code and name as the first two columns,
      /// skipping collection-type objects; the row icon index comes from the geometry type and the
      /// Tag keeps the object for linking. The list is cleared even when nothing is found, so
      /// switching to an empty profile leaves no old codes behind.
      /// </summary>
      private void FillProfile(ObjectProfile oProf)
      {
         var scXPlanGML                   = ObjectManager.Query(oProf);
         var scXPGItems                   = new List<ListViewItem>();
         // Reused for every row; the ListViewItem constructor turns the array's strings into
         // subitems when it is called, so later overwrites do not change earlier rows.
         var values                       = new string[2];

         ListViewItem lstItem;

         foreach (var item in scXPlanGML.Where(o => o.Type != GeometryType.Collection))
         {
            values[0]                     = item.Code;
            values[1]                     = item.Name;
            lstItem                       = new ListViewItem(values, GeometryTypeReader.ToInt(item.Type));
            lstItem.Tag                   = item;

            scXPGItems.Add(lstItem);
         }

         // BeginUpdate and EndUpdate suppress repainting while the list is cleared and refilled.
         this.lstCodes.BeginUpdate();
         this.lstCodes.Items.Clear();

         if (scXPGItems.Count > 0)
         {
            this.lstCodes.Items.AddRange(scXPGItems.ToArray());
         }

         this.lstCodes.EndUpdate();
      }

      /// <summary>
      /// Marks the profile as loading before the worker starts, so a relation refresh triggered
      /// meanwhile by the object list is held back until OnReadProfileCompleted.
      /// </summary>
      private void FillProfileAsync(ObjectProfile oProf)
      {
         this.ScDbReading                 = true;

         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnReadProfileCompleted;
         worker.DoWork                    += this.OnReadProfile;
         // The profile travels as the worker argument and reaches FillProfile through e.Argument.
         worker.RunWorkerAsync(oProf);
      }

      /// <summary>
      /// Reads all plans into XPlan entries; the ListBox is sorted, so it orders them itself. With
      /// none, the object, case and attribute lists are emptied too, since no plan could drive
      /// them; with some, only the plan list is replaced and OnReadPlansCompleted picks the first.
      /// </summary>
      private void FillPlans()
      {
         DataRecords dataRecords          = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, SQL.ResourceHelper.GetSQL("GetSortedPlannames"), out this.sqliteErrorMessage);
         var entries                      = new List<object>();

         foreach (var data in dataRecords)
         {
            entries.Add(new XPlan(data.GetInt("ID"), data.GetString("PLAN_NAME")));
         }

         if (entries.Count > 0)
         {
            this.lstPlans.BeginUpdate();
            this.lstPlans.Items.Clear();
            this.lstPlans.Items.AddRange(entries.ToArray());
            this.lstPlans.EndUpdate();
         }
         else
         {
            this.lstPlans.Items.Clear();
            this.lstObjects.Items.Clear();
            this.lstCases.Items.Clear();
            this.lstAtts.Items.Clear();
         }
      }

      /// <summary>
      /// Takes no argument; the fill reads the version's database file when it runs.
      /// </summary>
      private void FillPlansAsync()
      {
         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnReadPlansCompleted;
         worker.DoWork                    += this.OnReadPlans;
         worker.RunWorkerAsync();
      }

      /// <summary>
      /// Loads the features of a plan with their topology turned into a geometry type, which drives
      /// both the drawn icon and the geometry checks when linking. An empty result also clears
      /// cases and attributes.
      /// </summary>
      private void FillObjects(XPlan plan)
      {
         DataRecords dataRecords          = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, SQL.ResourceHelper.GetSQL("GetAnyObjectWithTopologyOfPlan", plan.Id), out this.sqliteErrorMessage);
         var entries                      = new List<object>();

         foreach (var data in dataRecords)
         {
            entries.Add(new XFeature(data.GetInt("OBJ_ID"), data.GetString("OBJ_NAME"), data.GetInt("OBJ_TOPOL").ToGeometryType(), plan));
         }

         if (entries.Count > 0)
         {
            this.lstObjects.BeginUpdate();
            this.lstObjects.Items.Clear();
            this.lstObjects.Items.AddRange(entries.ToArray());
            this.lstObjects.EndUpdate();
         }
         else
         {
            this.lstObjects.Items.Clear();
            this.lstCases.Items.Clear();
            this.lstAtts.Items.Clear();
         }
      }

      /// <summary>
      /// Holds the relation refresh back, like FillProfileAsync, until OnReadObjectsCompleted
      /// clears the flag.
      /// </summary>
      private void FillObjectsAsync(XPlan plan)
      {
         this.XPDbReading                 = true;

         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnReadObjectsCompleted;
         worker.DoWork                    += this.OnReadObjects;
         worker.RunWorkerAsync(plan);
      }

      /// <summary>
      /// Each case row shows the raw ID text, the feature name and the case name; its icon index
      /// comes from the case geometry and the Tag keeps the XCase, which drag and double click hand
      /// to AddRelation. An empty result clears the attribute list too.
      /// </summary>
      private void FillCases(XFeature obj)
      {
         DataRecords dataRecords          = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, SQL.ResourceHelper.GetSQL("GetCasesForObject", obj.Id), out this.sqliteErrorMessage);
         var entries                      = new List<ListViewItem>();
         XCase xcase;

         ListViewItem lstItem;

         foreach (var data in dataRecords)
         {
            xcase                         = new XCase(data.GetInt("ID"), data.GetString("OBJ_DESC"), data.GetInt("OBJ_TOPOL").ToGeometryType(), obj, null);
            lstItem                       = new ListViewItem(new string[] { data.GetString("ID"), xcase.Feature.Name, xcase.Name }, xcase.GeometryType.ToInt());
            lstItem.Tag                   = xcase;

            entries.Add(lstItem);
         }

         if (entries.Count > 0)
         {
            this.lstCases.BeginUpdate();
            this.lstCases.Items.Clear();
            this.lstCases.Items.AddRange(entries.ToArray());
            this.lstCases.EndUpdate();
         }
         else
         {
            this.lstCases.Items.Clear();
            this.lstAtts.Items.Clear();
         }
      }

      private void FillCasesAsync(XFeature obj)
      {
         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnReadCasesCompleted;
         worker.DoWork                    += this.OnReadCases;
         worker.RunWorkerAsync(obj);
      }

      /// <summary>
      /// Unlike the other fills, always clears and refills, so a case without attributes shows an
      /// empty list.
      /// </summary>
      private void FillCaseAtts(int nCase)
      {
         DataRecords dataRecords          = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, SQL.ResourceHelper.GetSQL("GetCaseAttsForCase", nCase), out this.sqliteErrorMessage);
         var entries                      = new List<ListViewItem>();
         string[] info;
         ListViewItem lstItem;

         foreach (var data in dataRecords)
         {
            info                          = new string[] { data.GetString("ATT_NAME"), data.GetString("ATT_VALUE"), data.GetString("ATT_DESC") };

            // Identifying attributes get image 5, the sixth icon added in OnLoad; the others get
            // no icon.
            if (data.GetBoolean("ATT_ISIDENT"))
            {
               lstItem                    = new ListViewItem(info, 5);
            }
            else
            {
               lstItem                    = new ListViewItem(info);
            }

            // The Tag keeps the attribute's database id as the record returns it, without
            // conversion.
            lstItem.Tag                   = data["ID"];
            entries.Add(lstItem);
         }

         this.lstAtts.BeginUpdate();
         this.lstAtts.Items.Clear();
         this.lstAtts.Items.AddRange(entries.ToArray());
         this.lstAtts.EndUpdate();
      }

      /// <summary>
      /// The case id is boxed into the worker argument and unboxed as int in OnReadCaseAtts.
      /// </summary>
      private void FillCaseAttsAsync(int nCase)
      {
         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnReadCaseAttsCompleted;
         worker.DoWork                    += this.OnReadCaseAtts;
         worker.RunWorkerAsync(nCase);
      }

      /// <summary>
      /// Reads all export links for the active profile and plan and writes, for each code row, the
      /// first link whose code equals the row's object into the link columns; rows without a link
      /// lose those columns. Nothing happens without a selected plan.
      /// </summary>
      private void FillRelations()
      {
         var prof                         = this.ActiveProfile;
         var plan                         = this.ActivePlan;

         if (plan == null)
         {
            return;
         }

         #region Get Xocuments
         var sql                          = SQL.ResourceHelper.GetSQL("GetExportIdForProfileAndPlan", prof, plan.Id);
         DataRecords dataRecords          = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, sql, out this.sqliteErrorMessage);
         var exports                      = new XExchanges();

         GeometryType geoType;
         XExchange export;

         foreach (var data in dataRecords)
         {
            geoType                       = data.GetInt("OBJ_TOPOL").ToGeometryType();
            // Each link row builds a code, a case and a feature that share one geometry type taken
            // from OBJ_TOPOL.
            export                        = new XExchange(data.GetInt("EXPORT_ID"), new ScCode(prof, data.GetString("SC_CODE")), new XCase(data.GetInt("CASE_ID"), data.GetString("OBJ_DESC"), geoType, new XFeature(data.GetInt("OBJ_ID"), data.GetString("OBJ_NAME"), geoType, plan), null), null);
            exports.Add(export);
         }
         #endregion

         #region Fill Items with subitems
         this.lstCodes.BeginUpdate();

         foreach (ListViewItem item in this.lstCodes.Items)
         {
            var scobj                     = (ScDbObj)item.Tag;
            // Example: with links for codes A and C, row A gets A's link, row B gets null and
            // loses its link columns, row C gets C's link. If the query returned two links for one
            // code, only the first is shown.
            var relations                 = from exp in exports where exp.Code.Equals(scobj) select exp;
            FillRelationSubItems(item, relations.FirstOrDefault());
         }

         this.lstCodes.EndUpdate();
         #endregion
      }

      /// <summary>
      /// Columns 0 and 1 hold code and name from FillProfile; from index 2 on come feature name,
      /// case id and case name. Trimming back to two first keeps repeated calls from stacking
      /// columns, and the link itself is stored in the Tag of subitem 2, where RemoveRelations
      /// looks for it.
      /// </summary>
      private void FillRelationSubItems(ListViewItem item, XExchange exportid)
      {
         while (item.SubItems.Count > 2)
         {
            item.SubItems.RemoveAt(2);
         }

         if (exportid != null)
         {
            item.SubItems.AddRange(new string[]{ exportid.Case.Feature.Name, exportid.Case.Id.ToString(), exportid.Case.Name });
            item.SubItems[2].Tag          = exportid;
         }
      }

      /// <summary>
      /// Starts a refresh only when neither the profile codes nor the plan objects are being read;
      /// a call during a load is dropped, and that load's completion handler calls again.
      /// </summary>
      private void FillRelationsAsync()
      {
         if (!this.ScDbReading && !this.XPDbReading)
         {
            var worker                    = new BackgroundWorker();
            worker.WorkerReportsProgress  = false;
            worker.WorkerSupportsCancellation = false;
            worker.RunWorkerCompleted     += this.OnFillRelationsCompleted;
            worker.DoWork                 += this.OnFillRelations;
            worker.RunWorkerAsync();
         }
      }

      /// <summary>
      /// Links a code row to a case only when the case geometry matches the code's object type;
      /// otherwise nothing is written or shown. If the lookup by profile, code and plan finds a
      /// row, its CASE_ID is replaced; if not, a new row with profile, code and case is inserted.
      /// </summary>
      private void AddRelation(ListViewItem item, XCase xcase)
      {
         var scobj                        = (ScDbObj)item.Tag;

         if (xcase.GeometryType.IsMatching(scobj.Type))
         {
            var param                     = new Dictionary<string, object>();

            // The update changes only CASE_ID; profile and code are added below just for the
            // insert.
            param.Add("CASE_ID", xcase.Id);

            var sql                       = SQL.ResourceHelper.GetSQL("GetExportIdForScObjectAndPlan", scobj.Prof, scobj.Code, xcase.Feature.Plan.Id.ToString());

            var id                        = SQLite.ExecuteScalar(this.version.DatabaseFile, sql, out this.sqliteErrorMessage);

            int lastId;

            // The scalar query yields null when no row exists and DBNull when the value is empty;
            // both lead to an insert.
            if (id == null || id == DBNull.Value)
            {
               param.Add("SC_PROF", scobj.Prof);
               param.Add("SC_CODE", scobj.Code);
               lastId                     = SQLite.Insert(this.version.DatabaseFile, "CONV_EXPORT", param, out this.sqliteErrorMessage, true);
            }
            else
            {
               lastId                     = System.Convert.ToInt32(id);
               SQLite.Update(this.version.DatabaseFile, "CONV_EXPORT", "ID", lastId, param, out this.sqliteErrorMessage);
            }

            // A positive id comes from the insert or from the existing row; then the flag is set
            // and the row shows the new link without reloading the whole list.
            if (lastId > 0)
            {
               this.RelationsModified     = true;
               var export                 = new XExchange(lastId, scobj, xcase, null);

               this.FillRelationSubItems(item, export);
            }
         }
      }

      /// <summary>
      /// Unlinks the selected code rows after a confirmation, deleting their CONV_EXPORT rows by
      /// id. Rows without a link are ignored; if no selected row has one, no question is asked.
      /// </summary>
      private void RemoveRelations()
      {
         var selectedItems                = from ListViewItem item in this.lstCodes.SelectedItems select item;

         if (this.lstCodes.Items.Count > 0 && selectedItems.Count() > 0)
         {
            // Suche Konvertierungsfälle in den Zeilen
            var exports                   = from item in selectedItems where item.SubItems.Count > 2 && item.SubItems[2].Tag != null select (XExchange)item.SubItems[2].Tag;

            // Declining the question leaves both the database and the list untouched.
            if (exports.Count() > 0 && MsgBox.Ask("Soll ich wirklich die Zuordnungen lösen, " + ScProduct.ScUserName + "?\nACHTUNG: Die Zuordnungen werden unwiederbringlich aus der Datenbank entfernt!", "Zuordnungen aufheben", true))
            {
               // Lösche die Konvertierungsfälle
               var sql                    = SQL.ResourceHelper.GetSQL("DeleteExportItems", string.Join(",", exports.Select(item => item.Id)));
               // The ids are joined with commas into the delete statement, e.g. links 4 and 7 give
               // 4,7.
               SQLite.Execute(this.version.DatabaseFile, sql, out this.sqliteErrorMessage);

               // Setze geänderte-Flag
               this.RelationsModified     = true;

               // Aktualisiere Liste
               this.lstCodes.BeginUpdate();

               // Clearing from index 2 on matches FillRelationSubItems with a null link; selected
               // rows without a link have only two subitems and stay as they are.
               foreach (ListViewItem item in this.lstCodes.SelectedItems)
               {
                  while (item.SubItems.Count > 2)
                  {
                     item.SubItems.RemoveAt(2);
                  }
               }

               this.lstCodes.EndUpdate();
            }
         }
      }

      /// <summary>
      /// Copies the export links of one profile to another and returns how many rows were inserted.
      /// The SQL takes the source profile and the destination id; each returned row is kept only if
      /// the destination profile has that code and the case geometry matches its object type. Runs
      /// on the worker thread from OnCopyToObjectProfile and touches no controls.
      /// </summary>
      private int CopyToObjectProfile(string sourceProf, ObjectProfile destProf)
      {
         int copied                       = 0;
         var scObjects                    = ObjectManager.Query(destProf);

         // Ziehe alle Werte in dem Konvertierungsfall herausgefiltert nach dem Zielprofil
         var sql                          = SQL.ResourceHelper.GetSQL("ExportTableCopyToProfile", sourceProf, destProf.ID, destProf.ID);
         DataRecords results              = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, sql, out this.sqliteErrorMessage);

         DataRecords copyRecords          = new DataRecords();

         // Returns 0 without writing when the destination has no object list or the query found
         // nothing.
         if (!object.ReferenceEquals(scObjects, null) && results.Count > 0)
         {
            var prof                      = destProf.ID;
            GeometryType geoType;
            string code;
            IEnumerable<int> insertedIds;

            foreach (var data in results)
            {
               geoType                    = data.GetInt("OBJ_TOPOL").ToGeometryType();
               code                       = data.GetString("SC_CODE");

               if (scObjects.Contains(prof, code) && geoType.IsMatching(scObjects[prof, code].Type))
               {
                  // Each kept row inserts the destination profile id, the code, the source text
                  // and the case id as a string.
                  copyRecords.Add(new string[] { "SC_PROF", "SC_CODE", "SC_TEXT", "CASE_ID" }, new object[] { prof, code, data.GetString("SC_TEXT"), data.GetInt("CASE_ID").ToString() });
               }
            }

            if (copyRecords.Count > 0)
            {
               // All kept rows go in one insert; the flag is set even if it failed, but the count
               // is only returned when the error message stays empty, so a failed insert reports
               // 0.
               SQLite.Insert(this.version.DatabaseFile, "CONV_EXPORT", copyRecords, out this.sqliteErrorMessage, out insertedIds, false);
               this.RelationsModified     = true;

               if (string.IsNullOrEmpty(this.sqliteErrorMessage))
               {
                  copied                  = copyRecords.Count;
               }
            }
         }

         return copied;
      }

      /// <summary>
      /// The active profile id is read here on the UI thread and passed with the destination as a
      /// two-element argument array; the DoWork handler runs the copy on the worker thread.
      /// </summary>
      private void CopyToObjectProfileAsync(ObjectProfile destProf)
      {
         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnCopyToObjectProfileCompleted;
         worker.DoWork                    += this.OnCopyToObjectProfile;
         worker.RunWorkerAsync(new object[] { this.ActiveProfile, destProf });
      }

      /// <summary>
      /// Same filtering and insert as CopyToObjectProfile, but the source rows come from the import
      /// table of the chosen import schema, and the destination's objects are only queried when the
      /// SQL found rows.
      /// </summary>
      private int CopyFromImportTable(XImportSchema schema, ObjectProfile destProf)
      {
         int copied                       = 0;

         // Ziehe alle Werte in der Importtabelle herausgefiltert nach dem Zielprofil
         var sql                          = SQL.ResourceHelper.GetSQL("ExportTableCopyFromImportTable", schema.Id, destProf.ID);
         DataRecords results              = SQLite.SelectWithUpperKeys(this.version.DatabaseFile, sql, out this.sqliteErrorMessage);

         DataRecords importRecords        = new DataRecords();

         if (results.Count > 0)
         {
            var scObjects                 = ObjectManager.Query(destProf);
            var prof                      = destProf.ID;

            if (!object.ReferenceEquals(scObjects, null))
            {
               GeometryType geoType;
               string code;
               IEnumerable<int> insertedIds;

               foreach (var data in results)
               {
                  geoType                 = data.GetInt("OBJ_TOPOL").ToGeometryType();
                  code                    = data.GetString("SC_CODE");

                  if (scObjects.Contains(prof, code) && geoType.IsMatching(scObjects[prof, code].Type))
                  {
                     importRecords.Add(new string[] { "SC_PROF", "SC_CODE", "SC_TEXT", "CASE_ID" }, new object[] { prof, code, data.GetString("SC_TEXT"), data.GetInt("CASE_ID").ToString() });
                  }
               }

               if (importRecords.Count > 0)
               {
                  SQLite.Insert(this.version.DatabaseFile, "CONV_EXPORT", importRecords, out this.sqliteErrorMessage, out insertedIds, false);
                  this.RelationsModified     = true;

                  if (string.IsNullOrEmpty(this.sqliteErrorMessage))
                  {
                     copied                  = importRecords.Count;
                  }
               }
            }
         }

         return copied;
      }

      /// <summary>
      /// Resolves the active profile to its installed ObjectProfile on the UI thread; the worker
      /// gets schema and profile in that order.
      /// </summary>
      private void CopyFromImportTableAsync(XImportSchema schema)
      {
         var worker                       = new BackgroundWorker();
         worker.WorkerReportsProgress     = false;
         worker.WorkerSupportsCancellation = false;
         worker.RunWorkerCompleted        += this.OnCopyFromImportTableCompleted;
         worker.DoWork                    += this.OnCopyFromImportTable;
         worker.RunWorkerAsync(new object[] { schema, ObjectProfiles.Installed[this.ActiveProfile] });
      }

      #endregion private methods


      #region eventhandlers

      /// <summary>
      /// Shows the release of the current version, fills the shared image list once, hides the
      /// import controls, subscribes to the version's events and starts loading profiles and plans.
      /// </summary>
      private void OnLoad(object sender, EventArgs e)
      {
         this.txtVersion.Text             = "XPlanGML-Version: " + this.version.ReleaseString;

         // The order of these images defines the indices used by the lists: FillCaseAtts uses
         // index 5 for identifying attributes, and the geometry-based indices from FillProfile and
         // FillCases point into the same list. The guard keeps a second load from appending
         // duplicates.
         if (this.lstImg.Images.Count == 0)
         {
            this.lstImg.Images.Add(Resources.icoFolderClosed);
            this.lstImg.Images.Add(Resources.icoPolygon);
            this.lstImg.Images.Add(Resources.icoLine);
            this.lstImg.Images.Add(Resources.icoPoint);
            this.lstImg.Images.Add(Resources.icoMultiClass);
            this.lstImg.Images.Add(Resources.icoTriangleRed);
         }

         this.pbCancelImport.Visible      = false;
         this.progressBar.Visible         = false;

         // Version events feed the import: errors are collected into importErrorMessage and
         // progress is forwarded through the import worker.
         this.version.ErrorOccured        += this.OnImportCasesErrorOccured;
         this.version.ProgressChanged     += this.OnImportCasesProgress;

         this.cbbProfiles.FillList();
         this.cbbProfiles.SelectProfile();
         this.FillPlansAsync();
      }

      /// <summary>
      /// Reloads codes only for an actual profile; OnImportCasesCompleted also calls this with null
      /// arguments to refresh after an import.
      /// </summary>
      private void OnProfileSelected(object sender, EventArgs e)
      {
         if (this.cbbProfiles.SelectedProfile != null)
         {
            this.FillProfileAsync(this.cbbProfiles.SelectedProfile);
         }
      }

      /// <summary>
      /// BeginInvoke only queues FillProfile onto the UI thread and returns, so the worker finishes
      /// at once and the profile read itself happens on the UI thread.
      /// </summary>
      private void OnReadProfile(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillProfile((ObjectProfile)e.Argument);
         }));
      }

      /// <summary>
      /// Clears the loading flag and tries a relation refresh, which proceeds only if the plan
      /// objects are not loading.
      /// </summary>
      private void OnReadProfileCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         this.ScDbReading                 = false;
         this.FillRelationsAsync();
      }

      private void OnCodesKeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Delete)
         {
            this.RemoveRelations();
         }
      }

      /// <summary>
      /// While a case is dragged over the code list, the row under the cursor becomes the only
      /// selection unless it already is the single selected row, and the drop is allowed only when
      /// the row holds an object whose type matches the case geometry. Example: with rows 2 and 5
      /// selected, hovering row 5 clears both and selects only row 5.
      /// </summary>
      private void OnCodesDragOver(object sender, DragEventArgs e)
      {
         // The cursor is taken from Control.MousePosition and converted to list coordinates to
         // find the row under it.
         var pointer                      = this.lstCodes.PointToClient(Control.MousePosition);
         var item                         = this.lstCodes.GetItemAt(pointer.X, pointer.Y);

         if (item != null)
         {
            var index                     = this.lstCodes.Items.IndexOf(item);

            if (this.lstCodes.SelectedIndices.Count > 1 || !this.lstCodes.SelectedIndices.Contains(index))
            {
               this.lstCodes.SelectedIndices.Clear();
            }

            if (this.lstCodes.SelectedIndices.Count == 0)
            {
               this.lstCodes.SelectedIndices.Add(index);
            }

            var dropItem                  = e.Data.GetData(typeof(XCase));

            if (item.Tag != null && item.Tag.GetType() == typeof(ScDbObj) && dropItem != null && dropItem.GetType() == typeof(XCase) && ((XCase)dropItem).GeometryType.IsMatching(((ScDbObj)item.Tag).Type))
            {
               e.Effect                   = DragDropEffects.Link;
            }
            else
            {
               e.Effect                   = DragDropEffects.None;
            }
         }
      }

      /// <summary>
      /// Repeats the type checks of the drag but not the geometry test, which AddRelation applies
      /// before writing.
      /// </summary>
      private void OnCodesDragDrop(object sender, DragEventArgs e)
      {
         var pointer                      = this.lstCodes.PointToClient(Control.MousePosition);
         var item                         = this.lstCodes.GetItemAt(pointer.X, pointer.Y);
         var dropItem                     = e.Data.GetData(typeof(XCase));

         if (item != null && item.Tag != null && item.Tag.GetType() == typeof(ScDbObj) && dropItem != null && dropItem.GetType() == typeof(XCase))
         {
            XCase xcase                   = (XCase)dropItem;
            this.AddRelation(item, xcase);
         }
      }

      /// <summary>
      /// Double click on a code unlinks the selected rows, with the same confirmation as the Delete
      /// key.
      /// </summary>
      private void OnCodesDblClick(object sender, EventArgs e)
      {
         this.RemoveRelations();
      }

      private void OnReadPlans(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillPlans();
         }));
      }

      /// <summary>
      /// Selecting the first plan raises OnPlanSelected, which starts the object load; this relies
      /// on the fill queued by OnReadPlans having already run.
      /// </summary>
      private void OnReadPlansCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Error == null)
         {
            if (this.lstPlans.Items.Count > 0)
            {
               this.lstPlans.SelectedItem = this.lstPlans.Items[0];
            }
         }
      }

      /// <summary>
      /// Draws the plan icon as a square of the row height at the left margin and the name shifted
      /// right by that height plus 4 pixels, e.g. 20 pixels for the 16-pixel rows.
      /// </summary>
      private void OnDrawPlan(object sender, DrawItemEventArgs e)
      {
         e.DrawBackground();
         var item                         = (XPlan)this.lstPlans.Items[e.Index];
         e.Graphics.DrawString(item.Name, e.Font, new SolidBrush(e.ForeColor), new Rectangle(e.Bounds.Height + 4, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), StringFormat.GenericDefault);
         e.Graphics.DrawIcon(Resources.icoPlan, new Rectangle(this.lstPlans.Margin.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height));
         e.DrawFocusRectangle();
      }

      /// <summary>
      /// No selection clears everything below the plan; otherwise the objects of the new plan are
      /// loaded, and their completion also refreshes the link columns for this plan.
      /// </summary>
      private void OnPlanSelected(object sender, EventArgs e)
      {
         if (this.lstPlans.SelectedItem == null)
         {
            this.lstObjects.Items.Clear();
            this.lstCases.Items.Clear();
            this.lstAtts.Items.Clear();
         }
         else
         {
            var plan                      = (XPlan)this.lstPlans.SelectedItem;
            this.FillObjectsAsync(plan);
         }
      }

      private void OnReadObjects(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillObjects((XPlan)e.Argument);
         }));
      }

      /// <summary>
      /// Clears the flag and refreshes links for the newly selected plan before selecting the first
      /// object, which starts loading its cases.
      /// </summary>
      private void OnReadObjectsCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         this.XPDbReading                 = false;
         this.FillRelationsAsync();

         if (e.Error == null)
         {
            if (this.lstObjects.Items.Count > 0)
            {
               this.lstObjects.SelectedItem = this.lstObjects.Items[0];
            }
         }
      }

      /// <summary>
      /// Same layout as OnDrawPlan, but the icon comes from the feature's geometry type.
      /// </summary>
      private void OnDrawObject(object sender, DrawItemEventArgs e)
      {
         e.DrawBackground();
         var item                         = (XFeature)this.lstObjects.Items[e.Index];
         e.Graphics.DrawString(item.Name, e.Font, new SolidBrush(e.ForeColor), new Rectangle(e.Bounds.Height + 4, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), StringFormat.GenericDefault);
         e.Graphics.DrawIcon(item.GeometryType.GetIcon(), new Rectangle(this.lstObjects.Margin.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height));
         e.DrawFocusRectangle();
      }

      /// <summary>
      /// No selection clears cases and attributes; otherwise the cases of the chosen feature are
      /// loaded.
      /// </summary>
      private void OnObjectSelected(object sender, EventArgs e)
      {
         if (this.lstObjects.SelectedItem == null)
         {
            this.lstCases.Items.Clear();
            this.lstAtts.Items.Clear();
         }
         else
         {
            var obj                       = (XFeature)this.lstObjects.SelectedItem;
            this.FillCasesAsync(obj);
         }
      }

      /// <summary>
      /// Starts a link drag only with the left button and only from a row whose Tag is an XCase;
      /// that XCase is the drag data OnCodesDragOver and OnCodesDragDrop fetch by type.
      /// </summary>
      private void OnObjectDragBegin(object sender, ItemDragEventArgs e)
      {
         if (e.Button == MouseButtons.Left && e.Item is ListViewItem && ((ListViewItem)e.Item).Tag != null && ((ListViewItem)e.Item).Tag.GetType() == typeof(XCase))
         {
            this.lstCases.DoDragDrop((XCase)((ListViewItem)e.Item).Tag, DragDropEffects.Link);
         }
      }

      private void OnReadCases(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillCases((XFeature)e.Argument);
         }));
      }

      /// <summary>
      /// Selecting index 0 raises OnCaseSelected, which loads the attributes of the first case.
      /// </summary>
      private void OnReadCasesCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Error == null)
         {
            if (this.lstCases.Items.Count > 0)
            {
               this.lstCases.SelectedIndices.Add(0);
            }
         }
      }

      /// <summary>
      /// MultiSelect is off for lstCases, so SelectedItems[0] is the only selected row.
      /// </summary>
      private void OnCaseSelected(object sender, EventArgs e)
      {
         if (this.lstCases.SelectedIndices.Count == 0)
         {
            this.lstAtts.Items.Clear();
         }
         else
         {
            var xcase                     = (XCase)this.lstCases.SelectedItems[0].Tag;
            this.FillCaseAttsAsync(xcase.Id);
         }
      }

      /// <summary>
      /// Applies the double-clicked case to every selected code row holding an object; AddRelation
      /// checks geometry per row, so mismatched rows are skipped while the others are linked.
      /// </summary>
      private void OnCaseDblClicked(object sender, EventArgs e)
      {
         if (this.lstCases.SelectedIndices.Count > 0)
         {
            var xcase                     = (XCase)this.lstCases.SelectedItems[0].Tag;

            if (this.lstCodes.SelectedItems.Count > 0)
            {
               foreach (ListViewItem item in this.lstCodes.SelectedItems)
               {
                  if (item.Tag != null && item.Tag.GetType() == typeof(ScDbObj))
                  {
                     this.AddRelation(item, xcase);
                  }
               }
            }
         }
      }

      private void OnReadCaseAtts(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillCaseAtts((int)e.Argument);
         }));
      }

      private void OnReadCaseAttsCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
      }

      private void OnFillRelations(object sender, DoWorkEventArgs e)
      {
         this.BeginInvoke(new Action(() =>
         {
            this.FillRelations();
         }));
      }

      private void OnFillRelationsCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
      }

      /// <summary>
      /// The active profile id is passed to the profile picker; when no profile comes back, nothing
      /// is copied.
      /// </summary>
      private void OnCopyToObjectProfileClicked(object sender, EventArgs e)
      {
         var destProf                     = ObjectProfiles.Select(null, false, new string[] { ActiveProfile });

         if (destProf != null)
         {
            this.CopyToObjectProfileAsync(destProf);
         }
      }

      /// <summary>
      /// Runs CopyToObjectProfile on the worker thread; a result is set only when rows were copied,
      /// so a null result in the completion handler means nothing matched.
      /// </summary>
      private void OnCopyToObjectProfile(object sender, DoWorkEventArgs e)
      {
         if (e.Argument != null)
         {
            object[] parms                = (object[])e.Argument;
            var destProf                  = (ObjectProfile)parms[1];

            int copied                    = this.CopyToObjectProfile(parms[0].ToString(), destProf);

            if (copied > 0)
            {
               e.Result                   = new object[] { copied, destProf };
            }
         }
      }

      /// <summary>
      /// On success the destination profile is selected in the combobox and the count is shown; a
      /// null result gives a hint instead. An exception thrown in the worker arrives as e.Error and
      /// shows no message here.
      /// </summary>
      private void OnCopyToObjectProfileCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Error == null && !e.Cancelled)
         {
            if (e.Result != null)
            {
               object[] results           = (object[])e.Result;
               cbbProfiles.SelectProfile((ObjectProfile)results[1]);

               MsgBox.ShowInfo("Ich habe " + results[0] + " Zuordnungen in das Zielprofil übernommen, " + ScProduct.ScUserName + "!", "Zuordnungen kopieren");
            }
            else
            {
               MsgBox.ShowHint("Ich konnte keine passenden Zuordnungen übernehmen, " + ScProduct.ScUserName + "!", "Zuordnungen kopieren");
            }
         }
      }

      /// <summary>
      /// Lets the user pick an import schema; without one nothing happens.
      /// </summary>
      private void OnCopyFromImportTableClicked(object sender, EventArgs e)
      {
         var schema                       = XImportSchema.Select(null);

         if (schema != null)
         {
            this.CopyFromImportTableAsync(schema);
         }
      }

      /// <summary>
      /// Unlike the profile copy, always returns count, schema and profile, leaving the zero case
      /// to the completion handler.
      /// </summary>
      private void OnCopyFromImportTable(object sender, DoWorkEventArgs e)
      {
         if (e.Argument != null)
         {
            object[] parms                = (object[])e.Argument;
            var schema                    = (XImportSchema)parms[0];
            var destProf                  = (ObjectProfile)parms[1];

            int copied                    = this.CopyFromImportTable(schema, destProf);
            e.Result                      = new object[] { copied, schema, destProf };
         }
      }

      /// <summary>
      /// Only a positive count refreshes the link columns; the schema name is quoted in either
      /// message.
      /// </summary>
      private void OnCopyFromImportTableCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Error == null && !e.Cancelled)
         {
            if (e.Result != null)
            {
               object[] results           = (object[])e.Result;
               var copied                 = (int)results[0];
               var schema                 = (XImportSchema)results[1];

               if (copied > 0)
               {
                  this.FillRelationsAsync();

                  MsgBox.ShowInfo("Ich habe " + copied + " Zuordnungen aus der Importtabelle \"" + schema.Name + "\" übernommen, " + ScProduct.ScUserName + "!", "Zuordnungen kopieren");
               }
               else
               {
                  MsgBox.ShowHint("Ich konnte keine passenden Zuordnungen aus der Importtabelle \"" + schema.Name + "\" übernehmen, " + ScProduct.ScUserName + "!", "Zuordnungen kopieren");
               }
            }
         }
      }

      /// <summary>
      /// Writes the export table to the chosen XML file through the version; nothing is shown when
      /// that returns false.
      /// </summary>
      private void OnExportCases(object sender, EventArgs e)
      {
         using (var dialog                = new SaveFileDialog())
         {
            dialog.AddExtension           = true;
            dialog.DefaultExt             = "xml";
            dialog.Filter                 = "XPlanGML-Zuordnungen (*.xml)|*.xml";
            dialog.FilterIndex            = 0;
            dialog.FileName               = "ScXPlanExportAssigns.xml";
            dialog.ShowHelp               = false;
            dialog.Title                  = "Zuordnungen speichern unter";

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
               if (this.version.ExportFromExportTable(dialog.FileName, null))
               {
                  MsgBox.ShowInfo("Ich habe die Export-Definitionen erfolgreich exportiert, " + ScProduct.ScUserName + "!", "Zuordnungen exportieren");
               }
            }
         }
      }

      /// <summary>
      /// Starts the import in a cancellable worker that reports progress; the error text is reset
      /// first so only this import's errors are reported. The progress bar and cancel button are
      /// shown after the worker starts and hidden again in OnImportCasesCompleted.
      /// </summary>
      private void OnImportCases(object sender, EventArgs e)
      {
         using (var dialog                = new OpenFileDialog())
         {
            dialog.AddExtension           = true;
            dialog.DefaultExt             = "xml";
            dialog.Filter                 = "XPlanGML-Zuordnungen (*.xml)|*.xml";
            dialog.FilterIndex            = 0;
            dialog.FileName               = "ScXPlanExportAssigns.xml";
            dialog.ShowHelp               = false;
            dialog.Multiselect            = false;
            dialog.Title                  = "Zuordnungen importieren";

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
               this.importErrorMessage    = string.Empty;

               this.currentWorker         = new BackgroundWorker();
               this.currentWorker.WorkerReportsProgress = true;
               this.currentWorker.WorkerSupportsCancellation = true;
               this.currentWorker.DoWork  += this.OnImportCasesStarted;
               this.currentWorker.ProgressChanged += this.OnImportCasesProgress;
               this.currentWorker.RunWorkerCompleted += this.OnImportCasesCompleted;
               this.currentWorker.RunWorkerAsync(dialog.FileName);

               this.progressBar.Value     = 0;
               this.progressBar.Visible   = true;
               this.pbCancelImport.Visible = true;
            }
         }
      }

      /// <summary>
      /// Runs the import on the worker thread and stores the number of imported definitions;
      /// Count() enumerates the returned sequence here. CancellationPending is only checked after
      /// the import returns, and setting e.Cancel then marks the run as cancelled.
      /// </summary>
      private void OnImportCasesStarted(object sender, DoWorkEventArgs e)
      {
         e.Result                         = this.version.ImportToExportTable(e.Argument.ToString()).Count();

         if (((BackgroundWorker)sender).CancellationPending)
         {
            e.Cancel                      = true;
         }
      }

      /// <summary>
      /// Serves two sources. From the import worker it runs on the UI thread and moves the bar only
      /// when the percentage changed, repainting at once. From the schema version it forwards the
      /// percentage through ReportProgress while the import worker is busy, which brings it back
      /// here on the UI thread.
      /// </summary>
      private void OnImportCasesProgress(object sender, ProgressChangedEventArgs e)
      {
         if (sender is BackgroundWorker)
         {
            if (e.ProgressPercentage != this.progressBar.Value)
            {
               this.progressBar.Value   = e.ProgressPercentage;
               this.progressBar.Refresh();
               this.progressBar.Update();
            }
         }
         else if (this.currentWorker != null && this.currentWorker.IsBusy)
         {
            this.currentWorker.ReportProgress(e.ProgressPercentage, e.UserState);
         }
      }

      /// <summary>
      /// Hides the import controls, then reports: an exception from the worker shows an error;
      /// otherwise collected errors are logged, the count is taken, codes and links are reloaded
      /// when something was imported, and a message is built.
      /// </summary>
      private void OnImportCasesCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         this.pbCancelImport.Visible      = false;
         this.progressBar.Visible         = false;
         this.progressBar.Value           = 0;

         if (e.Error != null)
         {
            MsgBox.ShowError("Ich konnte die Export-Definitionen nicht importieren, " + ScProduct.ScUserName + ":\r\n" + e.Error.Message, "Zuordnungen importieren");
         }
         else
         {
            if (!string.IsNullOrEmpty(this.importErrorMessage))
            {
               ScError.Add("braraVia.SelraTix.XPlanGML.Forms.ExportTableDialog.OnImportCases", this.importErrorMessage, "Meldung");
            }

            // After logging, the collected text is replaced by a short note pointing to the error
            // log, or by an empty string when no error occurred.
            this.importErrorMessage       = this.importErrorMessage.Length == 0 ? string.Empty : "\r\nEs sind beim Import Fehler aufgetreten, bitte überprüfen Sie das Fehlerprotokoll!";

            string message                = string.Empty;
            // e.Cancelled is checked first because reading Result of a cancelled run throws; a
            // cancelled or empty run counts as 0.
            int copied                    = (!(e.Cancelled || e.Result == null)) ? System.Convert.ToInt32(e.Result) : 0;

            if (copied > 0)
            {
               this.OnProfileSelected(null, null);
            }
            
            if (e.Cancelled)
            {
               message                    = message + "Ich habe den Import vorzeitig beendet, " + ScProduct.ScUserName + "!" + this.importErrorMessage;
            }
            else if (copied > 0)
            {
               message                    = message + "Ich habe " + copied + " Export-Definitionen erfolgreich importiert, " + ScProduct.ScUserName + "!" + this.importErrorMessage;
            }
            else
            {
               message                    = message + "Die gewählte Datei enthielt keine gültigen Zuordnungen für die Schemaversion " + this.version.ReleaseString + ", " + ScProduct.ScUserName + "!" + this.importErrorMessage;
            }

            // Info only for a complete import without errors and with at least one definition;
            // cancellation, errors or zero imports show a hint.
            if (string.IsNullOrEmpty(this.importErrorMessage) && !e.Cancelled && copied > 0)
            {
               MsgBox.ShowInfo(message, "Zuordnungen importieren");
            }
            else
            {
               MsgBox.ShowHint(message, "Zuordnungen importieren");
            }
         }
      }

      /// <summary>
      /// Appends each reported exception message on its own line; the text is logged and summarised
      /// when the import completes.
      /// </summary>
      private void OnImportCasesErrorOccured(object sender, ErrorEventArgs e)
      {
         this.importErrorMessage          += e.GetException().Message + "\r\n";
      }

      /// <summary>
      /// Requests cancellation both from the worker and from the version via CancelOperation; the
      /// worker's flag is only read after the import call returns.
      /// </summary>
      private void OnImportCasesCancel(object sender, EventArgs e)
      {
         if (this.currentWorker != null)
         {
            this.currentWorker.CancelAsync();
         }

         this.version.CancelOperation     = true;
      }

      #endregion eventhandlers
   }
}
