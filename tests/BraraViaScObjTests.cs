using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace Tests
{
  // ScObj data (017 ScObj on 031 SelraTix ScObjData; ScObjDataXPlan): drawing entities carry profile and code in their XData and resolve to catalogue rows.
  public class BraraViaScObjTests : IDisposable
  {
    readonly CatalogueEnv _env = new CatalogueEnv();
    readonly Document _doc = Application.DocumentManager.Add(null);

    public void Dispose()
    {
      ScObjData.UseList = false;
      ScObjDataXPlan.Reset();
      _doc.CloseAndDiscard();
      _env.Dispose();
    }

    // An entity with XData (1001 app, 1000 value) per app, the way the CAD writes SelraTix_OP / SelraTix_NT.
    ObjectId Add(Entity e, params string[] appValue) => Add(_doc, e, appValue);

    internal static ObjectId Add(Document _doc, Entity e, params string[] appValue)
    {
      using (Transaction tr = _doc.Database.TransactionManager.StartTransaction())
      {
        var rb = new ResultBuffer();
        for (int i = 0; i < appValue.Length; i += 2)
        {
          EED.RegApp(_doc, appValue[i]);
          rb.Add(new TypedValue(1001, appValue[i]));
          rb.Add(new TypedValue(1000, appValue[i + 1]));
        }
        e.XData = rb;
        ((BlockTableRecord)tr.GetObject(_doc.Database.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(e);
        tr.AddNewlyCreatedDBObject(e, true);
        tr.Commit();
        return e.ObjectId;
      }
    }

    // The job: ScObj reads profile (SelraTix_OP; none: the active profile), code (SelraTix_NT), number and overlay (UEBERL)
    // from the entities' XData and resolves them to their catalogue rows; FromObjList reads each code once and counts its entities.
    [Fact]
    public void ScObj_FromEntityXData_ResolveToCatalogueRows()
    {
      ObjectProfiles.Activate(CatalogueEnv.P1);
      ObjectId mast = Add(new DBPoint(), "SelraTix_OP", CatalogueEnv.P2, "SelraTix_NT", "0200020010");
      ObjectId line = Add(new Line(), "SelraTix_NT", "0200020010", "SC_NUMMER", "7");
      ObjectId area = Add(new Circle(), "SelraTix_NT", "0100010010", "UEBERL", "2");
      List<ScObj> objs = ScObj.FromObjList(new[] { mast, line, area, line }, out ScObjDatas codes);
      ScObj wa = objs[0], l = objs[1], m = objs[3];
      Assert.Equal(("Fernmeldeanlage", GeometryType.Point, true, true), (m.Name, m.Topology, m.HasSymbol, m.IsValidSymbol));
      Assert.Equal((CatalogueEnv.P1 + "|0200020010", "Straßenbegrenzungslinie", GeometryType.Line, "7"), (l.ScData.Comb, l.Name, l.Topology, l.Number));
      Assert.Equal(("Allgemeines Wohngebiet (WA)", 2, true), (wa.Name, wa.OvlType, wa.IsExclusion));
      Assert.Equal(2, l.AsRecord()["FLAECHE"]);
      Assert.Equal(new[] { 1, 2, 1 }, codes.Select(c => c.ScData.Count));
      Assert.Empty(ScObjData.ReadedData);
    }

    // ScObjDataXPlan.GetId (LISP selratix_objmanager_xplan): the id only for a code found in the catalogue, else -1.
    [Fact]
    public void ScObjDataXPlan_GetId_OnlyForCatalogueCodes()
    {
      using (var c = new SQLiteConnection("Data Source=" + Path.Combine(_env.Dir, "DBK", "SCObjects.db")))
      using (var cmd = new SQLiteCommand("update OBJEKTE set XPL4ID=@id where CODE_NR=@c", c))
      {
        c.Open();
        cmd.Parameters.AddWithValue("@id", 1200);
        cmd.Parameters.AddWithValue("@c", "0200020010");
        cmd.ExecuteNonQuery();
      }
      Assert.Equal(1200, ScObjDataXPlan.GetId(CatalogueEnv.P1, "0200020010", XPlanVersion.Version4));
      Assert.Equal(-1, ScObjDataXPlan.GetId(CatalogueEnv.P1, "0999999999", XPlanVersion.Version4));
      Assert.Equal(-1, ScObjDataXPlan.GetId("NOPROFILE", "0200020010", XPlanVersion.Version4));
    }
  }
}
