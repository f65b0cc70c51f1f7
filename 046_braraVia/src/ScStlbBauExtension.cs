/*
 * Exposes LISP functions that connect BricsCAD to one of two product interfaces, "TE" or "BT",
 * through one shared THTMLBrowserUI and exchange XML Request messages with it. ConnectToProduct
 * fetches the product list, caches it in a static XmlDocument and connects to the first Product's
 * GUID. It records that product's Type attribute so that later calls for the same code reuse the
 * connection. Each public operation then runs a chain of Clear, GAEBIn, Edit and GAEBOut requests
 * through ProcessXML, and the chain stops at the first step that CheckResponse rejects. Each step
 * stores its changed data in _StlbBauResult, so a successful chain returns the GAEBOut data to
 * LISP.
 */
using System;
using System.Runtime;

using Teigha.Runtime;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using nsHTMLBrowserFramework;
using System.Xml;

namespace braraVia
{
    public class ScStlbBauExtension : IExtensionApplication
    {
        private const int rbDOUBLE = 5001;
        private const int rbINT = 5003;
        /// <summary>
        /// Compared with the first argument's TypeCode in StlbBau_Positions_Edit, so that only a
        /// string argument is taken as GAEB input.
        /// </summary>
        private const int rbSTRING = 5005;
        /// <summary>
        /// Type attribute of the connected product, or "" when nothing is connected. It is static,
        /// so every instance shares it, and both ConnectToProduct and ProcessXMLEdit branch on it.
        /// </summary>
        static private string _LastInterfaceType = "";
        /// <summary>
        /// Created on first use through the HTMLBrowserUI property; Disconnect and Terminate read
        /// the field directly so that they never create one.
        /// </summary>
        static private THTMLBrowserUI  _HTMLBrowserUI ;
        /// <summary>
        /// Product list loaded by GetProductTE on each connect attempt that finds a non-empty list;
        /// Terminate empties it and sets it to null.
        /// </summary>
        static private XmlDocument _StlbBauProductDocument;
        static private XmlDocument _BauTeilProductDocument;

        /// <summary>
        /// Changed data from the latest ProcessXML step; each public operation resets it to ""
        /// before it starts.
        /// </summary>
        private string _StlbBauResult;
        /// <summary>
        /// Set only by ConnectToProductEx from the chosen Product element.
        /// </summary>
        private string _AktProductGUID;
        private string _AktInterfaceType;

        private THTMLBrowserUI HTMLBrowserUI
        {
            get
            {
                if (_HTMLBrowserUI == null)
                    _HTMLBrowserUI = new THTMLBrowserUI();
                return _HTMLBrowserUI;
            }
        }
        private XmlDocument StlbBauProductDocument
        {
            get
            {
                if (_StlbBauProductDocument == null)
                    _StlbBauProductDocument = new XmlDocument();
                return _StlbBauProductDocument;
            }
        }
        private XmlDocument BauTeilProductDocument
        {
            get
            {
                if (_BauTeilProductDocument == null)
                    _BauTeilProductDocument = new XmlDocument();
                return _BauTeilProductDocument;
            }
        }

        public void Initialize()
        {
            // Only writes a load message to the active document's command line; no connection is
            // made until a LISP function asks for one.
            Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + Properties.Version.Name + "-STLB-Bau-Erweiterung wird geladen...");
        }

        public void Terminate()
        {
            // Unlike Disconnect, this releases the connection without printing a message, and it
            // also drops both cached product documents.
            if (_HTMLBrowserUI != null) 
                _HTMLBrowserUI.Disconnect();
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


        /// <summary>
        /// Returns a bit mask without connecting: 1 when the TE list holds a Product, plus 2 when
        /// the BT list does. For example, both installed gives 3, and only BT gives 2.
        /// </summary>
        [LispFunction("StlbBau_IsInstalled")]
        public int StlbBau_Initialize(ResultBuffer theArgs)
        {
            int RetValue = 0;

            string ProductTE = GetProduct("TE");
            if (ProductTE != "")
            {
                RetValue = 1;
            }
            string ProductBT = GetProduct("BT");
            if (ProductBT != "")
            {
                RetValue += 2;
            }
            return RetValue;
        }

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

        [LispFunction("StlbBau_Disconnect")]
        public int StlbBau_Disconnect(ResultBuffer theArgs)
        {
            return Disconnect();
        }

        [LispFunction("StlbBau_GetActiveConnection")]
        public string StlbBau_GetActiveConnection(ResultBuffer theArgs)
        {
            // This is the Type attribute of the connected product, or "" after Disconnect,
            // Terminate or before any connect.
            return _LastInterfaceType;
        }

        [LispFunction("StlbBau_Clear")]
        public string StlbBau_Clear(ResultBuffer theArgs)
        {
            // The data from the Clear step is discarded here, and LISP always receives "".
            ProcessXMLClear();
            _StlbBauResult = "";
            return "";
        }

        /// <summary>
        /// A T first argument clears the document before editing, and a T second argument asks for
        /// a single item. For example, (StlbBau_Positions_Create T nil) sends Clear and then an
        /// Edit with OneItemOnly="No". Any failed step returns null.
        /// </summary>
        [LispFunction("StlbBau_Positions_Create")]
        public string StlbBau_Positions_Create(ResultBuffer theArgs)
        {
            bool nBlockInput = false;

            _StlbBauResult = "";
            int iResult = ConnectToProduct("TE");
            if (iResult == 1)
            {
                if (theArgs !=  (ResultBuffer)null)
                {
                    TypedValue[] atvs = theArgs.AsArray();

                    if (atvs[0].TypeCode == (int)LispDataType.T_atom)
                        ProcessXMLClear();
                    if (atvs.Length > 1)
                        nBlockInput = (atvs[1].TypeCode == (int)LispDataType.T_atom);
                }
                if (ProcessXMLEdit(nBlockInput))
                {
                    if (ProcessXMLGAEBOut())
                    {
                        return _StlbBauResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Needs GAEB data as a string in the first argument, which GAEBIn loads before the edit. A
        /// missing, empty or non-string first argument returns null without sending anything.
        /// </summary>
        [LispFunction("StlbBau_Positions_Edit")]
        public string StlbBau_Positions_Edit(ResultBuffer theArgs)
        {
            string sTemp = "";
            bool nBlockInput = false;

            _StlbBauResult = "";
            int iResult = ConnectToProduct("TE");
            if (iResult == 1)
            {
                if (theArgs != (ResultBuffer)null)
                {
                    TypedValue[] atvs = theArgs.AsArray();
                    if (atvs[0].TypeCode == rbSTRING)
                        sTemp = (atvs[0].Value).ToString();
                    // A T second argument maps to OneItemOnly="Yes" in ProcessXMLEdit.
                    nBlockInput = (atvs.Length > 1 && atvs[1].TypeCode == (int)LispDataType.T_atom);
                }
                if (sTemp != "")
                {
                    if (ProcessXMLGAEBIn(sTemp))
                    {
                        if (ProcessXMLEdit(nBlockInput))
                        {
                            if (ProcessXMLGAEBOut())
                            {
                                return _StlbBauResult;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works on the BT product, always clears first and returns "" rather than null on failure.
        /// </summary>
        [LispFunction("StlbBau_Kostenelemente_Create")]
        public string StlbBau_Kostenelemente_Create(ResultBuffer theArgs)
        {
            _StlbBauResult = "";
            int iResult = ConnectToProduct("BT");
            if (iResult == 1)
            {
                ProcessXMLClear();
                if (ProcessXMLEdit(false))
                {
                    if (ProcessXMLGAEBOut())
                    {
                        return _StlbBauResult;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns its input unchanged so that callers can use the text further.
        /// </summary>
        private static string AcadPrompt(string strLine)
        {
            Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(strLine);
            return strLine;
        }
        /// <summary>
        /// Fetches a fresh product list without connecting. It returns the raw XML only when the
        /// list contains at least one Product element and otherwise returns "". A list that is not
        /// well-formed XML makes LoadXml throw.
        /// </summary>
        private static string GetProduct(string strProduct)
        {
            TProductBrowserUI objProductBrowser = new TProductBrowserUI();
            XmlDocument oXMLProductsDocument = new XmlDocument();
            string strProductList = objProductBrowser.GetProductList(strProduct);
            oXMLProductsDocument.LoadXml(strProductList);
            XmlNodeList oXMLProducts = oXMLProductsDocument.SelectNodes("//Product");
            if (oXMLProducts.Count == 0)
            {
                strProductList = "";
            }
            return strProductList;
        }
        private string GetProductTE()
        {
            string sProductList = GetProduct("TE");
            if (sProductList != "")
            {
                // Only a non-empty list replaces the cached document; ConnectToProduct skips
                // connecting when "" comes back.
                StlbBauProductDocument.LoadXml(sProductList);
            }
            return sProductList;
        }
        private string GetProductBT()
        {
            string sProductList = GetProduct("BT");
            if (sProductList != "")
            {
                BauTeilProductDocument.LoadXml(sProductList);
            }
            return sProductList;
        }
        private int ConnectToProduct(string strProduct)
        {
            int result = 0;
            // A code equal to the connected Type returns 1 without reconnecting. For example,
            // after connecting to a product of Type "TE", a second StlbBau_ConnectToStlbBau
            // returns 1 at once, while switching to "BT" first disconnects.
            if (strProduct != _LastInterfaceType)
            {
                if (_LastInterfaceType != "")
                {
                    // Only one connection is held at a time, so the old one is closed before the
                    // new product list is fetched.
                    Disconnect();
                }

                // Any code other than "TE" takes the BT branch.
                if (strProduct == "TE")
                {
                    string sXMLList = GetProductTE();
                    if (sXMLList != "")
                    {
                        result = ConnectToProductEx(StlbBauProductDocument.SelectNodes("//Product"));
                    }
                }
                else
                {
                    string sXMLList = GetProductBT();
                    if (sXMLList != "")
                    {
                        result = ConnectToProductEx(BauTeilProductDocument.SelectNodes("//Product"));
                    }
                }
            }
            else
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// Returns 1 after connecting and 0 when the list is empty.
        /// </summary>
        private int ConnectToProductEx(XmlNodeList oProductList)
        {
            int iResult;
            if (oProductList.Count == 0)
            {
                iResult = 0;
            }
            else
            {
                // Nur das erste Product kann verarbeitet werden.
                XmlElement productEntry = (XmlElement)oProductList.Item(0);
                _AktProductGUID = productEntry.GetAttribute("GUID");
                _AktInterfaceType = productEntry.GetAttribute("Type");

                HTMLBrowserUI.Connect(_AktProductGUID);
                // Set only after Connect returns, so an exception from Connect leaves
                // _LastInterfaceType unchanged.
                _LastInterfaceType = _AktInterfaceType;

                iResult = 1;
            }
            return iResult;
        }
        /// <summary>
        /// Always prints the message and returns 0, including when nothing is connected, so
        /// StlbBau_Disconnect always yields 0.
        /// </summary>
        private static int Disconnect()
        {

            AcadPrompt("\r\nIch beende zunächst eine bestehende Verbindung zum STLB-Bau ...\r\n");
            if (_HTMLBrowserUI != null) 
                _HTMLBrowserUI.Disconnect();

            _LastInterfaceType = "";

            return 0;
        }
        private bool ProcessXMLClear()
        {
            string aRequest = "<Request xmlns=\"http://www.dbd.de/ProcessXML\"><Clear/></Request>";
            string aRequestData = null;
            string strResponse;
            string strChangedData;

            // Clear sends no request data. Its changed data still replaces _StlbBauResult until a
            // later step overwrites it.
            if (ProcessXML(aRequest, aRequestData, out strResponse, out strChangedData))
            {
                _StlbBauResult = strChangedData;
                return CheckResponse(strResponse);
            }
            return false;
        }

        /// <summary>
        /// Succeeds only when the browser reports eOK and the response is non-empty, so
        /// CheckResponse is never handed a null or empty response from here.
        /// </summary>
        private bool ProcessXML(string aRequest, string aRequestData, out string aResponse, out string aResponseData)
        {
            aResponse = null;
            aResponseData = null;

            THTMLBrowserUIState iResult = HTMLBrowserUI.ProcessXML(aRequest, aRequestData, out aResponse, out aResponseData);
            return (iResult == THTMLBrowserUIState.eOK && !String.IsNullOrEmpty(aResponse));
        }

        /// <summary>
        /// Accepts only Status "0" with no UserAbort attribute; the Message attribute is read but
        /// does not affect the result. A null or malformed Response makes LoadXml throw.
        /// </summary>
        private bool CheckResponse(string Response)
        {
            XmlDocument objDOMResponse = new XmlDocument();
            objDOMResponse.LoadXml(Response);
            XmlElement responseElement = objDOMResponse.DocumentElement;
            string stlbBauStatus = responseElement.GetAttribute("Status");
            string stlbBauMessage = responseElement.GetAttribute("Message");
            string stlbUserAborted = responseElement.GetAttribute("UserAbort");
            // Any non-empty UserAbort value counts as an abort. For example, Status="0" with no
            // UserAbort gives true, while Status="0" with UserAbort="No" gives false.
            return ((String.IsNullOrEmpty(stlbUserAborted)) && stlbBauStatus == "0");
        }
        /// <summary>
        /// Requests the GAEB export that becomes the value returned to LISP. It runs last in every
        /// chain, so its data replaces that of earlier steps.
        /// </summary>
        private bool ProcessXMLGAEBOut()
        {
            string aRequest = "<Request xmlns=\"http://www.dbd.de/ProcessXML\"><GAEBOut GAEBVersion=\"3.1\"/></Request>";
            string aRequestData = null;
            string strResponse;
            string strChangedData;

            if (ProcessXML(aRequest, aRequestData, out strResponse, out strChangedData))
            {
                _StlbBauResult = strChangedData;
                return (CheckResponse(strResponse));
            }
            return false;
        }

        /// <summary>
        /// cData is sent as request data. The changed data stored here is overwritten by the Edit
        /// and GAEBOut steps that follow.
        /// </summary>
        private bool ProcessXMLGAEBIn(string cData)
        {
            string aRequest = "<Request xmlns=\"http://www.dbd.de/ProcessXML\"><GAEBIn/></Request>";
            string strResponse;
            string strChangedData;

            if (ProcessXML(aRequest, cData, out strResponse, out strChangedData))
            {
                _StlbBauResult = strChangedData;
                return (CheckResponse(strResponse));
            }
            return false;
        }
        /// <summary>
        /// isSingle only matters for a "TE" connection, where it sets OneItemOnly to "Yes" or "No".
        /// Any other Type gets a plain Edit request that ignores it.
        /// </summary>
        private bool ProcessXMLEdit(bool isSingle)
        {
            string aRequest = string.Empty;
            string aRequestData = null;
            string strResponse;
            string strChangedData;
            string nBlockInput = "No";

            if (isSingle)
            {
                nBlockInput = "Yes";
            }
            // This compares the connected product's Type attribute, not the code that was passed
            // to ConnectToProduct.
            if (_LastInterfaceType == "TE")
            {
                aRequest = "<Request xmlns=\"http://www.dbd.de/ProcessXML\"><Edit ShortTextEdit=\"Yes\" RefRepItems=\"Yes\" SumSubItems=\"Yes\" OneItemOnly=\"" + nBlockInput + "\"></Edit></Request>";
            }
            else
            {
                aRequest = "<Request xmlns=\"http://www.dbd.de/ProcessXML\"><Edit/></Request>";
            }

            // A failed ProcessXML returns false without calling
            // CheckResponse on a possibly null response.
            if (ProcessXML(aRequest, aRequestData, out strResponse, out strChangedData))
            {
                _StlbBauResult = strChangedData;
                return CheckResponse(strResponse);
            }
            return false;
        }
    }
}
