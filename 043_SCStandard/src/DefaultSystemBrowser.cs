using System;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace SCStandard
{
  /// <summary>
  /// Ermittelt den Standardbrowser des Benutzers aus der Registry (http-Zuordnung) und dessen Programmsymbol.
  /// Nach Determine() ist ErrorMessage null, wenn das Symbol gefunden wurden, sonst steht dort der Grund.
  /// </summary>
  public static class DefaultSystemBrowser
  {
    /// <summary>Fehlertext der letzten Ermittlung, null bei Erfolg</summary>
    public static string ErrorMessage { get; private set; }
    /// <summary>Programmsymbol des Standardbrowsers</summary>
    public static Bitmap Bitmap { get; private set; }

    /// <summary>
    /// liest die ProgId der http-Zuordnung (UserChoice) und daraus den Befehl shell\open\command,
    /// dessen Programmdatei das Symbol liefert
    /// </summary>
    public static void Determine()
    {
      ErrorMessage = null;
      Bitmap = null;
      try
      {
        string cProgId = null;
        using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
        {
          if (k != null) { cProgId = k.GetValue("ProgId") as string; }
        }
        if (string.IsNullOrEmpty(cProgId)) { cProgId = "http"; }
        string cCommand = null;
        using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(cProgId + @"\shell\open\command"))
        {
          if (k != null) { cCommand = k.GetValue("") as string; }
        }
        if (string.IsNullOrEmpty(cCommand))
        {
          ErrorMessage = "Kein Standardbrowser in der Registry gefunden (" + cProgId + ")";
          return;
        }
        // Befehl z.B. "C:\Program Files\Browser\browser.exe" -- "%1": Programmdatei in Anführungszeichen oder bis zum ersten Leerzeichen
        cCommand = cCommand.Trim();
        string cExe;
        if (cCommand.StartsWith("\""))
        {
          int iEnd = cCommand.IndexOf('"', 1);
          cExe = iEnd < 0 ? cCommand.Substring(1) : cCommand.Substring(1, iEnd - 1);
        }
        else
        {
          int iEnd = cCommand.IndexOf(' ');
          cExe = iEnd < 0 ? cCommand : cCommand.Substring(0, iEnd);
        }
        if (!File.Exists(cExe))
        {
          ErrorMessage = "Programmdatei des Standardbrowsers nicht gefunden: " + cExe;
          return;
        }
        using (Icon ico = Icon.ExtractAssociatedIcon(cExe))
        {
          Bitmap = ico.ToBitmap();
        }
      }
      catch (Exception ex)
      {
        ErrorMessage = ex.Message;
      }
    }
  }
}
