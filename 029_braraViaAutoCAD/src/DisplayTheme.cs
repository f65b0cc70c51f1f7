/*
 * Holds the named colors of one AutoCAD color theme, loads them from an XML theme file and renders
 * them as an HTML table. FromFile picks the theme from the file name, reads each Color element
 * into a DisplayThemeColor and adds it to the list. Has, Get, the indexer, Keys and Values all
 * answer from that list. Keys and Values build their array or dictionary on first access and reuse
 * it on later reads. CreateWebDocument writes the WebDocument text to a temp file so it can be
 * opened for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.Internal;
using braraVia.Common;
using System.Xml;
using System.Drawing;

namespace braraVia.AutoCAD
{
    public class DisplayTheme
    {
        #region Konstanten

        /// <summary>
        /// FromFile compares the bare file name with these two constants exactly, so a path ending
        /// in DarkTheme.xbel yields the Dark theme and any other name yields Unknown.
        /// </summary>
        public const string DarkThemeFile = "DarkTheme.xbel";
        public const string LightThemeFile = "LightTheme.xbel";
        #endregion

        #region Eigenschaften

        /// <summary>
        /// Colors in the order they were added; entries with the same name are all kept.
        /// </summary>
        private List<DisplayThemeColor> _Colors;
        /// <summary>
        /// Built from _Colors on the first read of Values and returned unchanged on later reads.
        /// </summary>
        private Dictionary<string, System.Drawing.Color> _Values;
        /// <summary>
        /// Built from _Colors on the first read of Keys and returned unchanged on later reads.
        /// </summary>
        private string[] _Keys;

        public Autodesk.AutoCAD.Internal.ColorThemeEnum Theme { get; private set; }

        public Color this[string key]
        {
            get
            {
                // An unknown key gives Color.Empty rather than the placeholder entry that Get
                // would build, so callers can test the result with IsEmpty.
                return Has(key) ? Get(key).Color : Color.Empty;
            }
        }

        #endregion

        #region Instance

        public string CreateWebDocument()
        {
            // The file is named after the theme, e.g. Dark.html in the temp folder.
            // FileMode.Create truncates any earlier file, so each call for the same theme
            // overwrites the last document.
            String strFile = Path.Combine(Path.GetTempPath(), Theme.ToString() + ".html");

            using (FileStream oFile = new FileStream(strFile, FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
            {

                using (StreamWriter oStream = new StreamWriter(oFile, Encoding.Default))
                {
                    oStream.Write(WebDocument);
                    oStream.Close();
                }

                oFile.Close();
            }

            return strFile;
        }

        public DisplayTheme(Autodesk.AutoCAD.Internal.ColorThemeEnum nTheme)
        {
            this.Theme = nTheme;
            _Colors = new List<DisplayThemeColor>();
        }

        public void Add(DisplayThemeColor color)
        {
            _Colors.Add(color);
        }

        /// <summary>
        /// Returns the first color whose Name equals key. For a missing key it returns a new entry
        /// tagged ColorThemeEnum.Unknown with that name, and that entry is not added to the list.
        /// </summary>
        public DisplayThemeColor Get(string key)
        {
            if (Has(key))
                return _Colors.FirstOrDefault(oItem => oItem.Name == key);

            return new DisplayThemeColor(Autodesk.AutoCAD.Internal.ColorThemeEnum.Unknown, key);
        }

        public bool Has(string key)
        {
            // Membership is ordinal string equality over the names held in the Keys array.
            return Keys.Contains(key);
        }

        public string[] Keys
        {
            get
            {
                if (_Keys == null)
                    _Keys = _Colors.Select(oItem => oItem.Name).ToArray();

                return _Keys;
            }
        }

        /// <summary>
        /// Maps each name to its color, and when a name appears twice the later entry wins; for
        /// example, Background added as black and then as white maps to white.
        /// </summary>
        public Dictionary<string, Color> Values
        {
            get
            {
                if (_Values == null)
                {
                    _Values = new Dictionary<string, System.Drawing.Color>();
                    foreach (var oColor in _Colors)
                    {
                        if (_Values.ContainsKey(oColor.Name))
                            _Values[oColor.Name] = oColor.Color;
                        else
                            _Values.Add(oColor.Name, oColor.Color);
                    }
                }
                return _Values;
            }
        }

        #endregion

        #region Statics

        /// <summary>
        /// Never returns null. A missing file, or one that fails to load, gives a theme with no
        /// colors, and a single Color element that fails to parse is skipped while the rest are
        /// kept.
        /// </summary>
        public static DisplayTheme FromFile(string strFile)
        {
            var oTheme = ColorThemeEnum.Unknown;

            if (Path.GetFileName(strFile) == DisplayTheme.DarkThemeFile)
                oTheme = ColorThemeEnum.Dark;
            else if (Path.GetFileName(strFile) == DisplayTheme.LightThemeFile)
                oTheme = ColorThemeEnum.Light;

            var oItem = new DisplayTheme(oTheme);
            if (File.Exists(strFile))
            {
                try
                {
                    using (FileStream oFile = new FileStream(strFile, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        var oSettings = XmlBase.CreateNoDtd();
                        // Comments are dropped so that a trailing comment cannot become the last
                        // child node, which the loop below reads as the color format.
                        oSettings.IgnoreComments = true;
                        using (XmlReader oStamm = XmlReader.Create(oFile, oSettings))
                        {
                            XmlDocument oXmlDocument = new XmlDocument();
                            oXmlDocument.Load(oStamm);
                            XmlNodeList oTestList = oXmlDocument.GetElementsByTagName("Color");
                            if (oTestList.Count > 0)
                            {
                                String strColorName;
                                foreach (XmlNode oColor in oTestList)
                                {
                                    // A Color element without a name attribute throws here,
                                    // outside the inner try. The outer catch then ends loading and
                                    // keeps the colors read so far.
                                    strColorName = oColor.Attributes["name"].InnerText;
                                    // The last child of a Color element decides its format. An
                                    // rgba element passes its r, g, b and a attributes, a hex
                                    // element passes its value attribute, and any other element
                                    // adds nothing.
                                    var oColorType = oColor.ChildNodes[oColor.ChildNodes.Count - 1];

                                    try
                                    {
                                        if (oColorType.LocalName == "rgba")
                                            oItem.Add(new DisplayThemeColor(oTheme, strColorName,
                                                oColorType.Attributes["r"].InnerText,
                                                oColorType.Attributes["g"].InnerText,
                                                oColorType.Attributes["b"].InnerText,
                                                oColorType.Attributes["a"].InnerText));
                                        else if (oColorType.LocalName == "hex")
                                            oItem.Add(new DisplayThemeColor(oTheme, strColorName,
                                                oColorType.Attributes["value"].InnerText));

                                    }
                                    catch (Exception ex)
                                    {
                                        var strErr = ex.Message;
                                    }
                                }
                            }
                            oStamm.Close();
                        }
                        oFile.Close();
                    }



                }
                catch
                {

                }
            }

            return oItem;

        }

        #endregion

        public String WebDocument
        {
            get
            {
                String strResult = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\"\r\n";
                strResult += "\"http://www.w3.org/TR/html4/loose.dtd\"><html><head><title>Themenfarben " + Theme.ToString() + "</title>\r\n";
                strResult += "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">";
                strResult += "<style type=\"text/css\">";
                strResult += "td {";
                strResult += "\tfont-family: Verdana, Arial, Helvetica, sans-serif;";
                strResult += "\tfont-size: small;";
                strResult += "}";
                strResult += "th {";
                strResult += "\tfont-family: Verdana, Arial, Helvetica, sans-serif;";
                strResult += "\tfont-weight: bold;";
                strResult += "\tfont-size: small;";
                strResult += "\tbackground-color: #EFEFEF;";
                strResult += "}";
                strResult += "</style>";
                strResult += "</head><body>";
                strResult += @"<table width=""600px""  border=""0"" cellpadding=""5"">" + "\r\n";
                strResult += "<tr><th colspan=\"6\">Themenfarben &quot;" + Theme.ToString() + "&quot; </th></tr>\r\n";
                strResult += "<tr><th>Name</th><th>Transparenz</th><th>OLE-Farbe</th><th>RGB</th><th>Web</th><th width=\"100px\">Farbe</th></tr>\r\n";

                // Sorting a copy leaves _Colors in insertion order. Names are compared with
                // string.CompareTo, which is culture-sensitive.
                var oList = _Colors.ToList();
                oList.Sort((o1, o2) => o1.Name.CompareTo(o2.Name));

                // Each color supplies its own row markup through WebEntry, one line per color in
                // name order.
                foreach (var oColor in oList)
                    strResult += oColor.WebEntry + "\r\n";

                strResult += "</table>";
                strResult += "</body></html>";

                return strResult;
            }
        }
    }
}
