using System.Xml;
using System.Xml.Schema;

namespace braraVia.Common {
  /// <summary>
  /// Builds reader settings that reject any document with a DTD.
  /// </summary>
  public static class XmlBase {

    /// <summary>
    /// Creation of XmlReaderSettings with ProhibitDtd property is true. 
    /// </summary>
    /// <returns></returns>
    public static XmlReaderSettings CreateNoDtd() {
      // ProhibitDtd makes the reader throw on a DOCTYPE declaration.
      return new XmlReaderSettings() { ProhibitDtd = true };
    }
  }
}
