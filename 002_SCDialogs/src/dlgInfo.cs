using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using SCStandard;

namespace SCDialogs
{
	public class dlgInfo : Form
	{
		private System.Windows.Forms.Button pbOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.LinkLabel lnkEmail;
		private System.Windows.Forms.Label ftbraraViaFax;
		private System.Windows.Forms.Label ftbraraViaPLZOrt;
		private System.Windows.Forms.Label ftbraraViaStrasse;
		private System.Windows.Forms.Label ftbraraViaName;
		private System.Windows.Forms.PictureBox picTelefon;
		private System.Windows.Forms.PictureBox picTelefax;
		private System.Windows.Forms.PictureBox picEmail;
		private System.Windows.Forms.PictureBox picWeb;
		private System.Windows.Forms.LinkLabel lnkSelraTixWeb;
		private System.Windows.Forms.LinkLabel lnkbraraViaWeb;
		private System.Windows.Forms.GroupBox gbVersion;
		private System.Windows.Forms.Label ftVersionDetail;
		private System.Windows.Forms.Label ftVersion;
		private System.Windows.Forms.PictureBox picCopyright;
		private System.Windows.Forms.Label ftCopyright;
		private System.Windows.Forms.Button buttonCopyright;
		private System.Windows.Forms.Label labelSerial;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label ftbraraViaTelefon;
		private System.Windows.Forms.Button buttonFileDetails;
		private System.Windows.Forms.PictureBox pictureBoxSelraTix;
		/// <summary>
		/// Owns toolTip1 through the container passed to it in InitializeComponent, and Dispose
		/// releases it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public dlgInfo()
		{
			InitializeComponent();
			
			//Programm-Info holen
			string NAME="";
			string STR="";
			string ORT="";
			string STATUE="";
			string TEL="";
			string FAX="";
			string EMAIL="";
			string WEB="";

      NAME=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_NAME");
      if (NAME.Length>0) ftbraraViaName.Text=NAME;

      STR=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_STRASSE");
      if (STR.Length>0)	ftbraraViaStrasse.Text=STR;

      // Postal code and town are joined with a space, so two empty settings still give " " with
      // Length 1. Trim is what keeps the designer text in that case.
      ORT=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_PLZ")+" "+SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_ORT");
			if (ORT.Trim().Length>0) ftbraraViaPLZOrt.Text=ORT;

      TEL=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_TELEFON");
      if (TEL.Length>0) ftbraraViaTelefon.Text=TEL;

      FAX=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_TELEFAX");
      if (FAX.Length>0) ftbraraViaFax.Text=FAX;

      EMAIL=SCStd.GetUserSettingAsString("ALLGEMEIN","SUPPORT_EMAIL");
      if (EMAIL.Length>0) lnkEmail.Text=EMAIL;

      WEB=SCStd.GetUserSettingAsString("ALLGEMEIN","BRARAVIA_HOMEPAGE");
      if (WEB.Length>0) lnkbraraViaWeb.Text=WEB;

      WEB=SCStd.GetUserSettingAsString("ALLGEMEIN","SELRATIX_HOMEPAGE");
      if (WEB.Length>0) lnkSelraTixWeb.Text=WEB;

      //Version
      STATUE=SCStd.GetVersion();
			if (STATUE.Length>0) 
        ftVersionDetail.Text=STATUE;

			// The start year is fixed and the end year is read from the clock each time the dialog
			// opens.
			ftCopyright.Text="1991-"+DateTime.Today.Year.ToString()+", alle Rechte vorbehalten";

      //nicht eingebunden!
			ftbraraViaTelefon.Hide();
			ftbraraViaFax.Hide();
			picTelefon.Hide();
			picTelefax.Hide();

      //Seriennummer
      string Serial=SCStd.GetSerialNumber();
      labelSerial.Text="S/N "+Serial;

      //SelraTix-Image anzeigen
      ShowSelraTixImage();
		}

    private void ShowSelraTixImage()
    {
      // Directory and file name are joined without adding a separator, so GetDBKDir must already
      // end with one. The name defaults to SELRATIX.JPG.
      string ImageName=SCStd.GetDBKDir()+SCStd.GetDefaultUserSettingAsString("ALLGEMEIN","IMAGENAME","SELRATIX.JPG");

      if (File.Exists(ImageName))
      {
        // Image.FromFile keeps the file open while the image is in use. If the file is missing,
        // the box stays empty.
        pictureBoxSelraTix.Image=System.Drawing.Image.FromFile(ImageName);
        pictureBoxSelraTix.SizeMode=PictureBoxSizeMode.StretchImage;
      }

    }


		/// <summary>
		/// Wired to FormClosing in InitializeComponent but does nothing.
		/// </summary>
		private void dlgInfo_FormClosing(object sender, FormClosingEventArgs e)
		{

		}

		/// <summary>
		/// pbOK also carries DialogResult.OK, so a modal caller receives OK.
		/// </summary>
		private void pbOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto://"+lnkEmail.Text);		
		}

		private void lnkbraraViaWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
      string URL=SCStd.GetDefaultUserSettingAsString("ALLGEMEIN","URLSTART","http://");
			Process.Start(URL+lnkbraraViaWeb.Text);		
		}

		private void lnkSelraTixWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
      string URL=SCStd.GetDefaultUserSettingAsString("ALLGEMEIN","URLSTART","http://");
			Process.Start(URL+lnkSelraTixWeb.Text);		
		}

		private void buttonCopyright_Click(object sender, EventArgs e)
		{
      // The notice file is opened with whatever program the shell associates with it. A missing
      // file is ignored without a message.
      string NoticeFilename=SCStd.GetDBKDir()+SCStd.GetDefaultUserSettingAsString("ALLGEMEIN","OPENSOURCE_INFOFILE","OSS_PROVISIONS_AND_WRITTEN_OFFER.TXT");

      if (File.Exists(NoticeFilename)) 
      {
        Process.Start(NoticeFilename);	
      }
		}

		private void labelSerial_MouseDoubleClick(object sender, MouseEventArgs e)
		{
      dlgInput d=new dlgInput("Seriennummer ändern","Bitte geben Sie eine gültige Seriennummer ein");
      if (d.ShowDialog()==DialogResult.OK)
      {
        string SerialPrefix=SCStd.GetUserSettingAsString("ALLGEMEIN","VERSION");
        // Input must be non-empty and start with the VERSION setting, compared in upper case, e.g.
        // prefix "ab" accepts "AB123". An empty VERSION lets any non-empty input through.
        if (d.Input.Length>0 && d.Input.ToUpper().StartsWith(SerialPrefix.ToUpper()))
        {
          SCStd.WriteSerialNumber(d.Input);
          // Re-reads the stored serial instead of echoing the input, so the label shows what was
          // actually saved.
          labelSerial.Text="S/N "+SCStd.GetSerialNumber();
        }
      }
		}

		private void buttonFileDetails_Click(object sender, EventArgs e)
		{
			//Dateiversionen anzeigen
			string Filename;
			string MessageAsText=string.Empty;

			//-------Hauptdatei des Managers-------
			//Manager (SelraTix.EXE)
			Filename=SCStd.GetProgramDir()+"BIN\\SelraTix.EXE";
			if (File.Exists(Filename)) 
			{
        // The version shown comes from the entry assembly, not from this file. The dates are the
        // files' last-write times.
        MessageAsText=MessageAsText+"SelraTix-Manager ("+Filename+"): "+File.GetLastWriteTime(Filename).ToShortDateString()+" ("+Assembly.GetEntryAssembly().GetName().Version.ToString()+")";
			}

      //Zeichnungseditor Autocad (Programmdatei SelraTix.VLX)
			Filename=SCStd.GetProgramDir()+"PRG\\SelraTix.VLX";
			// Later lines start with a newline, so if the first file is missing the message begins
			// with a blank line. If no file exists, the box is empty.
			if (File.Exists(Filename)) 
			{
				MessageAsText=MessageAsText+System.Environment.NewLine+"Zeichnungseditor Autodesk ("+Filename+"): "+File.GetLastWriteTime(Filename).ToShortDateString()+"";
			}

      //Zeichnungseditor BricsCAD (Programmdatei SelraTix.DES)
			Filename=SCStd.GetProgramDir()+"PRG\\SelraTix.DES";
			if (File.Exists(Filename)) 
			{
				MessageAsText=MessageAsText+System.Environment.NewLine+"Zeichnungseditor BricsCAD ("+Filename+"): "+File.GetLastWriteTime(Filename).ToShortDateString()+"";
			}


			System.Windows.Forms.MessageBox.Show(MessageAsText,"Dateiinformationen",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while controls are configured. The Text values here are the
		/// fallbacks the constructor keeps for empty settings.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgInfo));
			this.pbOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lnkSelraTixWeb = new System.Windows.Forms.LinkLabel();
			this.lnkbraraViaWeb = new System.Windows.Forms.LinkLabel();
			this.picWeb = new System.Windows.Forms.PictureBox();
			this.picEmail = new System.Windows.Forms.PictureBox();
			this.picTelefax = new System.Windows.Forms.PictureBox();
			this.picTelefon = new System.Windows.Forms.PictureBox();
			this.lnkEmail = new System.Windows.Forms.LinkLabel();
			this.ftbraraViaFax = new System.Windows.Forms.Label();
			this.ftbraraViaTelefon = new System.Windows.Forms.Label();
			this.ftbraraViaPLZOrt = new System.Windows.Forms.Label();
			this.ftbraraViaStrasse = new System.Windows.Forms.Label();
			this.ftbraraViaName = new System.Windows.Forms.Label();
			this.gbVersion = new System.Windows.Forms.GroupBox();
			this.buttonFileDetails = new System.Windows.Forms.Button();
			this.labelSerial = new System.Windows.Forms.Label();
			this.ftCopyright = new System.Windows.Forms.Label();
			this.picCopyright = new System.Windows.Forms.PictureBox();
			this.ftVersionDetail = new System.Windows.Forms.Label();
			this.ftVersion = new System.Windows.Forms.Label();
			this.buttonCopyright = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBoxSelraTix = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picWeb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picEmail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picTelefax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picTelefon)).BeginInit();
			this.gbVersion.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picCopyright)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelraTix)).BeginInit();
			this.SuspendLayout();
			// 
			// pbOK
			// 
			this.pbOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOK.Location = new System.Drawing.Point(681, 361);
			this.pbOK.Margin = new System.Windows.Forms.Padding(4);
			this.pbOK.Name = "pbOK";
			this.pbOK.Size = new System.Drawing.Size(120, 30);
			this.pbOK.TabIndex = 0;
			this.pbOK.Text = "&OK";
			this.pbOK.UseVisualStyleBackColor = true;
			this.pbOK.Click += new System.EventHandler(this.pbOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.lnkSelraTixWeb);
			this.groupBox1.Controls.Add(this.lnkbraraViaWeb);
			this.groupBox1.Controls.Add(this.picWeb);
			this.groupBox1.Controls.Add(this.picEmail);
			this.groupBox1.Controls.Add(this.picTelefax);
			this.groupBox1.Controls.Add(this.picTelefon);
			this.groupBox1.Controls.Add(this.lnkEmail);
			this.groupBox1.Controls.Add(this.ftbraraViaFax);
			this.groupBox1.Controls.Add(this.ftbraraViaTelefon);
			this.groupBox1.Controls.Add(this.ftbraraViaPLZOrt);
			this.groupBox1.Controls.Add(this.ftbraraViaStrasse);
			this.groupBox1.Controls.Add(this.ftbraraViaName);
			this.groupBox1.Location = new System.Drawing.Point(462, 178);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(339, 176);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// lnkSelraTixWeb
			// 
			this.lnkSelraTixWeb.AutoSize = true;
			this.lnkSelraTixWeb.Location = new System.Drawing.Point(183, 144);
			this.lnkSelraTixWeb.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lnkSelraTixWeb.Name = "lnkSelraTixWeb";
			this.lnkSelraTixWeb.Size = new System.Drawing.Size(108, 16);
			this.lnkSelraTixWeb.TabIndex = 7;
			this.lnkSelraTixWeb.TabStop = true;
			this.lnkSelraTixWeb.Text = "www.product.example";
			this.lnkSelraTixWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelraTixWeb_LinkClicked);
			// 
			// lnkbraraViaWeb
			// 
			this.lnkbraraViaWeb.AutoSize = true;
			this.lnkbraraViaWeb.Location = new System.Drawing.Point(45, 144);
			this.lnkbraraViaWeb.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lnkbraraViaWeb.Name = "lnkbraraViaWeb";
			this.lnkbraraViaWeb.Size = new System.Drawing.Size(101, 16);
			this.lnkbraraViaWeb.TabIndex = 6;
			this.lnkbraraViaWeb.TabStop = true;
			this.lnkbraraViaWeb.Text = "www.vendor.example";
			this.lnkbraraViaWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkbraraViaWeb_LinkClicked);
			// 
			// picWeb
			// 
			this.picWeb.ErrorImage = null;
			this.picWeb.Image = SCDialogs.Properties.Resources.web_16x16;
			this.picWeb.Location = new System.Drawing.Point(13, 140);
			this.picWeb.Margin = new System.Windows.Forms.Padding(4);
			this.picWeb.Name = "picWeb";
			this.picWeb.Size = new System.Drawing.Size(21, 20);
			this.picWeb.TabIndex = 9;
			this.picWeb.TabStop = false;
			// 
			// picEmail
			// 
			this.picEmail.Image = SCDialogs.Properties.Resources.email_16x16;
			this.picEmail.Location = new System.Drawing.Point(13, 106);
			this.picEmail.Margin = new System.Windows.Forms.Padding(4);
			this.picEmail.Name = "picEmail";
			this.picEmail.Size = new System.Drawing.Size(21, 20);
			this.picEmail.TabIndex = 8;
			this.picEmail.TabStop = false;
			// 
			// picTelefax
			// 
			this.picTelefax.Image = SCDialogs.Properties.Resources.fax_16x16;
			this.picTelefax.Location = new System.Drawing.Point(187, 74);
			this.picTelefax.Margin = new System.Windows.Forms.Padding(4);
			this.picTelefax.Name = "picTelefax";
			this.picTelefax.Size = new System.Drawing.Size(21, 20);
			this.picTelefax.TabIndex = 7;
			this.picTelefax.TabStop = false;
			// 
			// picTelefon
			// 
			this.picTelefon.Image = SCDialogs.Properties.Resources.telefon_16x16;
			this.picTelefon.Location = new System.Drawing.Point(13, 74);
			this.picTelefon.Margin = new System.Windows.Forms.Padding(4);
			this.picTelefon.Name = "picTelefon";
			this.picTelefon.Size = new System.Drawing.Size(21, 20);
			this.picTelefon.TabIndex = 6;
			this.picTelefon.TabStop = false;
			// 
			// lnkEmail
			// 
			this.lnkEmail.AutoSize = true;
			this.lnkEmail.Location = new System.Drawing.Point(45, 110);
			this.lnkEmail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lnkEmail.Name = "lnkEmail";
			this.lnkEmail.Size = new System.Drawing.Size(130, 16);
			this.lnkEmail.TabIndex = 5;
			this.lnkEmail.TabStop = true;
			this.lnkEmail.Text = "support@vendor.example";
			this.lnkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEmail_LinkClicked);
			// 
			// ftbraraViaFax
			// 
			this.ftbraraViaFax.AutoSize = true;
			this.ftbraraViaFax.Location = new System.Drawing.Point(217, 76);
			this.ftbraraViaFax.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftbraraViaFax.Name = "ftbraraViaFax";
			this.ftbraraViaFax.Size = new System.Drawing.Size(99, 16);
			this.ftbraraViaFax.TabIndex = 4;
			this.ftbraraViaFax.Text = "(01234) 5678-28";
			// 
			// ftbraraViaTelefon
			// 
			this.ftbraraViaTelefon.AutoSize = true;
			this.ftbraraViaTelefon.Location = new System.Drawing.Point(45, 76);
			this.ftbraraViaTelefon.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftbraraViaTelefon.Name = "ftbraraViaTelefon";
			this.ftbraraViaTelefon.Size = new System.Drawing.Size(92, 16);
			this.ftbraraViaTelefon.TabIndex = 3;
			this.ftbraraViaTelefon.Text = "(01234) 5678-0";
			// 
			// ftbraraViaPLZOrt
			// 
			this.ftbraraViaPLZOrt.AutoSize = true;
			this.ftbraraViaPLZOrt.Location = new System.Drawing.Point(183, 46);
			this.ftbraraViaPLZOrt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftbraraViaPLZOrt.Name = "ftbraraViaPLZOrt";
			this.ftbraraViaPLZOrt.Size = new System.Drawing.Size(116, 16);
			this.ftbraraViaPLZOrt.TabIndex = 2;
			this.ftbraraViaPLZOrt.Text = "12345 Musterstadt";
			// 
			// ftbraraViaStrasse
			// 
			this.ftbraraViaStrasse.AutoSize = true;
			this.ftbraraViaStrasse.Location = new System.Drawing.Point(9, 46);
			this.ftbraraViaStrasse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftbraraViaStrasse.Name = "ftbraraViaStrasse";
			this.ftbraraViaStrasse.Size = new System.Drawing.Size(91, 16);
			this.ftbraraViaStrasse.TabIndex = 1;
			this.ftbraraViaStrasse.Text = "Musterweg 1";
			// 
			// ftbraraViaName
			// 
			this.ftbraraViaName.AutoSize = true;
			this.ftbraraViaName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.ftbraraViaName.Location = new System.Drawing.Point(9, 22);
			this.ftbraraViaName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftbraraViaName.Name = "ftbraraViaName";
			this.ftbraraViaName.Size = new System.Drawing.Size(202, 17);
			this.ftbraraViaName.TabIndex = 0;
			this.ftbraraViaName.Text = "Beispiel Software GmbH";
			// 
			// gbVersion
			// 
			this.gbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.gbVersion.Controls.Add(this.buttonFileDetails);
			this.gbVersion.Controls.Add(this.labelSerial);
			this.gbVersion.Controls.Add(this.ftCopyright);
			this.gbVersion.Controls.Add(this.picCopyright);
			this.gbVersion.Controls.Add(this.ftVersionDetail);
			this.gbVersion.Controls.Add(this.ftVersion);
			this.gbVersion.Location = new System.Drawing.Point(462, 5);
			this.gbVersion.Margin = new System.Windows.Forms.Padding(4);
			this.gbVersion.Name = "gbVersion";
			this.gbVersion.Padding = new System.Windows.Forms.Padding(4);
			this.gbVersion.Size = new System.Drawing.Size(339, 170);
			this.gbVersion.TabIndex = 2;
			this.gbVersion.TabStop = false;
			// 
			// buttonFileDetails
			// 
			this.buttonFileDetails.Location = new System.Drawing.Point(13, 123);
			this.buttonFileDetails.Margin = new System.Windows.Forms.Padding(4);
			this.buttonFileDetails.Name = "buttonFileDetails";
			this.buttonFileDetails.Size = new System.Drawing.Size(317, 28);
			this.buttonFileDetails.TabIndex = 8;
			this.buttonFileDetails.Text = "Dateiversionen...";
			this.buttonFileDetails.UseVisualStyleBackColor = true;
			this.buttonFileDetails.Click += new System.EventHandler(this.buttonFileDetails_Click);
			// 
			// labelSerial
			// 
			this.labelSerial.AutoSize = true;
			this.labelSerial.Location = new System.Drawing.Point(9, 50);
			this.labelSerial.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelSerial.Name = "labelSerial";
			this.labelSerial.Size = new System.Drawing.Size(30, 16);
			this.labelSerial.TabIndex = 4;
			this.labelSerial.Text = "S/N";
			this.toolTip1.SetToolTip(this.labelSerial, "SelraTix-Seriennummer - Doppelklicken Sie zum Ändern");
			this.labelSerial.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.labelSerial_MouseDoubleClick);
			// 
			// ftCopyright
			// 
			this.ftCopyright.AutoSize = true;
			this.ftCopyright.Location = new System.Drawing.Point(76, 89);
			this.ftCopyright.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftCopyright.Name = "ftCopyright";
			this.ftCopyright.Size = new System.Drawing.Size(215, 16);
			this.ftCopyright.TabIndex = 5;
			this.ftCopyright.Text = "1997-2013, alle Rechte vorbehalten";
			// 
			// picCopyright
			// 
			this.picCopyright.Image = SCDialogs.Properties.Resources.copyright_16x16;
			this.picCopyright.Location = new System.Drawing.Point(13, 85);
			this.picCopyright.Margin = new System.Windows.Forms.Padding(4);
			this.picCopyright.Name = "picCopyright";
			this.picCopyright.Size = new System.Drawing.Size(21, 20);
			this.picCopyright.TabIndex = 7;
			this.picCopyright.TabStop = false;
			// 
			// ftVersionDetail
			// 
			this.ftVersionDetail.AutoSize = true;
			this.ftVersionDetail.Location = new System.Drawing.Point(73, 18);
			this.ftVersionDetail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftVersionDetail.Name = "ftVersionDetail";
			this.ftVersionDetail.Size = new System.Drawing.Size(46, 16);
			this.ftVersionDetail.TabIndex = 1;
			this.ftVersionDetail.Text = "Versio";
			// 
			// ftVersion
			// 
			this.ftVersion.AutoSize = true;
			this.ftVersion.Location = new System.Drawing.Point(9, 18);
			this.ftVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.ftVersion.Name = "ftVersion";
			this.ftVersion.Size = new System.Drawing.Size(53, 16);
			this.ftVersion.TabIndex = 0;
			this.ftVersion.Text = "Version";
			// 
			// buttonCopyright
			// 
			this.buttonCopyright.Image = SCDialogs.Properties.Resources.copyright_16x16;
			this.buttonCopyright.Location = new System.Drawing.Point(16, 330);
			this.buttonCopyright.Margin = new System.Windows.Forms.Padding(4);
			this.buttonCopyright.Name = "buttonCopyright";
			this.buttonCopyright.Size = new System.Drawing.Size(40, 28);
			this.buttonCopyright.TabIndex = 4;
			this.toolTip1.SetToolTip(this.buttonCopyright, "Copyrightvermerke für Opensource-Komponenten anzeigen");
			this.buttonCopyright.UseVisualStyleBackColor = true;
			this.buttonCopyright.Click += new System.EventHandler(this.buttonCopyright_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ToolTipTitle = "Über SelraTix";
			// 
			// pictureBoxSelraTix
			// 
			this.pictureBoxSelraTix.Location = new System.Drawing.Point(16, 5);
			this.pictureBoxSelraTix.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.pictureBoxSelraTix.Name = "pictureBoxSelraTix";
			this.pictureBoxSelraTix.Size = new System.Drawing.Size(409, 272);
			this.pictureBoxSelraTix.TabIndex = 5;
			this.pictureBoxSelraTix.TabStop = false;
			// 
			// dlgInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(809, 400);
			this.Controls.Add(this.pictureBoxSelraTix);
			this.Controls.Add(this.buttonCopyright);
			this.Controls.Add(this.gbVersion);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pbOK);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Über SelraTix";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgInfo_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picWeb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picEmail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picTelefax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picTelefon)).EndInit();
			this.gbVersion.ResumeLayout(false);
			this.gbVersion.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picCopyright)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelraTix)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
