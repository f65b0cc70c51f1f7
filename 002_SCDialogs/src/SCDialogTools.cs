/*
 * Keeps per-dialog control text and tooltips in the DIALOGS table of SCSys.DB, with one row per
 * dialog name and control name. SaveControlInfo seeds rows from the controls' current text and
 * tooltips, and SetControlText applies stored non-empty values back onto the controls. Both
 * methods descend only into group boxes, tab controls and tab pages.
 */
using SelveDor;
using SCStandard;
using System;
using System.IO;
using System.Windows.Forms;

namespace SCDialogs {

    public class SCDialogTools {
        /// <summary>
        /// Passes a null tooltip, so only control text is applied.
        /// </summary>
        public static void SetControlText(string DialogID, Control.ControlCollection AllControls) {
            SetControlText(DialogID, AllControls, null);
        }

        public static void SetControlText(string DialogID, Control.ControlCollection AllControls, ToolTip tooltip) {
            using (JALVOVO db = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCSys.DB"), "DIALOGS")) {
                foreach (Control ctrl in AllControls) {
                    // Children are handled before their container, and each recursive call opens
                    // its own database object; controls inside panels or other container types are
                    // never reached.
                    if (ctrl is GroupBox || ctrl is TabControl || ctrl is TabPage) {
                        SetControlText(DialogID, ctrl.Controls, tooltip);
                    }
                    string text = db.GetString("CONTROL_TEXT", "DIALOG_NAME='" + Quote(DialogID) + "' and CONTROL_NAME='" + Quote(ctrl.Name) + "'");
                    // Empty stored text leaves the designer text in place.
                    if (text.Length > 0) {
                        ctrl.Text = text;
                    }
                    if (tooltip != null) {
                        string tip = db.GetString("CONTROL_TOOLTIP", "DIALOG_NAME='" + Quote(DialogID) + "' and CONTROL_NAME='" + Quote(ctrl.Name) + "'");
                        if (tip.Length > 0) {
                            tooltip.SetToolTip(ctrl, tip);
                        }
                    }
                }
            }
        }

        public static void SaveControlInfo(string DialogID, Control.ControlCollection AllControls, ToolTip tooltip) {
            using (JALVOVO db = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCSys.DB"), "DIALOGS")) {
                string insert_cmd = "insert into dialogs(DIALOG_NAME, CONTROL_NAME, CONTROL_TEXT) values('{0}','{1}','{2}'); ";
                foreach (Control ctrl in AllControls) {
                    if (ctrl is GroupBox || ctrl is TabControl || ctrl is TabPage) {
                        SaveControlInfo(DialogID, ctrl.Controls, tooltip);
                    }
                    // A control that already has a row is skipped entirely, so saving again never
                    // overwrites edited text or adds a tooltip to an existing row.
                    if (db.Exists(new string[] { "DIALOG_NAME", "CONTROL_NAME" }, new string[] { DialogID, ctrl.Name })) {
                        continue;
                    }
                    string ct = ctrl.Text;
                    // A text box holds user input rather than a label, so it is stored with empty
                    // text, and SetControlText then leaves it unchanged.
                    if (ctrl is TextBox) {
                        ct = "";
                    }
                    db.Execute(string.Format(insert_cmd, Quote(DialogID), Quote(ctrl.Name), Quote(ct)));
                    ct = db.GetString("CONTROL_TEXT", "DIALOG_NAME='" + Quote(DialogID) + "' and CONTROL_NAME='" + Quote(ctrl.Name) + "'");
                    if (tooltip != null) {
                        string tip = tooltip.GetToolTip(ctrl);
                        if (tip.Length > 0) {
                            db.Execute("update DIALOGS set CONTROL_TOOLTIP='" + Quote(tip) + "' where DIALOG_NAME='" + Quote(DialogID) + "' and CONTROL_NAME='" + Quote(ctrl.Name) + "';");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so values fit inside the quoted SQL literals built above, e.g.
        /// it's becomes it''s; null becomes an empty string.
        /// </summary>
        private static string Quote(string value) {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
