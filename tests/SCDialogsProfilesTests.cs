/*
 * Drives several smaller dialogs and the DWG preview control against the copied databases,
 * reaching private controls through F and M and checking stored values through Sql. Dwg writes
 * synthetic drawing files that hold only a thumbnail section, so previews can be tested without
 * real drawings. Support points the CAD support path at a temp folder through a registry key
 * unique to each test instance, and Dispose removes that key whether or not Support ran. Profile
 * copy runs on a background worker, so those tests pump messages until it finishes before
 * asserting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using HPControls;
using Microsoft.Win32;
using SCDialogs;
using SCStandard;
using Xunit;

namespace Tests
{
    /// <summary>Block search with DWG previews, profile copy/export, visualisation names, control texts, search list, about box, licence reminder.</summary>
    public class SCDialogsProfilesTests : SCDialogsEnv
    {
        /// <summary>
        /// UNIQUEID of the shipped development-plan profile, whose 11 objects and preview folder
        /// these tests copy and export.
        /// </summary>
        const string P1 = "07E80115093000000ABCDEF01";
        /// <summary>
        /// One key per test instance; DeleteSubKeyTree with false does not throw when Support never
        /// created it.
        /// </summary>
        readonly string key = @"Software\SCDTest" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// The preview shows its image in its first child control, a PictureBox; null means nothing
        /// could be read.
        /// </summary>
        static Image Img(HPDWGPreview p) => ((PictureBox)p.Controls[0]).Image;
        /// <summary>
        /// Returns null when the query finds no row, which the tests use to assert a setting was
        /// not stored.
        /// </summary>
        string Sql(string db, string sql) => Scalar(db, sql)?.ToString();

        // A .dwg-named file holding what HPDWGPreview reads: the thumbnail pointer at 0x0D, the image
        // sentinel, one section (2 = BMP without its file header, 6 = PNG) and its data.
        static void Dwg(string file, bool png, byte sentinel0 = 0x1F)
        {
            var ms = new MemoryStream();
            // The PNG is a blank 36 × 12 bitmap, a 3:1 ratio the resize test relies on; the BMP
            // branch writes the first 16 bytes of a 40-byte header for 36 × 12, then 24 zero bytes
            // for the rest of it and 1024 + 36 × 12 zero bytes of palette and pixels.
            if (png) using (var bm = new Bitmap(36, 12)) bm.Save(ms, ImageFormat.Png);
            else { var b = new BinaryWriter(ms); foreach (int v in new[] { 40, 36, 12, 0x80001 }) b.Write(v); b.Write(new byte[24 + 1024 + 36 * 12]); }
            byte[] data = ms.ToArray();
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // Thumbnail pointer 32 at offset 0x0D: 13 + 4 + 15 = 32 bytes precede the
                // sentinel.
                w.Write(new byte[13]); w.Write(32); w.Write(new byte[15]);
                // sentinel0 replaces the first sentinel byte; passing 0 gives a sentinel that
                // doesn't match, and such files show no image (d.dwg, x.dwg).
                w.Write(new byte[] { sentinel0, 0x25, 0x6D, 0x07, 0xD4, 0x36, 0x28, 0x28, 0x9D, 0x57, 0xCA, 0x3F, 0x9D, 0x44, 0x10, 0x2B });
                // Block size is data + 10 (count byte, type byte, start and length ints), one
                // section, and its data starts at 32 + 16 + 4 + 1 + 1 + 4 + 4 = 62.
                w.Write(data.Length + 10); w.Write((byte)1); w.Write((byte)(png ? 6 : 2)); w.Write(62); w.Write(data.Length); w.Write(data);
            }
        }

        // CAD support path = one temp folder, read by SCStd.GetSupportPath from HKCU <PROFILE_REGISTRYKEY>\<CADUSERPROFILE>\General.
        string Support()
        {
            string d = Directory.CreateDirectory(Path.Combine(Dir, "support")).FullName;
            SCStd.SetUserSetting("CAD", "PROFILE_REGISTRYKEY", key);
            // The CADUSERPROFILE value matches the subkey name written below, which is how the
            // support path is found.
            SCStd.SetUserSetting("CAD", "CADUSERPROFILE", "SelraTix18");
            // The ACAD value is a semicolon-separated path list, here one folder followed by a
            // separator.
            using (var k = Registry.CurrentUser.CreateSubKey(key + @"\SelraTix18\General")) k.SetValue("ACAD", d + ";");
            return d;
        }

        /// <summary>
        /// A placeholder preview of object 0100010010 under GFK/PREVIEWS/&lt;profile id&gt;, which
        /// copy and export are expected to carry over.
        /// </summary>
        void Preview() => File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Dir, "GFK", "PREVIEWS", P1)).FullName, "0100010010.DWG"), "dwg");

        public override void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            base.Dispose();
        }

        [Fact]
        public void BlockSearchShowsPreviewsAndReturnsBlockName()
        {
            string s = Support();
            // With no drawings in the support path, OK returns an empty SelectedFile.
            using (var e = new dlgBlockSearch()) { e.Show(); F<Button>(e, "buttonOK").PerformClick(); Assert.Equal("", e.SelectedFile); } // no drawings yet
            // a and b get BMP thumbnails, c a PNG, and d a broken sentinel.
            foreach (char n in "abcd") Dwg(Path.Combine(s, n + ".dwg"), n == 'c', (byte)(n == 'd' ? 0 : 0x1F));
            // SelectedFile is given without extension and preselects b.dwg.
            using (var f = new dlgBlockSearch { SelectedFile = "b" })
            {
                f.Show();
                var lv = F<ListView>(f, "listViewBlocks");
                Assert.Equal("a.dwg b.dwg c.dwg d.dwg", string.Join(" ", lv.Items.Cast<ListViewItem>().Select(i => i.Text)));
                Assert.Equal("b.dwg", lv.SelectedItems[0].Text);
                var p = Enumerable.Range(1, 3).Select(i => F<HPDWGPreview>(f, "hpdwgPreview" + i)).ToArray();
                Assert.Equal(Path.Combine(s, "b.dwg"), p[0].FileName);
                // The three previews show the selected file and the two after it: b and c have
                // images, d has none.
                Assert.NotNull(Img(p[0])); Assert.NotNull(Img(p[1])); Assert.Null(Img(p[2]));
                M(f, "hpdwgPreview_Click", p[2], EventArgs.Empty);
                Assert.Equal("d.dwg", lv.SelectedItems[0].Text);
                // Double-clicking a preview accepts it, and SelectedFile comes back without
                // extension.
                M(f, "hpdwgPreview_DoubleClick", p[1], EventArgs.Empty);
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Equal("c", f.SelectedFile);
            }
        }

        [Fact]
        public void BlockSearchPreviewsFollowTheScrollBar()
        {
            string s = Support();
            // 15 drawings, more than the three previews can show, so the scroll bar has a range.
            foreach (char n in "abcdefghijklmno") Dwg(Path.Combine(s, n + ".dwg"), true);
            using (var f = new dlgBlockSearch())
            {
                f.Show();
                var sb = F<VScrollBar>(f, "vScrollBar1");
                // raised as the scroll bar raises it: Value moves to NewValue after the event
                M(f, "vScrollBar1_Scroll", sb, new ScrollEventArgs(ScrollEventType.SmallIncrement, sb.Value, sb.Value + sb.SmallChange));
                // One small step moves the first preview from a.dwg to d.dwg, three files on.
                Assert.Equal(Path.Combine(s, "d.dwg"), F<HPDWGPreview>(f, "hpdwgPreview1").FileName);
            }
        }

        [Fact]
        public void DwgPreviewFitsStretchesAndRescalesOnResize()
        {
            string a = Path.Combine(Dir, "a.dwg"), bad = Path.Combine(Dir, "x.dwg");
            Dwg(a, true); Dwg(bad, true, 0);
            using (var p = new HPDWGPreview { Size = new Size(90, 90), FileName = a })
            {
                // 36 × 12 fitted into 90 × 90 keeps 3:1, giving 90 × 30.
                Assert.Equal(new Size(90, 30), Img(p).Size);
                p.Size = new Size(64, 64);
                // Resizing re-fits the image: 64 / 3 rounds down to 21.
                Assert.Equal(new Size(64, 21), Img(p).Size);
                p.ShowBitmap(a, true);
                // With the flag set, ShowBitmap stretches the image to the full 64 × 64.
                Assert.Equal(new Size(64, 64), Img(p).Size);
                p.FileName = bad;
                // Loading a file with a broken sentinel clears the image.
                Assert.Null(Img(p));
            }
        }

        [Fact]
        public void CopyProfileRefusesTakenNameAndCopiesProfileObjectsPreviews()
        {
            Preview();
            using (var f = new dlgObjectProfileCopy())
            {
                f.Show();
                var lv = F<ListView>(f, "listViewProfiles");
                lv.Items.Cast<ListViewItem>().First(i => i.Text == "Bebauungsplan (Muster)").Selected = true;
                var t = F<HPTextbox>(f, "hpTextboxNewName");
                // The duplicate-name check ignores case, so the other profile's name in lower case
                // is still refused.
                t.Text = "flächennutzungsplan (muster)";
                Assert.False(F<Button>(f, "buttonSave").Enabled);
                Assert.EndsWith("ist bereits vorhanden!", F<Label>(f, "ftNameInfo").Text);
                t.Text = "Kopie";
                F<HPTextbox>(f, "hpTextboxProfileInfo").Text = "Neu";
                F<Button>(f, "buttonSave").PerformClick();
                // Typed after Save while the copy runs; the stored profile must still carry
                // "Kopie" and "Neu".
                t.Text = "Kopie 2"; F<HPTextbox>(f, "hpTextboxProfileInfo").Text = "Anders"; // typed while the copy runs: the copy keeps what Save was clicked with
                // Waits up to 200 × 20 ms = 4 s for the worker to finish and the list to show the
                // third profile.
                for (int n = 0; n < 200 && (F<BackgroundWorker>(f, "m_BW").IsBusy || lv.Items.Count < 3); n++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                Assert.Equal(3, lv.Items.Count);
            }
            // LEG1 is taken over from the source profile, which identifies the copy together with
            // its name and info.
            string id = Sql("SCObjects.db", "select UNIQUEID from PROFILE where PNAME='Kopie' and INFO='Neu' and LEG1='Festsetzungen'");
            // All 11 objects of the source profile are copied under the new UNIQUEID.
            Assert.Equal("11", Sql("SCObjects.db", "select count(*) from OBJEKTE where UNIQUEID='" + id + "'"));
            Assert.True(File.Exists(Path.Combine(Dir, "GFK", "PREVIEWS", id, "0100010010.DWG")));
        }

        [Fact]
        public void CopyProfileRefusesTheNameOfTheCopyJustMade()
        {
            using (var f = new dlgObjectProfileCopy())
            {
                f.Show();
                var lv = F<ListView>(f, "listViewProfiles");
                lv.Items.Cast<ListViewItem>().First(i => i.Text == "Bebauungsplan (Muster)").Selected = true;
                var t = F<HPTextbox>(f, "hpTextboxNewName");
                t.Text = "Kopie";
                F<Button>(f, "buttonSave").PerformClick();
                for (int n = 0; n < 200 && (F<BackgroundWorker>(f, "m_BW").IsBusy || lv.Items.Count < 3); n++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                // The list was refreshed after the copy, so the name just created now counts as
                // taken.
                lv.Items.Cast<ListViewItem>().First(i => i.Text == "Bebauungsplan (Muster)").Selected = true;
                t.Text = "Kopie";
                Assert.EndsWith("ist bereits vorhanden!", F<Label>(f, "ftNameInfo").Text);
                Assert.False(F<Button>(f, "buttonSave").Enabled);
            }
        }

        [Fact]
        public void ExportProfileWritesOedxWithPreviewsAndPackAndGo()
        {
            // s is the support path, o the export folder and x where the archive is extracted.
            string s = Support(), o = Directory.CreateDirectory(Path.Combine(Dir, "out")).FullName, x = Path.Combine(Dir, "x");
            Preview();
            // Support files the profile's objects can reference; acad.lin is expected to stay out
            // of the export, as OED_LINETYPES.TXT lists only X.LIN.
            File.WriteAllText(Path.Combine(s, "SC_GRUEN.DWG"), "dwg");
            File.WriteAllText(Path.Combine(s, "sc.pat"), "*GRASS, Gras\n0, 0,0, 0,1\n");
            File.WriteAllText(Path.Combine(s, "x.lin"), "*DASHED,Strich\nA,.5,-.25\n");
            File.WriteAllText(Path.Combine(s, "acad.lin"), "*CONTINUOUS,Solid\nA,0\n");
            SCStd.SetUserSetting("FILEOPEN", "EXPORTPROFILE", Dir);
            // The first run exports with pack-and-go, the second without, both into the same
            // folder; Boxes clicks OK on the form that reports the result.
            for (int run = 0; run < 2; run++)
                using (var b = new Boxes(other: g => g.Controls.OfType<Button>().First(c => c.Text == "OK").PerformClick()))
                using (var f = new dlgObjectProfileExport())
                {
                    f.Show();
                    F<HPTextbox>(f, "hpTextboxDirectory").Text = o;
                    // The directory handler is invoked with the text box already filled, so the
                    // chosen folder is o.
                    M(f, "buttonDirectory_Click", null, EventArgs.Empty);
                    F<CheckBox>(f, "checkBoxPackAndGo").Checked = run == 0;
                    F<ListView>(f, "listViewProfiles").Items.Cast<ListViewItem>().First(i => i.SubItems[4].Text == P1).Checked = true;
                    F<Button>(f, "buttonOK").PerformClick();
                    Assert.Equal("Objektprofilexport|Ich habe 1 Objektprofil exportiert.", Assert.Single(b.Seen));
                }
            // The stored folder is o with a trailing "/".
            Assert.Equal(o + "/", SCStd.GetUserSettingAsString("FILEOPEN", "EXPORTPROFILE"));
            // After two runs both the plain name and a "_0" name exist, so neither run overwrote
            // the other's archive.
            Assert.True(File.Exists(Path.Combine(o, "Bebauungsplan (Muster)_0.OEDX")));
            System.IO.Compression.ZipFile.ExtractToDirectory(Path.Combine(o, "Bebauungsplan (Muster).OEDX"), x);
            // Archive text files are read as Windows-1252 and trimmed.
            string T(string n) => File.ReadAllText(Path.Combine(x, n), Encoding.GetEncoding(1252)).Trim();
            Assert.Equal(P1, T("OED_ID.TXT"));
            Assert.Contains("VISUALISIERUNG2=Farbfassung", T("OED_INFO.TXT"));
            Assert.Contains("BESCHREIBUNG=Musterprofil für Bebauungspläne nach BauGB/BauNVO", T("OED_INFO.TXT"));
            Assert.Equal("0100010010.DWG", T("OED_PREVIEW.TXT"));
            // Names as written to the lists: the block and hatch file names keep their case, while
            // the line-type file appears as X.LIN.
            Assert.Equal("SC_GRUEN.DWG|sc.pat|X.LIN", T("OED_BLOCKS.TXT") + "|" + T("OED_HATCHES.TXT") + "|" + T("OED_LINETYPES.TXT"));
            Assert.Contains("<CODE_NR>0300020020</CODE_NR>", T("OED_OBJECTS.XML"));
            Assert.True(new[] { "0100010010.DWG", "SC_GRUEN.DWG", "sc.pat", "X.LIN" }.All(n => File.Exists(Path.Combine(x, n))));
        }

        [Fact]
        public void VisualizationNamesAreCheckedAndSaved()
        {
            using (var f = new dlgProfilesVisualizationNames(P1))
            {
                var t1 = F<HPTextbox>(f, "hpTextboxVisualizationName1"); var t2 = F<HPTextbox>(f, "hpTextboxVisualizationName2"); var ok = F<Button>(f, "buttonOK");
                // The current names are loaded in the constructor, before Show, and both boxes are
                // limited to 30 characters.
                Assert.Equal("Schwarz-/Weiß-Fassung|Farbfassung|30", t1.Text + "|" + t2.Text + "|" + t1.MaxLength);
                Assert.StartsWith("Die Bezeichnungen der beiden Visualisierungstypen dürfen höchstens 30 Zeichen", F<Label>(f, "labelInfo").Text);
                f.Show();
                // A name equal to the other one, ignoring case, disables OK, as does an empty name
                // below.
                t2.Text = "SCHWARZ-/WEIß-FASSUNG";
                Assert.False(ok.Enabled);
                t2.Text = "";
                Assert.False(ok.Enabled);
                t1.Text = "Druck"; t2.Text = "Bildschirm";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
            Assert.Equal("Druck|Bildschirm", Sql("SCObjects.db", "select VISUALISIERUNG1||'|'||VISUALISIERUNG2 from PROFILE where UNIQUEID='" + P1 + "'"));
        }

        [Fact]
        public void ControlTextsComeFromDialogsTable()
        {
            using (var f = new dlgProxySettings())
            {
                var tt = F<ToolTip>(f, "toolTip1");
                // Fills button texts and tooltips from the DIALOGS table in SCSys.db by dialog and
                // control name.
                SCDialogTools.SetControlText("dlgProxySettings", f.Controls, tt);
                Assert.Equal("&Übernehmen|Proxyeinstellungen speichern", f.Controls["buttonSave"].Text + "|" + tt.GetToolTip(f.Controls["buttonSave"]));
                Assert.Equal("Dialog beenden und nicht gespeicherte Daten verwerfen", tt.GetToolTip(f.Controls["button1"]));
            }
            using (var f = new dlgSearch("Suche", "Info", new List<string>()))
            {
                var tt = F<ToolTip>(f, "toolTip1");
                f.Controls["sleSearch"].Text = "x";
                SCDialogTools.SaveControlInfo("dlgSearch", f.Controls, tt);
                Assert.Equal("Volltextsuche|Suchbegriff an beliebiger Stelle im Text finden", Sql("SCSys.db", "select CONTROL_TEXT||'|'||CONTROL_TOOLTIP from DIALOGS where DIALOG_NAME='dlgSearch' and CONTROL_NAME='chkFulltext'"));
                // The search text typed by the user is not stored as the control's text.
                Assert.Equal("", Sql("SCSys.db", "select CONTROL_TEXT from DIALOGS where DIALOG_NAME='dlgSearch' and CONTROL_NAME='sleSearch'"));
                Query("SCSys.db", "update DIALOGS set CONTROL_TEXT='Fulltext' where CONTROL_NAME='chkFulltext'");
                // Saving again after the table was edited keeps the edited text, and
                // SetControlText then applies it; it is called here without a tooltip.
                SCDialogTools.SaveControlInfo("dlgSearch", f.Controls, tt);
                SCDialogTools.SetControlText("dlgSearch", f.Controls);
                Assert.Equal("Fulltext|&OK", f.Controls["chkFulltext"].Text + "|" + f.Controls["pbOK"].Text);
            }
        }

        [Fact]
        public void SearchListFiltersByPrefixOrFullText()
        {
            // One "CODE_NR TYPUS" entry per P1 object in key order, the list the search dialog
            // filters.
            var list = Query("SCObjects.db", "select CODE_NR||' '||TYPUS from OBJEKTE where UNIQUEID='" + P1 + "' order by CODE_NR").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToList();
            using (var f = new dlgSearch("Suche SelraTix-Objekt", "Bitte suchen", list))
            {
                f.Show();
                var t = f.Controls["sleSearch"]; var lb = (ListBox)f.Controls["lbSearch"];
                t.Text = "0300";
                // The prefix 0300 matches the group and its three objects.
                Assert.Equal(4, lb.Items.Count);
                // cSelection follows the first match as the list is filtered.
                Assert.Equal("0300000000 Grünflächen und Bepflanzung", f.cSelection);
                t.Text = "03009";
                // A prefix with no match is refused and the box goes back to the last matching
                // text.
                Assert.Equal("0300", t.Text);
                ((CheckBox)f.Controls["chkFulltext"]).Checked = true;
                // Full-text search ignores case, and "baum" matches two entries.
                t.Text = "baum";
                Assert.Equal(2, lb.Items.Count);
                lb.SelectedIndex = 1;
                ((Button)f.Controls["pbOK"]).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Equal("0300020020 Baum anzupflanzen", f.cSelection);
            }
        }

        [Fact]
        public void AboutBoxShowsCompanyDataAndIgnoresForeignSerial()
        {
            // Boxes answers the serial-number input with a number not meant for this installation.
            using (var b = new Boxes(other: g => { ((dlgInput)g).Input = "X-123"; g.Controls.OfType<Button>().First(c => c.Text == "OK").PerformClick(); }))
            using (var f = new dlgInfo())
            {
                f.Show();
                string T(string n) => F<Control>(f, n).Text;
                // Six labels and links are filled when the form loads.
                Assert.Equal("braraVia GmbH|Musterstraße 1|12345 Musterstadt|support@example.org|www.example.org|selratix.example.org",
                    string.Join("|", new[] { "ftbraraViaName", "ftbraraViaStrasse", "ftbraraViaPLZOrt", "lnkEmail", "lnkbraraViaWeb", "lnkSelraTixWeb" }.Select(T)));
                Assert.Equal("1991-" + DateTime.Today.Year + ", alle Rechte vorbehalten", T("ftCopyright"));
                Assert.Equal("S/N ", T("labelSerial"));
                // Double-clicking the serial label asks for a number; the label stays "S/N " and,
                // as the query below shows, nothing is stored.
                f.GetType().GetMethod("labelSerial_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, null });
                Assert.Equal("S/N ", T("labelSerial"));
            }
            Assert.Null(Sql("SCUsers.db", "select VALUE from SETTINGS where NAME='SERIENNUMMER'"));
        }

        [Fact]
        public void LicenceReminderStoresChoiceOrAsksForRegistration()
        {
            // Returns null while no reminder choice has been stored.
            string R() => Sql("SCUsers.db", "select VALUE from SETTINGS where CATEGORIE='REGISTRIERUNG' and NAME='ERINNERUNG'");
            using (var f = new dlgRegistrationRemember { Info = "Noch 3 Tage", Days = 3 })
            {
                f.Show();
                // With only 3 days left the option to suppress reminders is disabled.
                Assert.False(F<RadioButton>(f, "radioButtonSupress").Enabled);
                F<Button>(f, "buttonYes").PerformClick();
                Assert.Equal(DialogResult.Yes, f.DialogResult);
                // Yes, to register now, returns DialogResult.Yes and stores no reminder choice.
                Assert.Null(R());
            }
            // Each radio with the value it is expected to store in ERINNERUNG when the dialog
            // closes with DialogResult.No.
            foreach (var (radio, value) in new[] { ("radioButtonSupress", "99"), ("radioButtonRemind", "1") })
                using (var f = new dlgRegistrationRemember { Days = 30 })
                {
                    f.Show();
                    F<RadioButton>(f, radio).Checked = true;
                    F<Button>(f, "buttonYes").PerformClick();
                    Assert.Equal(DialogResult.No, f.DialogResult);
                    Assert.Equal(value, R());
                }
        }
    }
}
