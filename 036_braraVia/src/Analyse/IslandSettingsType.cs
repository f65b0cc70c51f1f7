using braraVia.SelraTix;

namespace braraVia.Analyse
{
  /// <summary> 
  /// Enumeration to define the method of the Island analysis
  /// </summary>
  public enum IslandSettingsType
  {
    /// <summary> 
    /// Using overlay's with offset
    /// </summary>
    UsingOffset,
    /// <summary> 
    /// Using overlay's outline
    /// </summary>
    UsingWindow,
    /// <summary> 
    /// Using overlay's outline
    /// </summary>
    UsingFence
  }
}
