using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace ExtensionMethods
{
    /// <summary>
    /// Each public member either extends a WinForms type or works on a value alone; none of them
    /// keeps state between calls.
    /// </summary>
    public static class HPExtensions
    {
        // Scrollt ein Control automatisch in y-Richtung, wenn der Mauszeiger in der Nähe des Randes ist
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Each call sends at most one scroll message, so it has to be called repeatedly to keep
        /// scrolling. The edge bands are 20 pixels, in client coordinates.
        /// </summary>
        public static void Scroll(this Control control)
        {
            Point pt = control.PointToClient(Cursor.Position);

            // The lower band also covers a cursor below the control; the upper band also covers a
            // cursor above it.
            if ((pt.Y + 20) > control.Height)
            {
                HPExtensions.SendMessage(control.Handle, 277, (IntPtr)1, (IntPtr)0);
            }
            else if (pt.Y < 20)
            {
                HPExtensions.SendMessage(control.Handle, 277, (IntPtr)0, (IntPtr)0);
            }
        }

        // Erweitert den Datums-Typ um eine Methode, die ein Datum zurückliefert, das genau
        // einen Tag weiter in der Zukunft liegt
        public static DateTime Tomorrow(this DateTime date)
        {
            return date.AddDays(1);
        }

        // Listet alle Tree-Knoten auf
        public static List<TreeNode> Descendants(this TreeView tree)
        {
            // The result lists every nested node first and the top-level nodes last, so it is not
            // in tree order.
            var top = tree.Nodes.Cast<TreeNode>();
            return top
            .SelectMany(x => x.Descendants())
            .Concat(top)
            .ToList();
        }
        public static List<TreeNode> Descendants(this TreeNode node)
        {
            // ToList makes SelectMany and Concat work on the same snapshot of the child list.
            var sub = node.Nodes.Cast<TreeNode>().ToList();
            return sub
            .SelectMany(x => x.Descendants())
            .Concat(sub)
            .ToList();
        }

        // Schneidet einen zu langen GroupBox-Text ab, der andernfalls über den Rand hinausläuft
        // Das Schneiden erfolgt exakt an der passenden Stelle
        public static void SetText(this GroupBox gb, string Caption)
        {
            using (Graphics graphics = gb.CreateGraphics())
            {
                Font font = gb.Font;

                var cText = Caption;
                var chars = cText.ToCharArray();
                int newTextLength;
                int currentLength = cText.Length;

                // Stops at the first prefix whose width reaches the box width and keeps only the
                // characters before it. Example: if the 5-character prefix is too wide, a is 4 and
                // 4 characters remain. An empty caption leaves the text empty.
                for (int a = 0; a < chars.Length; a++)
                {
                    newTextLength = (int) graphics.MeasureString(cText.Substring(0, a + 1), font).Width;
                    if (newTextLength >= gb.Width)
                    {
                        currentLength = a;
                        break;
                    }
                }
                gb.Text = cText.Substring(0, currentLength);
            }
        }
    }
}
