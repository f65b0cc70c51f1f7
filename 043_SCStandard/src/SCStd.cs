/*
 * Static helpers used across the program. They find the data, program and DBK folders, and they
 * read and write settings rows held in the SQLite files SCUsers.db and SCSys.db under DBK. They
 * also look up profiles, objects and projects in the SCObjects and SCProjekte databases. Every
 * DBK-based path goes through GetDBKDir and so through GetDataDir, so the first such call may
 * block on a folder dialog until a folder with a DBK subfolder is chosen and cached in DataDir.
 * Settings are read for the current short user name first and fall back to SCSys.db. The CAD,
 * support-path, tab and licence helpers are all built on that lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SelveDor;
using System.Data.SQLite;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.Security.Principal;
using System.ComponentModel;
using System.Diagnostics;

namespace SCStandard
{
  public partial class SCStd
  {

    /// <summary>
    /// Managed layout of the record SHGetFileInfo fills. The two string fields are marshalled as
    /// inline character buffers of 256 and 80 characters, so the size passed as cbFileInfo has to
    /// come from Marshal.SizeOf and not from a hand count.
    /// </summary>
    public struct SHFILEINFO
    {
      /// <summary>
      /// Icon handle set by SHGetFileInfo when SHGFI_ICON is among the flags. GetStdIcon wraps it
      /// with Icon.FromHandle after each call.
      /// </summary>
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    /// <summary>
    /// Flag values for uFlags. SHGFI_ICON requests an icon handle and is combined with
    /// SHGFI_SMALLICON or SHGFI_LARGEICON; the large flag is zero, so it only spells out the
    /// default size.
    /// </summary>
    private const Int32 SHGFI_ICON = 0x100;
    private const Int32 SHGFI_SMALLICON = 0x1;
    private const Int32 SHGFI_LARGEICON = 0x0; 
    /// <summary>
    /// Shell32 entry point that fills psfi for a path. With dwFileAttributes 0 and no attribute
    /// flag, the shell inspects the path itself, so GetStdIcon makes sure a file with the wanted
    /// extension exists before calling.
    /// </summary>
    [DllImport("Shell32.dll")]
    public static extern IntPtr SHGetFileInfo(string pszPath,
    uint dwFileAttributes,
    ref SHFILEINFO psfi,
    int cbFileInfo,
    uint uFlags);

    /// <summary>
    /// Returns the cached data folder if it still exists. Otherwise it takes DataDir from
    /// selratix.xml next to this assembly, and then keeps asking the user until a folder containing
    /// a DBK subfolder is chosen. The result is cached only on success.
    /// </summary>
    public static string GetDataDir()
    {
      string rt = DataDir;
      // CodeBase is a file URI whose AbsolutePath keeps escapes such as %20 for spaces.
      // UnescapeDataString restores them before the folder of the assembly is taken, so
      // selratix.xml is found next to the DLL even in a folder with spaces.
      string cPath = Uri.UnescapeDataString(new Uri(Assembly.GetExecutingAssembly().CodeBase).AbsolutePath);
      cPath = Path.GetDirectoryName(cPath);
      // DataDir is null on the first call. Directory.Exists(null) returns false, so the uncached
      // branch runs once and is then skipped for as long as the cached folder exists.
      if (Directory.Exists(rt) == true)
      {
        return rt;
      }
      else
      {
        //nachschauen, ob eine DataDir in der xml steht
        string cXMLFile = Path.Combine(cPath, "selratix.xml");
        // If the XML file is absent, rt keeps the old cached value (null, or a folder that has
        // vanished), and the loop below starts prompting at once.
        if (File.Exists(cXMLFile))
        {
          XmlDocument DOC = new XmlDocument();
          DOC.Load(cXMLFile);
          // Only the first DataDir element is used. A file without that element makes Item(0)
          // null, and the InnerText access throws out of this method.
          rt = DOC.GetElementsByTagName("DataDir").Item(0).InnerText;
          DOC = null;
        }
        // A folder is accepted only if it exists and has a DBK subfolder. The || short-circuits,
        // so Path.Combine is never reached with a null rt.
        while (Directory.Exists(rt) == false || Directory.Exists(Path.Combine(rt, "DBK")) == false)
        {
          FolderBrowserDialog DLG = new FolderBrowserDialog();
          DLG.ShowNewFolderButton = false;
          DLG.Description = "Das eingestellte Datenverzeichnis (" + rt + ") ist nicht korrekt. Bitte wählen Sie das Datenverzeichnis von SelraTix aus.";
          // Cancel returns an empty string and leaves DataDir unset, so the next caller is
          // prompted again. Callers that combine the empty result get relative paths such as DBK/.
          if (DLG.ShowDialog() == DialogResult.Cancel)
          {
            return "";
          }
          rt = DLG.SelectedPath;
          // If the user picks the DBK folder itself, the text DBK is removed to step back to its
          // parent. For example, C:\Data\DBK becomes C:\DATA\, upper-cased with its trailing
          // separator. Replace removes every DBK in the path, and the loop checks the result
          // again.
          if (rt.ToUpper().EndsWith("DBK") == true)
          {
            rt = rt.ToUpper().Replace("DBK", "");
          }

        }

        // Cached only after the loop has confirmed the folder, so later calls return straight from
        // the Directory.Exists check at the top.
        DataDir = rt;
        return rt;
      }
    }


    /// <summary>
    /// liefert das erste Vorkommnis von einer bestimmten Datei
    /// </summary>
    /// <param name="FileName"></param>
    /// <returns></returns>
    public static string GetSupportPathForFile(string FileName)
    {
      string cPathToReturn = string.Empty;
      // GetSupportPath yields a semicolon-separated folder list read from the registry. Entries
      // are tried in order and the first folder holding FileName wins. An empty list splits into
      // one empty entry, which tests FileName against the current directory and returns an empty
      // string either way.
      string[] cPaths = GetSupportPath().Split(new Char[] { ';' });
      foreach (string iPath in cPaths)
      {
        if (File.Exists(Path.Combine(iPath, FileName)))
        {
          cPathToReturn = iPath;
          return cPathToReturn;
        }
      }

      // An empty string means the file was found in no support folder. ExportProfile tests Length
      // > 0 to skip such files.
      return cPathToReturn;
    }

    /// <summary>
    /// Falls back to the DBK folder when the PROJEKTVERZEICHNIS setting is empty or the folder is
    /// missing. The result always ends in a path separator.
    /// </summary>
    public static string GetProjectDBDir()
    {
      // The PROJEKTVERZEICHNIS value goes through the usual user-then-system settings lookup
      // before the fallback below applies.
      string rt = GetUserSettingAsString("PROJEKTE", "PROJEKTVERZEICHNIS");
      //Überprüfen, ob überhaupt ein Verzeichnis vorhanden ist
      if (rt == "" || Directory.Exists(rt) == false)
      {
        //das DBK-Default-Verzeichnis einstellen
        rt = GetDBKDir();
      }
      // Appends '/' only when neither separator ends the path. The DBK fallback already ends in
      // 'DBK/' and passes through unchanged.
      if (rt.EndsWith("\\") == false && rt.EndsWith("/") == false) { rt += "/"; }
      return rt;
    }

    /// <summary>
    /// Liefert das Programmverzeichnis. ist in den Einstellungen unter VERZEICHNISSE PROGRAMDIR angegeben. 
    /// </summary>
    /// <returns></returns>
    public static string GetProgramDir()
    {
      string r = string.Empty;
      r = GetUserSettingAsString("VERZEICHNISSE", "PROGRAMDIR");
      // With no PROGRAMDIR setting, the executable's own folder is used, upper-cased.
      if (r.Length == 0)
      {
        //das aktuelle Verzeichnis von dem das Programm läuft...
        r = Path.GetDirectoryName(Application.ExecutablePath).ToUpper();
        // A folder ending in BIN has that text removed, for example C:\APP\BIN becomes C:\APP\.
        // Replace removes every BIN in the path, not only the last one.
        if (r.EndsWith("BIN"))
        {
          r = r.Replace("BIN", "");
        }
      }
      // MakeCompletePath gives both the configured and the derived folder a trailing backslash,
      // which GetPRGDir relies on.
      r = MakeCompletePath(r);
      return r;
    }

    public static string GetPRGDir()
    {
      string r = string.Empty;
      // GetProgramDir always ends in a backslash, so the result is <programdir>PRG\ with its own
      // trailing separator.
      r = Path.Combine(GetProgramDir(), @"PRG\");
      return r;
    }

    public static string GetUSRDir()
    {
      string r = string.Empty;
      // GetDataDir may show the folder dialog. If it is cancelled, the empty result turns this
      // into the relative path USR\.
      r = Path.Combine(GetDataDir(), @"USR\");
      return r;
    }


    public static string GetCurrentProfileName()
    {
      string r = string.Empty;
      // The AKTUELLESPROFIL setting holds the profile's UNIQUEID. The readable name is then looked
      // up in the PROFILE table of SCObjects.db.
      string s = GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL");
      if (s.Length > 0)
      {
        // Any failure here, such as a missing table, a locked file or a bad cast, is swallowed,
        // and the method returns an empty string.
        try
        {
          string sFName;
          sFName = Path.Combine(GetDBKDir(), "SCObjects.db");
          sFName = SQLiteChkUNCFileName(sFName);
          // The file name passes SQLiteChkUNCFileName and then JALVOVO.ChkDBFileName before it
          // forms the connection string, the same sequence the other settings readers use.
          SQLiteConnection DB = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(sFName));
          DB.Open();
          if (DB.State == ConnectionState.Open)
          {
            SQLiteCommand CMD = new SQLiteCommand(DB);
            // The ID is embedded through SQLEscape, which doubles single quotes, so an ID such as
            // it's becomes it''s inside the literal.
            CMD.CommandText = "select UNIQUEID,PNAME from PROFILE where UNIQUEID='" + SQLEscape(s) + "'";
            SQLiteDataReader R = CMD.ExecuteReader();
            if (R.HasRows)
            {
              R.Read();
              // Only the first matching row is read. A NULL PNAME makes the cast throw, and the
              // empty catch turns that into an empty result.
              r = (string)R["PNAME"];
            }
            R.Close();
            DB.Close();
            CMD.Dispose();
            CMD = null;
            R = null;
            DB = null;
          }
        }
        catch
        {

        }
      }
      return r;
    }

    public static string GetDBKDir()
    {
      // Every DBK path in this class starts here. The trailing forward slash lets callers append
      // file names directly and lets GetProjectDBDir see a terminated path.
      return Path.Combine(GetDataDir(), "DBK/");
    }

    public static string CreateTmpDir()
    {
      // The folder name has one-second resolution. Two calls in the same second get the same name,
      // and because CreateDirectory does not fail on an existing folder, the second caller shares
      // the first caller's folder.
      string rt = Path.Combine(Path.GetTempPath(), @"SC_" + DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
      // ExportProfile treats an empty return as failure and skips the export entirely.
      if (Directory.CreateDirectory(rt).Exists == true)
      {
        return rt;
      }
      else
      {
        return string.Empty;
      }
    }


    public static string GetVersion()
    {      
      string r = string.Empty;
      // Only the first line of version.dat is returned. A missing file gives an empty string,
      // while an empty file gives null, because ReadLine returns null at end of stream.
      string VERSIONFILE = Path.Combine(GetPRGDir(), "version.dat");
      if (File.Exists(VERSIONFILE) == true)
      {
        using (TextReader R = new StreamReader(VERSIONFILE))
        {
          r = R.ReadLine();
        }
      }
      return r;
    }

    public static string GetSerialNumber()
    {
      string r = string.Empty;
      // The serial is stored under the shared user name ALLUSERS, so every account reads the same
      // value. SCSys.db is still consulted as the fallback inside GetUserSettingAsString.
      r = GetUserSettingAsString("ALLGEMEIN", "SERIENNUMMER", "ALLUSERS");
      if (r.Length == 0)
      {
        //in die Registry schauen, ob sie da drin steht...      
        string rk = GetUserSettingAsString("ALLGEMEIN", "REGISTRYKEY");
        try
        {
          // The 32-bit registry view is opened explicitly, so 32-bit and 64-bit processes read the
          // same HKLM subkey named by the REGISTRYKEY setting.
          using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
          {
            try
            {
              // If the subkey does not exist, OpenSubKey returns null and GetValue throws. The
              // inner catch logs that and r keeps the empty settings value.
              using (RegistryKey rkk = key.OpenSubKey(rk))
              {
                // The cast yields null when no Serial value exists. The check below turns that
                // into an empty string, so callers never receive null.
                r = (string)rkk.GetValue("Serial");
              }
            }
            catch (Exception eeeeee)
            {
              WriteSCErrorLog(eeeeee, "Fehler beim Lesen der Registry " + rk);
            }
          }
        }
        catch (Exception eeeee)
        {
          WriteSCErrorLog(eeeee, "Fehler beim Öffnen der Registry HKLM");
        }
      }
      // Normalises the null from a missing registry value, so the result is always a string.
      if (r == null)
      {
        r = string.Empty;
      }

      return r;
    }

    public static void WriteSerialNumber(string Serial)
    {
      //Serial in die Einstellungen und in die Registry schreiben
      SetUserSetting("ALLGEMEIN", "SERIENNUMMER", Serial, "ALLUSERS");
      // The settings row is written for every caller. The HKLM copy is attempted only when the
      // process runs in the Administrators role, because writing below LocalMachine needs it.
      if (IsAdministrator())
      {
        string rk = GetUserSettingAsString("ALLGEMEIN", "REGISTRYKEY");
        try
        {
          using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
          {
            try
            {
              // Opened writable in the 32-bit view. A missing subkey gives null, and the SetValue
              // failure is logged by the inner catch; the subkey is not created here.
              using (RegistryKey rkk = key.OpenSubKey(rk, true))
              {
                rkk.SetValue("Serial", Serial);
              }
            }
            catch (Exception eeeeee)
            {
              WriteSCErrorLog(eeeeee, "Fehler beim Schreiben der Registry " + rk);
            }
          }
        }
        catch (Exception eeeee)
        {
          WriteSCErrorLog(eeeee, "Fehler beim Öffnen der Registry HKLM");
        }
      }
    }

    /// <summary>
    /// True only when the current Windows token is in the built-in Administrators role. Under UAC,
    /// a non-elevated process of an admin account reports false.
    /// </summary>
    public static bool IsAdministrator()
    {
      WindowsIdentity identity = WindowsIdentity.GetCurrent();
      WindowsPrincipal principal = new WindowsPrincipal(identity);
      return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Gibt den gesamten Kommandozeilenstring zum starten der CAD aus
    /// </summary>
    /// <param name="CADBase"></param>
    /// <returns></returns>
    public static string GetCADStartCommand(string CADBase)
    {
      // Returns only the executable name from settings. ACADEXENAME is used when CADBase contains
      // ACAD in any case; every other value, including an empty one, gives BRICSCADEXENAME.
      string rt = "";
      //Nachschauen um welche CAD es sich handelt
      CADBase = CADBase.ToUpper();
      if (CADBase.Contains("ACAD"))
      {
        rt += GetUserSettingAsString("CAD", "ACADEXENAME");
      }
      else
      {
        rt += GetUserSettingAsString("CAD", "BRICSCADEXENAME");
      }

      return rt;
    }

    public static bool CadIsRunning()
    {
      bool bRT = false;
      // The PRODUCT setting chooses which executable name to look for. Anything not containing
      // BRICSCAD falls back to ACADEXENAME.
      string CAD = GetUserSettingAsString("CAD", "PRODUCT").ToUpper();
      if (CAD.Contains("BRICSCAD"))
      {
        CAD = GetUserSettingAsString("CAD", "BRICSCADEXENAME");
      }
      else
      {
        CAD = GetUserSettingAsString("CAD", "ACADEXENAME");
      }
      // Process names carry no extension, so the upper-cased name loses .EXE. For example, a
      // setting of acad.exe is searched as ACAD.
      CAD = CAD.ToUpper().Replace(".EXE", "");
      bRT = Process.GetProcessesByName(CAD).Length > 0;
      return bRT;
    } 



    /// <summary>
    /// liefert die Namen der Tabs in der CAD-Oberfläche
    /// </summary>
    /// <returns></returns>
    public static List<string> GetTabPageNames()
    {
      // Tab names come first from the ALLUSERS rows of SCUsers.db, ordered by setting NAME, so the
      // names of the settings define the tab order.
      List<string> rt = new List<string>();
      //erst nachschlagen, ob zu dem Benutzer selbst etwas eingegeben wurde (nur die ersten 6 zählen)
      string cUSRDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      cUSRDBase = SQLiteChkUNCFileName(cUSRDBase);
      string cSYSDBase = Path.Combine(GetDBKDir(), "SCSys.db");
      cSYSDBase = SQLiteChkUNCFileName(cSYSDBase);

      // The using block disposes the connection. A NULL VALUE cell would make the string cast
      // throw out of this method.
      using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cUSRDBase)))
      {
        conn.Open();
        SQLiteCommand cmd = new SQLiteCommand(conn);
        cmd.CommandText = "select value from settings where categorie='PROJEKTMAPPE_NAMEN' and USERNAME='ALLUSERS' order by name";
        SQLiteDataReader r = cmd.ExecuteReader();
        while (r.Read())
        {
          rt.Add((string)r["VALUE"]);
        }
        r.Close();
        conn.Close();
        r = null;
      }
      // Only exactly six user rows end the lookup. Any other count falls through, and the SCSys.db
      // rows are appended after the user rows. For example, 3 user rows plus 6 system rows give a
      // list of 9 names.
      if (rt.Count == 6)
      {
        return rt;
      }

      //jetzt in der SYSBase nachschlagen
      using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cSYSDBase)))
      {
        conn.Open();
        SQLiteCommand cmd = new SQLiteCommand(conn);
        cmd.CommandText = "select value from settings where categorie='PROJEKTMAPPE_NAMEN' order by name";
        SQLiteDataReader r = cmd.ExecuteReader();
        while (r.Read())
        {
          rt.Add((string)r["VALUE"]);
        }
        r.Close();
        conn.Close();
        r = null;
      }

      return rt;
    }

    public static List<string> GetTabPageExtensions()
    {
      // Unlike GetTabPageNames, this reads the rows of the current short user name and not
      // ALLUSERS, and it takes either the user's rows or the system's rows, never both.
      List<string> rt = new List<string>();
      //nachschauen ob bei der aktuellen Kennung etwas eingestellt ist
      string cUser = ShortUserName();

      string cUSRDBase = Path.Combine(GetDBKDir(), "SCUsers.db");

      cUSRDBase = SQLiteChkUNCFileName(cUSRDBase);
      SQLiteConnection conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cUSRDBase));
      conn.Open();
      SQLiteCommand cmd = new SQLiteCommand(conn);
      cmd.CommandText = "select value from settings where categorie='PROJEKTMAPPE_DATEITYPEN' and username='" + SQLEscape(cUser) + "' order by name";
      SQLiteDataReader r = cmd.ExecuteReader();
      // With no rows for this user, the first reader and connection are closed, and the same
      // variables are reused for a query on SCSys.db without a user filter.
      if (r.HasRows == false)
      {
        r.Close(); conn.Close();
        cUSRDBase = Path.Combine(GetDBKDir(), "SCSys.db");
        cUSRDBase = SQLiteChkUNCFileName(cUSRDBase);
        conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cUSRDBase));
        conn.Open();
        cmd = new SQLiteCommand(conn);
        cmd.CommandText = "select value from settings where categorie='PROJEKTMAPPE_DATEITYPEN' order by name";
        r = cmd.ExecuteReader();
      }
      // EXTENSION_TOKENS lists single characters that separate extensions in a stored value, and
      // each one is replaced by ';'. With the default ',#|', a value '*.dwg,*.dxf|*.pdf' becomes
      // '*.dwg;*.dxf;*.pdf'.
      string cDelimiter = GetUserSettingAsString("SYSTEM", "EXTENSION_TOKENS");
      if (cDelimiter.Length == 0)
      {
        cDelimiter = ",#|";
      }

      int c = cDelimiter.Length;
      while (r.Read())
      {
        string cFilter = (string)r["VALUE"];
        // Substring(i, 1) takes one character at a time, so every character of the setting acts as
        // a separator on its own.
        for (int i = 0; i < c; i++)
        {
          cFilter = cFilter.Replace(cDelimiter.Substring(i, 1), ";");
        }
        rt.Add(cFilter);
      }
      r.Close();
      conn.Close();
      r = null;
      conn = null;

      return rt;

    }

    public static string GetProjectDirectoryFields()
    {
      string rt = string.Empty;

      string cSYSDBase = Path.Combine(GetDBKDir(), "SCSys.db");
      cSYSDBase = SQLiteChkUNCFileName(cSYSDBase);
      SQLiteConnection conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cSYSDBase));
      conn.Open();
      SQLiteCommand cmd = new SQLiteCommand(conn);
      // Reads FELDER/PROJEKTVERZEICHNISSE from SCSys.db only, without a user lookup. If several
      // rows match, the loop keeps the last one read; no row gives an empty string.
      cmd.CommandText = "select value from settings where categorie='FELDER' and name='PROJEKTVERZEICHNISSE'";
      SQLiteDataReader r = cmd.ExecuteReader();
      while (r.Read())
      {
        rt = (string)r["VALUE"];
      }
      r.Close();
      conn.Close();
      cmd.Dispose();
      cmd = null;
      r = null;
      conn = null;
      return rt;
    }

    /// <summary>
    /// holt einen Eintrag aus der Settings-Tabelle der Users.db. Zuerst wird gegen den aktuell angemeldeten Nutzerwert geprüft, zum Schluß gegen die Systemeinstellungen (SCSys.db)
    /// </summary>
    /// <param name="cCategorie"></param>
    /// <param name="cName"></param>
    /// <returns></returns>
    public static string GetUserSettingAsString(string cCategorie, string cName)
    {
      //Benutzer feststellen
      string UserName = ShortUserName();
      // Settings are keyed by the short login name without domain, as returned by ShortUserName
      // with its default argument.
      return GetUserSettingAsString(cCategorie, cName, UserName);

    }

    public static string GetUserSettingAsString(string cCategorie, string cName, string cUsername)
    {
      string r = string.Empty;
      // Nothing at all is read unless SCUsers.db exists. In that case even the SCSys.db fallback
      // is skipped, and an empty string is returned.
      string f = Path.Combine(GetDBKDir(), "SCUsers.db");
      if (File.Exists(f) == true)
      {
        f = SQLiteChkUNCFileName(f);
        SQLiteConnection db = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(f));
        db.Open();
        if (db.State == ConnectionState.Open)
        {
          SQLiteCommand CMD = new SQLiteCommand(db);
          // Category and name are matched case-insensitively through upper() on both sides, while
          // the user name must match exactly.
          CMD.CommandText = "select value from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' and upper(name)='" + SQLEscape(cName.ToUpper()) + "' and username='" + SQLEscape(cUsername) + "'";
          SQLiteDataReader R = CMD.ExecuteReader();
          // If duplicate rows exist, only the first row returned is used.
          if (R.HasRows)
          {
            R.Read();
            r = (string)R["VALUE"];
          }
          R.Close();
          db.Close(); 
          R = null;
        }
        db = null;

        // An empty user value is treated like a missing one. A user row holding an empty string
        // therefore cannot hide a non-empty system value.
        if (r.Length == 0)
        {
          f = Path.Combine(GetDBKDir(), "SCSys.db");
          f = SQLiteChkUNCFileName(f);
          db = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(f));
          db.Open();
          if (db.State == ConnectionState.Open)
          {
            SQLiteCommand CMD = new SQLiteCommand(db);
            // The system query ignores the user name, so SCSys.db holds one value per category and
            // name for all users.
            CMD.CommandText = "select value from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' and upper(name)='" + SQLEscape(cName.ToUpper()) + "'";
            SQLiteDataReader R = CMD.ExecuteReader();
            if (R.HasRows)
            {
              R.Read();
              r = (string)R["VALUE"];
            }
            R.Close();                         
            db.Close();
            R = null;
          }
          db = null;
        }
      }
      return r;
    }

    public static int GetUserSettingAsInt(string cCategorie, string cName)
    {
      // A missing or empty setting reads as 0. Non-numeric text makes Convert.ToInt32 throw
      // FormatException to the caller.
      string r = GetUserSettingAsString(cCategorie, cName);
      if (r.Length == 0)
      {
        r = "0";
      }
      return Convert.ToInt32(r);
    }

    public bool GetUserSettingAsBool(string cCategorie, string cName)
    {
      // Only the integer 1 counts as true; 0, 2 or -1 all give false. Unlike its neighbours, this
      // member is not static and needs an SCStd instance.
      int rt = GetUserSettingAsInt(cCategorie, cName);
      return (rt == 1);
    }

    /// <summary>
    /// liefert alle settings (nur die Werte) für die eingestellte Kategorie zurück
    /// </summary>
    /// <param name="cCategorie"></param>
    /// <returns></returns>
    public static string[] GetUserSettingsAsList(string cCategorie)
    {
      // Delegates with the current short user name, so each account gets its own list.
      return GetUserSettingsAsList(cCategorie, ShortUserName());
    }

    public static string[] GetUserSettingsAsList(string cCategorie, string UserName)
    {
      string[] rt = new string[0];
      string cUser = UserName;
      int i = 0;
      string cDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      cDBase = SQLiteChkUNCFileName(cDBase);
      SQLiteConnection conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cDBase));
      conn.Open();
      if (conn.State == ConnectionState.Open)
      {
        SQLiteCommand cmd = new SQLiteCommand(conn);
        // The row count is read first to size the array, then the second query fills it in NAME
        // order on the same connection.
        cmd.CommandText = "select count(*) as count from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' and username='" + SQLEscape(cUser) + "'";
        SQLiteDataReader r = cmd.ExecuteReader();
        r.Read();
        i = Convert.ToInt32(r["COUNT"]);
        r.Close();
        if (i > 0)
        {
          rt = new string[i]; int c = 0;
          cmd.CommandText = "select value,name from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' and username='" + SQLEscape(cUser) + "' order by name";
          r = cmd.ExecuteReader();
          while (r.Read())
          {
            rt[c++] = (string)r["VALUE"];
          }
          r.Close();
          cmd.Dispose();
          cmd = null;
        }
        // At this point r is the count reader when no rows were found and the value reader
        // otherwise; it is disposed on both paths.
        r.Dispose();
        conn.Close();
        conn.Dispose();
        r = null;
        conn = null;
      }
      conn = null;
      // The fallback runs only when the user has no rows in this category. A user list fully
      // replaces the system list instead of being merged with it.
      if (rt.Length == 0)
      {
        //in dem RT sind keine eingetrageren Zeilen, also jetzt in der SCSys-Dbase suchen
        cDBase = Path.Combine(GetDBKDir(), "SCSys.db");
        cDBase = SQLiteChkUNCFileName(cDBase);
        conn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(cDBase));
        conn.Open();
        if (conn.State == ConnectionState.Open)
        {
          SQLiteCommand cmd = new SQLiteCommand(conn);
          cmd.CommandText = "select count(*) as count from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "'";
          SQLiteDataReader r = cmd.ExecuteReader();
          r.Read();
          i = Convert.ToInt32(r["COUNT"]);
          r.Close();
          if (i > 0)
          {
            rt = new string[i]; int c = 0;
            // System rows are ordered by POSITION, while user rows are ordered by NAME.
            cmd.CommandText = "select value,name,position from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' order by position";
            r = cmd.ExecuteReader();
            while (r.Read())
            {
              rt[c++] = (string)r["VALUE"];
            }
            r.Close();
            cmd.Dispose();
            cmd = null;
          }
          r.Dispose();
          conn.Close();
          conn.Dispose();
          r = null;
          conn = null;
        }
        conn = null;      
      }
      // Returns an empty array when neither database has rows; the result is never null.
      return rt;

    }


    public static bool SetUserSetting(string Categorie, string Name, int NewValue)
    {
      // Stores the number as its ToString() text under the current short user name.
      return SetUserSetting(Categorie, Name, NewValue.ToString());
    }


    public static bool SetUserSetting(string Categorie, string Name, string NewValue)
    {
      return SetUserSetting(Categorie, Name, NewValue, ShortUserName());
    }


    public static bool SetUserSetting(string Categorie, string Name, string NewValue, string UserName)
    {
      int rt = 0;
      string cDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      if (File.Exists(cDBase) == true)
      {
        cDBase = SQLiteChkUNCFileName(cDBase);
        // Unlike the readers, the connection string uses the UNC-checked name directly, without
        // JALVOVO.ChkDBFileName.
        SQLiteConnection conn = new SQLiteConnection("Data Source=" + cDBase);
        conn.Open();
        SQLiteCommand cmd = new SQLiteCommand(conn);
        // Matching here is case-sensitive, while GetUserSettingAsString compares upper-cased text.
        // Writing 'cad' and then 'CAD' therefore creates two rows that the reader treats as one
        // setting.
        cmd.CommandText = "select value from settings where categorie='" + SQLEscape(Categorie) + "' and name='" + SQLEscape(Name) + "' and username='" + SQLEscape(UserName) + "'";
        SQLiteDataReader r = cmd.ExecuteReader();

        // An existing row is updated, otherwise a new one is inserted. The reader must be closed
        // before the same command object runs its next statement.
        if (r.HasRows)
        {
          r.Close();
          cmd.CommandText = "update settings set VALUE='" + SQLEscape(NewValue) + "' where USERNAME='" + SQLEscape(UserName) + "' and categorie='" + SQLEscape(Categorie) + "' and name='" + SQLEscape(Name) + "'";
          rt = cmd.ExecuteNonQuery();
        }
        else
        {
          //Eintrag mit diesen Einstellungen neu anlegen
          r.Close();
          cmd.CommandText = "insert into settings (CATEGORIE,NAME,VALUE,USERNAME) values ('" + SQLEscape(Categorie) + "','" + SQLEscape(Name) + "','" + SQLEscape(NewValue) + "','" + SQLEscape(UserName) + "')";
          rt = cmd.ExecuteNonQuery();
        }

        conn.Close();
        r = null;
        conn = null;

      }
      // True only when exactly one row changed. An update that hits duplicate rows writes them all
      // but returns false, and a missing SCUsers.db also returns false.
      return rt == 1;
    }

    public static bool DeleteUserSetting(string Categorie, string Name)
    {
      int rt = 0;
      string cDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      if (File.Exists(cDBase) == true)
      {
        string cUserName = ShortUserName();

        cDBase = SQLiteChkUNCFileName(cDBase);
        SQLiteConnection conn = new SQLiteConnection("Data Source=" + cDBase);
        conn.Open();
        SQLiteCommand cmd = new SQLiteCommand(conn);
        // Removes only the current user's row. A value for the same key in SCSys.db stays in
        // place, so later reads fall back to it.
        cmd.CommandText = "delete from settings where categorie='" + SQLEscape(Categorie) + "' and name='" + SQLEscape(Name) + "' and username='" + SQLEscape(cUserName) + "'";
        rt = cmd.ExecuteNonQuery();
        conn.Close();
        conn = null;

      }
      // True only when exactly one row was removed.
      return rt == 1;
    }

    /// <summary>
    /// setzt den übergeben Einstellung in der User-Datenbank als erste Einstellung in der Liste.
    /// </summary>
    /// <param name="cCategorie"></param>
    /// <param name="cName"></param>
    /// <param name="cNewValue"></param>
    /// <returns></returns>
    public static bool SetUserSettingInList(string cCategorie, string cName, string cNewValue)
    {
      int rt = 0;
      string cDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      if (File.Exists(cDBase) == true)
      {
        string cUser = ShortUserName();
        cDBase = SQLiteChkUNCFileName(cDBase);
        SQLiteConnection conn = new SQLiteConnection("Data Source=" + cDBase);
        conn.Open();
        if (conn.State == ConnectionState.Open)
        {
          DataSet ds = new DataSet();
          // Loads the current user's rows of this category in NAME order. The SQLiteCommandBuilder
          // derives the insert, update and delete statements that adapter.Update later sends for
          // the changed rows.
          SQLiteDataAdapter adapter = new SQLiteDataAdapter("select * from settings where upper(categorie)='" + SQLEscape(cCategorie.ToUpper()) + "' and username='" + SQLEscape(cUser) + "' order by name", conn);
          SQLiteCommandBuilder builder = new SQLiteCommandBuilder(adapter);
          adapter.Fill(ds, "Settings");

          //iterieren und die Settings neu nummerieren, die in der DBase auftreten
          int l = 2; //2, da wir den neuen Datensatz auf 1 beginnen lassen wollen
          DataRow dr; //für den neuen Datensatz
          // Rows whose VALUE equals cNewValue, ignoring case, are marked deleted, and Delete only
          // marks loaded rows, so the foreach is not disturbed. For example, with rows A (NAME001)
          // and B (NAME002) and a new value B, A is renamed NAME002, B is deleted, and B is added
          // again as NAME001.
          foreach (DataRow dOld in ds.Tables[0].Rows)
          {
            if (((string)dOld["VALUE"]).ToUpper() == cNewValue.ToUpper())
            {
              dOld.Delete();
            }
            else
            {
              // The counter starts at 002 and keeps the old order. PadLeft(3, '0') keeps the names
              // sortable as text up to 999.
              dOld["NAME"] = cName.ToUpper() + (l++).ToString().PadLeft(3, '0');
            }
          }

          //jetzt einen neuen Datensatz anhängen
          dr = ds.Tables[0].Rows.Add();
          // The new value always gets number 001, so it comes first when GetUserSettingsAsList
          // reads the category back in NAME order.
          dr["NAME"] = cName.ToUpper() + "001";
          dr["VALUE"] = cNewValue;
          dr["CATEGORIE"] = cCategorie;
          dr["USERNAME"] = cUser;
          // Update sends the deletes, the renames and the insert together. It returns the count of
          // affected rows, so any change at all yields true.
          rt = adapter.Update(ds, "Settings");

          dr = null;
          ds.Clear();
          ds = null;
          adapter.Dispose();
          adapter = null;
        }
        conn.Close();
        conn = null;
      }
      return rt > 0;
    }

    public static void DeleteUserSettings(string Categorie)
    {
      string cDBase = Path.Combine(GetDBKDir(), "SCUsers.db");
      if (File.Exists(cDBase) == true)
      {
        string cUserName = ShortUserName();

        cDBase = SQLiteChkUNCFileName(cDBase);
        SQLiteConnection conn = new SQLiteConnection("Data Source=" + cDBase);
        conn.Open();
        SQLiteCommand cmd = new SQLiteCommand(conn);
        // Two category words have special meaning, compared ignoring case. ALL deletes every
        // setting of the current user, and ALLUSERS empties the whole settings table for all
        // users. Any other value deletes only that category, matched exactly, for the current
        // user.
        if (Categorie.ToUpper() == "ALL")
        {
          cmd.CommandText = "delete from settings where username='" + SQLEscape(cUserName) + "'";
        }
        else if (Categorie.ToUpper() == "ALLUSERS")
        {
          cmd.CommandText = "delete from settings";
        }
        else
        {
          cmd.CommandText = "delete from settings where categorie='" + SQLEscape(Categorie) + "' and username='" + SQLEscape(cUserName) + "'";
        }
        cmd.ExecuteNonQuery();
        conn.Close();
        conn = null;

      }
    }

    public static string[] UserInfo
    {
      get
      {
        WindowsIdentity userIdentity = WindowsIdentity.GetCurrent();
        // Returns { domain, user }. A name without a backslash gets Environment.UserDomainName put
        // in front, so 'user' on domain 'DOM' gives ['DOM', 'user'].
        return (userIdentity.Name.Contains("\\") ? userIdentity.Name : Environment.UserDomainName + "\\" + userIdentity.Name).Split(new Char[] { '\\' });
      }
    }

    /// <summary>
    /// liefert den kurzen Anmeldenamen eines Benutzers ohne Domäne als String
    /// </summary>
    /// <returns></returns>

    public static string ShortUserName(bool WithoutDomain = true)
    {
      string UserName = WindowsIdentity.GetCurrent().Name;
      if (WithoutDomain && UserName.IndexOf(@"\") > 0)
      {
        UserName = UserName.Substring(UserName.IndexOf(@"\") + 1);
      }
      return UserName;
    }


    public static string MakeCompletePath(string cPath)
    {
      string rt = cPath;
      // Only a backslash counts as a terminator, so a path ending in '/' still gets '\' added;
      // 'C:\A/' becomes 'C:\A/\'.
      if (rt.EndsWith(@"\") == false) { rt += @"\"; }
      return rt;
    }

    public static string GetSupportPath()
    {
      string rt = "";
      string cPlatform = GetUserSettingAsString("CAD", "PLATFORMNAME");
      string cProductRegistryKey;
      string cProductRegistryValueName;
      // PLATFORMNAME chooses which pair of settings names the registry key and value. Every value
      // other than BRICSCAD, compared ignoring case, uses the ACAD pair.
      if (cPlatform.ToUpper() == "BRICSCAD")
      {
        cProductRegistryKey = "BRICSCADREGISTRYKEY4SUPPORT";
        cProductRegistryValueName = "BRICSCADREGISTRYVALUENAME4SUPPORT";
      }
      else
      {
        cProductRegistryKey = "ACADREGISTRYKEY4SUPPORT";
        cProductRegistryValueName = "ACADREGISTRYVALUENAME4SUPPORT";
      }

      // The HKCU key is joined from three settings with backslashes:
      // PROFILE_REGISTRYKEY\CADUSERPROFILE\<product key>.
      string cRKKEY = GetUserSettingAsString("CAD", "PROFILE_REGISTRYKEY") + "\\" + GetUserSettingAsString("CAD", "CADUSERPROFILE") + "\\" + GetUserSettingAsString("CAD", cProductRegistryKey);
      RegistryKey rKeyCAD = Registry.CurrentUser.OpenSubKey(cRKKEY);
      if (rKeyCAD != null)
      {
        // A missing key leaves rt empty, and a missing value becomes an empty string through ??.
        rt = (string)rKeyCAD.GetValue(GetUserSettingAsString("CAD", cProductRegistryValueName)) ?? "";
      }
      // One trailing ';' is removed, so that splitting in GetSupportPathForFile does not end with
      // an empty entry.
      if (rt.EndsWith(";"))
      {
        rt = rt.Substring(0, rt.Length - 1);//letzten Trennstrich raus
      }
      return rt;
    }

    public static string GetSelraTixSupportPath()
    {
      // SUPPORTPFAD entries come from the user's list or, if the user has none, from SCSys.db
      // ordered by POSITION.
      string[] s = GetUserSettingsAsList("SUPPORTPFAD");
      string cDataDir = MakeCompletePath(GetDataDir());
      string cProgramDir = MakeCompletePath(GetProgramDir());

      string rt = string.Empty;
      foreach (string i in s)
      {
        // Each entry is upper-cased and followed by ';', so a non-empty result always ends in ';'.
        // The placeholders are matched in upper case afterwards. For example, '<DataDir>Blocks'
        // becomes '<DATADIR>BLOCKS;' and then 'D:\Data\BLOCKS;' with a data folder 'D:\Data'.
        rt += i.ToUpper() + ";";
      }
      rt = rt.Replace("<DATADIR>", cDataDir);
      rt = rt.Replace("<PROGRAMDIR>", cProgramDir);
      return rt;
    }

    /// <summary>
    /// fügt am Beginn des Dateinamens ein "\\" an, wenn noch nicht vorhanden, damit werden auch die UNC-Pfade unterstützt
    /// </summary>
    /// <param name="DBFileName"></param>
    /// <returns></returns>
    public static string SQLiteChkUNCFileName(string DBFileName)
    {
      // A path starting with '\\' gets two more backslashes in front unless it already starts with
      // four, so '\\srv\share\a.db' becomes '\\\\srv\share\a.db'. Local paths pass unchanged. A
      // string of just two or three characters that starts with '\\' makes Substring throw.
      if (DBFileName.StartsWith(@"\\") == true)
      {
        if (DBFileName.Substring(0, 4) != @"\\\\")
        {
          DBFileName = @"\\" + DBFileName;
        }
      }
      return DBFileName;
    }

    /// <summary>
    /// verdoppelt die Hochkommas eines Wertes, damit er gefahrlos in ein SQL-Statement eingesetzt werden kann
    /// </summary>
    /// <param name="Value"></param>
    /// <returns></returns>
    private static string SQLEscape(string Value)
    {
      // Null passes through unchanged. String concatenation then inserts nothing, so a null value
      // ends up as an empty '' literal in the SQL.
      return Value == null ? Value : Value.Replace("'", "''");
    }

    public static List<SCCADColor> CreateCADColors()
    {
      List<SCCADColor> Colors = new List<SCCADColor>();
      DataSet ds = new DataSet();

      string cSYSDBase;
      JALVOVO db;

      // The SCSys base name is passed without the .db extension here, while GetModuleList passes
      // 'SCSys.db'.
      cSYSDBase = Path.Combine(GetDBKDir(), "SCSys");
      db = new JALVOVO(cSYSDBase, "ACI_COLORS");
      // The read loop expects the columns ACI, RED, GREEN, BLUE and NAME. Convert.ToInt16 throws
      // on a NULL or non-numeric cell, and a NULL NAME fails the string cast.
      ds = db.GetAllData("ACI");

      DataTableReader R = ds.CreateDataReader();
      if (R.HasRows)
      {
        while (R.Read())
        {
          SCCADColor co = new SCCADColor();
          co.ACIIndex = Convert.ToInt16(R["ACI"]);
          co.Red = Convert.ToInt16(R["RED"]);
          co.Green = Convert.ToInt16(R["GREEN"]);
          co.Blue = Convert.ToInt16(R["BLUE"]);
          co.Name = (string)R["NAME"];
          Colors.Add(co);
        }
      }
      R = null;
      ds = null;
      db = null;

      return Colors;
    }

    public static int GetColorIndexFromRGB(string RGBString)
    {
      int rt = 0;
      // Expects 'r,g,b' text such as '255,128,0'. Fewer than three parts make an index throw, and
      // any parts after the third are ignored.
      string[] cParts = RGBString.Split(',');
      int[] rgb = new int[cParts.Length];
      rgb[0] = Convert.ToInt16(cParts[0]);
      rgb[1] = Convert.ToInt16(cParts[1]);
      rgb[2] = Convert.ToInt16(cParts[2]);
      double dSum, dMaxDiff;

      // The palette is reloaded from SCSys on every call, so looping over many colours reads the
      // table each time.
      List<SCCADColor> cColors = CreateCADColors();
      dMaxDiff = 100000;
      foreach (SCCADColor i in cColors)
      {
        // Squared Euclidean distance in RGB; the square root is not needed because only the
        // ordering matters. For example, 250,0,0 against a palette entry 255,0,0 gives 25.
        dSum = Math.Pow(rgb[0] - i.Red, 2) + Math.Pow(rgb[1] - i.Green, 2) + Math.Pow(rgb[2] - i.Blue, 2);
        // Strict < keeps the first entry among equal distances. An entry must also be closer than
        // 100000 to be chosen. Since the largest possible distance for channels 0 to 255 is
        // 195075, a colour far from every entry returns 0.
        if (dSum < dMaxDiff)
        {
          dMaxDiff = dSum;
          rt = i.ACIIndex;
        }

      }

      return rt;
    }

    public static List<string> GetAngles()
    {
      // The default step of 1 gives 361 strings, '0' through '360'.
      return GetAngles(1);
    }

    public static List<string> GetAngles(int step)
    {
      List<string> l = new List<string>();

      // Both ends are included when step divides 360; step 45 gives 0, 45, ..., 360, which is 9
      // entries. A step of 0 or less never ends the loop.
      for (int i = 0; i <= 360; i += step)
      {
        l.Add(i.ToString());
      }
      return l;
    }

    public static List<string> GetTransparencyValues(bool AllowMetaValues)
    {
      // A step of 10 gives 0, 10, ..., 90, which is 10 numbers, plus the two meta entries when
      // allowed.
      return GetTransparencyValues(10, AllowMetaValues);
    }

    public static List<string> GetTransparencyValues(int step, bool AllowMetaValues)
    {
      List<string> l = new List<string>();
      // The meta entries vonBlock and vonLayer come first when allowed. The numbers run from 0 to
      // 90 inclusive, so step 10 with meta values gives 12 entries.
      if (AllowMetaValues)
      {
        l.Add("vonBlock");
        l.Add("vonLayer");
      }
      for (int i = 0; i <= 90; i += step)
      {
        l.Add(i.ToString());
      }
      return l;
    }



    /// <summary>
    /// Prüfen, ob ein Profil in der Objektdatenbank mit dieser ID vorhanden ist
    /// </summary>
    /// <param name="ProfileID"></param>
    /// <returns></returns>
    public static bool ProfileExists(string ProfileID)
    {
      bool rt = false;
      JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE");
      if (db != null)
      {
        // GetData receives a column list and a WHERE fragment with the SQLEscape-quoted ID. A null
        // result, or one without tables, counts as absent.
        DataSet r = db.GetData("*", "UNIQUEID='" + SQLEscape(ProfileID) + "'");
        if (r != null && r.Tables.Count > 0)
        {
          rt = r.Tables[0].Rows.Count > 0;
          r.Dispose();
          r = null;
        }

        db = null;
      }
      return rt;
    }

    /// <summary>
    /// liefert den Namen des übergeben Profils
    /// </summary>
    /// <param name="ProfileID"></param>
    /// <returns></returns>
    public static string GetProfileName(string ProfileID)
    {
      string rt = string.Empty;
      JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE");
      if (db != null)
      {
        DataSet r = db.GetData("*", "UNIQUEID='" + SQLEscape(ProfileID) + "'");
        if (r != null && r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0)
        {
          // Returns the PNAME of the first matching row; no match gives an empty string.
          rt = (string)r.Tables[0].Rows[0]["PNAME"];
          r.Dispose();
          r = null;
        }
        db = null;
      }
      return rt;
    }

    /// <summary>
    /// Gibt an, ob ein Profil mit demselben Namen in der DBase gefunden wird
    /// </summary>
    /// <param name="ProfileName"></param>
    /// <returns></returns>
    public static bool ProfileNameExists(string ProfileName)
    {
      bool rt = false;
      JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE");
      if (db != null)
      {
        // The name is compared exactly, unlike ProjectExists, which compares upper-cased text.
        DataSet r = db.GetData("*", "PNAME='" + SQLEscape(ProfileName) + "'");
        if (r != null && r.Tables.Count > 0)
        {
          rt = r.Tables[0].Rows.Count > 0;
          r.Dispose();
          r = null;
        }
        db = null;
      }
      return rt;
    }

    public static bool ProfileCreate(string ProfileID, string ProfileName, string ProfileInfo, string ProfileLeg1, string ProfileLeg2, string ProfileWert1, string ProfileWert2, string ProfileWert3)
    {
      JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE");
      if (db != null)
      {
        // All eight values are inserted as quoted text, including WERT1 to WERT3.
        // GetSCObjectProfiles later parses those with Convert.ToInt32 unless they are empty, so
        // they must hold whole numbers or nothing.
        db.Execute("insert into profile (UNIQUEID,PNAME,INFO,LEG1,LEG2,WERT1,WERT2,WERT3) values ('" + SQLEscape(ProfileID) + "','" + SQLEscape(ProfileName) + "','" + SQLEscape(ProfileInfo) + "','" + SQLEscape(ProfileLeg1) + "','" + SQLEscape(ProfileLeg2) + "','" + SQLEscape(ProfileWert1) + "','" + SQLEscape(ProfileWert2) + "','" + SQLEscape(ProfileWert3) + "')");
        db = null;
      }
      // Success is judged by reading the UNIQUEID back, so the result is true whenever such a row
      // exists afterwards, whether or not this insert added it.
      return ProfileExists(ProfileID);
    }


    public static void ProfileDelete(string ProfileID)
    {
      using (JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE"))
      {
        if (db != null)
        {
          // Only the PROFILE row is removed. Rows in OBJEKTE with the same UNIQUEID stay, and
          // ObjectDelete removes those one CODE_NR at a time.
          string cSQL = "delete from PROFILE where UNIQUEID='" + SQLEscape(ProfileID) + "'";
          db.Execute(cSQL);
        }
      }
    }

    public static void ObjectDelete(string ProfileID, string CodeNr)
    {
      using (JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "OBJEKTE"))
      {
        if (db != null)
        {
          string cSQL = "delete from objekte where UNIQUEID='" + SQLEscape(ProfileID) + "' and CODE_NR='" + SQLEscape(CodeNr) + "'";
          db.Execute(cSQL);
        }
      }
    }

    public static bool ObjectExists(string ProfileID, string CodeNr)
    {
      bool rt = false;
      JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "OBJEKTE");
      if (db != null)
      {
        // An object is identified by the profile UNIQUEID together with its CODE_NR.
        DataSet r = db.GetData("*", "UNIQUEID='" + SQLEscape(ProfileID) + "' AND CODE_NR='" + SQLEscape(CodeNr) + "'");
        if (r != null && r.Tables.Count > 0)
        {
          rt = r.Tables[0].Rows.Count > 0;
          r.Dispose();
          r = null;
        }
        db = null;
      }
      return rt;
    }

    public static bool ProjectExists(string ProjectName)
    {
      bool rt = false;
      // SCProjekte is opened in the folder from GetProjectDBDir, which can be a configured project
      // folder and not DBK.
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "PROJEKTE"))
      {
        if (db != null)
        {
          // The name is upper-cased on both sides, so 'Alpha' finds 'ALPHA'.
          using (DataSet r = db.GetData("*", "UPPER(NAME)='" + SQLEscape(ProjectName.ToUpper()) + "'"))
          {
            if (r != null && r.Tables.Count > 0)
            {
              rt = r.Tables[0].Rows.Count > 0;
            }
          }
        }
      }
      return rt;
    }

    public static bool ProjectGroupExists(string ProjectGroupName)
    {
      bool rt = false;
      // Groups are kept in the GRUPPEN table of the same SCProjekte database as the projects.
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "GRUPPEN"))
      {
        if (db != null)
        {
          using (DataSet r = db.GetData("*", "UPPER(NAME)='" + SQLEscape(ProjectGroupName.ToUpper()) + "'"))
          {
            if (r != null && r.Tables.Count > 0)
            {
              rt = r.Tables[0].Rows.Count > 0;
            }
          }
        }
      }
      return rt;
    }

    public static int GetProjectGroupID(string ProjectGroupName)
    {
      int rt = 0;
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "GRUPPEN"))
      {
        if (db != null)
        {
          // Matched with exact case, unlike ProjectGroupExists. A group can therefore pass that
          // check and still give 0 here when the case differs.
          using (DataSet r = db.GetData("*", "NAME='" + SQLEscape(ProjectGroupName) + "'"))
          {
            if (r != null && r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0)
            {
              // The ID is converted through its text form. 0 means no group of that name was
              // found.
              rt = Convert.ToInt32(r.Tables[0].Rows[0]["ID"].ToString());
            }
          }
        }
      }
      return rt;
    }

    public static int GetProjectID(string ProjectName)
    {
      int rt = 0;
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "PROJEKTE"))
      {
        if (db != null)
        {
          using (DataSet r = db.GetData("*", "NAME='" + SQLEscape(ProjectName) + "'"))
          {
            if (r != null && r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0)
            {
              rt = Convert.ToInt32(r.Tables[0].Rows[0]["ID"].ToString());
            }
          }
        }
      }
      return rt;
    }


    public static string GetProjectFromDirectory(string ProjectDir)
    {
      string rt = string.Empty;
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "PROJEKTE"))
      {
        if (db != null)
        {
          // Z_PFAD receives the first path written by ProjectCreate, so this finds a project by
          // its first directory. The match is exact text, including case and any trailing
          // separator.
          using (DataSet r = db.GetData("*", "Z_PFAD='" + SQLEscape(ProjectDir) + "'"))
          {
            if (r != null && r.Tables[0].Rows.Count > 0)
            {
              // Returns the NAME of the first match; no match gives an empty string.
              rt = (string)r.Tables[0].Rows[0]["NAME"];
            }
          }
        }
      }
      return rt;
    }


    /// <summary>
    /// legt einen neuen Eintrag in der PROJEKT-Datenbank an. Die Verzeichnisnamen werden erzeugt, falls diese noch nicht vorhanden sind. (in DatDir dürfen keine Doppelpunkte vorhanden sein)
    /// </summary>
    /// <param name="ProjectName"></param>
    /// <param name="DrawingDirectory"></param>
    public static bool ProjectCreate(string ProjectName, string DrawingDirectory)
    {
      using (JALVOVO db = new JALVOVO(Path.Combine(GetProjectDBDir(), "SCProjekte"), "PROJEKTE"))
      {
        if (db != null)
        {
          // PROJEKTMAPPE_NAMEN lists the folder names. DrawingDirectory must contain the first
          // name, and each further path replaces that name with the i-th one. For example, names
          // ZEICHNUNGEN and RECHNUNGEN with 'P:\Proj1\ZEICHNUNGEN' give 'P:\Proj1\ZEICHNUNGEN' and
          // 'P:\Proj1\RECHNUNGEN'.
          string[] s = GetUserSettingsAsList("PROJEKTMAPPE_NAMEN");
          string[] p = new string[s.Length];
          int i = 0;
          string cSQL;
          foreach (string x in s)
          {
            p[i] = DrawingDirectory.Replace(s[0], s[i]);
            // Missing folders are created, and CreateDirectory also creates any missing parent
            // folders.
            if (Directory.Exists(p[i]) == false)
            {
              Directory.CreateDirectory(p[i]);
            }
            i++;
          }

          // The column list names six path columns, Z_PFAD to M_PFAD, so the insert lines up only
          // when PROJEKTMAPPE_NAMEN has exactly six entries. Each path is appended as a quoted
          // value followed by a comma.
          cSQL = "insert into PROJEKTE (NAME,Z_PFAD,R_PFAD,S_PFAD,T_PFAD,K_PFAD,M_PFAD,ERZEUGER,ERZ_NAME,BEARBEITER,BEARB_NAME,INFO,PARENT_ID) values ('" + SQLEscape(ProjectName) + "',";
          foreach (string x in p)
          {
            cSQL += "'" + SQLEscape(x) + "',";
          }
          // Creator and editor are both set to this machine's name and the current short user
          // name, and PARENT_ID is 0.
          cSQL += "'" + Environment.MachineName + "','" + SQLEscape(ShortUserName()) + "','" + Environment.MachineName + "','" + SQLEscape(ShortUserName()) + "','";
          cSQL += "Automatisch vom Zeichnungseditor generiertes Projekt',0)";
          db.Execute(cSQL);
        }
        // The result is read back with the case-insensitive ProjectExists.
        return ProjectExists(ProjectName);
      }
    }


    public static bool CopyFile(string SourceFile, string TargetFile, bool OverWriteOnlyIfNewer)
    {
      bool cRT = false;
      bool doit = true;
      // The copy is skipped only when the target and source both exist, OverWriteOnlyIfNewer is
      // set, and the source is not strictly newer; equal timestamps count as not newer. A missing
      // source leaves doit true, so File.Copy throws FileNotFoundException.
      if (File.Exists(TargetFile) == true)
      {
        if (File.Exists(SourceFile) == true)
        {
          FileInfo fiSource = new FileInfo(SourceFile);
          FileInfo fiTarget = new FileInfo(TargetFile);
          if (OverWriteOnlyIfNewer == true)
          {
            doit = DateTime.Compare(fiSource.LastWriteTime, fiTarget.LastWriteTime) > 0;
          }
        }
      }
      if (doit)
      {
        File.Copy(SourceFile, TargetFile, true);
        cRT = true;
      }
      // True means a copy was made; false means it was skipped as not newer.
      return cRT;
    }


    public static long GetFreeSpace(string driveName)
    {
      DriveInfo[] drives = DriveInfo.GetDrives();
      foreach (DriveInfo drive in drives)
      {
        // driveName must equal DriveInfo.Name exactly, for example 'C:\' with its trailing
        // backslash; 'C:' gives -1. Drives that are not ready are skipped.
        if (drive.IsReady && drive.Name == driveName)
        {
          return drive.AvailableFreeSpace;
        }
      }
      // -1 means no ready drive has that name.
      return -1;
    }

    public static void WriteSCErrorLog(Exception ex, string InfoText)
    {
      // Appends one line with a timestamp, the exception message and the info text to SCError.LOG
      // in DBK; AppendText creates the file when needed. Because GetDBKDir may prompt for the data
      // folder, logging can open the folder dialog, and a write failure propagates out of the
      // caller's catch block.
      string LogFile = Path.Combine(GetDBKDir(), "SCError.LOG");
      using (StreamWriter sw = File.AppendText(LogFile))
      {
        sw.WriteLine(System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + " " + ex.Message + " " + InfoText);
      }
    }

    /// <summary>
    /// schreibt einen Log-Eintrag mit Datum und Benutzername
    /// </summary>
    /// <param name="InfoText"></param>
    public static void WriteSCLog(String InfoText)
    {
      // Same line format as the error log, but with the short user name in place of the exception
      // message, written to SC.LOG.
      string LogFile = Path.Combine(GetDBKDir(), "SC.LOG");
      using (StreamWriter sw = File.AppendText(LogFile))
      {
        sw.WriteLine(System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + " " + ShortUserName() + " " + InfoText);
      }
    }

    /// <summary>
    /// Gibt das System-Icon zu einer bestimmten Dateiendung zurück
    /// </summary>
    /// <param name="cFileType"></param>
    /// <param name="lSmall"></param>
    /// <returns></returns>
    public static Icon GetStdIcon(string cFileType, bool lSmall = true)
    {
      IntPtr h1, h2;
      SHFILEINFO fInfo;
      fInfo = new SHFILEINFO();
      // Accepts '*.dwg', '.dwg' or 'dwg'. '*.' is reduced to '.', a missing dot is added, and '.*'
      // or an empty type maps to '.empty'. For example, '*.pdf' ends as DBK/ico/sc_icon.pdf.
      cFileType = cFileType.Replace("*.", ".");
      if (cFileType == ".*" || cFileType.Length == 0)
      {
        cFileType = ".empty";
      }
      if (cFileType.Substring(0, 1) != ".")
      {
        cFileType = "." + cFileType;
      }
      // One empty placeholder file per extension is kept under DBK/ico, so the shell can return
      // the icon registered for that extension from a real file.
      cFileType = Path.Combine(GetDBKDir(), "ico", "sc_icon" + cFileType);


      // Types ending in '.' or '*', such as 'dwg*', return null without touching the disk.
      if (!(cFileType.EndsWith(".") || cFileType.EndsWith("*")))
      {
        if (File.Exists(cFileType) == false)
        {
          //probieren, ob es einen solchen Ordner gibt, wenn nicht einen erzeugen, dann Datei anlegen
          string LogPath = Path.Combine(GetDBKDir(), "ico");
          if (Directory.Exists(LogPath) == false)
          {
            Directory.CreateDirectory(LogPath);
          }
          // The ico folder is created first if it is missing, then the empty placeholder file.
          File.Create(cFileType);
        }
        if (File.Exists(cFileType))
        {
          // Both sizes are queried, but only the requested one is returned.
          // Without Shell32 (Mono) the runtime's associated icon stands in.
          try { h1 = SHGetFileInfo(cFileType, 0, ref fInfo, System.Runtime.InteropServices.Marshal.SizeOf(fInfo), SHGFI_ICON | SHGFI_SMALLICON); }
          catch (DllNotFoundException) { return Icon.ExtractAssociatedIcon(cFileType); }
          // The second SHGetFileInfo call overwrites fInfo, so the small icon's handle is wrapped
          // before the large one is requested.
          Icon icoSmall = System.Drawing.Icon.FromHandle(fInfo.hIcon);
          h2 = SHGetFileInfo(cFileType, 0, ref fInfo, System.Runtime.InteropServices.Marshal.SizeOf(fInfo), SHGFI_ICON | SHGFI_LARGEICON);
          Icon icoLarge = System.Drawing.Icon.FromHandle(fInfo.hIcon);
          if (lSmall == true)
            return icoSmall; //das kleine Icon
          else
            return icoLarge; //groß
        }
        else
          return null;
      }
      else
        return null;

    }

    /// <summary>
    /// Cache for GetDataDir. It is set only after a folder with a DBK subfolder has been confirmed,
    /// and being static it lasts for the whole process.
    /// </summary>
    private static string DataDir { get; set; }

    /// <summary>
    /// liefert den Wert der Resource mit den angegebenen Namen
    /// </summary>
    /// <param name="ResourceName"></param>
    /// <returns></returns>
    public static dynamic GetResource(string ResourceName)
    {
      System.Object rt = null;
      // Names are lower-cased, and '-' becomes '_', so 'Web-32x32' looks up 'web_32x32'.
      ResourceName = ResourceName.ToLower();
      ResourceName = ResourceName.Replace("-", "_");
      try
      {
        // An unknown name gives null, and exceptions are swallowed too, so callers always have to
        // handle a null result.
        rt = SCManagerResources.Properties.Resources.ResourceManager.GetObject(ResourceName);
      }
      catch { }
      return rt;
    }



    /// <summary>
    /// Erzeugt eine eindeutige ID die dann in dem jeweiligen Object abgespeichert wird. 
    /// </summary>
    /// <returns></returns>
    public static string CreateUniqueID()
    {
      string rt = string.Empty;

      DateTime d = DateTime.Now;
      // Fixed-width hex fields: year 4 digits, then month, day, hour, minute and second with 2
      // digits each, and millisecond with 3, giving 17 characters. For example, second 59 is 3B
      // and millisecond 999 is 3E7.
      rt = d.Year.ToString("X4") + d.Month.ToString("X2") + d.Day.ToString("X2") + d.Hour.ToString("X2") + d.Minute.ToString("X2") + d.Second.ToString("X2") + d.Millisecond.ToString("X3");

      // The tail is the free space of the first drive in hex; with no drives the constant
      // 987654321 is used. Reading AvailableFreeSpace throws if that first drive is not ready.
      long felder = -1;
      DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
      if (drives.Length > 0)
      {
        felder = drives[0].AvailableFreeSpace;
      }
      else
      {
        felder = 987654321;
      }
      string hilfe = felder.ToString("X");
      // Only the last 9 hex digits are kept, so a 10-digit value loses its first digit and the
      // whole ID is at most 26 characters long. Two IDs made in the same millisecond match unless
      // free space changed in between.
      if (hilfe.Length > 9)
      {
        hilfe = hilfe.Substring(hilfe.Length - 9);
      }
      rt = rt + hilfe;

      return rt;
    }

    /// <summary>
    /// liefert alle vorhandenen Objektprofile
    /// </summary>
    /// <returns></returns>
    public static SCObjectProfile[] GetSCObjectProfiles()
    {

      SCObjectProfile[] rt;
      using (JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "PROFILE"))
      {
        using (JALVOVO db2 = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "OBJEKTE"))
        {
          // Profiles are read sorted by UPPER(PNAME). For each profile, OBJEKTE is queried twice:
          // once for the object count and once for the latest date_modified.
          using (DataTable t = db.GetDataTable("*", "", "UPPER(PNAME)"))
          {
            rt = new SCObjectProfile[t.Rows.Count];
            int c = 0;
            foreach (DataRow r in t.Rows)
            {
              SCObjectProfile p = new SCObjectProfile();
              p.Name = (string)r["PNAME"];
              p.UniqueID = (string)r["UNIQUEID"];
              // GetValue's result goes through text and is parsed, so count(*) becomes an int
              // whatever numeric type the database returns.
              p.Count = Convert.ToInt32(db2.GetValue("count(*)", "UNIQUEID='" + SQLEscape(p.UniqueID) + "'").ToString());
              // max(date_modified) is requested only when objects exist. Otherwise
              // DateTime.MinValue stands for a profile whose objects were never changed.
              if (p.Count > 0)
              {
                p.LastChanged = Convert.ToDateTime(db2.GetValue("max(date_modified)", "UNIQUEID='" + SQLEscape(p.UniqueID) + "'").ToString());
              }
              else
              {
                p.LastChanged = DateTime.MinValue;
              }
              p.Info = (string)r["INFO"];
              p.Legendentext1 = (string)r["LEG1"];
              p.Legendentext2 = (string)r["LEG2"];
              string h = (string)r["WERT1"];
              // Empty WERT text reads as 0. A NULL cell fails the string cast, and non-numeric
              // text makes Convert.ToInt32 throw.
              p.Wert1 = h == "" ? 0 : Convert.ToInt32(h);
              h = (string)r["WERT2"];
              p.Wert2 = h == "" ? 0 : Convert.ToInt32(h);
              h = (string)r["WERT3"];
              p.Wert3 = h == "" ? 0 : Convert.ToInt32(h);
              rt[c++] = p;
            }
          }
        }
      }

      return rt;
    }


    /// <summary>
    /// Gibt an, ob der Pfad zur soffice.exe von OpenOffice gefunden wird.
    /// </summary>
    /// <returns></returns>
    public static bool IsOpenOfficeInstalled()
    {
      return GetOpenOfficeExeName().Length > 0;
    }


    public static string GetOpenOfficeExeName()
    {
      string rt = string.Empty;
      // The default value of the com.sun.Star.Servicemanager\CLSID key in HKCR holds the class ID
      // used for the lookups below.
      using (RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(@"com.sun.Star.Servicemanager\CLSID", false))
      {
        if (rootKey != null)
        {
          string CLSID = (string)rootKey.GetValue("");
          RegistryKey rk = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + CLSID, false);
          // When CLSID\<id> is not visible in the default view, the class is looked up under
          // WOW6432Node. There, the default value of LocalServer32 holds the server's command
          // line.
          if (rk == null)
          {
            //bei 64Bit muss es mit einem ""Wow6432Node"" geöffnet werden.
            rk = Registry.ClassesRoot.OpenSubKey(@"WOW6432Node\CLSID\" + CLSID + @"\LocalServer32", false);
            if (rk != null)
            {
              rt = ((string)rk.GetValue(""));
              string cSearchFor = @"soffice.exe";
              // The command line is cut right after 'soffice.exe' to drop any switches, so
              // 'C:\P\program\soffice.exe -nologo' becomes 'C:\P\program\soffice.exe'.
              rt = rt.Substring(0, rt.IndexOf(cSearchFor) + cSearchFor.Length);
            }
          }
        }
      }
      return rt;
    }



    public static string GetExcelVersion()
    {
      return GetOfficeVersion("EXCEL");
    }

    public static string GetWordVersion()
    {
      return GetOfficeVersion("WORD");
    }

    /// <summary>
    /// Liefert die Officeversion. Wird keine Version gefunden, dann wird eine Stringempty zurückgegeben.
    /// </summary>
    /// <returns></returns>
    private static string GetOfficeVersion(string OfficeProduct)
    {
      string rt = string.Empty;
      //Versionsnummer ermitteln
      //in der Registry unter HKEY_CLASSES_ROOT\Excel.Application\CurVer steht die Version von Excel drin.

      try
      {
        // HKCR\<product>.Application\CurVer holds a ProgID such as 'X.Application.15'. The part
        // after the last dot, here '15', is used as the version.
        using (RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(OfficeProduct + ".Application\\CurVer"))
        {
          if (rootKey != null)
          {
            rt = (string)rootKey.GetValue("");
            // A value with no dot after its first character gives an empty version. Any exception
            // is swallowed, which also leaves the version empty.
            if (rt != null && rt.LastIndexOf(".") > 0)
            {
              rt = rt.Substring(rt.LastIndexOf(".") + 1);
            }
            else
            {
              rt = string.Empty;
            }
          }
        }
      }
      catch { }
      return rt;
    }

    public static bool IsExcelInstalled()
    {
      return IsOfficeInstalled("EXCEL");
    }

    public static bool IsWordInstalled()
    {
      return IsOfficeInstalled("WORD");
    }

    private static bool IsOfficeInstalled(string OfficeProduct)
    {
      // Only the exact upper-case strings EXCEL and WORD are known; any other product is reported
      // as not installed.
      switch (OfficeProduct)
      {
        case "EXCEL":
          return GetExcelVersion() != string.Empty;
        case "WORD":
          return GetWordVersion() != string.Empty;
      }
      return false;
    }

    public static string GetExcelName()
    {
      // Looks up the description of the installed version in SCSys.db. The result is empty when
      // the product is not installed or its version is not listed.
      if (IsExcelInstalled() == true)
      {
        return GetOfficeName("EXCEL", GetExcelVersion());
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Liefert den Namen des Office-Produkts. Falls das Produkt nicht bekannt ist, wird der String.Empty zurückgegeben.
    /// </summary>
    /// <returns></returns>
    public static string GetOfficeName(string OfficeProduct, string OfficeVersionFromRegistry)
    {
      string rt = string.Empty;

      string cSYSDBase = Path.Combine(GetDBKDir(), "SCSys.db");
      if (File.Exists(cSYSDBase) == true)
      {
        cSYSDBase = SQLiteChkUNCFileName(cSYSDBase);
        using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + cSYSDBase))
        {
          conn.Open();
          if (conn.State == ConnectionState.Open)
          {
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
              // The product name is matched ignoring case, and the version exactly as read from
              // the registry. The first DESCRIPTION found is returned; a missing SCSys.db gives an
              // empty string.
              cmd.CommandText = "select DESCRIPTION from OFFICE where UPPER(NAME)='" + SQLEscape(OfficeProduct.ToUpper()) + "' and VERSION='" + SQLEscape(OfficeVersionFromRegistry) + "'";
              using (SQLiteDataReader r = cmd.ExecuteReader())
              {
                if (r.HasRows == true)
                {
                  r.Read();
                  rt = (string)r["DESCRIPTION"];
                }
                r.Close();
              }
              conn.Close();
            }
          }
        }
      }
      return rt;
    }

    /// <summary>
    /// Liefert die Liste mit allen Modulen in der Form NAME,SHORTNAME. Zusätzlich wird noch das Key-Feld der Datenbank mitgegeben. Diese Liste ist sortiert nach der Position der Module.
    /// </summary>
    /// <returns></returns>
    public static List<KeyValuePair<string, string>> GetModuleList()
    {
      List<KeyValuePair<string, string>> rt = new List<KeyValuePair<string, string>>();
      try
      {
        using (JALVOVO M = new JALVOVO(Path.Combine(GetDBKDir(), "SCSys.db"), "MODULES"))
        {
          // Reads NAME and SHORTNAME sorted by POS. Any failure is logged, and the entries
          // collected so far are returned, possibly none.
          using (DataTable t = M.GetDataTable("NAME,SHORTNAME", "", "POS"))
          {
            foreach (DataRow r in t.Rows)
            {
              rt.Add(new KeyValuePair<string, string>((string)r["NAME"], (string)r["SHORTNAME"]));
            }
          }
        }
      }
      catch (Exception ex)
      {
        WriteSCErrorLog(ex, "Fehler beim Ermitteln der Modulliste");
      }
      return rt;
    }

    /// <summary>
    /// Die aktuell installierte SelraTix-Version, wird nur bei einem lizenzierten System angegeben. Ein ungelicensiertes System wird mit einem Leerstring zurückgegeben. 
    /// </summary>
    /// <returns></returns>
    public static string GetInstalledPackage()
    {
      string rt = string.Empty;
      // The licence manager is a COM class whose ProgID is kept in the setting
      // LICENCE/LICENCEMANAGER_ACTVEXNAME. An unregistered ProgID also leaves the result empty.
      string cActXName = GetUserSettingAsString("LICENCE", "LICENCEMANAGER_ACTVEXNAME");
      //Erzeugen der Activeex zum Lizenz-Request
      Type tLicMgr = cActXName.Length == 0 ? null : Type.GetTypeFromProgID(cActXName); // none named: unlicensed (Mono cannot look a ProgID up)
      if (tLicMgr != null)
      {
        //um die Lizenzen abzuprüfen
        object objLicMgr = Activator.CreateInstance(tLicMgr);
        if (objLicMgr != null)
        {
          object[] oPara = null;
          // Methods are called by name through late binding. GetPackagesasString returns the
          // package names joined by '#'.
          string cPackages = objLicMgr.GetType().InvokeMember("GetPackagesasString", System.Reflection.BindingFlags.InvokeMethod, null, objLicMgr, oPara).ToString();
          //erst feststellen wie viele Packages es gibt
          string[] cPackageList = cPackages.Split('#');
          int n = cPackageList.Length;
          foreach (string cPck in cPackageList)
          {
            oPara = new string[]{cPck};
            // For each package, its module names come back joined by '#' and are passed on as one
            // string.
            string cModules = objLicMgr.GetType().InvokeMember("GetModulesForPackageAsString", System.Reflection.BindingFlags.InvokeMethod, null, objLicMgr, oPara).ToString();
            string[] cModuleList = cModules.Split('#');
            string cModulePipeTrim = string.Empty;
            // Splitting on '#', joining again with '#' and cutting the last character rebuilds the
            // same text: 'A#B' becomes 'A#B#' and then 'A#B'.
            foreach (string i in cModuleList)
            {
              cModulePipeTrim += i + "#";
            }
            cModulePipeTrim = cModulePipeTrim.Substring(0, cModulePipeTrim.Length - 1);
            oPara = new string[] { cModulePipeTrim };  //einen String als Parm übergeben
            string cLicenced = objLicMgr.GetType().InvokeMember("IsLicensedModuleListasString", System.Reflection.BindingFlags.InvokeMethod, null, objLicMgr, oPara).ToString();
            //ergebnis prüfen - wird beim ersten offenen Modul mit Null geantwortet 
            string[] cLicList = cLicenced.Split('#');
            // A package counts as licensed when the answer contains no '0' character at all. Later
            // matches overwrite rt, so the last licensed package in the list is returned.
            if (cLicenced.Contains("0") == false)
            {
              rt = cPck;
            }
          }
        }
      }

      return rt;
    }


    public static System.Drawing.Image BrowserIcon()
    {
      // Determine must run before ErrorMessage and Bitmap are read. On any error, the bundled
      // web_32x32 resource is returned instead, which is null if that resource is missing.
      DefaultSystemBrowser.Determine();
      if(DefaultSystemBrowser.ErrorMessage == null)
      {        
        return DefaultSystemBrowser.Bitmap;
      }
      else
      {        
        return (System.Drawing.Image)(SCStd.GetResource("web_32x32"));
      }
    }


    /// <summary>
    /// Gibt an, ob in der Registry bei den SelraTix-Entries Einträge vorgenommen wurden. Dies ist auch der Fall, wenn eine Umgebung deinstalliert wird, ohne die Registry-Einträge abzuarbeiten. 
    /// </summary>
    /// <param name="Version"></param>
    /// <returns></returns>
    public static bool IsSCVersionInstalled(int Version)
    {
      bool rt = false;
      // The version number is appended directly to the last key name below
      // HKLM\Software\WoW6432Node, so Version 5 opens a key whose name ends in '5'.
      string cRegKey = @"Software\WoW6432Node\braraVia\SelraTix\SelraTix" + Version.ToString();
      RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(cRegKey, false);
      if (rk != null)
      {
        string cDirName = (string)rk.GetValue("DataDir");
        if (cDirName != null)
        {
          // True only when the key exists, its DataDir value is non-empty, and that folder exists
          // on disk; a key whose folder is gone gives false.
          rt = (cDirName.Length > 0) && Directory.Exists(cDirName);
        }
      }
      return rt;
    }

    /// <summary>
    /// liefert einen String im Format YYYY-MM-DD HH:MM:SS zurück
    /// </summary>
    /// <param name="Date"></param>
    /// <param name="Time"></param>
    /// <returns></returns>
    public static string MakeDateTimeString(string Date, string Time)
    {
      try
      {
        if (Date == null) Date = "";
        if (Time == null) Time = "";

        Date = Date.Replace(" ", "");
        Time = Time.Replace(" ", "");


        int n1 = Date.IndexOf(".");
        int n2 = Date.LastIndexOf(".");
        string cTag, cMonat, cJahr;
        // After spaces are removed, fewer than 5 characters count as no date. The three parts
        // become blanks of widths 4, 2 and 2, so the output keeps its 19-character shape.
        if (Date.Length < 5)
        {
          cTag = "    ";
          cMonat = "  ";
          cJahr = "  ";
        }
        else
        {
          // Input is split at the first and last dot as day.month.year. cTag receives the part
          // after the last dot, and a two-digit year gets '20' in front; cMonat gets the middle
          // and cJahr the first part, each padded to 2 digits, so 'D.M.YY' gives '20YY-0M-0D'.
          // Fewer than two dots make Substring throw, and the catch returns ''.
          cTag = Date.Substring(n2 + 1).PadLeft(2, '0');
          if (cTag.Length == 2)
          {
            cTag = "20" + cTag;
          }
          cMonat = Date.Substring(n1 + 1, n2 - n1 - 1).PadLeft(2, '0');
          cJahr = Date.Substring(0, n1).PadLeft(2, '0');
        }



        n1 = Time.IndexOf(":");
        n2 = Time.LastIndexOf(":");

        string cSekunden, cMinuten, cStunden;
        // Time needs at least 6 characters and is split at the first and last colon. '9:5:7' (5
        // characters) counts as empty, while '09:05:7' is padded to '09:05:07'. Fewer than two
        // colons make Substring throw, and the catch returns ''.
        if (Time.Length < 6)
        {
          cSekunden = "  ";
          cMinuten = "  ";
          cStunden = "  ";
        }
        else
        {
          cSekunden = Time.Substring(n2 + 1).PadLeft(2, '0');
          cMinuten = Time.Substring(n1 + 1, n2 - n1 - 1).PadLeft(2, '0');
          cStunden = Time.Substring(0, n1).PadLeft(2, '0');
        }
        return cTag + "-" + cMonat + "-" + cJahr + " " + cStunden + ":" + cMinuten + ":" + cSekunden;
      }
      catch (Exception ex)
      {
        // The log line carries both raw inputs, so a rejected value can be traced.
        WriteSCErrorLog(ex, "Fehler bei der Erzeugung eines DateTimeStrings (Date: " + Date + ",Time: " + Time);
        return "";
      }
    }


    #region license

    public static bool ExportProfile(string UniqueID, string ExportFullFileName, bool PackAndGo)
    {
      // Passes an empty code list, so every object of the profile is exported.
      return ExportProfile(UniqueID, ExportFullFileName, PackAndGo, "");
    }

    public static bool ExportProfile(string UniqueID, string ExportFullFileName, bool PackAndGo, string ExportCodes)
    {
      bool rt = false;
      // All export files are gathered in a new temp folder, which is zipped and then deleted. An
      // empty folder name skips everything and returns false.
      string cTMPDir = CreateTmpDir();
      if (cTMPDir.Length > 0)
      {
        try
        {
          //Objekte ausgeben
          using (JALVOVO db = new JALVOVO(Path.Combine(GetDBKDir(), "SCObjects"), "OBJEKTE"))
          {

            //Daten auslesen für die Objekte
            string cWhere = "UNIQUEID='" + SQLEscape(UniqueID) + "'";
            // ExportCodes is placed into the IN (...) list verbatim. It must already be a valid
            // SQL value list, with its own quotes, such as 'A1','B2'.
            if (ExportCodes.Length > 0)
            {
              cWhere += " AND CODE_NR in (" + ExportCodes + ")";
            }
            DataSet ds = db.GetData("*", cWhere, "CODE_NR");
            // The object rows, sorted by CODE_NR, are written as OED_OBJECTS.XML in the temp
            // folder.
            ds.Tables[0].WriteXml(Path.Combine(cTMPDir, "OED_OBJECTS.XML"));
            //die Profil-ID ausgeben
            using (StreamWriter s = new StreamWriter(Path.Combine(cTMPDir, "OED_ID.TXT")))
            {
              s.WriteLine(UniqueID);
            }
            //die Info-Datei ausgeben (zur Zeit noch leer)
            using (StreamWriter s = new StreamWriter(Path.Combine(cTMPDir, "OED_INFO.TXT")))
            {
              // OED_INFO.TXT receives only empty key lines for LEG1, LEG2 and WERT1 to WERT3; the
              // profile's own values are not written.
              s.WriteLine("LEG1=");
              s.WriteLine("LEG2=");
              s.WriteLine("WERT1=");
              s.WriteLine("WERT2=");
              s.WriteLine("WERT3=");
            }
            //die Vorschau ausgeben
            using (StreamWriter s = new StreamWriter(Path.Combine(cTMPDir, "OED_PREVIEW.TXT")))
            {
              List<string> l = new List<string>();
              // Preview drawings are looked up under the data folder in
              // GFK\PREVIEWS\<UniqueID>\<PREVIEW>.DWG. Rows whose file is missing are left out of
              // both the copy and the list; a drawing that several rows share is taken once.
              string cPreviewDir = Path.Combine(GetDataDir(), @"GFK\PREVIEWS", UniqueID);
              foreach (DataRow ds_row in ds.Tables[0].Rows)
              {
                // A NULL PREVIEW cell fails the string cast and aborts the export through the
                // outer catch.
                string cPreViewFile = Path.Combine(cPreviewDir, (string)ds_row["PREVIEW"] + ".DWG");
                if (File.Exists(cPreViewFile) && !l.Contains(cPreViewFile))
                {
                  l.Add(cPreViewFile);
                }
              }
              foreach (string cFileName in l)
              {
                string cPart = Path.GetFileName(cFileName);
                // File.Copy without overwrite throws on an existing target, so each drawing is
                // copied only once.
                File.Copy(cFileName, Path.Combine(cTMPDir, cPart));
                s.WriteLine(cPart);
              }
            }
            //Packliste
            if (PackAndGo == true)
            {
              // Each setting names the OBJEKTE column or columns that hold hatch, linetype and
              // block names, possibly several separated by commas. They are joined straight into
              // the select list after CODE_NR.
              string cHatchFieldName = GetUserSettingAsString("FELDER", "SCHRAFFURMUSTER");
              string cLineTypeName = GetUserSettingAsString("FELDER", "LINIENTYPEN");
              string cBlockName = GetUserSettingAsString("FELDER", "BLOECKE");
              DataTable dt = db.GetDataTable("CODE_NR," + cHatchFieldName + "," + cLineTypeName + "," + cBlockName, cWhere, "CODE_NR");
              // The three pack lists record the file names of the blocks, hatch files and linetype
              // files actually copied into the temp folder.
              StreamWriter s1 = new StreamWriter(Path.Combine(cTMPDir, "OED_BLOCKS.TXT"));
              StreamWriter s2 = new StreamWriter(Path.Combine(cTMPDir, "OED_HATCHES.TXT"));
              StreamWriter s3 = new StreamWriter(Path.Combine(cTMPDir, "OED_LINETYPES.TXT"));
              string[] fHatches = cHatchFieldName.Split(',');
              string[] fLineTypes = cLineTypeName.Split(',');
              string[] fBlocks = cBlockName.Split(',');

              //zuerst werden alle Hatches in die Liste gelesen
              List<string> sHatchList = SCHatch.GetHatchFiles();
              // Every hatch definition from every hatch file found is loaded before the rows are
              // scanned, so names can be resolved to the file that defines them; linetypes are
              // loaded the same way below.
              List<SCHatch> HatchCollection = new List<SCHatch>();
              foreach (string sHAT in sHatchList)
              {
                List<SCHatch> sInside = SCHatch.GetHatchesFromFile(sHAT);
                foreach (SCHatch i in sInside)
                {
                  HatchCollection.Add(i);
                }
              }
              //dann werden alle Linetypes in die Liste gelesen
              List<string> sLineTypeList = SCLineType.GetLineTypeFiles();
              List<SCLineType> LineTypeCollection = new List<SCLineType>();
              foreach (string sLCOL in sLineTypeList)
              {
                List<SCLineType> sInside = SCLineType.GetLineTypesFromFile(sLCOL);
                foreach (SCLineType i in sInside)
                {
                  LineTypeCollection.Add(i);
                }
              }

              //jetzt die DBase durchsuchen und die Elemente in die Ausgabedatei packen
              foreach (DataRow ro in dt.Rows)
              {
                foreach (string fv in fBlocks)
                {
                  // A block cell holds a bare name, and '.DWG' is appended. The first support
                  // folder holding that file is used, and a block found on no support path is left
                  // out silently.
                  string BlockName = (string)ro[fv]; //nur der Dateiname                   
                  if (BlockName.Length > 0)
                  {
                    BlockName = BlockName + ".DWG";
                    string sSPath = GetSupportPathForFile(BlockName);
                    if (sSPath.Length > 0)
                    {
                      // The existence check in the temp folder removes duplicates across rows and
                      // columns, since a second File.Copy of the same name would throw.
                      if (!File.Exists(Path.Combine(cTMPDir, BlockName)))
                      {
                        //Datei in das Verzeichnis kopieren und gleichzeitig in die Packliste schreiben.
                        File.Copy(Path.Combine(sSPath, BlockName), Path.Combine(cTMPDir, BlockName));
                        s1.WriteLine(BlockName);
                      }
                    }
                  }
                }
                foreach (string fv in fHatches)
                {
                  string HatchName = (string)ro[fv];
                  if (HatchName.Length > 0)
                  {
                    // A hatch cell may hold 'NAME,extra'. Only the part before the first comma is
                    // looked up, compared ignoring case, and the first definition with that name
                    // wins.
                    if (HatchName.IndexOf(",") > 0)
                    {
                      HatchName = HatchName.Substring(0, HatchName.IndexOf(","));
                    }
                    HatchName = HatchName.ToUpper();
                    SCHatch h = HatchCollection.Find(SCHatch => SCHatch.Name.ToUpper() == HatchName);
                    if (h != null)
                    {
                      string sHPath = h.FileName;
                      // Only the file name is kept in the folder, so two hatch files with the same
                      // name from different folders collapse to whichever was copied first.
                      string sHDat = Path.GetFileName(sHPath);
                      if (sHPath.Length > 0)
                      {
                        if (!File.Exists(Path.Combine(cTMPDir, sHDat)))
                        {
                          //Datei in das Verzeichnis kopieren und gleichzeitig in die Packliste schreiben.
                          File.Copy(sHPath, Path.Combine(cTMPDir, sHDat));
                          s2.WriteLine(sHDat);
                        }
                      }
                    }
                  }
                }
                foreach (string fv in fLineTypes)
                {
                  string LineType = (string)ro[fv];
                  if (LineType.Length > 0)
                  {
                    LineType = LineType.ToUpper();
                    SCLineType l = LineTypeCollection.Find(SCLTP => SCLTP.Name.ToUpper() == LineType);
                    if (l != null)
                    {
                      string sLPath = l.FileName;
                      string sLDat = Path.GetFileName(sLPath).ToUpper();
                      // Linetypes defined in ACAD.LIN, ACADISO.LIN, DEFAULT.LIN or ISO.LIN are not
                      // packed. sLDat is upper-cased, so copied linetype files and their list
                      // entries are in upper case.
                      if (sLDat != "ACAD.LIN" && sLDat != "ACADISO.LIN" && sLDat != "DEFAULT.LIN" && sLDat != "ISO.LIN")
                      {
                        if (sLPath.Length > 0)
                        {
                          if (!File.Exists(Path.Combine(cTMPDir, sLDat)))
                          {
                            //Datei in das Verzeichnis kopieren und gleichzeitig in die Packliste schreiben.
                            File.Copy(sLPath, Path.Combine(cTMPDir, sLDat));
                            s3.WriteLine(sLDat);
                          }
                        }
                      }
                    }
                  }
                }

              }
              // The writers are closed before zipping, so their buffered lines are on disk when
              // the archive is built.
              s1.Close(); s2.Close(); s3.Close();
              s1.Dispose(); s2.Dispose(); s3.Dispose();
              dt.Dispose();
              dt = null;
            }

            // An existing archive is deleted first, because ZipFile.CreateFromDirectory throws
            // when the destination file already exists.
            if (File.Exists(ExportFullFileName) == true)
            {
              File.Delete(ExportFullFileName);
            }
            System.IO.Compression.ZipFile.CreateFromDirectory(cTMPDir, ExportFullFileName);
            rt = File.Exists(ExportFullFileName);
            // If the temp folder cannot be deleted, the export is reported as failed even though
            // the archive was written.
            try
            {
              Directory.Delete(cTMPDir, true);
            }
            catch (Exception ex)
            {
              rt = false;
              WriteSCErrorLog(ex, "Fehler beim Löschen des TMP-Verzeichnisses " + cTMPDir);
            }

          }



        }
        catch (Exception ex)
        {
          // Any error while reading, copying or zipping is logged and gives false. The temp folder
          // is left in place in that case.
          rt = false;
          WriteSCErrorLog(ex, "Fehler beim Objektexport");
        }
      }
      // Only success is confirmed with a message box; failures show nothing beyond the log entry.
      if (rt == true)
      {
        MessageBox.Show("Ich habe die Daten in die Datei " + ExportFullFileName + " exportiert.", "Objektexport", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      return rt;
    }


    #endregion
  }
}
