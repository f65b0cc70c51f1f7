/*
 * Shows one status bar text pane. A non-empty message creates and inserts the pane on first use
 * and only changes its text afterwards; an empty or null message hides and removes it. The pane
 * reference is static, so every caller shares that single pane.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;

namespace braraVia.AutoCAD
{
    public static class AppStatusBar
    {
        public class StatusText
        {
            #region p R I V A T E   M E M B E R S
            /// <summary>
            /// Null means no pane is inserted; Show uses this to pick create, update or remove.
            /// </summary>
            private static Pane TextItem = null;
            #endregion
            #region s U B   M E M B E R S
            public static void Show( string strMessage = "" )
            {
                // Both "" and null clear. The default argument makes a call to Show() remove the
                // pane; with no pane present nothing happens.
                if ( (strMessage == "") || strMessage == null ) {
                    if ( TextItem != null ) {
                        TextItem.Text = "";
                        TextItem.Visible = false;
                        Application.StatusBar.Update();
                        Application.StatusBar.Panes.Remove(TextItem);
                        TextItem = null;
                        Application.StatusBar.Update();
                    }
                }
                else {
                    if ( TextItem == null ) {
                        TextItem = new Pane();
                        TextItem.Enabled = true;
                        TextItem.Visible = true;
                        TextItem.Style = PaneStyles.Normal;
                        TextItem.Text = strMessage;
                        TextItem.ToolTipText = "";
                        // The pane is added at index 0 only on creation; later messages reuse it,
                        // so repeated calls never add a second pane.
                        Application.StatusBar.Panes.Insert(0, TextItem);
                    }
                    else {
                        TextItem.Text = strMessage;
                        Application.StatusBar.Update();
                    }
                }
            }
            #endregion s U B   M E M B E R S

        }
    }
}
