/*
 * Tests for the CAD profile manager window, run against a data folder, settings database and
 * registry tree that each test instance builds for itself. The constructor writes the SETTINGS
 * rows and the product keys under a unique registry root, then points the library at the data
 * folder. Each test builds the window and drives its tree, check boxes and buttons through the
 * control lookup helper. It then reads the result back from the registry and the CAD settings.
 * Dispose removes every trace: the registry trees, the locator file, pooled SQLite connections and
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SCCADManager;
using SCStandard;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SCCADManager started as Main does, on a temp data folder (DBK/SCSys.db, found through selratix.xml next to
    /// SCStandard.dll) and on AutoCAD/BricsCAD registry keys below a test-only root in HKLM and HKCU.
    /// </summary>
    public class SCCADManagerTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance: xUnit creates a new instance for every test, so tests
        /// never see each other's databases or shortcuts.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "sccad_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Unique root used in both HKLM and HKCU. All test keys sit below it, so Dispose can
        /// remove everything with two subtree deletes.
        /// </summary>
        readonly string root = @"Software\SCCADTest" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Fixed path next to the library assembly, shared by all instances. It is rewritten in
        /// every constructor and deleted in every Dispose, so tests using it must not overlap.
        /// </summary>
        readonly string xml = Path.Combine(Path.GetDirectoryName(typeof(SCStd).Assembly.Location), "selratix.xml");
        /// <summary>
        /// Kept so Dispose can put the variable back. If it was unset this is null, and setting
        /// null removes the variable again.
        /// </summary>
        readonly string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
        string acad, bcad, sys, users, acadProfiles;

        public SCCADManagerTests()
        {
            // The acad and bcad folders act as install directories for the two products. USR is
            // the support folder that the <DATADIR>USR setting resolves to. desk receives the
            // desktop shortcut.
            acad = D("acad"); bcad = D("bcad"); D("USR"); D("desk");
            // Only the path of SCUsers.db is set here. The file itself appears only when a test
            // calls Settings(users), as the reset test does.
            sys = Path.Combine(D("DBK"), "SCSys.db"); users = Path.Combine(dir, "DBK", "SCUsers.db");
            // A real icon file, so loading ProductIcon succeeds. The no-icon test renames it away.
            using (var fs = File.Create(Path.Combine(acad, "acad.ico"))) SystemIcons.Application.Save(fs);
            File.Copy(Path.Combine(acad, "acad.ico"), Path.Combine(bcad, "bricscad.ico"));
            // Schema metadata next to the data tables. SETTINGS is registered as table 1, and its
            // columns are entered into STRUCTURE just below. FOREIGNKEY and UNIQUE_FIELDS stay
            // empty.
            Sql(sys, "create table TABLES (ID integer primary key, NAME text); create table FOREIGNKEY (TABLE_ID integer, FIELDNAME text, FOREIGNTABLE text);" +
                "create table STRUCTURE (TABLE_ID integer, NAME text, TYPE text, DEFAULT_VALUE text, IS_PRIMARYKEY boolean, NOT_NULL boolean, IS_UNIQUE boolean);" +
                "create table UNIQUE_FIELDS (TABLE_ID integer, UNIQUE_FIELDS text); insert into TABLES values (1, 'SETTINGS')");
            // Creates the SETTINGS table that table 1 in TABLES describes.
            Settings(sys);
            // Describes the five value columns of SETTINGS: POSITION as INTEGER, the rest as TEXT,
            // with no default and no key, not-null or unique flag. The autoincrement ID is not
            // listed.
            foreach (var f in new[] { "CATEGORIE", "NAME", "VALUE", "USERNAME", "POSITION" })
                Sql(sys, "insert into STRUCTURE values (1, @0, @1, null, 0, 0, 0)", f, f == "POSITION" ? "INTEGER" : "TEXT");
            // Flat triples of category, name and value. VERSION 18 ends up in the profile and
            // shortcut names asserted later. D("prg") creates the program folder while the array
            // is built. Both registry-key settings point below the test root. The CADSTART
            // template's <profilname> becomes the profile name, giving the asserted start
            // parameter /p "SelraTix18" with a trailing space.
            string[] s = { "ALLGEMEIN", "VERSION", "18", "VERZEICHNISSE", "PROGRAMDIR", D("prg"), "SUPPORTPFAD", "01", "<DATADIR>USR",
                "CAD", "ACADREGISTRYKEY", root + @"\Autodesk\AutoCAD", "CAD", "BRICSCADREGISTRYKEY", root + @"\Bricsys\Bricscad",
                "CAD", "ACADPRODUCTIDVERSIONS", "F_4", "CAD", "ACADPRODUCTIDNAMES", "001_002", "CAD", "BRICSCADVERSIONS", "V20",
                "CAD", "ACADEXENAME", "acad.exe", "CAD", "BRICSCADEXENAME", "bricscad.exe", "CAD", "ACADBASEPROFILE", "<<Unnamed Profile>>",
                "CADSTART", "ACAD-F001", "/p \"<profilname>\"" };
            // Steps through the array three at a time: 36 entries give 12 rows with POSITION 0, 3,
            // …, 33, all with an empty USERNAME.
            for (int i = 0; i < s.Length; i += 3) Sql(sys, "insert into SETTINGS (CATEGORIE, NAME, VALUE, USERNAME, POSITION) values (@0, @1, @2, '', @3)", s[i], s[i + 1], s[i + 2], i);
            // Machine-wide product key. ProductName becomes the tree node text, and AcadLocation
            // joined with ACADEXENAME gives the asserted PROGRAMMSTART. The tests expect this
            // release key to land under a node keyed "2016".
            Reg(Registry.LocalMachine, @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407", "ProductName", "AutoCAD 2016 - Deutsch", "AcadLocation", acad, "ProductIcon", Path.Combine(acad, "acad.ico"));
            acadProfiles = root + @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407\Profiles";
            // Search path of the base profile that ACADBASEPROFILE names. The profile created from
            // it is expected to read dir\USR;C:\ACAD\Support;: the data folder's USR comes first,
            // the second old entry is gone, and a semicolon closes the list.
            Reg(Registry.CurrentUser, @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407\Profiles\<<Unnamed Profile>>\General", "ACAD", @"C:\ACAD\Support;C:\SelraTix17\USR");
            Reg(Registry.CurrentUser, @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407\Profiles\<<Unnamed Profile>>\Variables", "TRUSTEDPATHS", ";");
            // InstallDir plus BRICSCADEXENAME gives the expected start program. FullVersion and
            // the en_US key show up together in the node text "Bricscad 20.2.10 en".
            Reg(Registry.LocalMachine, @"\Bricsys\Bricscad\V20x64\en_US", "InstallDir", bcad, "FullVersion", "20.2.10");
            Reg(Registry.CurrentUser, @"\Bricsys\Bricscad\V20x64\en_US", "FullVersion", "20.2.10");
            // Base search path. The new profile is expected to put the data folder's USR in front,
            // with no trailing semicolon.
            Reg(Registry.CurrentUser, @"\Bricsys\Bricscad\V20x64\en_US\Profiles\Default\Config", "SRCHPATH", @"C:\Bricscad\Support");
            File.WriteAllText(xml, "<SelraTix><DataDir>" + dir + "</DataDir></SelraTix>");
            // Resets the private static so the library reads the locator file written just above.
            // The null target is allowed because the property is static.
            typeof(SCStd).GetProperty("DataDir", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null); // cached by earlier tests
            // Redirects the desktop folder that Mono resolves, so the shortcut lands in dir/desk,
            // where the AutoCAD test checks for it.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(dir, "desk"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
            // Passing false means a missing subtree does not throw, so Dispose also works after a
            // constructor that failed early.
            Registry.LocalMachine.DeleteSubKeyTree(root, false);
            Registry.CurrentUser.DeleteSubKeyTree(root, false);
            File.Delete(xml);
            // Pooled connections keep the .db files open. Without this, the recursive delete below
            // can fail on files that are still in use.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Creates the subfolder if needed (existing ones are left alone) and returns its full
        /// path, so calls can be nested inside expressions.
        /// </summary>
        string D(string name) => Directory.CreateDirectory(Path.Combine(dir, name)).FullName;

        static void Sql(string db, string sql, params object[] v)
        {
            using (var c = new SQLiteConnection("Data Source=" + db))
            {
                c.Open();
                var cmd = new SQLiteCommand(sql, c);
                for (int i = 0; i < v.Length; i++) cmd.Parameters.AddWithValue("@" + i, v[i]);
                cmd.ExecuteNonQuery();
            }
        }

        static void Settings(string db) => Sql(db, "create table SETTINGS (ID integer primary key autoincrement, CATEGORIE text, NAME text, VALUE text, USERNAME text, POSITION integer)");

        /// <summary>
        /// Takes name/value pairs after the key, so the count must be even. CreateSubKey also opens
        /// an existing key, which lets a later call add or overwrite values, as the no-icon test
        /// does.
        /// </summary>
        void Reg(RegistryKey hive, string key, params string[] nv)
        {
            using (var k = hive.CreateSubKey(root + key))
                for (int i = 0; i < nv.Length; i += 2) k.SetValue(nv[i], nv[i + 1]);
        }

        /// <summary>
        /// Searches all nested controls by name and casts the first hit. A missing name throws an
        /// index exception.
        /// </summary>
        static T C<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

        /// <summary>
        /// Looks only under HKCU and returns null when the key or the value is missing.
        /// </summary>
        static object Value(string key, string name) => Registry.CurrentUser.OpenSubKey(key)?.GetValue(name);

        static string Setting(string name) => SCStd.GetUserSettingAsString("CAD", name);

        /// <summary>Shows the form, selects the product node, ticks the manager and desktop boxes and saves.</summary>
        static void Save(Form f, string product, Action change = null)
        {
            // Showing the form first lets the selection and clicks below run with created
            // controls.
            f.Show();
            var tv = C<TreeView>(f, "treeViewCADVersions");
            // Node keys equal the product names, so Find locates the product node at any depth.
            tv.SelectedNode = tv.Nodes.Find(product, true)[0];
            // The optional edit runs after the product is selected and before the boxes are
            // ticked, so it fills the fields of that product.
            change?.Invoke();
            C<CheckBox>(f, "checkBoxStandard").Checked = true;
            C<CheckBox>(f, "checkBoxDesktop").Checked = true;
            C<Button>(f, "buttonConfig").PerformClick();
        }

        [Fact]
        public void DetectsInstalledPlatformsInTree()
        {
            // Boxes is disposed last, after the window, so anything the window shows while closing
            // is still recorded.
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                var tv = C<TreeView>(f, "treeViewCADVersions");
                var vendors = tv.Nodes[0].Nodes;
                // The root's children are the vendor nodes. Their texts are trimmed before
                // comparison.
                Assert.Equal(new[] { "Autodesk", "Bricsys" }, vendors.Cast<TreeNode>().Select(n => n.Text.Trim()));
                // Product nodes hang below release nodes keyed "2016" and "BRICSCAD_V20".
                Assert.Equal("AutoCAD 2016 - Deutsch", vendors[0].Nodes["2016"].Nodes[0].Text);
                Assert.Equal("Bricscad 20.2.10 en", vendors[1].Nodes["BRICSCAD_V20"].Nodes[0].Text);
                // Five images in all. When both product icon files are unusable the count drops by
                // two, to the 3 asserted in the next test.
                Assert.Equal(5, tv.ImageList.Images.Count);
                Assert.Empty(b.Seen);
            }
        }

        [Fact]
        public void DetectsPlatformsWithoutIconFile()
        {
            // The ProductIcon value now names a PNG and the other product has no icon file at all.
            // The tree must still load, and the save must still work without any message box.
            File.Move(Path.Combine(acad, "acad.ico"), Path.Combine(acad, "acad.png"));
            Reg(Registry.LocalMachine, @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407", "ProductIcon", Path.Combine(acad, "acad.png"));
            File.Delete(Path.Combine(bcad, "bricscad.ico"));
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                Assert.Equal(3, C<TreeView>(f, "treeViewCADVersions").ImageList.Images.Count);
                Save(f, "AutoCAD 2016 - Deutsch");
                Assert.Empty(b.Seen);
            }
            Assert.Equal("AutoCAD 2016 - Deutsch", Setting("PRODUCT"));
        }

        [Fact]
        public void CreatesAutoCadProfileSettingsAndShortcut()
        {
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                Save(f, "AutoCAD 2016 - Deutsch");
                Assert.Empty(b.Seen);
                // Save ticks checkBoxStandard again after this edit, so the box changes state on
                // the already-marked node before the second save.
                Save(f, "AutoCAD 2016 - Deutsch", () => C<CheckBox>(f, "checkBoxStandard").Checked = false); // again on the marked node
                Assert.Equal("AutoCAD 2016 - Deutsch", Setting("PRODUCT"));
                // The saved product's node gets a "* " prefix.
                Assert.Equal("* AutoCAD 2016 - Deutsch", C<TreeView>(f, "treeViewCADVersions").SelectedNode.Text);
            }
            string p = acadProfiles + @"\SelraTix18";
            Assert.Equal(dir + @"\USR;C:\ACAD\Support;", Value(p + @"\General", "ACAD"));
            // The new profile's trusted paths are the data folder and the program folder, each
            // followed by \...; and the base profile's lone ";" is not carried over.
            Assert.Equal(dir + @"\...;" + Path.Combine(dir, "prg") + @"\...;", Value(p + @"\Variables", "TRUSTEDPATHS"));
            Assert.Equal(Path.Combine(dir, "USR"), Value(p + @"\General", "TEMPLATEPATH"));
            Assert.Equal("0", Value(p + @"\Variables", "STARTMODE"));
            Assert.Equal("AutoCAD 2016 - Deutsch", Setting("PLATFORMNAME"));
            Assert.Equal(Path.Combine(acad, "acad.exe"), Setting("PROGRAMMSTART"));
            Assert.Equal("/p \"SelraTix18\" ", Setting("STARTPARAMETER"));
            Assert.True(File.Exists(Path.Combine(dir, "desk", "SelraTix18 auf Basis von AutoCAD 2016 - Deutsch.lnk")));
        }

        [Fact]
        public void CreatesBricscadProfileWithChosenTemplateAndPlotStyleFolder()
        {
            // The template's folder does not need to exist. TEMPLATEPATH is expected to get the
            // folder and BASEFILE only the file name.
            string dwt = Path.Combine(dir, "vorlagen", "plan.dwt"), ctb = Path.Combine(dir, "ctb");
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                Save(f, "Bricscad 20.2.10 en", () =>
                {
                    C<TextBox>(f, "textBoxTemplate").Text = dwt;
                    C<RadioButton>(f, "radioButtonFixedDirectory").Checked = true;
                    C<TextBox>(f, "textBoxPlotstyle").Text = ctb;
                });
                Assert.Empty(b.Seen);
            }
            string cfg = root + @"\Bricsys\Bricscad\V20x64\en_US\Profiles\SelraTix18\Config";
            Assert.Equal(dir + @"\USR;C:\Bricscad\Support", Value(cfg, "SRCHPATH"));
            Assert.Equal(Path.Combine(dir, "vorlagen"), Value(cfg, "TEMPLATEPATH"));
            Assert.Equal("plan.dwt", Value(cfg, "BASEFILE"));
            Assert.Equal(ctb, Value(cfg, "PLOTSTYLEPATH"));
            // Choosing the fixed-directory radio button is stored as "2".
            Assert.Equal("2", Setting("PLOTSTYLEDIRECTORY"));
            Assert.Equal(Path.Combine(bcad, "bricscad.exe"), Setting("PROGRAMMSTART"));
        }

        [Fact]
        public void ResetCadSilentDeletesProfileAndCadSettingsOnly()
        {
            // USERNAME must match the short user name, or the settings calls would not find these
            // rows.
            string user = SCStd.ShortUserName();
            Settings(users);
            // Each entry splits into category, name and value, and the user is appended, filling
            // @0 to @3. The language row lies outside CAD and must survive the reset.
            foreach (var nv in new[] { "CAD|PROFILE_REGISTRYKEY|" + acadProfiles, "CAD|CADUSERPROFILE|SelraTix18", "CAD|PLATFORMNAME|AutoCAD", "ALLGEMEIN|SPRACHE|de" })
                Sql(users, "insert into SETTINGS (CATEGORIE, NAME, VALUE, USERNAME) values (@0, @1, @2, @3)", nv.Split('|').Concat(new[] { user }).ToArray());
            // The profile that PROFILE_REGISTRYKEY and CADUSERPROFILE point to, and the one the
            // reset must delete.
            Reg(Registry.CurrentUser, @"\Autodesk\AutoCAD\R20.1\ACAD-F001:407\Profiles\SelraTix18\General", "ACAD", "x");
            using (var b = new Boxes())
            using (new SCCADManager_Mainwindow(new[] { "/resetcad", "/silent" }))
                Assert.Empty(b.Seen);
            Assert.Null(Registry.CurrentUser.OpenSubKey(acadProfiles + @"\SelraTix18"));
            // The base profile next to it must stay.
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(acadProfiles + @"\<<Unnamed Profile>>"));
            Assert.Equal("", Setting("PLATFORMNAME"));
            Assert.Equal("de", SCStd.GetUserSettingAsString("ALLGEMEIN", "SPRACHE"));
        }

        [Fact]
        public void HelpParameterShowsValidParameters()
        {
            using (var b = new Boxes())
            using (new SCCADManager_Mainwindow(new[] { "/?" }))
                Assert.StartsWith("Befehlszeilenparameter|Gültige Befehlszeilenparameter sind:\n/RESETCAD", Assert.Single(b.Seen));
        }

        [Fact]
        public void AboutBoxDecodesBuildDateFromVersion()
        {
            var asm = typeof(SCCADManager_Mainwindow).Assembly;
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                f.Show();
                C<StatusStrip>(f, "statusStrip").Items["toolStripStatusLabelVersion"].PerformClick();
                // The expected text uses the assembly version's build number and the file's last
                // write date.
                Assert.Contains("Version: 18.0\nBuild: " + asm.GetName().Version.Build, Assert.Single(b.Seen));
                Assert.Contains("vom " + File.GetLastWriteTime(asm.Location).ToShortDateString(), b.Seen[0]);
            }
        }

        [Fact]
        public void AutoCadExeNameUsesAcadSetting()
        {
            using (var b = new Boxes())
            using (var f = new SCCADManager_Mainwindow(new string[0]))
            {
                var tv = C<TreeView>(f, "treeViewCADVersions");
                tv.SelectedNode = tv.Nodes.Find("AutoCAD 2016 - Deutsch", true)[0];
                // The private method is found by reflection. Given "AUTODESK", it must return
                // AcadLocation joined with ACADEXENAME.
                var exe = typeof(SCCADManager_Mainwindow).GetMethod("GetCADExeName", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal(Path.Combine(acad, "acad.exe"), exe.Invoke(f, new object[] { "AUTODESK" }));
            }
        }
    }
}
