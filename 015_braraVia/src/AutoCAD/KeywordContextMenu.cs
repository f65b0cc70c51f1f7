/*
 * Shows a pop-up menu of command keywords at the mouse position. Clicking an item types its text,
 * followed by Enter, into the active window through the Windows Script Host shell. Empty strings
 * and "-" become separators, and an item gets an icon when its upper-cased text matches a fixed
 * table. One shared instance lives in a static field: ShowCurrent fills and shows it, and
 * CloseCurrent disposes it and clears the field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Forms;

using System.Reflection;

namespace braraVia.AutoCAD
{
    public class KeywordContextMenu
    {
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private delegate int WindowHookProc(ref Message msgWinForm);

        private ContextMenuStrip _ContextMenu;

        #region EventHandler

        private int WindowsHook(ref Message msgWinForm)
        {
            if (msgWinForm.Msg == 0x201 || msgWinForm.Msg == 0x204)
            {
                if (_ContextMenu.Visible)
                {
                    System.Drawing.Point lpPoint = Cursor.Position;
                    if (_ContextMenu.Left <= lpPoint.X &&
                        lpPoint.X <= _ContextMenu.Left + _ContextMenu.Width &&
                        _ContextMenu.Top <= lpPoint.Y &&
                        lpPoint.Y <= _ContextMenu.Top + _ContextMenu.Height)
                    {
                        return 0;
                    }
                    else
                    {
                        _ContextMenu.Close();
                    }
                }
            }
            else if (msgWinForm.Msg == 0x100)
            {
                // Escape
                if ((int)msgWinForm.WParam == 27)
                {
                    _ContextMenu.Close();
                }
            }
            return 0;
        }

        private WindowHookProc evtCallBackFunc = null;

        #endregion


        public KeywordContextMenu(IEnumerable<string> lstStrings)
        {
            _ContextMenu = new ContextMenuStrip();
            Add(lstStrings);
            evtCallBackFunc = new WindowHookProc(WindowsHook);
        }


        private static void OnMenuItemClick(object sender, EventArgs e)
        {
            // The text to send is read from the item's Tag, which Add sets to the original keyword
            // string.
            ToolStripMenuItem oMenuItem = (ToolStripMenuItem)sender;
            string strItem = oMenuItem.Tag.ToString();
            Type oType = Type.GetTypeFromProgID("WScript.Shell");
            object oObjShell = Activator.CreateInstance(oType);
            // Each character of the keyword is sent as a separate SendKeys call, and Enter is sent
            // last. The keyword therefore arrives at the active window as if it had been typed and
            // confirmed.
            strItem.ToList().ForEach(c => oType.InvokeMember("Sendkeys", BindingFlags.InvokeMethod, null, oObjShell, new object[] { c.ToString() }));
            oType.InvokeMember("Sendkeys", BindingFlags.InvokeMethod, null, oObjShell, new object[] { "{ENTER}" });
            oObjShell = null;
        }

        private void Add(IEnumerable<string> lstStrings)
        {
            foreach (string strString in lstStrings)
            {
                // Only an empty string or a single "-" produces a separator. Every other string
                // becomes a clickable item with OnMenuItemClick attached.
                if (strString == "" || strString == "-")
                    _ContextMenu.Items.Add(new ToolStripSeparator());
                else
                {
                    // GetIcon returns null for keywords that are not in the table, and such items
                    // are shown without an image.
                    ToolStripMenuItem oMenuItem = new ToolStripMenuItem(strString, GetIcon(strString), OnMenuItemClick);
                    oMenuItem.Tag = strString;
                    _ContextMenu.Items.Add(oMenuItem);
                }
            }
        }


        public void Close()
        {
            if (_ContextMenu.Visible)
                _ContextMenu.Close();
        }


        /// <summary>
        /// After Dispose, this instance must not be shown again. CloseCurrent clears _Current right
        /// after disposing, so the next ShowCurrent builds a fresh instance.
        /// </summary>
        public void Dispose()
        {
            if (_ContextMenu.Visible)
                _ContextMenu.Close();
            _ContextMenu.Dispose();
            evtCallBackFunc = null;
        }


        public void Show()
        {
            // A menu with no items is not shown. This happens, for example, when ShowCurrent is
            // given an empty list.
            if(_ContextMenu.Items.Count > 0)
            { _ContextMenu.Show(Cursor.Position); }
        }
        
        #region Statics
        public static bool IsCurrentVisible
        { get { return _Current != null && _Current._ContextMenu.Visible; } }

        private static KeywordContextMenu _Current = null;
        /// <summary>
        /// The first call creates the shared instance. Later calls clear its items and refill them,
        /// so old keywords never mix with new ones.
        /// </summary>
        public static void ShowCurrent(IEnumerable<string> lstItems)
        {
            if (_Current == null)
                _Current = new KeywordContextMenu(lstItems);
            else
            {
                _Current._ContextMenu.Items.Clear();
                _Current.Add(lstItems);
            }
            _Current.Show();
        }

        public static void CloseCurrent()
        {
            if (_Current != null)
            {
                _Current.Dispose();
                _Current = null;
            }
        }

        /// <summary>
        /// The table is built once, when the type is initialized. Its keys are upper-case, and
        /// Hashtable.Add would throw on a repeated key, so each key may appear only once.
        /// </summary>
        private static Hashtable _Icons = GetIcons();
        private static Hashtable GetIcons()
        {
            Hashtable lstIcons = new Hashtable();
            lstIcons.Add("AUSGANGSPUNKT", Properties.Resources.icoSurveyTool);
            lstIcons.Add("BEZUGSPUNKT", Properties.Resources.icoSurveyPoint);
            lstIcons.Add("POLAR", Properties.Resources.icoPointPolar);
            lstIcons.Add("VORWÄRTS", Properties.Resources.icoPointForward);
            lstIcons.Add("RÜCKWÄRTS", Properties.Resources.icoPointBackward);
            lstIcons.Add("ABSTAND", Properties.Resources.icoDist);
            lstIcons.Add("PUNKT", Properties.Resources.icoDot);

            lstIcons.Add("REGENERIEREN", Properties.Resources.icoRegen);
            lstIcons.Add("NEUZEICHNEN", Properties.Resources.icoRedraw);
            lstIcons.Add("ZURÜCK", Properties.Resources.icoUndo);
            lstIcons.Add("EIGENSCHAFTEN", Properties.Resources.icoSettings);
            lstIcons.Add("WARTEN", Properties.Resources.icoTime);
            lstIcons.Add("SCHLIEßEN", Properties.Resources.icoPlineClose);
            lstIcons.Add("BOGEN", Properties.Resources.icoArc);
            lstIcons.Add("VERFOLGEN", Properties.Resources.icoPlineFollower);
            lstIcons.Add("ZENTRUM", Properties.Resources.icoCenter);
            lstIcons.Add("WECHSELN", Properties.Resources.icoReverseSegment);
            lstIcons.Add("TANGENTIAL", Properties.Resources.icoArcTangential);
            lstIcons.Add("ABRUNDEN", Properties.Resources.icoArcFillet);
            lstIcons.Add("FESTPUNKT", Properties.Resources.icoArc3P);
            lstIcons.Add("RADIUS", Properties.Resources.icoArcRadius);
            lstIcons.Add("BOGENENDE", Properties.Resources.icoArcBulge);
            lstIcons.Add("GERADE", Properties.Resources.icoArcLine);

            return lstIcons;
        }

        private static System.Drawing.Image GetIcon(string strKey)
        {
            // The lookup upper-cases the key. For example, "Polar" becomes "POLAR" and finds
            // icoPointPolar, and the stored icon is converted to an image through
            // ImageFile.RessourceImage.
            if (_Icons.ContainsKey(strKey.ToUpper()))
                return braraVia.Common.ImageFile.RessourceImage(_Icons[strKey.ToUpper()] as System.Drawing.Icon);
            return null;
        }

        #endregion
    }
}
