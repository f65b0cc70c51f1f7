/*
 * Floating AutoCAD cursor menu that sets how the next polyline point is picked: either a real
 * point with object snap switched off, or an arbitrary position with one of eleven single snap
 * modes or none. ShowCursorMenu builds the form, seeds GetRealPoint and Osmode, shows it modeless
 * and topmost, and returns it to the caller, who reads both properties afterwards and disposes the
 * form. Every button click writes the OSMODE system variable through SysVar.Set and hands focus
 * back to AutoCAD. With the dynamic check box on, Move pulls the collapsed, half-transparent form
 * next to the crosshair, and mouse enter and leave restore or fade it. Position and dynamic flag
 * are stored as ScProduct subkey values on close and read back on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia.Forms
{
    /// <summary>
    /// The form stays open while the user picks points in the drawing, so all state lives in two
    /// private fields that the click handlers update as they go.
    /// </summary>
    public class ScPlineFollowMethod : AcStdModal
    {
        private System.Windows.Forms.Button pbPoints;
        private System.Windows.Forms.Button pbArbitrary;
        private System.Windows.Forms.Button pbOsmNone;
        private System.Windows.Forms.Button pbOsmEnd;
        private System.Windows.Forms.Button pbOsmMid;
        private System.Windows.Forms.Button pbOsmPer;
        private System.Windows.Forms.Button pbOsmAin;
        private System.Windows.Forms.Button pbOsmInt;
        private System.Windows.Forms.Button pbOsmNea;
        private System.Windows.Forms.Button pbOsmPnt;
        private System.Windows.Forms.Button pbOsmIns;
        private System.Windows.Forms.Button pbOsmTan;
        private System.Windows.Forms.Button pbOsmQua;
        private System.Windows.Forms.Button pbOsmCen;
        private System.Windows.Forms.ToolTip tpTooltip;

        #region privatevar
        private bool _GetRealPoint = false;
        /// <summary>
        /// Remembered snap mode, kept apart from the live OSMODE variable: SetRealPoint writes 0 to
        /// OSMODE without touching this field, so a later click on pbArbitrary can restore it.
        /// </summary>
        private int _Osmode = 0;

        public bool GetRealPoint
        {
            get
            {
                return _GetRealPoint;
            }
            // Exactly one of the two top buttons carries the check mark, so the form always shows
            // which pick method is active.
            set
            {
                _GetRealPoint = value;
                pbArbitrary.Image = value ? null : _CheckMark;
                pbPoints.Image = value ? _CheckMark : null;
            }
        }

        /// <summary>
        /// Holds the last snap mode chosen (0 = none), which callers read after use.
        /// </summary>
        public int Osmode
        {
            get
            {
                return _Osmode;
            }
            set
            {
                _Osmode = value;
            }
        }
        #endregion

        // Check mark image.
        private static Image _CheckMark = ImageFile.RessourceImage(Properties.Resources.icoCheckMark);

        private const double TransparencyValue = 0.50;
        private const int DialogHeightMinimum = 60;
        /// <summary>
        /// 60 pixels of client height end just below pbArbitrary (y 30 plus 24 high), so the snap
        /// rows and the check box are cut off; 138 is the full designed height.
        /// </summary>
        private const int DialogHeightMaximum = 138;

        /// <summary>
        /// Shows a modeless cursor menu for polyline point selection. If the dialog is modeless/dynamic the dialog is moved to the cursor position,
        /// but it never covers the point that has been last selected.
        /// It's the calling functions responisbility to dig the modes per Osmodes and GetRealPoint property and also to deactivate the dialog after use..
        /// </summary>
        /// <remarks>called from ScPoly.AppendPoints, ScPoly.PlinePointSelect,ScDrawLeadPolygon.Run, ScFmShortenStreet.FmShortenStreet_shown</remarks>
        /// <param name="doGetRealPoint">If TRUE, than getting a reall point at the cursor position is preselected </param>
        /// <param name="nOldOsmode">The current active Osnap mode</param>
        /// <returns>A modeless dialog instance. To takedown its your job to call Dispose methode (Just call instCursorMenu.Dispose() )</returns>
        public static ScPlineFollowMethod ShowCursorMenu(bool doGetRealPoint = false, int nOldOsmode = 0)
        {
            // The constructor is private, so this method is the only way to get an instance; the
            // property setters below need the buttons that InitializeComponent has already
            // created.
            ScPlineFollowMethod dlgScPlineFollowMethodDlg = new ScPlineFollowMethod();
            dlgScPlineFollowMethodDlg.GetRealPoint = doGetRealPoint;
            dlgScPlineFollowMethodDlg.Osmode = nOldOsmode;
            dlgScPlineFollowMethodDlg.TopMost = true;
            // Show raises Load, which restores the stored position and, if the dynamic flag is
            // set, triggers CheckedChanged and thus a forced Move to the cursor.
            dlgScPlineFollowMethodDlg.Show();
            
            // Show activates the form, so focus goes straight back to AutoCAD to let the running
            // command keep receiving input.
            AcadApp.SetFocusToAutoCAD();
            
            return dlgScPlineFollowMethodDlg;
        }

        /// <summary>
        /// Every snap button gets its own image instance; only the check mark image is shared
        /// through a static field.
        /// </summary>
        private ScPlineFollowMethod()
        {
            InitializeComponent();

            // Für jedes Image eine eigene Instanz anlegen.

            pbOsmNone.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeNone);
            pbOsmEnd.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeEnd);
            pbOsmMid.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeMid);
            pbOsmInt.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeInt);
            pbOsmAin.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeAin);
            pbOsmPer.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodePer);
            pbOsmCen.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeCen);
            pbOsmQua.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeQua);
            pbOsmTan.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeTan);
            pbOsmIns.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeIns);
            pbOsmPnt.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodePnt);
            pbOsmNea.Image = ImageFile.RessourceImage(Properties.Resources.icoOsmodeNea);
        }

        #region privatemethods
        /// <summary>
        /// Height and snap button visibility change together, so a collapsed form never leaves
        /// hidden buttons inside its client area.
        /// </summary>
        private void Expand(bool isExpand)
        {
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, isExpand ? DialogHeightMaximum : DialogHeightMinimum);
            this.SetVisible(isExpand);
        }

        /// <summary>
        /// The bounds are inclusive: a point exactly on Location.X + Size.Width still counts as
        /// inside. Screen coordinates are compared against Location and Size, which include the
        /// border.
        /// </summary>
        private bool IsOuterDlg(Point ptScreenPoint)
        {
            return ptScreenPoint.X < this.Location.X || ptScreenPoint.X > (this.Location.X + this.Size.Width) ||
                ptScreenPoint.Y < this.Location.Y || ptScreenPoint.Y > (this.Location.Y + this.Size.Height);
        }

        /// <summary>
        /// Has no effect unless chbDynamic is checked, so a fixed dialog stays where the user put
        /// it.
        /// </summary>
        public void Move(bool doForce = false)
        {
            if (chbDynamic.Checked)
            {
                try
                {
                    Point ptCursor = Cursor.Position;

                    // Without force the form only jumps once the cursor has left it, so the user
                    // can still reach its buttons. Example: cursor at (500, 400) and form height
                    // 80 gives a location of (504, 316), placing the form above and to the right
                    // of the crosshair.
                    if (doForce || IsOuterDlg(ptCursor))
                        this.Location = new Point(ptCursor.X + 4, (ptCursor.Y - this.Size.Height - 4)); 

                    // Each move fades and collapses the form, so only the two method buttons
                    // remain next to the cursor until the mouse enters it.
                    this.Opacity = TransparencyValue;
                    Expand(false);
                }
                catch (Exception exp)
                {
                    // Exceptions raised while positioning are caught and dropped, so Move never
                    // throws to the calling command.
                    string str = exp.Message;
                }
            }
        }

        private void SetOsmode(int nOsnap)
        {
            // A mode of 0 or more, 0 being no snap, replaces the stored one. For -1 from
            // pbArbitrary the stored mode is written back to OSMODE, so object snap resumes after
            // "real point" picking.
            if (nOsnap >= 0)
                _Osmode = nOsnap;

            // Choosing a snap mode switches the form back to arbitrary position, which moves the
            // check mark via the GetRealPoint setter.
            if (_GetRealPoint)
                this.GetRealPoint = false;

            SysVar.Set("OSMODE", nOsnap >= 0 ? nOsnap : _Osmode);
            this.Move(true); AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Turns object snap off completely so the picked point lands exactly at the cursor, while
        /// _Osmode is left unchanged for a later restore.
        /// </summary>
        private void SetRealPoint()
        {
            if (_GetRealPoint == false)
                this.GetRealPoint = true;

            SysVar.Set("OSMODE", 0);
            AcadApp.SetFocusToAutoCAD();
            this.Move(true);
        }

        private void SetVisible(bool isVis)
        {

            this.pbOsmNone.Visible = isVis;
            this.pbOsmEnd.Visible = isVis;
            this.pbOsmMid.Visible = isVis;
            this.pbOsmInt.Visible = isVis;
            this.pbOsmAin.Visible = isVis;
            this.pbOsmPer.Visible = isVis;
            this.pbOsmCen.Visible = isVis;
            this.pbOsmQua.Visible = isVis;
            this.pbOsmTan.Visible = isVis;
            this.pbOsmIns.Visible = isVis;
            this.pbOsmPnt.Visible = isVis;
            this.pbOsmNea.Visible = isVis;
        }
        #endregion privatemethods

        /// <remarks>
        /// <list type="bullet">
        /// <item>Read UserSettings</item>
        /// </list>
        /// </remarks>
        private void ScPlineFollowMethod_Load(object sender, EventArgs e)
        {
            // Defaults of (100, 100) and non-dynamic apply whenever a stored value is missing, not
            // an Int32, or out of range.
            bool isDlgDynamic = false;
            int nFormPosX = 100, nFormPosY = 100, nFormPos = 0;

            object oUserSetting;
            oUserSetting = ScProduct.ScSubKeyValueGet("DrawLeadPolygon", "PlineFollowPosX");
            if (oUserSetting != null && oUserSetting.GetType() == typeof(Int32))
            {
                nFormPos = Common.Convert.ToInt(oUserSetting);
                // Example: with a primary width of 1920 and a form width of 200, a stored X of
                // 1800 fails the check (1800 is not below 1720), so the form opens at X 100.
                if (nFormPos < System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width - this.Width)
                    nFormPosX = nFormPos;
            }

            oUserSetting = ScProduct.ScSubKeyValueGet("DrawLeadPolygon", "PlineFollowPosY");
            if (oUserSetting != null && oUserSetting.GetType() == typeof(Int32))
            {
                nFormPos = Common.Convert.ToInt(oUserSetting);
                // The limit uses the expanded height rather than the current one, so the full menu
                // fits vertically at the restored position.
                if (nFormPos < System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - DialogHeightMaximum)
                    nFormPosY = nFormPos;
            }

            this.Location = new Point(nFormPosX, nFormPosY);

            
            oUserSetting = ScProduct.ScSubKeyValueGet("DrawLeadPolygon", "PlineFollowDynamicDialog");
            if (oUserSetting != null && oUserSetting.GetType() == typeof(Int32))
                isDlgDynamic = Common.Convert.ToInt(oUserSetting) == 1;

            // CheckedChanged fires only when the value changes; since the box starts unchecked,
            // only a stored dynamic flag of 1 runs the dynamic layout here.
            chbDynamic.Checked = isDlgDynamic;
            #region pbooltips

            tpTooltip.SetToolTip(pbOsmNone, "Kein Objektfang");
            tpTooltip.SetToolTip(pbOsmEnd, "Objektfang Endpunkt");
            tpTooltip.SetToolTip(pbOsmMid, "Objektfang Mittelpunkt");
            tpTooltip.SetToolTip(pbOsmInt, "Objektfang Schnittpunkt"); 
            tpTooltip.SetToolTip(pbOsmAin, "Objektfang Angenommener Schnittpunkt");
            tpTooltip.SetToolTip(pbOsmPer, "Objektfang Lot"); 
            tpTooltip.SetToolTip(pbOsmCen, "Objektfang Zentrum"); 
            tpTooltip.SetToolTip(pbOsmQua, "Objektfang Quadrant"); 
            tpTooltip.SetToolTip(pbOsmTan, "Objektfang Tangential"); 
            tpTooltip.SetToolTip(pbOsmIns, "Objektfang Basispunkt");
            tpTooltip.SetToolTip(pbOsmPnt, "Objektfang Punkt"); 
            tpTooltip.SetToolTip(pbOsmNea, "Objektfang Nächster");
            #endregion
        }

        /// <summary>
        /// In dynamic mode the saved location is wherever the form last followed the cursor; Load
        /// checks it against the screen size before using it.
        /// </summary>
        private void ScPlineFollowMethod_OnClosed(object sender, FormClosedEventArgs e)
        {
            ScProduct.ScSubKeyValueSet("DrawLeadPolygon", "PlineFollowDynamicDialog", chbDynamic.Checked ? 1 : 0);
            ScProduct.ScSubKeyValueSet("DrawLeadPolygon", "PlineFollowPosX", this.Location.X);
            ScProduct.ScSubKeyValueSet("DrawLeadPolygon", "PlineFollowPosY", this.Location.Y);
        }

        /// <summary>
        /// Taking focus makes the buttons react to the first click while AutoCAD otherwise keeps
        /// input focus.
        /// </summary>
        private void ScPlineFollowMethod_MouseEnter(object sender, EventArgs e)
        {
            if (this.Opacity < 1.0) this.Opacity = 1.0;
            this.Focus();
        }

        private void ScPlineFollowMethod_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the cursor moves onto a child button, so the form only
            // fades and releases focus once the cursor is really outside its bounds.
            if(IsOuterDlg(Cursor.Position))
            {
                if (this.Opacity == 1.0) this.Opacity = TransparencyValue;
                AcadApp.SetFocusToAutoCAD();
            }
        }

        /// <remarks>calls Move to maintain userexperience</remarks>
        private void ScPlineFollowMethod_CheckedChanged(object sender, EventArgs e)
        {
            // The dynamic mode drops the border so the collapsed menu hugs the cursor; switching
            // back restores the tool window frame and full opacity but keeps the current size.
            if (chbDynamic.Checked)
            {
                FormBorderStyle = FormBorderStyle.None;
                Expand(false);
                Move(true);
            }
            else
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                if(this.Opacity < 1.0) this.Opacity = 1.0;
            }
        }

        private void pbPoints_Click(object sender, EventArgs e)
        {
            this.SetRealPoint();
            this.Move(true);
            AcadApp.SetFocusToAutoCAD();
        }

        private void pbArbitrary_Click(object sender, EventArgs e)
        {
            // -1 keeps the stored mode and writes it back to OSMODE, undoing the 0 set by
            // pbPoints.
            this.SetOsmode(-1);
            this.Move(true);
            AcadApp.SetFocusToAutoCAD();
        }

        private void pbOsmNone_Click(object sender, EventArgs e)
        {
            // Each snap button passes a single power-of-two value, so clicking one replaces the
            // whole OSMODE setting with just that one snap rather than adding to it.
            this.SetOsmode(0);
        }

        private void pbOsmEnd_Click(object sender, EventArgs e)
        {
            this.SetOsmode(1);
        }

        private void pbOsmMid_Click(object sender, EventArgs e)
        {
            this.SetOsmode(2);
        }

        private void pbOsmInt_Click(object sender, EventArgs e)
        {
            this.SetOsmode(32);
        }

        private void pbOsmAin_Click(object sender, EventArgs e)
        {
            this.SetOsmode(2048);
        }

        private void pbOsmPer_Click(object sender, EventArgs e)
        {
            this.SetOsmode(128);
        }

        private void pbOsmCen_Click(object sender, EventArgs e)
        {
            this.SetOsmode(4);
        }

        private void pbOsmQua_Click(object sender, EventArgs e)
        {
            this.SetOsmode(16);
        }

        private void pbOsmTan_Click(object sender, EventArgs e)
        {
            this.SetOsmode(256);
        }

        private void pbOsmIns_Click(object sender, EventArgs e)
        {
            this.SetOsmode(64);
        }

        private void pbOsmPnt_Click(object sender, EventArgs e)
        {
            this.SetOsmode(8);
        }

        private void pbOsmNea_Click(object sender, EventArgs e)
        {
            this.SetOsmode(512);
        }

        private void pbPoints_MouseEnter(object sender, EventArgs e)
        {
            // Hovering the upper button collapses the form; hovering pbArbitrary expands it and
            // reveals the snap rows that belong to that method.
            this.Expand(false);
        }

        private void pbArbitrary_MouseEnter(object sender, EventArgs e)
        {
            this.Expand(true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip; the button images assigned in the constructor are not
            // registered there.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbPoints = new System.Windows.Forms.Button();
            this.pbArbitrary = new System.Windows.Forms.Button();
            this.pbOsmNone = new System.Windows.Forms.Button();
            this.pbOsmEnd = new System.Windows.Forms.Button();
            this.pbOsmMid = new System.Windows.Forms.Button();
            this.pbOsmPer = new System.Windows.Forms.Button();
            this.pbOsmAin = new System.Windows.Forms.Button();
            this.pbOsmInt = new System.Windows.Forms.Button();
            this.pbOsmNea = new System.Windows.Forms.Button();
            this.pbOsmPnt = new System.Windows.Forms.Button();
            this.pbOsmIns = new System.Windows.Forms.Button();
            this.pbOsmTan = new System.Windows.Forms.Button();
            this.pbOsmQua = new System.Windows.Forms.Button();
            this.pbOsmCen = new System.Windows.Forms.Button();
            this.tpTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.chbDynamic = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // pbPoints
            // 
            this.pbPoints.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbPoints.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pbPoints.Location = new System.Drawing.Point(4, 4);
            this.pbPoints.Name = "pbPoints";
            this.pbPoints.Size = new System.Drawing.Size(184, 24);
            this.pbPoints.TabIndex = 0;
            this.pbPoints.Text = "Punkt auf Polylinie";
            this.pbPoints.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbPoints.Click += new System.EventHandler(this.pbPoints_Click);
            this.pbPoints.MouseEnter += new System.EventHandler(this.pbPoints_MouseEnter);
            // 
            // pbArbitrary
            // 
            this.pbArbitrary.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbArbitrary.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pbArbitrary.Location = new System.Drawing.Point(4, 30);
            this.pbArbitrary.Name = "pbArbitrary";
            this.pbArbitrary.Size = new System.Drawing.Size(184, 24);
            this.pbArbitrary.TabIndex = 1;
            this.pbArbitrary.Text = "Beliebige Position auf Polylinie";
            this.pbArbitrary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbArbitrary.Click += new System.EventHandler(this.pbArbitrary_Click);
            this.pbArbitrary.MouseEnter += new System.EventHandler(this.pbArbitrary_MouseEnter);
            // 
            // pbOsmNone
            // 
            this.pbOsmNone.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmNone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmNone.Location = new System.Drawing.Point(8, 58);
            this.pbOsmNone.Name = "pbOsmNone";
            this.pbOsmNone.Size = new System.Drawing.Size(24, 24);
            this.pbOsmNone.TabIndex = 2;
            this.pbOsmNone.UseVisualStyleBackColor = true;
            this.pbOsmNone.Click += new System.EventHandler(this.pbOsmNone_Click);
            // 
            // pbOsmEnd
            // 
            this.pbOsmEnd.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmEnd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmEnd.Location = new System.Drawing.Point(38, 58);
            this.pbOsmEnd.Name = "pbOsmEnd";
            this.pbOsmEnd.Size = new System.Drawing.Size(24, 24);
            this.pbOsmEnd.TabIndex = 3;
            this.pbOsmEnd.UseVisualStyleBackColor = true;
            this.pbOsmEnd.Click += new System.EventHandler(this.pbOsmEnd_Click);
            // 
            // pbOsmMid
            // 
            this.pbOsmMid.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmMid.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmMid.Location = new System.Drawing.Point(68, 58);
            this.pbOsmMid.Name = "pbOsmMid";
            this.pbOsmMid.Size = new System.Drawing.Size(24, 24);
            this.pbOsmMid.TabIndex = 4;
            this.pbOsmMid.UseVisualStyleBackColor = true;
            this.pbOsmMid.Click += new System.EventHandler(this.pbOsmMid_Click);
            // 
            // pbOsmPer
            // 
            this.pbOsmPer.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmPer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmPer.Location = new System.Drawing.Point(158, 58);
            this.pbOsmPer.Name = "pbOsmPer";
            this.pbOsmPer.Size = new System.Drawing.Size(24, 24);
            this.pbOsmPer.TabIndex = 7;
            this.pbOsmPer.UseVisualStyleBackColor = true;
            this.pbOsmPer.Click += new System.EventHandler(this.pbOsmPer_Click);
            // 
            // pbOsmAin
            // 
            this.pbOsmAin.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmAin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmAin.Location = new System.Drawing.Point(128, 58);
            this.pbOsmAin.Name = "pbOsmAin";
            this.pbOsmAin.Size = new System.Drawing.Size(24, 24);
            this.pbOsmAin.TabIndex = 6;
            this.pbOsmAin.UseVisualStyleBackColor = true;
            this.pbOsmAin.Click += new System.EventHandler(this.pbOsmAin_Click);
            // 
            // pbOsmInt
            // 
            this.pbOsmInt.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmInt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmInt.Location = new System.Drawing.Point(98, 58);
            this.pbOsmInt.Name = "pbOsmInt";
            this.pbOsmInt.Size = new System.Drawing.Size(24, 24);
            this.pbOsmInt.TabIndex = 5;
            this.pbOsmInt.UseVisualStyleBackColor = true;
            this.pbOsmInt.Click += new System.EventHandler(this.pbOsmInt_Click);
            // 
            // pbOsmNea
            // 
            this.pbOsmNea.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmNea.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmNea.Location = new System.Drawing.Point(158, 84);
            this.pbOsmNea.Name = "pbOsmNea";
            this.pbOsmNea.Size = new System.Drawing.Size(24, 24);
            this.pbOsmNea.TabIndex = 13;
            this.pbOsmNea.UseVisualStyleBackColor = true;
            this.pbOsmNea.Click += new System.EventHandler(this.pbOsmNea_Click);
            // 
            // pbOsmPnt
            // 
            this.pbOsmPnt.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmPnt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmPnt.Location = new System.Drawing.Point(128, 84);
            this.pbOsmPnt.Name = "pbOsmPnt";
            this.pbOsmPnt.Size = new System.Drawing.Size(24, 24);
            this.pbOsmPnt.TabIndex = 12;
            this.pbOsmPnt.UseVisualStyleBackColor = true;
            this.pbOsmPnt.Click += new System.EventHandler(this.pbOsmPnt_Click);
            // 
            // pbOsmIns
            // 
            this.pbOsmIns.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmIns.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmIns.Location = new System.Drawing.Point(98, 84);
            this.pbOsmIns.Name = "pbOsmIns";
            this.pbOsmIns.Size = new System.Drawing.Size(24, 24);
            this.pbOsmIns.TabIndex = 11;
            this.pbOsmIns.UseVisualStyleBackColor = true;
            this.pbOsmIns.Click += new System.EventHandler(this.pbOsmIns_Click);
            // 
            // pbOsmTan
            // 
            this.pbOsmTan.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmTan.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmTan.Location = new System.Drawing.Point(68, 84);
            this.pbOsmTan.Name = "pbOsmTan";
            this.pbOsmTan.Size = new System.Drawing.Size(24, 24);
            this.pbOsmTan.TabIndex = 10;
            this.pbOsmTan.UseVisualStyleBackColor = true;
            this.pbOsmTan.Click += new System.EventHandler(this.pbOsmTan_Click);
            // 
            // pbOsmQua
            // 
            this.pbOsmQua.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmQua.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmQua.Location = new System.Drawing.Point(38, 84);
            this.pbOsmQua.Name = "pbOsmQua";
            this.pbOsmQua.Size = new System.Drawing.Size(24, 24);
            this.pbOsmQua.TabIndex = 9;
            this.pbOsmQua.UseVisualStyleBackColor = true;
            this.pbOsmQua.Click += new System.EventHandler(this.pbOsmQua_Click);
            // 
            // pbOsmCen
            // 
            this.pbOsmCen.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.pbOsmCen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.pbOsmCen.Location = new System.Drawing.Point(8, 84);
            this.pbOsmCen.Name = "pbOsmCen";
            this.pbOsmCen.Size = new System.Drawing.Size(24, 24);
            this.pbOsmCen.TabIndex = 8;
            this.pbOsmCen.UseVisualStyleBackColor = true;
            this.pbOsmCen.Click += new System.EventHandler(this.pbOsmCen_Click);
            // 
            // chbDynamic
            // 
            this.chbDynamic.AutoSize = true;
            this.chbDynamic.Location = new System.Drawing.Point(4, 114);
            this.chbDynamic.Name = "chbDynamic";
            this.chbDynamic.Size = new System.Drawing.Size(175, 17);
            this.chbDynamic.TabIndex = 14;
            this.chbDynamic.Text = "Menü am Fadenkreuz führen";
            this.chbDynamic.UseVisualStyleBackColor = true;
            this.chbDynamic.CheckedChanged += new System.EventHandler(this.ScPlineFollowMethod_CheckedChanged);
            // 
            // ScPlineFollowMethod
            // 
            this.AcceptButton = null;
            this.CancelButton = null;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(192, 138);
            this.ControlBox = false;
            this.Controls.Add(this.chbDynamic);
            this.Controls.Add(this.pbOsmNea);
            this.Controls.Add(this.pbOsmPnt);
            this.Controls.Add(this.pbOsmIns);
            this.Controls.Add(this.pbOsmTan);
            this.Controls.Add(this.pbOsmQua);
            this.Controls.Add(this.pbOsmCen);
            this.Controls.Add(this.pbOsmPer);
            this.Controls.Add(this.pbOsmAin);
            this.Controls.Add(this.pbOsmInt);
            this.Controls.Add(this.pbOsmMid);
            this.Controls.Add(this.pbOsmEnd);
            this.Controls.Add(this.pbOsmNone);
            this.Controls.Add(this.pbArbitrary);
            this.Controls.Add(this.pbPoints);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ScPlineFollowMethod";
            this.Text = "Art der Punktwahl";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScPlineFollowMethod_OnClosed);
            this.Load += new System.EventHandler(this.ScPlineFollowMethod_Load);
            this.MouseEnter += new System.EventHandler(this.ScPlineFollowMethod_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.ScPlineFollowMethod_MouseLeave);
            this.Controls.SetChildIndex(this.pbPoints, 0);
            this.Controls.SetChildIndex(this.pbArbitrary, 0);
            this.Controls.SetChildIndex(this.pbOsmNone, 0);
            this.Controls.SetChildIndex(this.pbOsmEnd, 0);
            this.Controls.SetChildIndex(this.pbOsmMid, 0);
            this.Controls.SetChildIndex(this.pbOsmInt, 0);
            this.Controls.SetChildIndex(this.pbOsmAin, 0);
            this.Controls.SetChildIndex(this.pbOsmPer, 0);
            this.Controls.SetChildIndex(this.pbOsmCen, 0);
            this.Controls.SetChildIndex(this.pbOsmQua, 0);
            this.Controls.SetChildIndex(this.pbOsmTan, 0);
            this.Controls.SetChildIndex(this.pbOsmIns, 0);
            this.Controls.SetChildIndex(this.pbOsmPnt, 0);
            this.Controls.SetChildIndex(this.pbOsmNea, 0);
            this.Controls.SetChildIndex(this.chbDynamic, 0);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        private CheckBox chbDynamic;
    }
}
