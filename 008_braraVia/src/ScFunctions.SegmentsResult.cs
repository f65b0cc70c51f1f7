using braraVia.AutoCAD;

namespace braraVia
{
  public partial class ScFunctions
  {
    /// <summary>
    /// Ergebnis der Segment-Hilfsklassen in ScFunctions.SegmentRequests.cs (dort verwendet, nirgends deklariert):
    /// nimmt die Segmentliste auf, die PlineSegmentCollection.AsList() liefert.
    /// </summary>
    private sealed class SegmentsResult
    {
      public TypedValueCollection coll;
    }
  }
}
