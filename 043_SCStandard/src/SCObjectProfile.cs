using System;

namespace SCStandard
{
  /// <summary>
  /// Ein Objektprofil aus SCObjects/PROFILE mit Anzahl und letzter Änderung seiner Objekte.
  /// </summary>
  public class SCObjectProfile
  {
    public string Name { get; set; }
    public string UniqueID { get; set; }
    public int Count { get; set; }
    public DateTime LastChanged { get; set; }
    public string Info { get; set; }
    public string Legendentext1 { get; set; }
    public string Legendentext2 { get; set; }
    public int Wert1 { get; set; }
    public int Wert2 { get; set; }
    public int Wert3 { get; set; }
  }
}
