namespace SCStandard
{
  /// <summary>
  /// Eine CAD-Farbe (ACI-Index) mit ihrem RGB-Wert und Namen, wie sie in SCSys/ACI_COLORS steht.
  /// </summary>
  public class SCCADColor
  {
    public int ACIIndex { get; set; }
    public int Red { get; set; }
    public int Green { get; set; }
    public int Blue { get; set; }
    public string Name { get; set; }
  }
}
