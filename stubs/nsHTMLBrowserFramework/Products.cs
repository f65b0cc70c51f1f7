// Stand-in for the DBD HTML browser framework (nsHTMLBrowserFramework) behind STLB-Bau and the BauTeil-Manager:
// the installed products. They are read from the product file named by the environment variable DBD_PRODUCTS
// (unset or missing file: no product installed):
//   <ProductList>
//     <Product GUID="{...}" Type="TE" Name="STLB-Bau 2026-10">       Type: TE = STLB-Bau, BT = BauTeil-Manager
//       <Session>                                                      what the user does in one edit session (in order)
//         <Item RNoPart="0010" Qty="12.5" QU="m2" ShortText="Innenwand">long text</Item>   an item picked or edited
//       </Session>
//       <Session UserAbort="Yes"/>                                     the user closes the editor with Cancel
//     </Product>
//   </ProductList>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace nsHTMLBrowserFramework
{
    static class Products
    {
        public static IEnumerable<XElement> All()
        {
            string file = Environment.GetEnvironmentVariable("DBD_PRODUCTS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return Enumerable.Empty<XElement>();
            return XDocument.Load(file).Root.Elements("Product");
        }
    }

    /// <summary>Lists the installed products of one type.</summary>
    public class TProductBrowserUI
    {
        /// <summary>The products of the type ("TE", "BT") as &lt;ProductList&gt;&lt;Product GUID Type Name/&gt;...; empty list when none is installed.</summary>
        public string GetProductList(string aProductType)
        {
            return new XElement("ProductList", Products.All().Where(p => (string)p.Attribute("Type") == aProductType)
                .Select(p => new XElement("Product", p.Attributes()))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
