using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;
using Xunit;
using braraVia.AutoCAD;
using braraVia.LTM;

namespace Tests
{
  // Layer themes manager (014 + 038): themes under the layer table's extension dictionary, templates as XML, from the host.
  public class BraraViaLTMTests : PlugInEnv
  {
    string Host(string dxf, params string[] lines) => AcadHost.Run(_dir, Path.Combine(_dir, dxf) + " /ld braraVia.dll", lines);

    static void Layers(Database db)
    {
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
        foreach (var n in new[] { "WALLS", "DOORS" }) { var l = new LayerTableRecord { Name = n }; lt.Add(l); tr.AddNewlyCreatedDBObject(l, true); }
        var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
        var xr = new BlockTableRecord { Name = "XR", PathName = "xr.dwg" }; bt.Add(xr); tr.AddNewlyCreatedDBObject(xr, true);
        tr.Commit();
      }
    }

    // b.dxf: layers and an xref; a.dxf: the same with theme "Plan" (a group, the standard group, layer state, xref link).
    // Returns the handle of the group's Xrecord.
    string Drawings()
    {
      var db = new Database(true, true);
      Layers(db);
      db.SaveAs(Path.Combine(_dir, "b.dxf"), DwgVersion.Current);
      var ltm = LayerThemesManager.Get(db);
      string h;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
        var theme = ExtDic.GetOrCreateDictionary(tr, (DBDictionary)tr.GetObject(ltm.Themes, OpenMode.ForWrite), "Plan");
        var groups = ExtDic.GetOrCreateDictionary(tr, theme, "Groups");
        var g = ExtDic.GetOrCreateXrecord(tr, groups, "Wände");
        g.Data = new ResultBuffer(new TypedValue(1, "Mauern"), new TypedValue(62, (short)1), new TypedValue(330, lt["WALLS"]));
        ExtDic.GetOrCreateXrecord(tr, groups, LayerThemesManager.StandardLayerGroupName).Data = new ResultBuffer(new TypedValue(330, lt["DOORS"]));
        var rb = new ResultBuffer(new TypedValue(1, "Grundriss"), new TypedValue(72, (short)1), new TypedValue(341, LayerState.Create("Plan", db, tr)), new TypedValue(330, g.ObjectId));
        foreach (ObjectId x in XrefLayerGroup.List(theme.ObjectId, tr)) rb.Add(new TypedValue(330, x));
        ExtDic.GetOrCreateXrecord(tr, theme, "Properties").Data = rb;
        h = g.Handle.ToString();
        tr.Commit();
      }
      db.SaveAs(Path.Combine(_dir, "a.dxf"), DwgVersion.Current);
      return h;
    }

    static string Themes(string xml) => XDocument.Load(xml).Root.Element("ScDbLayerThemes").ToString();

    // ltm_export_template, ltm_import_getnames, ltm_import_template: a theme exported and imported into another drawing
    // exports the same again; a theme name already there is not imported twice.
    [Fact]
    public void ExportImport_RoundTrip()
    {
      Drawings();
      string a = Path.Combine(_dir, "a.xml"), b = Path.Combine(_dir, "b.xml");
      string o = Host("a.dxf", "(ltm_export_template \"Plan\" \"" + a + "\")", "(ltm_import_getnames \"" + a + "\")");
      Assert.Contains("\nT\n", o);
      Assert.Contains("(\"Plan\")", o);
      o = Host("b.dxf", "(ltm_import_template \"" + a + "\" \"Plan\")", "(ltm_import_template \"" + a + "\" \"Plan\")", "(ltm_export_template \"Plan\" \"" + b + "\")");
      Assert.Matches("<Entity name: [0-9a-f]+>\n.*\nnil\n.*\nT\n", o);
      Assert.Contains("<property gc=\"341\" type=\"state\">IXVATRO_Plan</property>", File.ReadAllText(a));
      Assert.Equal(Themes(a), Themes(b));
    }

    // ltm_data_set writes the (code . value) pairs, or (code value) lists, it is given as the Xrecord's data (a list of two
    // numbers reaches it as a point, as in AutoCAD).
    // Known faults: it returned nil even after it had written the Xrecord; the pairs' values were lost (each item went in under
    // its LISP type code, a dotted pair was never closed).
    [Fact]
    public void DataSet_WritesTheGivenPairs()
    {
      string h = Drawings(), c = Path.Combine(_dir, "c.dxf"), d = Path.Combine(_dir, "d.dxf");
      string o = Host("a.dxf", "(ltm_data_set (handent \"" + h + "\") '((1 . \"Neu\") (62 . 7)))", "SAVEAS " + c, "(ltm_data_set (handent \"" + h + "\") '((1 \"Drei\") (8 \"Mauern\")))", "SAVEAS " + d);
      Assert.Equal(2, o.Split(new[] { "\nT\n" }, StringSplitOptions.None).Length - 1);
      Assert.Equal("  1 Neu  62 7 ", Data(c, h));
      Assert.Equal("  1 Drei   8 Mauern ", Data(d, h));
    }

    // The data of the Xrecord <c>h</c> in the saved drawing <c>dxf</c>: its groups after the 280 flag, up to the next object.
    static string Data(string dxf, string h) =>
      Regex.Match(File.ReadAllText(dxf), "XRECORD\r\n  5\r\n" + h + "\r\n(?:.+\r\n)*?280\r\n1\r\n((?:.+\r\n)*?)  0\r\n").Groups[1].Value.Replace("\r\n", " ");

    // IxvaTroTest, IxvaTroRegister / ltm_register, IxvaTroUnRegister / ltm_unregister: the load entry under HKCU.
    [Fact]
    public void Register_UnRegister()
    {
      Drawings();
      string key = AcadApp.AcadKey + "\\Applications\\braraVia";
      try
      {
        Host("b.dxf", "IxvaTroTest", "IxvaTroRegister");
        using (var k = Registry.CurrentUser.OpenSubKey(key))
          Assert.EndsWith("braraVia.dll", (string)k.GetValue("LOADER"));
        Host("b.dxf", "(ltm_unregister)");
        Assert.Null(Registry.CurrentUser.OpenSubKey(key));
      }
      finally { Registry.CurrentUser.DeleteSubKeyTree(key, false); }
    }

    // Import rules: groups are made first, then their data (a group may name another group); every layer of the drawing
    // goes to the standard group; the theme gets a layer state IXVATRO_<name> (341); with 72 = 1 each xref gets a record
    // named after the theme's handle, linked from the theme properties.
    [Fact]
    public void Import_GroupsLayersStateXrefs()
    {
      string xml = Path.Combine(_dir, "t.xml");
      File.WriteAllText(xml, "<IxvaTroExportFile version=\"3.0\"><ScDbLayerThemes><ScDbLayerTheme name=\"T\"><ThemeProperties>" +
        "<property gc=\"72\" type=\"integer\">1</property><property gc=\"341\" type=\"state\">x</property><property gc=\"330\" type=\"group\">B</property>" +
        "</ThemeProperties><ScDbLayerGroups><ScDbLayerGroup name=\"A\"><property gc=\"330\" type=\"group\">B</property></ScDbLayerGroup>" +
        "<ScDbLayerGroup name=\"B\" /><ScDbLayerGroup name=\"nicht zugeordnete Layer\" /></ScDbLayerGroups></ScDbLayerTheme></ScDbLayerThemes></IxvaTroExportFile>");
      Document doc = Application.DocumentManager.Add(null);
      try
      {
        Database db = doc.Database;
        Layers(db);
        ObjectId theme = LTMExportFile.Import(xml, "Neu");
        Assert.False(theme.IsNull);
        using (var tr = db.TransactionManager.StartTransaction())
        {
          Func<ObjectId, TypedValue[]> data = id => ((Xrecord)tr.GetObject(id, OpenMode.ForRead)).Data.AsArray();
          var groups = (DBDictionary)tr.GetObject(((DBDictionary)tr.GetObject(theme, OpenMode.ForRead)).GetAt("Groups"), OpenMode.ForRead);
          Assert.Equal(groups.GetAt("B"), data(groups.GetAt("A")).Single().Value);
          Assert.Equal(new[] { "0", "WALLS", "DOORS" }, data(groups.GetAt("nicht zugeordnete Layer")).Select(v => ((LayerTableRecord)tr.GetObject((ObjectId)v.Value, OpenMode.ForRead)).Name));
          var props = data(((DBDictionary)tr.GetObject(theme, OpenMode.ForRead)).GetAt("Properties"));
          Assert.Equal("IXVATRO_Neu", ExtDic.GetName((Xrecord)tr.GetObject((ObjectId)props[1].Value, OpenMode.ForRead)));
          Assert.Equal(groups.GetAt("B"), props[2].Value);
          var xref = (Xrecord)tr.GetObject((ObjectId)props[3].Value, OpenMode.ForRead);
          Assert.Equal(theme.Handle.Value.ToString("X"), ExtDic.GetName(xref));
          Assert.Equal("XR", XrefLayerGroup.GetName(xref, tr));
        }
      }
      finally { doc.CloseAndDiscard(); }
    }

    // Export data: an id of a linetype is written as type ltype with its name; a property without a value as empty text.
    // Known faults: the linetype's class name was taken as AcDbLinetype, so it became an empty placeholder; a null value threw.
    [Fact]
    public void ExportProperties_LinetypeAndEmptyValue()
    {
      var db = new Database(true, true);
      using (var tr = db.TransactionManager.StartTransaction())
      {
        var x = ExtDic.GetOrCreateXrecord(tr, (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite), "L");
        x.Data = new ResultBuffer(new TypedValue(330, ((LayerTableRecord)tr.GetObject(db.LayerZero, OpenMode.ForRead)).LinetypeObjectId));
        var p = new LTMExportProperties(x, false, tr).Single();
        Assert.Equal(("ltype", "Continuous"), (p.Type, p.Value));
      }
      Assert.Equal("", new LTMExportProperty(1, "char", null).ValueData);
    }

    // RemoveMissingLayers drops a null layer pointer (330) with the values up to the next 330. Known fault: for a null
    // pointer that was the first 330 it removed nothing and never returned.
    [Fact]
    public void RemoveMissingLayers_DropsTheRunOfANullPointer()
    {
      var db = new Database(true, true);
      var v = new GCValues();
      v.Add(DxfCode.SoftPointerId, ObjectId.Null); v.Add(DxfCode.Text, "weg"); v.Add(DxfCode.SoftPointerId, db.LayerZero);
      Assert.True(System.Threading.Tasks.Task.Run(() => v.RemoveMissingLayers()).Wait(5000));
      Assert.Equal(new object[] { db.LayerZero }, v.ToResultBuffer().AsArray().Select(tv => tv.Value));
    }
  }
}
