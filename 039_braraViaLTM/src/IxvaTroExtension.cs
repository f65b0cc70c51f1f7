using braraVia.AutoCAD;
using System;
using System.Linq;
using System.Reflection;
using Bricscad.ApplicationServices;
using braraVia.LTM;
using braraVia.SelraTix;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace braraVia.LTM {

  /// <summary>
  /// Diese DLL stellt Funktionen zum Import und Export von Layerthemen (in Form eines <see cref="DBDictionary"/>) zur Verfügung.
  /// </summary>
  public class IxvaTroExtension : IExtensionApplication {
    #region - öffentliche Kommandos -

    /// <summary>
    /// Testkommando ohne Funktion.
    /// </summary>
    [CommandMethod("IxvaTroTest")]
    public static void CmdTestLTM() {

    }
    /// <summary>
    /// Registriert die Assembly
    /// </summary>
    [CommandMethod("IxvaTroRegister", CommandFlags.NoHistory)]
    public static void CmdScDllRegister() {
      ScAssembly.DllRegister(Assembly.GetExecutingAssembly());
    }
    /// <summary>
    /// Ent-Registriert die Assembly.
    /// </summary>
    [CommandMethod("IxvaTroUnRegister", CommandFlags.NoHistory)]
    public static void CmdScDllUnRegister() {
      ScAssembly.DllUnRegister(Assembly.GetExecutingAssembly());
    }

    #endregion

    #region - Lisp-Erweiterungen -

    /// <summary>
    /// Registriert die Assembly
    /// </summary>
    [LispFunction("ltm_register")]
    public static void LispScDllRegister(ResultBuffer rb) {
      CmdScDllRegister();
    }
    /// <summary>
    /// Ent-Registriert die Assembly.
    /// </summary>
    [LispFunction("ltm_unregister")]
    public static void LispScDllUnRegister(ResultBuffer rb) {
      CmdScDllUnRegister();
    }

    #endregion

    #region - Initialisierung -

    /// <summary>
    /// Initialisierung wird beim Laden der Assembly aufgerufen.
    /// </summary>
    public void Initialize() {
      // The message goes to the editor of the active document, if one is open.
      Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Layerthemen-Manager wird geladen...");
    }
    /// <summary>
    /// Application is terminating
    /// </summary>
    public void Terminate() {
    }

    #endregion

    private static void WriteLog(string strLisp, ResultBuffer rb) {
      // A call with no arguments is logged as "<leer>".
      ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
    }
    #region - Lisp Function ltm_import_getnames-

    /// <summary>
    /// Returns all names stored in the given export file.
    /// </summary>
    [LispFunction("ltm_import_getnames")]
    public static ResultBuffer LispLTMGetNames(ResultBuffer rb) {
      WriteLog("ltm_import_getnames", rb);
      if (rb != null) {
        var values = rb.AsArray();
        // Expects exactly one text argument naming an existing file. Anything else returns nil.
        if (values.Length == 1 && values[0].TypeCode == (short)LispDataType.Text && System.IO.File.Exists((string)values[0].Value)) {
          string strXmlFile = (string)values[0].Value;
          var oNames = LTMExportFile.GetNames(strXmlFile);
          // An empty list of names also returns nil, so the caller cannot tell it apart from a
          // failure.
          if (oNames != null && oNames.Count() > 0) return oNames.CreateResultBuffer();
          else return null;
        } else return null;
      } else return null;
    }
    #endregion

    #region Lisp Function ltm_export_template
    /// <summary>
    /// Exportiert eine Layertheme (als Name oder als <see cref="ObjectId"/>) in die übergebene XML-Datei.
    /// </summary>
    /// <param name="rb">Array mit 2 zwingend übergebenen Aufrufparametern: Layertheme (Name oder Object-Id), Dateiname</param>
    /// <returns>true wenn der Export erfolgreich war</returns>
    [LispFunction("ltm_export_template")]
    public static bool LispLTMExportTemplate(ResultBuffer rb) {
      WriteLog("ltm_export_template", rb);
      if (rb != null) {
        var values = rb.AsArray();
        // Expects two arguments: the theme (as a name or an object id) and then the file name.
        if (values.Length == 2 && values[1].TypeCode == (short)LispDataType.Text && (values[0].TypeCode == (short)LispDataType.Text || values[0].TypeCode == (short)LispDataType.ObjectId)) {
          string strXmlFile = (string)values[1].Value;
          ObjectId nDictionary = ObjectId.Null;
          // A name is resolved through LayerThemesManager. An id is accepted only if it refers to
          // a dictionary. Anything else leaves the id null, and the function returns false.
          if (values[0].TypeCode == (short)LispDataType.Text) nDictionary = LayerThemesManager.GetTheme((string)values[0].Value);
          else if (((ObjectId)values[0].Value).ObjectClass.Name == "AcDbDictionary") nDictionary = (ObjectId)values[0].Value;
          if (!(nDictionary == ObjectId.Null)) return LTMExportFile.Export(nDictionary, strXmlFile);
          else return false;
        } else return false;
      } else return false;
    }
    #endregion
    #region Lisp Function ltm_import_template
    /// <summary>
    /// Importiert eine Layertheme als <see cref="DBDictionary"/> aus der übergebenen XML-Datei.
    /// </summary>
    /// <param name="rb">ResultBuffer mit den Aufrufparametern (Dateiname, Dictionary-Name, optional ein dritter Name)</param>
    /// <returns>Object-Id der importierten Layertheme oder <see langword="nil"/>.</returns>
    [LispFunction("ltm_import_template")]
    public static object LispLTMImportTemplate(ResultBuffer rb) {
      WriteLog("ltm_import_template", rb);
      if (rb != null) {
        var values = rb.AsArray();
        int nArgs = values.Length;
        // Expects two or three arguments, all text. The third one is passed on to Import.
        if ((nArgs == 2 || nArgs == 3)) if (values[0].TypeCode == (short)LispDataType.Text
            && values[1].TypeCode == (short)LispDataType.Text && (nArgs == 2 || values[2].TypeCode == (short)LispDataType.Text)) {
            string strXmlFile = (string)values[0].Value;
            string strDictName = (string)values[1].Value;
            ObjectId nTheme;
            using (Docs.CurrentDoc.LockDocument()) {
              if (nArgs == 2) nTheme = LTMExportFile.Import(strXmlFile, strDictName);
              else nTheme = LTMExportFile.Import(strXmlFile, strDictName, (string)values[2].Value);
            }
            // Import reports failure as ObjectId.Null, which is returned to the script as nil.
            if (nTheme != ObjectId.Null) return nTheme; // successful loaded
            else return null;
          } else return null;
        else return null;
      } else return null;
    }
    #endregion ltm_import_template

    #region Lisp-Function ltm_data_set

    /// <summary>
    /// Setzt die XrecordLaterthemeData
    /// </summary>
    /// <returns>True or False</returns>
    [LispFunction("ltm_data_set")]
    public static bool LispLTMDataSet(ResultBuffer rb) {
      // The first argument must be the id of an Xrecord. The arguments after it become the
      // record's new data, replacing all of the old data.
      bool success = false;
      if (rb != null) {
        var values = rb.AsArray();
        if (values.Length > 0 && values[0].TypeCode == (short)LispDataType.ObjectId) {
          ObjectId oId = (ObjectId)values[0].Value;
          if (oId.ObjectClass.DxfName == "XRECORD") {
            var oProps = values.GetGCValues(out _, 1);
            using (Docs.CurrentDoc.LockDocument()) {
              using (Transaction tr = Docs.CurrentDb.TransactionManager.StartTransaction()) {
                var oData = tr.GetObject(oId, OpenMode.ForWrite) as Xrecord;
                if (oData != null) {
                  try {
                    // If no values were given, the record's data is set to an empty buffer.
                    oData.Data = oProps == null ? new ResultBuffer() : oProps.ToResultBuffer();
                    // The commit is reached only after the assignment succeeds. On an exception,
                    // the transaction is disposed without a commit, so the record stays unchanged.
                    tr.Commit();
                    success = true;
                  } catch (Teigha.Runtime.Exception e) {
                    var strProps = string.Empty;
                    if (oProps != null) strProps = oProps.ToString();
                    // The handle is written in hexadecimal, the form in which handles are usually
                    // shown.
                    string strLog = "Kann XRecordData nicht an das Objekt " + oData.Handle.Value.ToString("X") + " schreiben (" + strProps + "): " + e.Message;
                    ScError.Add("ltm_data_set", strLog, "Meldung");
                    Docs.CurrentEd.WriteMessage("\r\n" + strLog);
                  }
                }
              }
            }
          }
        }
      }
      return success;
    }
    #endregion
  }
}
