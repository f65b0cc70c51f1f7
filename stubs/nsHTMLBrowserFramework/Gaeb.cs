// Stand-in for the DBD HTML browser framework (nsHTMLBrowserFramework): the items of a product session and their
// GAEB DA XML 3.1 form (GAEBIn reads it, GAEBOut writes it): Award/BoQ/BoQBody/Itemlist/Item with RNoPart, Qty, QU,
// short text (OutlineText) and long text (DetailTxt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace nsHTMLBrowserFramework
{
    class GaebItem
    {
        public string RNoPart, QU, ShortText, LongText;
        public decimal Qty;
    }

    static class Gaeb
    {
        static readonly XNamespace G = "http://www.gaeb.de/GAEB_DA_XML/200407";
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;

        static XElement Txt(XName name, string text) => new XElement(name, new XElement(G + "p", new XElement(G + "span", text ?? "")));

        static XElement ItemXml(GaebItem i) => new XElement(G + "Item", new XAttribute("RNoPart", i.RNoPart ?? ""),
            new XElement(G + "Qty", i.Qty.ToString("0.000", CI)), new XElement(G + "QU", i.QU ?? ""),
            new XElement(G + "Description", new XElement(G + "CompleteText",
                new XElement(G + "DetailTxt", Txt(G + "Text", i.LongText)),
                new XElement(G + "OutlineText", new XElement(G + "OutlTxt", Txt(G + "TextOutlTxt", i.ShortText))))));

        public static string Write(string boqName, IEnumerable<GaebItem> items)
        {
            var gaeb = new XElement(G + "GAEB",
                new XElement(G + "GAEBInfo", new XElement(G + "Version", "3.1"), new XElement(G + "VersDate", "2009-05")),
                new XElement(G + "Award", new XElement(G + "DP", "81"), new XElement(G + "BoQ",
                    new XElement(G + "BoQInfo", new XElement(G + "Name", boqName)),
                    new XElement(G + "BoQBody", new XElement(G + "Itemlist", items.Select(ItemXml))))));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + gaeb.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The items of GAEB DA XML 3.x data; throws FormatException when it is not GAEB.</summary>
        public static List<GaebItem> Read(string data)
        {
            XElement root = XElement.Parse(data);
            if (root.Name.LocalName != "GAEB") throw new FormatException("keine GAEB-Daten (" + root.Name.LocalName + ")");
            XNamespace n = root.Name.Namespace;
            return root.Descendants(n + "Item").Select(e => new GaebItem
            {
                RNoPart = (string)e.Attribute("RNoPart"),
                Qty = e.Element(n + "Qty") == null ? 0 : decimal.Parse(e.Element(n + "Qty").Value, CI),
                QU = (string)e.Element(n + "QU"),
                ShortText = e.Descendants(n + "TextOutlTxt").Select(t => t.Value).FirstOrDefault(),
                LongText = e.Descendants(n + "DetailTxt").Select(t => t.Value).FirstOrDefault(),
            }).ToList();
        }

        /// <summary>An item of a product file's edit session (see Products.cs).</summary>
        public static GaebItem FromSession(XElement e) => new GaebItem
        {
            RNoPart = (string)e.Attribute("RNoPart"),
            Qty = e.Attribute("Qty") == null ? 0 : decimal.Parse((string)e.Attribute("Qty"), CI),
            QU = (string)e.Attribute("QU"),
            ShortText = (string)e.Attribute("ShortText"),
            LongText = e.Value,
        };
    }
}
