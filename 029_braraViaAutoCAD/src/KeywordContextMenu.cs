/*
 * Shows a WinForms context menu at the cursor; clicking an entry sends that entry's text as a
 * keyword to the current AutoCAD document. The constructor builds the items and then registers a
 * native window-message filter with AutoCAD, choosing the x64 or x86 entry point from
 * Common.OS.Is64Bit. While registered, the filter closes the menu on a mouse click outside its
 * bounds or on Escape. Dispose removes the same delegate instance again. A static shared instance
 * is created once by ShowCurrent, refilled on later calls and released by CloseCurrent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Zeigt ein AutoCAD-Aktion als Contextmenu an.
	/// </summary>
	public class KeywordContextMenu
	{
		/// <summary>
		/// Pointer to the FilterWinMessageEvent delegate
		/// returns true(1) to continue message processing, false(0) to stop message processing
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate Int32 WindowHookProc(ref Message msgWinForm);

		[DllImport("acad.exe",CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "?acedRegisterFilterWinMsg@@YAHQ6AHPAUtagMSG@@@Z@Z")]
		private static extern Int32 acedRegisterFilterWinMsgx86(WindowHookProc evtCallBackFunc);
		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "?acedRegisterFilterWinMsg@@YAHQ6AHPEAUtagMSG@@@Z@Z")]
		private static extern Int32 acedRegisterFilterWinMsgx64(WindowHookProc evtCallBackFunc);

		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "?acedRemoveFilterWinMsg@@YAHQ6AHPAUtagMSG@@@Z@Z")]
		private static extern Int32 acedRemoveFilterWinMsgx86(WindowHookProc evtCallBackFunc);
		[DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "?acedRemoveFilterWinMsg@@YAHQ6AHPEAUtagMSG@@@Z@Z")]
		private static extern Int32 acedRemoveFilterWinMsgx64(WindowHookProc evtCallBackFunc);

		/// <summary>
		/// Owned by this instance and disposed in Dispose, so no other member may be used after
		/// Dispose.
		/// </summary>
		private ContextMenuStrip _ContextMenu;

		/// <summary>
		/// Called by AutoCAD for each filtered window message while registered; it returns 0 on
		/// every path and only closes the menu as a side effect.
		/// </summary>
		private Int32 WindowsHook(ref Message msgWinForm)
		{
			// Catch: WM_LBUTTONDOWN = 513, WM_RBUTTONDOWN = 516, WM_KEYDOWN = 256
			if ((msgWinForm.Msg == 513) || (msgWinForm.Msg == 516)) // Mouse
			{
				if (_ContextMenu.Visible)
				{
					System.Drawing.Point ptCursr = Cursor.Position;
					// Inclusive bounds check in screen coordinates, e.g. with Left 100 and Width
					// 150 any X from 100 to 250 counts as inside.
					if ((_ContextMenu.Left <= ptCursr.X) && (ptCursr.X <= _ContextMenu.Left + _ContextMenu.Width) &&
						(_ContextMenu.Top <= ptCursr.Y) && (ptCursr.Y <= _ContextMenu.Top + _ContextMenu.Height))
					{
						// Mausklick im _ContextMenu, also nichts tun
						return 0;
					}
					else
						_ContextMenu.Close();
				}
			}
			else if (msgWinForm.Msg == 256) // Tastatur
			{
				if (msgWinForm.WParam.ToInt32() == 27) // Escape-Taste
				{
					_ContextMenu.Close();
				}
			}

			return 0;
		}

		/// <summary>
		/// Keeps the delegate handed to native code reachable, so it is not garbage-collected while
		/// registered, and lets Dispose pass the identical instance to the removal call.
		/// </summary>
		private WindowHookProc evtCallBackFunc = null;

		/// <summary>
		/// Erzeugt ein neues Kontext-Menu für AutoCAD.
		/// </summary>
		/// <param name="lstStrings">Die Menüeinträge (leere Strings oder ein Bindestrich erzeugen Trennzeilen)</param>
		public KeywordContextMenu(IEnumerable<string> lstStrings)
		{
			_ContextMenu = new ContextMenuStrip();
			Add(lstStrings);
			// Registration happens after the items exist, so the filter never sees a menu without
			// entries.
			evtCallBackFunc = new WindowHookProc(WindowsHook);
		    if (Common.OS.Is64Bit)
		        acedRegisterFilterWinMsgx64(evtCallBackFunc);
		    else
		        acedRegisterFilterWinMsgx86(evtCallBackFunc);
		}

		private static void OnMenuItemClick(object sender, EventArgs e)
		{
			ToolStripMenuItem oMenu = (ToolStripMenuItem)sender;
			// Tag holds the entry text as given, so the keyword sent is not affected by any later
			// change to the item text.
			string strKeyword = oMenu.Tag.ToString();
			Docs.CurrentDoc.SendStringToExecute(((char)20).ToString() + strKeyword + '\r', false, false, false);
		}

		private void Add(IEnumerable<string> lstStrings)
		{
			ToolStripMenuItem oMenu;
			foreach (string strMenu in lstStrings)
			{
				// Only an empty string or a single hyphen becomes a separator; a null entry falls
				// through to GetIcon, whose ToUpper call then throws.
				if ((strMenu == "") || (strMenu == "-"))
					_ContextMenu.Items.Add(new ToolStripSeparator());
				else
				{
					oMenu = new ToolStripMenuItem(strMenu, GetIcon(strMenu), OnMenuItemClick);
					oMenu.Tag = strMenu;
					_ContextMenu.Items.Add(oMenu);
				}
			}
		}

		/// <summary>
		/// Schließt das Menu.
		/// </summary>
		public void Close()
		{
			if (_ContextMenu.Visible)
				_ContextMenu.Close();
		}

		/// <summary>
		/// Gibt das KeywordContextMenu frei.
		/// </summary>
		public void Dispose()
		{
			if (_ContextMenu.Visible)
				_ContextMenu.Close();
			_ContextMenu.Dispose();
            // The same Is64Bit test as in the constructor picks the matching removal entry point.
            if (Common.OS.Is64Bit)
                acedRemoveFilterWinMsgx64(evtCallBackFunc);
            else
                acedRemoveFilterWinMsgx86(evtCallBackFunc);
			evtCallBackFunc = null;
		}

		/// <summary>
		/// Zeigt das Menu.
		/// </summary>
		public void Show()
		{
			// An empty menu is never shown.
			if (_ContextMenu.Items.Count > 0)
				// Shows the context menu
				_ContextMenu.Show(Cursor.Position);
		}

		/// <summary>
		/// Gibt TRUE zurück, wenn ein aktuelles Menu existiert und es sichtbar ist.
		/// </summary>
		public static bool IsCurrentVisible
		{
			get { return ((_Current != null) && _Current._ContextMenu.Visible); }
		}

		/// <summary>
		/// Shared instance for the static members; it stays alive, with its filter registered,
		/// until CloseCurrent.
		/// </summary>
		private static KeywordContextMenu _Current = null;

		/// <summary>
		/// Zeigt das aktuelle Menu an.
		/// </summary>
		/// <param name="lstItems">Menüeinträge.</param>
		public static void ShowCurrent(IEnumerable<string> lstItems)
		{
			if (_Current == null)
				_Current = new KeywordContextMenu(lstItems);
			else
			{
				// Clearing and refilling reuses the existing instance, so repeated calls keep a
				// single registered filter instead of adding one per call.
				_Current._ContextMenu.Items.Clear();
				_Current.Add(lstItems);
			}
			_Current.Show();
		}

		/// <summary>
		/// Schließt das aktuelle Menu.
		/// </summary>
		public static void CloseCurrent()
		{
			if (_Current != null)
			{
				_Current.Dispose();
				_Current = null;
			}
		}

		/// <summary>
		/// Built once when the type is initialized; keys are upper-case menu words.
		/// </summary>
		private static Hashtable _Icons = GetIcons();

		private static Hashtable GetIcons()
		{
			// HINWEIS: Die Menüeinträge werden in anderen Sprachen hier nicht gefunden.
			return new Hashtable()
			{
				{ "AUSGANGSPUNKT", Properties.Resources.icoSurveyTool },
				{ "BEZUGSPUNKT", Properties.Resources.icoSurveyPoint },
				{ "POLAR", Properties.Resources.icoPointPolar },
				{ "VORWÄRTS", Properties.Resources.icoPointForward },
				{ "RÜCKWÄRTS", Properties.Resources.icoPointBackward },
				{ "ABSTAND", Properties.Resources.icoDist },
				{ "PUNKT", Properties.Resources.icoDot },
				{ "REGENERIEREN", Properties.Resources.icoRegen },
				{ "NEUZEICHNEN", Properties.Resources.icoRedraw },
				{ "ZURÜCK", Properties.Resources.icoUndo },
				{ "EIGENSCHAFTEN", Properties.Resources.icoSettings },
				{ "WARTEN", Properties.Resources.icoTime },
				{ "SCHLIEßEN", Properties.Resources.icoPlineClose },
				{ "BOGEN", Properties.Resources.icoArc },
				{ "VERFOLGEN", Properties.Resources.icoPlineFollower },
				{ "ZENTRUM", Properties.Resources.icoCenter },
				{ "WECHSELN", Properties.Resources.icoReverseSegment },
				{ "TANGENTIAL", Properties.Resources.icoArcTangential },
				{ "ABRUNDEN", Properties.Resources.icoArcFillet },
				{ "FESTPUNKT", Properties.Resources.icoArc3P },
				{ "RADIUS", Properties.Resources.icoArcRadius },
				{ "BOGENENDE", Properties.Resources.icoArcBulge },
				{ "GERADE", Properties.Resources.icoArcLine }
			};
		}

		private static System.Drawing.Image GetIcon(string strKey)
		{
			// The entry is upper-cased before the lookup, so "polar" finds the "POLAR" icon;
			// entries without a key get no image.
			if (_Icons.ContainsKey(strKey.ToUpper()))
				return Common.Convert.RessourceImage(_Icons[strKey.ToUpper()] as System.Drawing.Icon);
			else
				return null;
		}
	}
}
