using System;

namespace SCStandard
{
  /// <summary>
  /// Erweiterungen für Exception, damit ein Fehler direkt mit fehler.WriteSCErrorLog("...") protokolliert werden kann.
  /// </summary>
  public static class SCExceptionExtensions
  {
    /// <summary>
    /// schreibt den Fehler mit dem Infotext in dasselbe Fehlerprotokoll (DBK\SCError.LOG) wie SCStd.WriteSCErrorLog
    /// </summary>
    public static void WriteSCErrorLog(this Exception ex, string InfoText)
    {
      SCStd.WriteSCErrorLog(ex, InfoText);
    }
  }
}
