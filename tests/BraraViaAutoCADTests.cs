using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Xunit;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace Tests
{
  // braraVia.AutoCAD (029): EED, extension dictionaries, settings kept in a drawing, LISP argument lists.
  public class BraraViaAutoCADTests : IDisposable
  {
    readonly Document _doc = Application.DocumentManager.Add(null);

    public void Dispose() => _doc.CloseAndDiscard();

    // Not TransactionHelper.Run: it swallows exceptions, failed asserts included.
    void Run(Action<Transaction> work)
    {
      using (Transaction tr = _doc.Database.TransactionManager.StartTransaction())
      {
        work(tr);
        tr.Commit();
      }
    }

    ObjectId AddLine()
    {
      ObjectId id = ObjectId.Null;
      Run(tr =>
      {
        var ms = (BlockTableRecord)tr.GetObject(_doc.Database.CurrentSpaceId, OpenMode.ForWrite);
        var l = new Line();
        ms.AppendEntity(l);
        tr.AddNewlyCreatedDBObject(l, true);
        id = l.ObjectId;
      });
      return id;
    }

    // What ScObj reads (FirstGC1000/Has) and QuantityReport strips (DeleteAllOfSc).
    // Known fault: Delete wrapped the 1001 group in LISP list markers (and used -3), so it removed nothing.
    [Fact]
    public void Eed_ReadDeleteAndStrip()
    {
      EED.RegApp("SelraTix_NT");
      EED.RegApp(_doc, "SC_NUMMER");
      EED.RegApp("KEEP");
      ObjectId id = AddLine();
      Run(tr =>
      {
        var e = (Entity)tr.GetObject(id, OpenMode.ForWrite);
        e.XData = new ResultBuffer(new TypedValue(1001, "SelraTix_NT"), new TypedValue(1000, "A1"),
          new TypedValue(1001, "SC_NUMMER"), new TypedValue(1070, (short)1), new TypedValue(1000, "42"), new TypedValue(1001, "KEEP"), new TypedValue(1000, "k"));
      });
      Run(tr =>
      {
        var e = (Entity)tr.GetObject(id, OpenMode.ForRead);
        Assert.Equal("42", EED.FirstGC1000(e, "SC_NUMMER"));
        Assert.Null(EED.FirstGC1000(e, "NIX"));
        Assert.True(EED.Delete(e, "SC_NUMMER"));
        Assert.False(EED.Has(e, "SC_NUMMER"));
        Assert.True(EED.DeleteAllOfSc(e));
        Assert.False(EED.Has(e, "SelraTix_NT"));
        Assert.Equal("k", EED.FirstGC1000(e, "KEEP"));
        Assert.False(e.IsWriteEnabled);
      });
    }

    // An xref's layer-theme group (XrefLayerGroup) and LTM's export names: extension dictionary, sub dictionary, xrecord.
    [Fact]
    public void ExtDic_ExtensionDictionaryXrecords()
    {
      ObjectId id = AddLine();
      Run(tr =>
      {
        var e = tr.GetObject(id, OpenMode.ForWrite);
        var ext = (DBDictionary)tr.GetObject(ExtDic.GetOrCreateExtensionDictionary(e), OpenMode.ForWrite);
        DBDictionary d = ExtDic.GetOrCreateDictionary(tr, ext, "ScDbLayerthemes");
        Xrecord x = ExtDic.GetOrCreateXrecord(tr, d, "Gruppe");
        Assert.Equal("ScDbLayerthemes", ExtDic.GetName(d));
        Assert.Equal("Gruppe", ExtDic.GetName(x));
        Assert.Null(ExtDic.GetOrCreateDictionary(tr, d, "Gruppe"));
        Assert.Equal(x.ObjectId, ExtDic.GetXrecord(tr, d, "Gruppe").ObjectId);
        // a missing or mistyped value gives the default, which is stored
        Assert.Equal((short)7, ExtDic.GetFirstValue(tr, d, "N", (short)7));
        Assert.Equal((short)7, ExtDic.GetFirstValue(tr, d, "N", (short)9));
        Assert.Equal("a", ExtDic.GetFirstValue(tr, d, "N", "a"));
        Assert.Equal("a", ExtDic.GetFirstValue(tr, d, "N"));
      });
    }

    // A key that holds a sub dictionary, not an xrecord: the first value is the default and nothing is written.
    [Fact]
    public void ExtDic_FirstValueOfAKeyHoldingADictionary()
    {
      ObjectId id = AddLine();
      Run(tr =>
      {
        var e = tr.GetObject(id, OpenMode.ForWrite);
        var ext = (DBDictionary)tr.GetObject(ExtDic.GetOrCreateExtensionDictionary(e), OpenMode.ForWrite);
        DBDictionary d = ExtDic.GetOrCreateDictionary(tr, ext, "ScDbLayerthemes");
        ExtDic.GetOrCreateDictionary(tr, d, "Gruppe");
        Assert.Equal((short)7, ExtDic.GetFirstValue(tr, d, "Gruppe", (short)7));
        ExtDic.SetFirstValue(tr, d, "Gruppe", (short)9);
        Assert.NotNull(ExtDic.GetOrCreateDictionary(tr, d, "Gruppe"));
      });
    }

    // A Run from a Modified handler while TransactionHelper commits: it reports whether its work ran, and the commit stays marked.
    [Fact]
    public void TransactionHelper_RunDuringCommit()
    {
      ObjectId id = AddLine();
      bool inner = false, called = false, committing = false;
      Line l = null;
      Run(tr => l = (Line)tr.GetObject(id, OpenMode.ForRead));
      EventHandler h = (s, e) => { inner = TransactionHelper.Run(_doc.Database.TransactionManager, tr => called = true); committing = TransactionHelper.CommittingInProgress; };
      l.Modified += h;
      try
      {
        Assert.True(TransactionHelper.Run(_doc.Database.TransactionManager, tr => ((Line)tr.GetObject(id, OpenMode.ForWrite)).ColorIndex = 1));
      }
      finally { l.Modified -= h; }
      Assert.Equal(called, inner);
      Assert.True(committing);
      Assert.False(TransactionHelper.CommittingInProgress);
    }

    // The cleanup dialog saves its settings into the drawing; they come back after save and reopen.
    [Fact]
    public void CleanupSettings_SavedInDrawing_SurviveReopen()
    {
      Assert.Equal(CleanupSettings.Standard, CleanupSettings.FromDwg);
      CleanupSettings s = CleanupSettings.Standard;
      s.AngleOfArcSegments = -7.5;
      s.CleanUpPolylines = false;
      s.ToleranceDoubled = 0.25;
      s.Save();
      string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bvacad-" + Guid.NewGuid().ToString("N"))).FullName;
      try
      {
        string file = Path.Combine(dir, "a.dwg");
        _doc.Database.SaveAs(file, DwgVersion.Current);
        Document doc = Application.DocumentManager.Open(file);
        try
        {
          Assert.Equal(s, CleanupSettings.FromDwg);
          Assert.Equal(7.5, s.AngleOfArcSegments);
          var v = GlobalSettingUtils.Read(doc.Database, new[] { "ENT_CLEAN_ID", "ENT_CLEAN_TOL", "NIX" });
          Assert.Equal(new Dictionary<string, object> { { "ENT_CLEAN_ID", (short)0 }, { "ENT_CLEAN_TOL", 0.25 } }, v);
        }
        finally { doc.CloseAndDiscard(); }
      }
      finally { Directory.Delete(dir, true); }
    }

    // Erasing by id unlocks the entity's layer for the erase and locks it again.
    [Fact]
    public void Erase_ById_OnLockedLayer()
    {
      ObjectId id = AddLine(), layer = ObjectId.Null;
      Run(tr =>
      {
        var lt = (LayerTable)tr.GetObject(_doc.Database.LayerTableId, OpenMode.ForWrite);
        var l = new LayerTableRecord { Name = "GESPERRT" };
        lt.Add(l);
        tr.AddNewlyCreatedDBObject(l, true);
        ((Entity)tr.GetObject(id, OpenMode.ForWrite)).LayerId = l.ObjectId;
        l.IsLocked = true;
        layer = l.ObjectId;
      });
      Assert.True(Objects.Erase(id));
      Assert.True(id.IsErased);
      Run(tr => Assert.True(((LayerTableRecord)tr.GetObject(layer, OpenMode.ForRead)).IsLocked));
    }

    // A point off screen is brought to the middle of the view, also when the view center is kept as an offset.
    [Fact]
    public void EnsureVisible_CentersOnThePoint()
    {
      _doc.Editor.SetCurrentView(new ViewTableRecord { CenterPoint = new Autodesk.AutoCAD.Geometry.Point2d(50, 50), Width = 10, Height = 10 });
      var pt = new Autodesk.AutoCAD.Geometry.Point2d(200, 0);
      View.EnsureVisible(pt);
      Assert.True(View.IsVisible(pt));
      Assert.Equal(10, _doc.Editor.GetCurrentView().Height);
    }

    // sqlite_append/sqlite_update read their field list with GetList: (("NAME" . "x") ("N" . 70000) ...).
    // Known fault: values beyond a short come as Int32 and made the whole list null.
    [Fact]
    public void GetList_ReadsLispFieldList()
    {
      TypedValue L(LispDataType t, object v = null) => new TypedValue((int)t, v);
      var args = new[] { L(LispDataType.Text, "f.db"), L(LispDataType.ListBegin),
        L(LispDataType.ListBegin), L(LispDataType.Text, "NAME"), L(LispDataType.Text, "x"), L(LispDataType.DottedPair),
        L(LispDataType.ListBegin), L(LispDataType.Text, "N"), L(LispDataType.Int32, 70000), L(LispDataType.DottedPair),
        L(LispDataType.ListBegin), L(LispDataType.Text, "K"), L(LispDataType.Int16, (short)3), L(LispDataType.DottedPair),
        L(LispDataType.ListBegin), L(LispDataType.Text, "F"), L(LispDataType.Nil), L(LispDataType.DottedPair),
        L(LispDataType.ListEnd) };
      Assert.Equal(new Dictionary<string, object> { { "NAME", "x" }, { "N", 70000 }, { "K", 3 }, { "F", false } }, args.GetList(1));
      Assert.Null(args.GetList(0));
    }

    // GetValues<double> takes shorts for doubles: (1 2.5) comes as an Int16 and a Double. Known fault: the boxed short was
    // cast to double and threw InvalidCastException.
    [Fact]
    public void GetValues_DoublesTakeShorts()
    {
      var args = new[] { new TypedValue((int)LispDataType.Int16, (short)1), new TypedValue((int)LispDataType.Double, 2.5) };
      Assert.Equal(new[] { 1d, 2.5 }, args.GetValues<double>(LispDataType.Double));
    }

    // GCValues keeps points, longs and bools under their group codes (ltm_data_set's ((10 (1.0 2.0 3.0))) gives a point).
    // Known fault: only texts, shorts, ints, doubles and ObjectIds were kept; any other value was dropped without a word.
    [Fact]
    public void GCValues_KeepsPointsLongsAndBools()
    {
      var v = new GCValues();
      v.Add(DxfCode.XCoordinate, new Autodesk.AutoCAD.Geometry.Point3d(1, 2, 3)); v.Add(11, new Autodesk.AutoCAD.Geometry.Point2d(4, 5));
      v.Add(DxfCode.Int64, 5L); v.Add(290, true);
      Assert.Equal(new object[] { new Autodesk.AutoCAD.Geometry.Point3d(1, 2, 3), new Autodesk.AutoCAD.Geometry.Point2d(4, 5), 5L, true },
        Array.ConvertAll(v.ToResultBuffer().AsArray(), tv => tv.Value));
    }
  }
}
