/*
 * Declares a bit-flag set of object kinds inside the dialog class, so several kinds can be
 * combined and tested bitwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SCManagerResources;
using SCStandard;
using System.Security.Policy;
using ClosedXML.Excel;

namespace SCDialogs
{
    public partial class dlgObjectManagment
        : System.Windows.Forms.Form
    {
        [Flags()]
        public enum ObjectType
        {
            None = 0,
            Area = 1,
            Line = 2,
            Point = 4,
            XPFPO = 8,
            XPLPO = 16,
            XPPPO = 32,
            XPLTO = 64,
            XPPTO = 128,
            Nutzungsschablone = 256,
            /// <summary>
            /// Union of the nine single-bit members, 1 + 2 + 4 + ... + 256 = 511.
            /// </summary>
            All = Area | Line | Point | XPFPO | XPLPO | XPPPO | XPLTO | XPPTO | Nutzungsschablone
        }
    }
}
