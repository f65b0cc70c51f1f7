// Stand-in for the DBD HTML browser framework (nsHTMLBrowserFramework): the browser UI that connects to one installed
// product (see Products.cs) and answers ProcessXML requests (namespace http://www.dbd.de/ProcessXML) on the items of
// its session, kept in memory while connected:
//   <Clear/>                      empties the items
//   <GAEBIn/>                     replaces the items with those of the GAEB DA XML given as request data
//   <Edit OneItemOnly="Yes|No"/>  runs the product's next edit session from the product file: its items replace the
//                                 items with the same RNoPart or are added (OneItemOnly="Yes": only its first item);
//                                 a session with UserAbort="Yes", or none left, is a user abort
//                                 (ShortTextEdit, RefRepItems, SumSubItems are accepted and not used)
//   <GAEBOut GAEBVersion="3.1"/>  returns the items as GAEB DA XML 3.1 in the response data
// The response is <Response Status="0"/> (with UserAbort="Yes" after an abort), or Status="1" with a Message.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace nsHTMLBrowserFramework
{
    public enum THTMLBrowserUIState
    {
        eOK = 0,
        eNotConnected = 1,
        eInvalidRequest = 2,
    }

    public class THTMLBrowserUI
    {
        static readonly XNamespace P = "http://www.dbd.de/ProcessXML";

        XElement _product;
        List<XElement> _sessions;
        int _nextSession;
        readonly List<GaebItem> _items = new List<GaebItem>();

        /// <summary>Connects to the installed product with this GUID; throws when there is none.</summary>
        public void Connect(string aProductGUID)
        {
            XElement product = Products.All().FirstOrDefault(p => (string)p.Attribute("GUID") == aProductGUID);
            if (product == null) throw new ArgumentException("Produkt " + aProductGUID + " ist nicht installiert.");
            _product = product;
            _sessions = product.Elements("Session").ToList();
            _nextSession = 0;
            _items.Clear();
        }

        public void Disconnect()
        {
            _product = null;
            _items.Clear();
        }

        static string Response(string status, string message = null, bool userAbort = false)
        {
            return new XElement(P + "Response", new XAttribute("Status", status),
                message == null ? null : new XAttribute("Message", message),
                userAbort ? new XAttribute("UserAbort", "Yes") : null).ToString(SaveOptions.DisableFormatting);
        }

        public THTMLBrowserUIState ProcessXML(string aRequest, string aRequestData, out string aResponse, out string aResponseData)
        {
            aResponseData = null;
            if (_product == null)
            {
                aResponse = Response("1", "Keine Verbindung zu einem Produkt.");
                return THTMLBrowserUIState.eNotConnected;
            }
            XElement command;
            try
            {
                XElement request = XElement.Parse(aRequest);
                command = request.Name == P + "Request" ? request.Elements().FirstOrDefault() : null;
            }
            catch (XmlException)
            {
                command = null;
            }
            if (command == null)
            {
                aResponse = Response("1", "Keine ProcessXML-Anforderung.");
                return THTMLBrowserUIState.eInvalidRequest;
            }

            switch (command.Name.LocalName)
            {
                case "Clear":
                    _items.Clear();
                    break;
                case "GAEBIn":
                    List<GaebItem> items;
                    try { items = Gaeb.Read(aRequestData ?? ""); }
                    catch (Exception ex) when (ex is XmlException || ex is FormatException)
                    {
                        aResponse = Response("1", "GAEB-Daten nicht lesbar: " + ex.Message);
                        return THTMLBrowserUIState.eOK;
                    }
                    _items.Clear();
                    _items.AddRange(items);
                    break;
                case "Edit":
                    XElement session = _nextSession < _sessions.Count ? _sessions[_nextSession++] : null;
                    if (session == null || (string)session.Attribute("UserAbort") == "Yes")
                    {
                        aResponse = Response("0", "Abbruch durch den Benutzer.", true);
                        return THTMLBrowserUIState.eOK;
                    }
                    var picked = session.Elements("Item").Select(Gaeb.FromSession);
                    if ((string)command.Attribute("OneItemOnly") == "Yes") picked = picked.Take(1);
                    foreach (GaebItem item in picked)
                    {
                        int i = _items.FindIndex(x => x.RNoPart == item.RNoPart);
                        if (i >= 0) _items[i] = item; else _items.Add(item);
                    }
                    break;
                case "GAEBOut":
                    string version = (string)command.Attribute("GAEBVersion");
                    if (version != "3.1")
                    {
                        aResponse = Response("1", "GAEB-Version " + version + " wird nicht unterstützt.");
                        return THTMLBrowserUIState.eOK;
                    }
                    aResponseData = Gaeb.Write((string)_product.Attribute("Name"), _items);
                    break;
                default:
                    aResponse = Response("1", "Unbekannte Anforderung " + command.Name.LocalName + ".");
                    return THTMLBrowserUIState.eInvalidRequest;
            }
            aResponse = Response("0");
            return THTMLBrowserUIState.eOK;
        }
    }
}
