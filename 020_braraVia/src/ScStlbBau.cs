/*
 * Exposes AutoLISP functions that connect AutoCAD to an external product through
 * nsHTMLBrowserFramework and exchange XML requests with it to create or edit item lists. Each
 * workflow first calls ConnectToProduct. It loads the product list for the code "TE" or "BT",
 * connects to the first listed product by GUID and records that product's Type in the static
 * _LastInterfaceType. Later calls for the same type reuse the connection, and a different type
 * disconnects first. The workflows then send Clear, GAEBIn, Edit and GAEBOut requests in a fixed
 * order through ProcessXML. Each successful request stores its response data in _StlbBauResult,
 * which the LISP function returns after the final GAEBOut. The browser object, product documents
 * and connection type are static and shared by every instance, while the result and current GUID
 * belong to each instance.
 */
using System;
using System.Text.RegularExpressions;   // RegEx
using System.Windows.Forms;             // SendKeys


using System.Xml;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.PlottingServices;

using Ac = Autodesk.AutoCAD.ApplicationServices.Application;

using braraVia.AutoCAD;

namespace braraVia
{
    /// <summary>
    /// As an IExtensionApplication, AutoCAD calls Initialize when the assembly loads and Terminate
    /// when it unloads.
    /// </summary>
    public class ScStlbBau : IExtensionApplication
    {
        /// <summary>
        /// Result buffer type codes; rbSTRING is the code StlbBau_Positions_Edit requires for its
        /// GAEB text argument.
        /// </summary>
        private const int rbDOUBLE = 5001;
        private const int rbINT = 5003;
        private const int rbSTRING = 5005;

        #region AutoCAD variables -----------------------------------------------------
        /// <summary>
        /// Type attribute of the currently connected product, or empty when none is connected;
        /// ConnectToProduct compares against it to decide whether to reconnect.
        /// </summary>
        private static string _LastInterfaceType = "";
        #endregion  -------------------------------------------------------------------

        #region Global variables ------------------------------------------------------

        /// <summary>
        /// Created lazily on first use and kept for the session. Terminate and Disconnect test this
        /// backing field rather than the property, so they never create a browser just to
        /// disconnect it.
        /// </summary>
        private static nsHTMLBrowserFramework.THTMLBrowserUI _HTMLBrowserUI = null;
        private nsHTMLBrowserFramework.THTMLBrowserUI HTMLBrowserUI
            {
                get
                    {
                    if (_HTMLBrowserUI == null)
                        {
                            _HTMLBrowserUI = new nsHTMLBrowserFramework.THTMLBrowserUI();
                        }
                        return _HTMLBrowserUI;
                    }
            }

        /// <summary>
        /// Holds the "TE" product list loaded by GetProductTE. The resolver is cleared so loading
        /// never fetches external DTDs or entities.
        /// </summary>
        private static XmlDocument _StlbBauProductDocument = null;
        private XmlDocument StlbBauProductDocument
            {
                get
                    {
                        if (_StlbBauProductDocument == null)
                            {
                                _StlbBauProductDocument = new XmlDocument();
                                _StlbBauProductDocument.XmlResolver = null;
                            }
                            return _StlbBauProductDocument;
                        }
                }

        /// <summary>
        /// Same pattern for the "BT" product list filled by GetProductBT.
        /// </summary>
        private static XmlDocument _BauTeilProductDocument = null;
        private XmlDocument BauTeilProductDocument
            {
                get
                    {
                        if (_BauTeilProductDocument == null)
                            {
                                _BauTeilProductDocument = new XmlDocument();
                                _BauTeilProductDocument.XmlResolver = null;
                            }
                            return _BauTeilProductDocument;
                        }
            }

        /// <summary>
        /// Response data of the most recent request that the browser answered. Every ProcessXML*
        /// wrapper overwrites it, so after a workflow it holds the GAEBOut output.
        /// </summary>
        private string _StlbBauResult = "";
        /// <summary>
        /// Filled from the first product's GUID and Type attributes in ConnectToProductEx.
        /// </summary>
        private string _AktProductGUID = "";
        private string _AktInterfaceType = "";

        #endregion ---------------------------------------------------------------------

        public void Initialize()
        {
            // The null-conditional skips the message when AutoCAD has no active document at load
            // time.
            Ac.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + "-STLB-Bau-Erweiterung wird geladen...");
        }
        public void Terminate()
        {
            // Clearing _LastInterfaceType makes the next ConnectToProduct connect afresh, and
            // dropping the documents forces the product lists to be reloaded.
            if (_HTMLBrowserUI != null) _HTMLBrowserUI.Disconnect();
            _LastInterfaceType = "";

            if (_BauTeilProductDocument != null)
            {
                _BauTeilProductDocument.RemoveAll();
                _BauTeilProductDocument = null;
            }

            if (_StlbBauProductDocument != null)
            {
                _StlbBauProductDocument.RemoveAll();
                _StlbBauProductDocument = null;
            }

        }

        #region Test function

        /// <summary>
        /// Returns bit flags: 1 when a "TE" product is listed and 2 when a "BT" product is listed,
        /// so 3 means both and 0 means neither. Nothing is connected here.
        /// </summary>
        [LispFunction("StlbBau_IsInstalled")]
        public int StlbBau_Initialize(ResultBuffer theArgs)
        {
            int nResult = 0;

            // Get Product TE ("STLB-Bau")
            string strProduct = GetProduct("TE");
            if (strProduct != "")
            {
                nResult = 1;
            }

            // Get Product BT ("BauTeil-Manager")
            strProduct = GetProduct("BT");
            if (strProduct != "")
            {
                nResult |= 2;
            }

            return nResult;
        }

        /// <summary>
        /// Raw product list XML for the code, or an empty string when it contains no Product
        /// element.
        /// </summary>
        [LispFunction("StlbBau_GetProductTE")]
        public string StlbBau_GetProductTE(ResultBuffer theArgs)
        {
            return GetProduct("TE");
        }

        [LispFunction("StlbBau_GetProductBT")]
        public string StlbBau_GetProductBT(ResultBuffer theArgs)
        {
            return GetProduct("BT");
        }

        /// <summary>
        /// 1 when connected, 0 when no product with that code is listed.
        /// </summary>
        [LispFunction("StlbBau_ConnectToStlbBau")]
        public int StlbBau_ConnectToStlbBau(ResultBuffer theArgs)
        {
            return ConnectToProduct("TE");
        }

        [LispFunction("StlbBau_ConnectToBauTeil")]
        public int StlbBau_ConnectToBauTeil(ResultBuffer theArgs)
        {
            return ConnectToProduct("BT");
        }

        /// <summary>
        /// Always 0, so LISP receives a number rather than nil.
        /// </summary>
        [LispFunction("StlbBau_Disconnect")]
        public int StlbBau_Disconnect(ResultBuffer theArgs)
        {
            return Disconnect();
        }

        /// <summary>
        /// Empty string when nothing is connected.
        /// </summary>
        [LispFunction("StlbBau_GetActiveConnection")]
        public string StlbBau_GetActiveConnection(ResultBuffer theArgs)
        {
            return _LastInterfaceType;
        }

        /// <summary>
        /// Sends Clear over the current browser without calling ConnectToProduct. The result is
        /// then reset because ProcessXMLClear leaves the Clear response data in it.
        /// </summary>
        [LispFunction("StlbBau_Clear")]
        public string StlbBau_Clear(ResultBuffer theArgs)
        {
            ProcessXMLClear();
            _StlbBauResult = "";

            return "";
        }

        #endregion ---------------------------------------------------------------------


        /// <summary>
        /// Optional first argument T clears the list first, and optional second argument T
        /// restricts editing to one item. Returns the GAEB output on success, otherwise null, which
        /// LISP receives as nil.
        /// </summary>
        [LispFunction("StlbBau_Positions_Create")]
        public string StlbBau_Positions_Create(ResultBuffer theArgs)
        {
            // Externe Schnittstellen ES  ************************************************

            bool bSingleEvent = false;

            // Reset before any request so the field only ever holds data from this call.
            _StlbBauResult = "";

            int nStatus = ConnectToProduct("TE");
            if (nStatus == 1)
            {
                if (theArgs != null)
                {
                    TypedValue[] aArgs = theArgs.AsArray();

                    // Only the LISP symbol T counts as true; nil or any other value keeps the list
                    // and multi-item editing.
                    if (aArgs[0].TypeCode == (int)LispDataType.T_atom) ProcessXMLClear();
                    bSingleEvent = (aArgs.Length > 1 && aArgs[1].TypeCode == (int)LispDataType.T_atom);
                }

                // Short-circuit order matters: GAEBOut is sent only after Edit succeeded. For
                // example, if the user aborts in the editor, UserAbort is set, CheckResponse
                // yields false and null is returned.
                if (ProcessXMLEdit(bSingleEvent) && ProcessXMLGAEBOut())
                {
                    // Rückgabe: Leistungsverzeichnis
                    return _StlbBauResult;
                }
            }

            return null;

            // **************************************** Externe Schnittstellen ES ENDE

        }

        /// <summary>
        /// The first argument must be a string of GAEB data, which is loaded through GAEBIn before
        /// the editor opens. Any other first argument leaves strGAEBData empty, and the call
        /// returns null without sending a request.
        /// </summary>
        [LispFunction("StlbBau_Positions_Edit")]
        public string StlbBau_Positions_Edit(ResultBuffer theArgs)
        {
            // Externe Schnittstellen ES  ************************************************

            string strGAEBData = "";
            bool bSingleEvent = false;

            _StlbBauResult = "";

            int nStatus = ConnectToProduct("TE");
            if (nStatus == 1)
            {
                if (theArgs != null)
                {
                    TypedValue[] aArgs = theArgs.AsArray();
                    if (aArgs[0].TypeCode == rbSTRING) strGAEBData = aArgs[0].Value.ToString();
                    bSingleEvent = (aArgs.Length > 1 && aArgs[1].TypeCode == (int)LispDataType.T_atom);
                }

                // Runs GAEBIn, then Edit, then GAEBOut; each step runs only when the previous one
                // returned true.
                if (strGAEBData != "" && ProcessXMLGAEBIn(strGAEBData) && ProcessXMLEdit(bSingleEvent) && ProcessXMLGAEBOut())
                {
                    // Rückgabe: Leistungsverzeichnis
                    return _StlbBauResult;
                }
            }

            return null;

            // **************************************** Externe Schnittstellen ES ENDE
        }

        /// <summary>
        /// Always uses the "BT" product, clears before editing and never restricts to one item. On
        /// failure it returns an empty string, where the Positions functions return nil.
        /// </summary>
        [LispFunction("StlbBau_Kostenelemente_Create")]
        public string StlbBau_Kostenelemente_Create(ResultBuffer theArgs)
        {
            // Externe Schnittstellen ES  ************************************************

            _StlbBauResult = "";

            int nStatus = ConnectToProduct("BT");
            if (nStatus == 1)
            {
                ProcessXMLClear();
                if (ProcessXMLEdit(false) && ProcessXMLGAEBOut())
                {
                    // Rückgabe: Leistungsverzeichnis
                    return _StlbBauResult;
                }
            }

            return "";

            // **************************************** Externe Schnittstellen ES ENDE
        }

        #region STLB-Bau OCX-Funktionen

        /// <summary>
        /// Writes to the current editor and hands the same text back, so it can be used inside an
        /// expression.
        /// </summary>
        private static string AcadPrompt(string strLine)
        {
            Docs.CurrentEd.WriteMessage(strLine);
            return strLine;
        }

        /// <summary>
        /// Uses a fresh product browser per call; LoadXml throws if the list is not well-formed
        /// XML. The text comes back unchanged when a Product element exists anywhere in it,
        /// otherwise as "", so callers only test for an empty string.
        /// </summary>
        private static string GetProduct(string strProduct)
        {
            nsHTMLBrowserFramework.TProductBrowserUI ProductBrowserUI = new nsHTMLBrowserFramework.TProductBrowserUI();
            XmlDocument productDocument = new XmlDocument();
            productDocument.XmlResolver = null;

            string strProductList = ProductBrowserUI.GetProductList(strProduct);
            productDocument.LoadXml(strProductList);
            XmlNodeList productList = productDocument.SelectNodes("//Product");

            if (productList.Count == 0)
            {
                strProductList = "";
            }

            return strProductList;
        }

        /// <summary>
        /// Also fills StlbBauProductDocument, which ConnectToProduct queries right after. An empty
        /// list leaves the document's earlier content untouched.
        /// </summary>
        private string GetProductTE()
        {
            string strProduct = GetProduct("TE");
            if (strProduct != "")
            {
                // Get Product as XML
                StlbBauProductDocument.LoadXml(strProduct);
            }

            return strProduct;
        }

        private string GetProductBT()
        {
            string strProduct = GetProduct("BT");
            if (strProduct != "")
            {
                // Get Product as XML
                BauTeilProductDocument.LoadXml(strProduct);
            }

            return strProduct;
        }


        /// <summary>
        /// Returns 1 without any request when already connected to the requested type. Otherwise it
        /// closes any open connection, reloads the list and connects the first product, returning 0
        /// when none is listed. For example, when connected to "TE", a call with "BT" disconnects,
        /// loads the "BT" list and connects its first product.
        /// </summary>
        private int ConnectToProduct(string strProduct)
        {
            int nStatus = 0;

            // Compared with the Type attribute stored by ConnectToProductEx, so the connection is
            // reused only when that attribute equals the code passed in.
            if (strProduct != _LastInterfaceType)
            {
                string strProductList;

                if (_LastInterfaceType != "")
                {
                    // Close App first
                    Disconnect();
                }

                if (strProduct == "TE")
                {
                    strProductList = GetProductTE();
                    if (strProductList != "")
                    {
                        nStatus = ConnectToProductEx(StlbBauProductDocument.SelectNodes("//Product"));
                    }
                }
                else
                {
                    // Any code other than "TE" takes this branch and is treated as "BT".
                    strProductList = GetProductBT();
                    if (strProductList != "")
                    {
                        nStatus = ConnectToProductEx(BauTeilProductDocument.SelectNodes("//Product"));
                    }
                }
            }
            else
            {
                nStatus = 1;
            }

            return nStatus;

        }

        /// <summary>
        /// Uses only the first Product element and returns 1 once Connect returns.
        /// </summary>
        private int ConnectToProductEx(XmlNodeList oProductList)
        {
            if (oProductList.Count == 0)
            {
                return 0;
            }

            // Launch first available 
            XmlElement productItem = (XmlElement)oProductList.Item(0);
            _AktProductGUID = productItem.GetAttribute("GUID");
            _AktInterfaceType = productItem.GetAttribute("Type");

            // Connect
            HTMLBrowserUI.Connect(_AktProductGUID);

            // Set only after Connect, so an exception from Connect leaves the field empty, as
            // Disconnect or the initial state left it.
            _LastInterfaceType = _AktInterfaceType;
            return 1;

        }

        /// <summary>
        /// Prints its notice on every call, even when nothing is connected, and always returns 0.
        /// </summary>
        private static int Disconnect()
        {
            AcadPrompt("\r\nIch beende zunächst eine bestehende Verbindung zum STLB-Bau ...\r\n");

            // Disconnect
            if (_HTMLBrowserUI != null) _HTMLBrowserUI.Disconnect();

            _LastInterfaceType = "";
            return 0;
        }

        /// <summary>
        /// Like the other request wrappers, it stores the response data even when CheckResponse
        /// then reports failure.
        /// </summary>
        private bool ProcessXMLClear()
        {
            string strRequest = @"<Request xmlns=""http://www.dbd.de/ProcessXML""><Clear/></Request>";
            string strRequestData = null;

            string strResponse;
            string strResponseData;

            if (ProcessXML(strRequest, strRequestData, out strResponse, out strResponseData))
            {
                _StlbBauResult = strResponseData;
                return CheckResponse(strResponse);
            }

            return false;
        }

        /// <summary>
        /// Success needs browser state 0 and a non-empty response document; aResponseData may still
        /// be null or empty. Going through the HTMLBrowserUI property creates the browser if it
        /// does not exist yet.
        /// </summary>
        private bool ProcessXML(string aRequest, string aRequestData, out string aResponse, out string aResponseData)
        {
            aResponse = null;
            aResponseData = null;

            nsHTMLBrowserFramework.THTMLBrowserUIState state = HTMLBrowserUI.ProcessXML(aRequest, aRequestData, out aResponse, out aResponseData);
            return ((state == (nsHTMLBrowserFramework.THTMLBrowserUIState)0) && !string.IsNullOrEmpty(aResponse));
        }


        /// <summary>
        /// Succeeds only when the root's Status is "0" and its UserAbort is absent or empty. For
        /// example, Status="0" with UserAbort="Yes" gives false. LoadXml throws if the response is
        /// not XML.
        /// </summary>
        private bool CheckResponse(string Response)
        {
            XmlDocument serverResponse = new XmlDocument();
            serverResponse.XmlResolver = null;
            serverResponse.LoadXml(Response);
            XmlElement documentRoot = serverResponse.DocumentElement;
            string status = documentRoot.GetAttribute("Status");
            string message = documentRoot.GetAttribute("Message");
            string abort = documentRoot.GetAttribute("UserAbort");

            return ((abort == null || abort.Length == 0) && status == "0");
        }

        /// <summary>
        /// Requests the list as GAEB 3.1; this response data becomes the LISP return value.
        /// </summary>
        private bool ProcessXMLGAEBOut()
        {
            string strRequest = @"<Request xmlns=""http://www.dbd.de/ProcessXML""><GAEBOut GAEBVersion=""3.1""/></Request>";
            string strRequestData = null;

            string strResponse;
            string strResponseData;

            if (ProcessXML(strRequest, strRequestData, out strResponse, out strResponseData))
            {
                _StlbBauResult = strResponseData;
                return CheckResponse(strResponse);
            }

            return false;
        }

        /// <summary>
        /// Passes cData as request data, so the product loads that GAEB text before editing.
        /// </summary>
        private bool ProcessXMLGAEBIn(string cData)
        {
            string strRequest = @"<Request xmlns=""http://www.dbd.de/ProcessXML""><GAEBIn/></Request>";

            string strResponse;
            string strResponseData;

            if (ProcessXML(strRequest, cData, out strResponse, out strResponseData))
            {
                _StlbBauResult = strResponseData;
                return CheckResponse(strResponse);
            }

            return false;
        }



        /// <summary>
        /// The request form depends on the connected type, which ConnectToProduct must set first.
        /// "TE" gets the attribute set carrying OneItemOnly, and any other type gets a bare Edit.
        /// For example, isSingle true with "TE" sends OneItemOnly="Yes".
        /// </summary>
        private bool ProcessXMLEdit(bool isSingle)
        {
            string strRequest = string.Empty;

            string strRequestData = null;
            string strResponse;
            string strResponseData;

            string oneItemOnly = "No";
            if (isSingle)
            {
                oneItemOnly = "Yes";
            }

            if (_LastInterfaceType == "TE")
            {
                strRequest = @"<Request xmlns=""http://www.dbd.de/ProcessXML""><Edit ShortTextEdit=""Yes"" RefRepItems=""Yes"" SumSubItems=""Yes"" OneItemOnly=""" + oneItemOnly + @"""></Edit></Request>";
            }
            else
            {
                strRequest = @"<Request xmlns=""http://www.dbd.de/ProcessXML""><Edit/></Request>";
            }

            if (ProcessXML(strRequest, strRequestData, out strResponse, out strResponseData))
            {
                _StlbBauResult = strResponseData;
                return CheckResponse(strResponse);
            }

            return false;
        }

        #endregion STLB-Bau OCX-Funktionen

    }
}
