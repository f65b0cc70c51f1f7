/*
 * Exposes AutoLISP-callable functions and AutoCAD commands as static methods of this partial
 * class. Every Lisp entry first hands its name and raw arguments to WriteLog. It then checks the
 * argument count and the Lisp type codes in the ResultBuffer and passes the values to helpers for
 * registry settings, coordinate systems, SQLite and DBF export, the clipboard, fonts, sounds,
 * windows, text files, and the manager and database-server state. When the arguments do not have
 * the expected shape, most entries return nil (null or false) instead of throwing. Initialize
 * writes load messages to the command line, and the commands show or remove polyline error markers
 * in the current document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using braraVia.ADO;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using DataRecords = braraVia.Common.DataRecords;
using Export = braraVia.Analyse.Export;

namespace braraVia
{
  /// <summary>
  /// Enthält Funktionen zur Kommunikation zwischen AutoLisp und .NET
  /// </summary>
  public partial class ScFunctions : IExtensionApplication
  {

    #region definitions

    /// <summary>
    /// Holds the time at which the static fields of the class were initialised.
    /// </summary>
    private static DateTime _Start = DateTime.Now;

    /// <summary>
    /// Copies ScError.DbActive once, when the static fields are initialised, so later changes to
    /// ScError.DbActive are not seen here.
    /// </summary>
    private static bool _PrintProtocol = ScError.DbActive;

    #endregion

    #region Lisp_Funktionen

    /// <summary>
    /// Called with no arguments, it reads "CallSignothekAtStart" under "Extras" and returns T only
    /// when the stored value's string form is "1". Called with an argument, it maps that argument
    /// to "1" or "0", stores it and returns the new state. For example, "1" stores "1" and returns
    /// T, while a Double 1.0 matches no branch, stores "0" and returns nil.
    /// </summary>
    [LispFunction("selratix_signothek_callatstart")]
    public static bool LispScSignothekCallAtStart(ResultBuffer rb)
    {
      WriteLog("selratix_signothek_callatstart", rb);
      bool bReturn = false;
      if (rb == null)
      {
        var sCall = ScProduct.ScSubKeyValueGet("Extras", "CallSignothekAtStart");
        // A missing setting (null) counts as off, the same as any value other than "1".
        if (sCall != null && sCall.ToString() == "1") bReturn = true;
      }
      else
      {
        string sValue = "0";
        var typedValues = rb.AsArray();

        // Only the first argument is looked at; any further items in the buffer are ignored.
        var typedValue = typedValues[0];
        // T sets "1" here, and since none of the following branches match a T atom, the value
        // stays "1".
        if (typedValue.TypeCode == (Int16)LispDataType.T_atom) sValue = "1";
        if (typedValue.TypeCode == (Int16)LispDataType.Nil) sValue = "0";
        else if (typedValue.TypeCode == (Int16)LispDataType.Text && typedValue.Value.ToString() == "1") sValue = "1";
        else if (typedValue.TypeCode == (Int16)LispDataType.Text && typedValue.Value.ToString() == "0") sValue = "0";
        else if (typedValue.TypeCode == (Int16)LispDataType.Int16 && Convert.ToInt16(typedValue.Value) == 1) sValue = "1";
        else if (typedValue.TypeCode == (Int16)LispDataType.Int16 && Convert.ToInt16(typedValue.Value) == 0) sValue = "0";
        if (sValue == "1") bReturn = true;
        else bReturn = false;
        // The value is written back on every call with an argument, even when it equals the stored
        // one.
        ScProduct.ScSubKeyValueSet("Extras", "CallSignothekAtStart", sValue);
      }
      return bReturn;
    }

    /// <summary>
    /// Ruft das Koordinatensystem der aktuellen Zeichnung ab
    /// </summary>
    /// <param name="rb">überflüssige Parameter</param>
    /// <returns>die Parameter des Koordinatensystems (s. AutoCAD-eigenes Lisp-Kommando getcrs)</returns>
    [LispFunction("autocad_survey_getcrs")]
    public static object LispAcSurveyGetCrs(ResultBuffer rb)
    {
      WriteLog("autocad_survey_getcrs", rb);
      // Only the argument-less call is answered; passing any argument returns nil.
      if (rb == null)
      {
        string scrs_ = null;
        string sepsg = null;
        // If GetCrs reports failure, nothing is built and nil is returned.
        if (CoordinateSystem.GetCrs(Docs.CurrentDb, out scrs_, out sepsg))
        {
          rb = new ResultBuffer();
          // Each string is added only when non-empty, so the list may hold 0, 1 or 2 items. If
          // only the EPSG code is known, it becomes the first item, so callers cannot rely on
          // position alone.
          if (!string.IsNullOrEmpty(scrs_)) rb.Add(new TypedValue((int)(LispDataType.Text), scrs_));
          if (!string.IsNullOrEmpty(sepsg)) rb.Add(new TypedValue((int)(LispDataType.Text), sepsg));
          return rb;
        }
      }
      return null;
    }

    /// <summary>
    /// Ruft das Koordinatensystem der aktuellen Zeichnung ab
    /// </summary>
    /// <param name="rb">überflüssige Parameter</param>
    /// <returns>der Parameter srsName="EPSG:nnnn", wenn ein EPSG-Code herausgefunden werden kann, ansonsten nil</returns>
    [LispFunction("autocad_survey_getsrs")]
    public static object LispAcSurveyGetSrs(ResultBuffer rb)
    {
      WriteLog("autocad_survey_getsrs", rb);
      if (rb == null)
      {
        string sCrs = null;
        string sEpsg = null;
        if (CoordinateSystem.GetCrs(Docs.CurrentDb, out sCrs, out sEpsg))
        {
          // The EPSG code takes precedence. For example, a code "25832" gives srsName="EPSG:25832"
          // without touching the database.
          if (!string.IsNullOrEmpty(sEpsg))
          {
            return string.Concat("srsName=\"EPSG:", sEpsg, "\"");
          }
          else if (!string.IsNullOrEmpty(sCrs))
          {
            // Builds a LIKE pattern by splitting the CRS name at '.', '/', '-' and '_', joining
            // the parts with '%' and wrapping the whole in '%'. Double quotes are doubled so the
            // pattern fits inside a double-quoted SQL literal. For example, "ETRS89.UTM-32N"
            // becomes "%ETRS89%UTM%32N%".
            var s_ = ("%" + string.Join("%", sCrs.Split('.', '/', '-', '_')) + "%").Replace("\"", "\"\"");
            var s = "";
            // Queries CRS.db in the product database directory, matching the pattern against both
            // the desc and code columns of qry_crs.
            var dt = ADO.SQLite.Select(Path.Combine(ScProduct.ScProductDb, "CRS.db"), "select srs from qry_crs where desc like \"" + s_ + "\" or code like \"" + s_ + "\"", out s);
            if (dt != null && dt.Rows.Count > 0)
            {
              // The query has no ordering, so when several rows match, the first row SQLite
              // returns decides the result.
              var v = dt.Rows[0][0];
              if (v != null) return v.ToString();
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Start des Punktimports
    /// </summary>
    /// <param name="rb">überflüssige Parameter</param>
    [LispFunction("selratix_survey_importpoints")]
    public static void LispScSurveyImportPoints(ResultBuffer rb)
    {
      WriteLog("selratix_survey_importpoints", rb);
      // The importer runs only for the argument-less call and only if the executable exists in the
      // BIN directory. Process.Start does not wait for it to finish.
      if (rb == null)
      {
        var s = Path.Combine(ScProduct.GetDir("BIN"), "EG_Imppoints.exe");
        if (File.Exists(s))
        {
          Process.Start(s);
          // Raises the window with the title "Punktimport" so the importer is not hidden behind
          // AutoCAD.
          Common.Windows.WindowToTop("Punktimport");
        }
      }

    }

        /// <summary>
        /// An optional leading string is the DBF file name; all following values are turned into
        /// records by GetRecords, starting after that name. Without a name, sDbf stays null and is
        /// passed to ExportToDbf as is. The result is ExportToDbf's string, or nil when no
        /// arguments or no records are given.
        /// </summary>
        [LispFunction("selratix_survey_exportpointstodbf")]
        public static string LispScSurveyExportPointsToDbf(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_survey_exportpointstodbf", rb);
            if (rb != null)
            {
                int nStart = 0;
                string sDbf = null;
                TypedValue[] tvs = rb.AsArray();
                if (tvs[0].TypeCode == (int)LispDataType.Text)
                {
                    sDbf = tvs[0].Value.ToString();
                    nStart = 1;
                }
                // nStart skips the file name, so GetRecords sees only the point data.
                DataRecords records = tvs.GetRecords(nStart);
                if (records != null && records.Count > 0)
                    return Export.ExportToDbf(sDbf, "PUNEX", records, "");
            }
            return null;
        }

    /// <summary>
    /// Exportiert Punkte aus der AutoCAD-Zeichnung in eine SQLite-Datenbank
    /// </summary>
    /// <param name="rb">Argumente:
    /// [Dateiname der Datenbank]
    /// Liste AutoCAD-Felder für Punktliste
    /// ( (INT Nr Anzahl) (INT X Anzahl) (INT Y Anzahl) (INT H Anzahl)
    ///   "Nr" "X" "Y" "H" (Anzahl entsprechend der Feldnamen)
    ///   "SA" (optional, beliebig)
    ///   "Attribute"
    ///   ( ("HBLK" Anzahl)
    ///     ("ATTNR1" Anzahl)
    ///     ("ATTNR2" Anzahl)
    ///     ("ATTNR3" Anzahl)
    ///     (BEZNKT 0) (DURCHM 0) (HOEHE 0) (KAMM 1) (NEIGR 0) (SPANN 0) (SPEICH 1) (SPOB 0) (SPRECHT 0) (SPUN 0) (SPUNTEN 0) (SPUS 0) (VER 0)
    ///   )
    /// )
    /// Liste Punktdaten
    ///   ( Nr X Y H
    ///     (SA Nr X Y H)
    ///     (
    ///       Handle
    ///       Name
    ///       Code
    ///       (ModGrafik (Hoffset Doffset Schild) Staerke (R G B)) "3;0;0;0;255;2"
    ///       (Plott Laenge Freq Anfang Ende (ModGR (Rf Gf Bf) STRf (Rs Gs Bs) STRs) ModText TXT (Th Tf Ts) (Offset Hint Vint) Hali Vali Stil ORIWINKEL (R G B)) "2;100;40;0;Main_S;0.0;0.0;255;255;2;4;F;L;Standar;0 !45;0.9;-;1;1;0;0;R;B;Arial;0;0;255"
    ///       (Text Hoehe Breite Stil X Y Halign Valign) "2;0.00;0.00;Standar;0.00;0.00;M;C"
    ///       (Attribute
    ///         (AttName AttValue CalcType) 
    ///         (AttName AttValue CalcType) 
    ///         (AttName AttValue CalcType) 
    ///       )
    ///     )
    ///     (HB_Name ATT1 ATT2 ATT3 BEZNKT DURCHM HOEHE KAMM NEIGR SPANN SPEICH SPOB SPRECHT SPUN SPUNTEN SPUS VER)
    ///   )
    /// </param>
    /// <returns>T oder nil</returns>
    [LispFunction("selratix_survey_exportpointstosqlite")]
    public static bool LispSQLiteExportPoints(ResultBuffer rb)
    {
      WriteLog("selratix_survey_exportpointstosqlite", rb);
      if (rb != null)
      {
        // i is the index of the first data item, and it becomes 1 when a file name string leads
        // the arguments.
        int i = 0;
        string sFile = null;
        var argv = rb.AsArray();
        if (argv[0].TypeCode == (Int16)LispDataType.Text)
        {
          sFile = argv[0].Value.ToString();
          i = 1;
        }

        // Collects one DataRecord per point list that yields at least one named value.
        var dcs = new Common.DataRecords();
        Common.DataRecord record = null;
        // Holds integer keys, each mapped to three doubles, read at nesting depth 4; it is created
        // lazily when such a list opens.
        Dictionary<int, double[]> attrs = null;
        int n = argv.Length;
        // Current list nesting depth: 1 is the outer list, 2 one point record, 3 a name/value
        // sublist or dotted pair, and 4 a numeric group inside such a sublist.
        int nList = 0;
        string sName = null;
        object value = null;

        // Walks the flat TypedValue stream that AutoCAD produces for nested Lisp lists, using
        // ListBegin, ListEnd and DottedPair markers to track depth.
        for (; i < n; i++)
        {
          TypedValue v = argv[i];
          switch (v.TypeCode)
          {
            case (Int16)(LispDataType.ListBegin):
              nList++;
              // Opening a depth-2 list starts a new point record; anything collected for a
              // previous, unfinished record is dropped.
              if (nList == 2) record = new Common.DataRecord();
              else if (nList == 3)
              {
                // A new depth-3 sublist resets the pending name and value so the next text item
                // becomes the field name.
                sName = null;
                value = null;
              }
              else if (nList == 4)
              {
                if (attrs == null) attrs = new Dictionary<int, double[]>();
              }
              break;
            case (Int16)(LispDataType.DottedPair):
              // A dotted pair such as ("X" . 12.5) arrives as ListBegin, "X", 12.5, DottedPair
              // with no ListEnd, so the DottedPair marker itself closes the level. At depth 2 it
              // stores the pending name/value pair in the record.
              nList--;
              if (nList == 2 && sName != null)
              {
                record.Add(sName, value);
                sName = null;
                value = null;
              }
              break;
            case (Int16)(LispDataType.ListEnd):
              nList--;
              if (nList == 0)
              {
                // Closing the outer list sets n to 0, so the loop ends after this item and any
                // trailing values are ignored. The break here leaves only the switch.
                n = 0;
                break;
              }

              // Closing a point list (back to depth 1) keeps the record only if it holds at least
              // one field.
              if (record != null && nList == 1)
              {
                if (record.Count > 0) dcs.Add(record);
                record = null;
              }
              else if (record != null && nList == 2 && attrs != null)
              {
                // Closing a depth-3 sublist that held a numeric group stores the whole dictionary
                // under the pending name.
                if (attrs.Count > 0)
                {
                  record.Add(sName, attrs);
                  sName = null;
                  value = null;
                  attrs = null;
                }
              }
              else if (record != null && nList == 3 && attrs != null)
              {
                // Closing the depth-4 group first parks the dictionary in value; the ListEnd at
                // depth 3 then adds it to the record.
                if (attrs.Count > 0) value = attrs;
              }
              break;
            default:
              // The first text item after a reset is always taken as the field name, whatever the
              // depth.
              if (sName == null && value == null && v.TypeCode == (Int16)(LispDataType.Text))
              {
                sName = v.Value.ToString();
              }
              else if (nList == 4)
              {
                // At depth 4 the data comes in fours: an integer key followed by three numbers.
                // The three numbers are read ahead, and i is advanced past them. For example, 5
                // 1.0 2.0 3.0 becomes attrs[5] = {1,2,3}.
                attrs.Add(Convert.ToInt32(v.Value), new double[] { Convert.ToDouble(argv[i + 1].Value), Convert.ToDouble(argv[i + 2].Value), Convert.ToDouble(argv[i + 3].Value) });
                i = i + 3;
              }
              else if (sName != null && value == null
              && (v.TypeCode == (Int16)(LispDataType.Text) || v.TypeCode == (Int16)(LispDataType.Int16) || v.TypeCode == (Int16)(LispDataType.Int32) || v.TypeCode == (Int16)(LispDataType.Double) || v.TypeCode == (Int16)(LispDataType.Nil) || v.TypeCode == (Int16)(LispDataType.T_atom)))
              {
                // Int16 values are widened to Int32, nil is stored as null, and T as true. Text,
                // Int32 and Double are kept as they arrive.
                if (v.TypeCode == (Int16)(LispDataType.Int16)) value = Convert.ToInt32(v.Value);
                else if (v.TypeCode == (Int16)(LispDataType.Nil)) value = null;
                else if (v.TypeCode == (Int16)(LispDataType.T_atom)) value = true;
                else value = v.Value;
              }
              break;
          }
        }

        // When a file name was not given, sFile is null and is passed on unchanged. Without any
        // record, the function returns nil.
        if (dcs != null && dcs.Count > 0)
        {
          return ADO.SQLite.ExportPoints(sFile, dcs);
        }
      }
      return false;
    }

    /// <summary>
    /// liest den Inhalt der Zwischenablage
    /// </summary>
    /// <param name="rb">nicht benutzt</param>
    /// <returns>Inhalt der Zwischenablage</returns>
    [LispFunction("clipboard_text_get")]
    public static string LispScClipboardTextGet(ResultBuffer rb)
    {
      WriteLog("clipboard_text_get", rb);
      // Any argument makes the call return nil without reading the clipboard.
      if (rb == null) return braraVia.Common.Clipboard.GetText();
      else return null;
    }

    /// <summary>
    /// schreibt einen Text in die Zwischenablage
    /// </summary>
    /// <param name="rb">Text als Zeichenkette</param>
    /// <returns>Text</returns>
    [LispFunction("clipboard_text_set")]
    public static string LispScClipboardTextSet(ResultBuffer rb)
    {
      WriteLog("clipboard_text_set", rb);
      object value = null;
      string sText = null;
      // Requires exactly one text argument; the same text is returned so Lisp sees what was
      // written, or nil if nothing was written.
      if (rb.Count() == 1 && (value = rb.GetItemValue(0, LispDataType.Text)) != null)
      {
        sText = value.ToString();
        braraVia.Common.Clipboard.SetText(sText);
      }
      return sText;

    }

    /// <summary>
    /// liefert das Verzeichnis der Windows-Schriften
    /// </summary>
    /// <param name="rb">Argumente:nil oder Fontname</param>
    /// <returns>Pfad der Windows-Schriften oder voller Pfad zur Fontdatei, wenn ein Fontname angegeben wurde</returns>
    [LispFunction("windows_fontpath")]
    public static string LispScWindowsFontPath(ResultBuffer rb)
    {
      WriteLog("windows_fontpath", rb);
      // With no argument it returns the font directory; with one text argument it returns the file
      // resolved by GetFontFileName.
      if (rb == null) return braraVia.Common.Fonts.Path;
      else
      {
        object value = null;
        if (rb.Count() == 1 && (value = rb.GetItemValue(0, LispDataType.Text)) != null) return braraVia.Common.Fonts.GetFontFileName(value.ToString());
        else return null;
      }
    }

    /// <summary>
    /// prüft, ob ein Font installiert ist
    /// </summary>
    /// <param name="rb">Argument: der Name des Fonts</param>
    /// <returns>T/nil</returns>
    [LispFunction("windows_fontinstalled")]
    public static bool LispScWindowsFontInstalled(ResultBuffer rb)
    {
      WriteLog("windows_fontinstalled", rb);
      object value = null;
      // Exactly one text argument is required; any other shape returns nil.
      if (rb.Count() == 1 && (value = rb.GetItemValue(0, LispDataType.Text)) != null) return braraVia.Common.Fonts.IsInstalled(value.ToString());
      else return false;
    }

    /// <summary>
    /// spielt einen Windowssoundevent ab
    /// </summary>
    /// <param name="rb">Argument: ein möglicher Windows-Sound als Integerwert (1-4) oder als Zeichenkette(OK, INFO,WARNING,ERROR)</param>
    [LispFunction("windows_playsound")]
    public static void LispScWindowsPlaySound(ResultBuffer rb)
    {
      WriteLog("windows_playsound", rb);
      // Names and numbers map to sounds differently. "OK" is Beep, "INFO" Asterisk, "WARNING"
      // Exclamation, "ERROR" Hand and "QUESTION" Question. The numbers are 1 Exclamation, 2
      // Asterisk, 3 Question and 4 Hand.
      if (rb.Count() == 1)
      {
        object value;
        if ((value = rb.GetItemValue(0, LispDataType.Text)) != null)
        {
          // The string switch is case-sensitive, so "warning" falls to the default and plays Beep
          // instead of Exclamation.
          switch (value.ToString())
          {
            case "OK":
              System.Media.SystemSounds.Beep.Play();
              break;
            case "INFO":
              System.Media.SystemSounds.Asterisk.Play();
              break;
            case "WARNING":
              System.Media.SystemSounds.Exclamation.Play();
              break;
            case "ERROR":
              System.Media.SystemSounds.Hand.Play();
              break;
            case "QUESTION":
              System.Media.SystemSounds.Question.Play();
              break;
            default:
              System.Media.SystemSounds.Beep.Play();
              break;
          }
        }
        else if ((value = rb.GetItemValue(0, LispDataType.Int16)) != null)
        {
          switch (Convert.ToInt16(value))
          {
            case 1:
              System.Media.SystemSounds.Exclamation.Play();
              break;
            case 2:
              System.Media.SystemSounds.Asterisk.Play();
              break;
            case 3:
              System.Media.SystemSounds.Question.Play();
              break;
            case 4:
              System.Media.SystemSounds.Hand.Play();
              break;
            default:
              System.Media.SystemSounds.Beep.Play();
              break;
          }
        }
        else System.Media.SystemSounds.Beep.Play();
      }
      else System.Media.SystemSounds.Beep.Play();
    }
    /// <summary>
    /// Accepts exactly one text argument and returns OpenURL's result; nil or any other shape gives
    /// nil.
    /// </summary>
    [LispFunction("windows_navigatetourl")]
    public static bool LispScWindowsNavigateToUrl(ResultBuffer rb)
    {
      WriteLog("windows_navigatetourl", rb);
      if (rb == null) return false;

      var typedValues = rb.AsArray();
      if (typedValues.Length == 1 && typedValues[0].TypeCode == (Int16)LispDataType.Text) return braraVia.Common.Windows.OpenURL(typedValues[0].Value.ToString());
      else return false;
    }

    [LispFunction("windows_newguid")]
    public static string LispScWindowsNewGUID(ResultBuffer rb)
    {
      WriteLog("windows_newguid", rb);
      // Guid.ToString() uses the default format, 36 characters of lowercase hex digits and
      // hyphens.
      if (rb == null) return Guid.NewGuid().ToString();
      else return null;
    }

    /// <summary>
    /// Accepts (file), (file start) or (file start end), where end may also be nil. A missing start
    /// or end stays 0 and is passed to ReadTextFile as such.
    /// </summary>
    [LispFunction("windows_readtextfile")]
    public static ResultBuffer LispScWindowsReadTextFile(ResultBuffer rb)
    {
      if (rb == null) return null;
      var typedValues = rb.AsArray();
      int n = typedValues.Length;
      if ((n == 1 && typedValues[0].TypeCode == (Int16)LispDataType.Text) ||
          (n == 2 && typedValues[0].TypeCode == (Int16)LispDataType.Text && typedValues[1].TypeCode == (Int16)LispDataType.Int16) ||
          (n == 3 && typedValues[0].TypeCode == (Int16)LispDataType.Text && typedValues[1].TypeCode == (Int16)LispDataType.Int16 && (typedValues[2].TypeCode == (Int16)LispDataType.Int16 || typedValues[2].TypeCode == (Int16)LispDataType.Nil))
          )
      {
        int nStart = 0;
        if (n > 1) nStart = Convert.ToInt32(typedValues[1].Value);
        int nEnd = 0;
        if (n > 2) nEnd = Convert.ToInt32(typedValues[2].Value);
        var lines = braraVia.Common.FileSystem.ReadTextFile(typedValues[0].Value.ToString(), nStart, nEnd);
        var p = new TypedValueCollection();
        // All lines are wrapped in one Lisp list, so an empty result still reaches Lisp as an
        // empty list rather than nil.
        p.AddListBegin();
        foreach (string sLine in lines) p.Add(new TypedValue((int)(LispDataType.Text), sLine));
        p.AddListEnd();
        return p.ToResultBuffer();
      }
      return null;
    }

    [LispFunction("windows_setforegroundwindow")]
    public static bool LispScWindowToTop(ResultBuffer rb)
    {
      WriteLog("windows_setforegroundwindow", rb);
      if (rb != null)
      {
        var typedValues = rb.AsArray();
        // Requires exactly one text argument, which is used as the window title.
        if ((typedValues.GetLength(0) == 1) && (typedValues[0].TypeCode == (Int16)LispDataType.Text))
        {
          return braraVia.Common.Windows.WindowToTop(typedValues[0].Value.ToString());
        }
        else return false;
      }
      else return false;
    }

    [LispFunction("windows_getparentwindow")]
    public static object LispScGetParentWindow(ResultBuffer rb)
    {
      WriteLog("windows_getparentwindow", rb);
      // The argument is either a window title, resolved through FindWindow, or a numeric handle
      // given as Int16 or Int32.
      if (rb.Count() == 1)
      {
        TypedValue value = rb.AsArray()[0];
        IntPtr hwndChild = IntPtr.Zero;
        try
        {
          switch (value.TypeCode)
          {
            case (Int16)LispDataType.Text:
              hwndChild = braraVia.Common.Windows.FindWindow(value.Value.ToString());
              break;
            case (Int16)LispDataType.Int16:
              hwndChild = new IntPtr(Convert.ToInt16(value.Value));
              break;
            case (Int16)LispDataType.Int32:
              hwndChild = new IntPtr(Convert.ToInt32(value.Value));
              break;
          }
        }
        catch (System.Exception ex1)
        {
          string sMsg = ex1.Message;
          hwndChild = IntPtr.Zero;
        }
        if (hwndChild != IntPtr.Zero)
        {
          IntPtr hwndParent = braraVia.Common.Windows.GetParentWindow(hwndChild);
          // The parent handle is widened to Int64 before conversion, so a 64-bit handle is not
          // truncated on the way back.
          return hwndParent.ToInt64().ToTypedValue();
        }
        else return null;
      }
      else return null;
    }

    [LispFunction("windows_getwindowposition")]
    public static ResultBuffer LispScGetWindowPosition(ResultBuffer rb)
    {
      WriteLog("windows_getwindowposition", rb);
      if (rb.Count() == 1)
      {
        // The window is resolved the same way as in windows_getparentwindow: by title text or by
        // Int16/Int32 handle.
        TypedValue value = rb.AsArray()[0];
        IntPtr hwndChild = IntPtr.Zero;
        try
        {

          switch (value.TypeCode)
          {
            case (Int16)LispDataType.Text:
              hwndChild = braraVia.Common.Windows.FindWindow(value.Value.ToString());
              break;
            case (Int16)LispDataType.Int16:
              hwndChild = new IntPtr(Convert.ToInt16(value.Value));
              break;
            case (Int16)LispDataType.Int32:
              hwndChild = new IntPtr(Convert.ToInt32(value.Value));
              break;
          }
        }
        catch (System.Exception ex1)
        {
          string sMsg = ex1.Message;
          hwndChild = IntPtr.Zero;
        }

        if (hwndChild != IntPtr.Zero)
        {
          // The window is found through the handle, so a title lookup that fails skips this step
          // and returns nil.
          braraVia.Common.WindowRectangle wr = braraVia.Common.Windows.GetWindowPosition(hwndChild);
          // Width and height, then the X and Y position of the window rectangle go back to Lisp.
          return wr.Size.Concat(new[] { wr.Left, wr.Top }).CreateResultBuffer(); ;
        }
        else return null;
      }
      else return null;
    }

    [LispFunction("windows_starteditor")]
    public static bool LispScWindowsStartEditor(ResultBuffer rb)
    {
      WriteLog("windows_starteditor", rb);
      if (rb != null)
      {
        var typedValues = rb.AsArray();
        // The file must already exist; otherwise nil is returned without starting the editor.
        if ((typedValues.Length == 1) && (typedValues[0].TypeCode == (Int16)LispDataType.Text) && File.Exists(typedValues[0].Value.ToString())) return braraVia.Common.Windows.OpenNotepad(typedValues[0].Value.ToString());
        else return false;
      }
      else return false;
    }

    [LispFunction("windows_startfile")]
    public static bool LispScWindowsStartFile(ResultBuffer rb)
    {
      WriteLog("windows_startfile", rb);
      if (rb != null)
      {
        var typedValues = rb.AsArray();
        // Only existing files are passed to OpenFile; what opens them is left to OpenFile.
        if ((typedValues.Length == 1) && (typedValues[0].TypeCode == (Int16)LispDataType.Text) && File.Exists(typedValues[0].Value.ToString())) return braraVia.Common.Windows.OpenFile(typedValues[0].Value.ToString());
        else return false;
      }
      else return false;
    }

    [LispFunction("windows_string_tolower")]
    public static string LispScWindowsStringToLower(ResultBuffer rb)
    {
      WriteLog("windows_string_tolower", rb);
      if (rb == null) return null;

      var typedValues = rb.AsArray();
      if (typedValues.Length == 1 && typedValues[0].TypeCode == (Int16)LispDataType.Text)
      {
        // Parameterless ToLower uses the current culture's casing rules.
        if (typedValues[0].Value.ToString() == "") return "";
        else return typedValues[0].Value.ToString().ToLower();
      }
      else return null;
    }
    [LispFunction("windows_thumbnail")]
    public static string LispScWindowsThumbnail(ResultBuffer rb)
    {
      WriteLog("windows_thumbnail", rb);
      if (rb == null) return null;

      var typedValues = rb.AsArray();
      int n = typedValues.Length;
      // The accepted shapes are (file), (file int) and (file text int). In the three-argument form
      // the text is passed to CreateThumbnail after the integer, so the .NET argument order
      // differs from the Lisp order.
      if (n == 1 && typedValues[0].TypeCode == (Int16)LispDataType.Text) return braraVia.Common.ImageFile.CreateThumbnail(typedValues[0].Value.ToString());
      else if (n == 2 && typedValues[0].TypeCode == (Int16)LispDataType.Text
               && (typedValues[1].TypeCode == (Int16)LispDataType.Int16 || typedValues[1].TypeCode == (Int16)LispDataType.Int32))
        return braraVia.Common.ImageFile.CreateThumbnail(typedValues[0].Value.ToString(), Convert.ToInt32(typedValues[1].Value));
      else if (n == 3 && typedValues[0].TypeCode == (Int16)LispDataType.Text && typedValues[1].TypeCode == (Int16)LispDataType.Text
               && (typedValues[2].TypeCode == (Int16)LispDataType.Int16 || typedValues[2].TypeCode == (Int16)LispDataType.Int32))
        return braraVia.Common.ImageFile.CreateThumbnail(typedValues[0].Value.ToString(), Convert.ToInt32(typedValues[2].Value), typedValues[1].Value.ToString());
      else return null;
    }

    [LispFunction("windows_wait")]
    public static bool LispScWindowsWait(ResultBuffer rb)
    {
      WriteLog("windows_wait", rb);
      if (rb != null)
      {
        var typedValues = rb.AsArray();
        if (typedValues.Length == 1 && typedValues[0].TypeCode == (Int16)LispDataType.Int16)
        {
          // Blocks the calling thread for the given number of milliseconds. Only Int16 is
          // accepted, so the longest wait is 32767 ms, about 33 seconds.
          System.Threading.Thread.Sleep(Convert.ToInt32(typedValues[0].Value));
          return true;
        }
      }
      return false;
    }

    [LispFunction("windows_writetextfile")]
    public static bool LispScWindowsWriteTextFile(ResultBuffer rb)
    {
      WriteLog("windows_writetextfile", rb);
      if (rb == null) return false;

      var typedValues = rb.AsArray();
      // Needs a file name, an Int16 mode, and either one text or a list starting at index 2.
      if (typedValues.Length >= 3 && typedValues[0].TypeCode == (Int16)LispDataType.Text && typedValues[1].TypeCode == (Int16)LispDataType.Int16 && (typedValues[2].TypeCode == (Int16)LispDataType.Text || typedValues[2].TypeCode == (Int16)LispDataType.ListBegin))
      {
        string sFile = typedValues[0].Value.ToString();
        int nMode = Common.Convert.ToInt(typedValues[1].Value);
        string[] sLines = null;
        // Modes outside 0..4 are replaced by 0 before the write.
        if (nMode < 0 || nMode > 4) nMode = 0;
        // A single text as the third and last item is wrapped into a one-line list.
        if (typedValues.Length == 3 && typedValues[2].TypeCode == (Int16)LispDataType.Text)
        {
          var lines = new List<string>();
          lines.Add(typedValues[2].Value.ToString());
          return Common.FileSystem.WriteTextFile(sFile, nMode, lines);
        }
        else if ((sLines = typedValues.GetStrings(2)) != null && sLines.Length > 0) return Common.FileSystem.WriteTextFile(sFile, nMode, sLines);
        else return false;
      }
      else return false;
    }

        [LispFunction("selratix_manager_isactive")]
        public static bool LispScManagerIsActive(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_isactive", rb);
            // This and the following status functions answer only when called without arguments;
            // any argument gives nil.
            if (rb == null)
                return ScManager.IsActive;
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_isidle")]
        public static bool LispScManagerIsIdle(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_isidle", rb);
            if (rb == null)
                return ScManager.IsIdle;
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_ovisactive")]
        public static bool LispScManagerOVIsActive(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_ovisactive", rb);
            if (rb == null)
                return ScManager.OVStarted;
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_pmisactive")]
        public static bool LispScManagerPMIsActive(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_pmisactive", rb);
            if (rb == null)
                return ScManager.PMStarted;
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_totop")]
        public static bool LispScManagerToTop(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_totop", rb);
            if (rb == null)
                return ScManager.ToTop();
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_wait")]
        public static bool LispScManagerWait(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_wait", rb);
            if (rb == null)
            {
                // With no argument it waits with the flag set to true. (selratix_manager_wait T)
                // or (selratix_manager_wait nil) pass the flag explicitly, and any other argument
                // returns nil without waiting.
                return ScManager.WaitForManager(true);
            }
            else
            {
                TypedValue[] tvs = rb.AsArray();
                if (tvs.Length == 1 && (tvs[0].TypeCode == (short)LispDataType.T_atom || tvs[0].TypeCode == (short)LispDataType.Nil))
                {
                    return ScManager.WaitForManager(tvs[0].TypeCode == (short)LispDataType.T_atom);
                }
                else
                    return false;
            }
        }

        //******************************************************

        [LispFunction("selratix_manager_waitov")]
        public static bool LispScManagerWaitOV(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_waitov", rb);
            if (rb == null)
                return ScManager.WaitForOV();
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_waitpm")]
        public static bool LispScManagerWaitPM(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_waitpm", rb);
            if (rb == null)
                return ScManager.WaitForPM();
            else
                return false;
        }

        //******************************************************

        [LispFunction("selratix_manager_waitproject")]
        public static bool LispScManagerWaitProject(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_manager_waitproject", rb);
            // Accepts (project) with the flag defaulting to true, or (project T|nil); every other
            // shape returns nil.
            if (rb != null)
            {
                TypedValue[] tvs = rb.AsArray();
                if (tvs.Length == 1)
                {
                    if (tvs[0].TypeCode == (short)LispDataType.Text)
                        return ScManager.WaitForProject(tvs[0].Value.ToString(), true);
                }
                if (tvs.Length == 2)
                {
                    if (tvs[0].TypeCode == (short)LispDataType.Text && (tvs[1].TypeCode == (short)LispDataType.T_atom || tvs[1].TypeCode == (short)LispDataType.Nil))
                        return ScManager.WaitForProject(tvs[0].Value.ToString(), tvs[1].TypeCode == (short)LispDataType.T_atom);
                }
            }
            return false;
        }

        [LispFunction("selratix_dbserver_open")]
        public static bool LispScScDbServerOpen(ResultBuffer rb)
        {
            WriteLog("selratix_dbserver_open", rb);

            // Only the argument-less call opens the server.
            if (rb != null) return false;

            // The flag is set before the server is created, so an instance opened from a script
            // stays alive until selratix_dbserver_close clears the flag again.
            DBServer.AvoidDestroy = true; //	Erzwingt das explizite Schliessen des Datenbank-Servers
            // Returns T only if the instance is created and the server then reports itself
            // available.
            return DBServer.CreateInstance() && DBServer.Available;
        }

        [LispFunction("selratix_dbserver_close")]
        public static bool LispScScDbServerClose(ResultBuffer rb)
        {
            WriteLog("selratix_dbserver_close", rb);

            // Only the argument-less call closes the server.
            if (rb != null) return false;

            // The flag must be cleared before DestroyInstance, so the close request is not held
            // back by the keep-alive flag set in selratix_dbserver_open.
            DBServer.AvoidDestroy = false;	//	Löst das explizite Schliessen des Datenbank-Servers freigeschaltet
            DBServer.DestroyInstance();
            // Returns T when the server no longer reports itself available after the destroy call.
            return !DBServer.Available;
        }

    #endregion

    #region IExtensionApplication

    /// <summary>
    /// AutoCAD calls this once when the assembly is loaded. Here it only writes load messages,
    /// including the number of installed object profiles, to the current editor.
    /// </summary>
    public void Initialize()
    {
      Docs.CurrentEd.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Funktionsbibliothek wird geladen...");
      Docs.CurrentEd.WriteMessage("\nIch überprüfe die Datenbanken...");

      Docs.CurrentEd.WriteMessage("\nEs stehen " + ObjectProfiles.Installed.Count.ToString() + " Objektprofile zur Verfügung...");

    }

    /// <summary>
    /// Nothing is released when AutoCAD unloads the application.
    /// </summary>
    public void Terminate()
    {
    }

    /// <summary>
    /// Every Lisp entry except windows_readtextfile logs through here. A call without arguments is
    /// recorded with the text "&lt;leer&gt;" instead of the buffer contents.
    /// </summary>
    private static void WriteLog(string strLisp, ResultBuffer rb)
    {
      ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
    }
    #endregion

    #region Commands

    /// <summary>
    /// Removes both the polyline error markers and the transient markers of the current document,
    /// unlike ScShowNoPolylineErrors, which removes only the former.
    /// </summary>
    [CommandMethod("ScRemoveMarker")]
    public static void CmdScRemoveMarker()
    {
      PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
      TransientMarkers.Remove(Docs.CurrentDoc);
    }

    [CommandMethod("ScShowPolylineErrors")]
    public static void CmdScShowPolylineErrors()
    {
      PromptEntityOptions p1 = new PromptEntityOptions("\nMarkieren Sie die zu überprüfende Polylinie: ");
      // AllowNone lets the user press Enter without choosing anything. The status is then not OK,
      // so the command ends without action.
      p1.AllowNone = true;
      p1.SetRejectMessage("\nIn dieser Auswahl sind nur Polylinien zulässig!");
      // With exactMatch true, only Polyline and Polyline2d themselves are accepted, not classes
      // derived from them.
      p1.AddAllowedClass(typeof(Polyline), true);
      p1.AddAllowedClass(typeof(Polyline2d), true);

      PromptEntityResult oRes = Docs.CurrentEd.GetEntity(p1);
      if (oRes.Status == PromptStatus.OK && oRes.ObjectId != ObjectId.Null)
      {
        TransactionHelper.Run((_tr) =>
        {
          try
          {
            // The entity is opened read-only inside the transaction, and the cast to Curve yields
            // null for anything that is not a curve.
            var oCurve = _tr.GetObject(oRes.ObjectId, OpenMode.ForRead) as Curve;
            if (oCurve != null)
            {
              Pline.ShowErrors(oCurve);
              oCurve.Dispose();
            }
          }
          catch (Autodesk.AutoCAD.Runtime.Exception e)
          {
            string ss = e.Message;
          }
        });
      }
    }
    [CommandMethod("ScShowNoPolylineErrors")]
    public static void CmdScShowNoPolylineErrors()
    {
      // Clears only the error markers drawn by ScShowPolylineErrors; transient markers stay in
      // place.
      PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
    }
    /// <summary>
    /// Registers the command TestSelraTix, whose body does nothing.
    /// </summary>
    [CommandMethod("TestSelraTix")]
    public static void TestSelraTix()
    {
    }
    #endregion

  }

}
