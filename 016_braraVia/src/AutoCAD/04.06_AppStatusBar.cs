/*
 * Keeps at most one text pane at the front of the AutoCAD application status bar. The first
 * non-empty message creates and inserts it, and later messages replace its text. An empty or null
 * message hides, removes and forgets it. The static TextItem field carries that pane between
 * calls.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;

namespace braraVia.AutoCAD
{
	public static class AppStatusBar
	{
		public class StatusText
		{

			public static void Show(string strMessage = "")
			{
				if (strMessage == "" || strMessage == null)
				{
					if (TextItem != null)
					{
						TextItem.Text = "";
						TextItem.Visible = false;
						Application.StatusBar.Update();
						Application.StatusBar.Panes.Remove(TextItem);
						TextItem = null;
						Application.StatusBar.Update();
					}
				}
				else
				{
					if (TextItem == null)
					{
						TextItem = new Pane();
						TextItem.Enabled = true;
						TextItem.Visible = true;
						TextItem.Style = PaneStyles.Normal;
						TextItem.Text = strMessage;
						TextItem.ToolTipText = "";
						Application.StatusBar.Panes.Insert(0, TextItem);
					}
					else
					{
						TextItem.Text = strMessage;
						Application.StatusBar.Update();
					}
				}
			}

			static Pane TextItem = null;
		}
	}
}
