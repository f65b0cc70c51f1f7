/*
 * Computes the net area of a closed curve by finding other filtered model-space polygons selected
 * inside or along it, and subtracting the area of those that count as islands. A curve constructor
 * fixes the settings and hands the curve to GetIslands. GetIslands resets every field, reads the
 * curve's object data and selects candidates by the window, offset or fence method. It then
 * classifies each candidate through Islands.IsIslandOf and drops nested islands before summing
 * their areas. GetPolygons relies on the selection filter that GetIslands sets just before it,
 * while the two numeric constructors skip all of this and only store values.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using braraVia.Common;
using braraVia.SelraTix;

using braraVia.AutoCAD;

namespace braraVia.Analyse
{
  public class IslandData
  {
    private double _AreaGeometry;
    private double _AreaIslands;
    private string _Code;
    private string _Profile;
    private int _IslandType;
    /// <summary>
    /// The three collections stay null unless the FLAECHE check in GetIslands passed, so callers
    /// should check ValidData before reading Islands, Identic or Exclude.
    /// </summary>
    private ObjectIdCollection _Islands;
    private ObjectIdCollection _Identic;
    private ObjectIdCollection _Exclude;
    /// <summary>
    /// _ValidTopology means the curve is closed with a positive area; _ValidData additionally needs
    /// the object data lookup to succeed and is cleared again if building the offset curve throws.
    /// </summary>
    private bool _ValidData;
    private bool _ValidTopology;
    /// <summary>
    /// Both are set only on the curve path; the numeric constructors leave them null.
    /// </summary>
    private IslandSettings _Settings;
    private SelectionFilter _Filter;

    public double AreaIslands
    {
      get { return _AreaIslands; }
    }

    public double AreaGeometry
    {
      get { return _AreaGeometry; }
    }

    /// <summary>
    /// Net area: a curve of area 100 with kept islands of 20 and 5 gives 75, and with no islands
    /// found _AreaIslands is 0, so this equals AreaGeometry.
    /// </summary>
    public double Area
    {
      get { return AreaGeometry - AreaIslands; }
    }

    public int IslandType
    {
      get { return _IslandType; }
    }

    public ObjectIdCollection Islands
    {
      get { return _Islands; }
    }

    public ObjectIdCollection Identic
    {
      get { return _Identic; }
    }

    public ObjectIdCollection Exclude
    {
      get { return _Exclude; }
    }

    public bool ValidData
    {
      get { return _ValidData; }
    }

    public bool ValidTopology
    {
      get { return _ValidTopology; }
    }

    public IslandData(Curve oCurve)
    {
      // Settings are read from the curve's database, using the keys of a default IslandSettings as
      // the list of names to fetch.
      _Settings = new IslandSettings(GlobalSettingUtils.Read(oCurve.Database, (new IslandSettings()).AsDictionary().Select(oItem => oItem.Key)));
      GetIslands(oCurve);
    }

    public IslandData(Curve oCurve, IslandSettings oSettings)
    {
      // Uses the caller's settings instead of reading them from the drawing.
      _Settings = oSettings;
      GetIslands(oCurve);
    }

    // zum schnellen Aufaddieren von Quellflächen zu Inseln im IntersectSC
    public IslandData(double AreaOuter, double AreaInner)
    {
      // Only the areas are stored; no selection runs and _Settings and _Filter stay null, so this
      // instance just carries AreaOuter minus AreaInner through Area.
      _AreaGeometry = AreaOuter;
      _AreaIslands = AreaInner;
      _Code = null;
      _Profile = null;
      _IslandType = 0;
      _Islands = null;
      _Identic = null;
      _Exclude = null;
      _ValidTopology = false;
      _ValidData = false;
    }

    // zum schnellen Aufaddieren von Quellflächen zu Inseln im IntersectSC
    public IslandData(double nAreaGeometry, double nAreaIslands, string sCode, string sProfile, int nIslandType, ObjectIdCollection oIslands, ObjectIdCollection oIdentic, ObjectIdCollection oExclude, bool lValidData, bool lValidTopology)
    {
      // Copies the given state as it is, including the collection references, without running
      // GetIslands.
      _AreaGeometry = nAreaGeometry;
      _AreaIslands = nAreaIslands;
      _Code = sCode;
      _Profile = sProfile;
      _IslandType = nIslandType;
      _Islands = oIslands;
      _Identic = oIdentic;
      _Exclude = oExclude;
      _ValidTopology = lValidTopology;
      _ValidData = lValidData;
    }

    private void GetIslands(Curve oCurve)
    {

      DataRecord oThisRec;

      // Every field is reset first, so any early exit below leaves zero areas, null collections
      // and both validity flags false.
      _AreaGeometry = 0;
      _AreaIslands = 0;
      _Code = null;
      _Profile = null;
      _IslandType = 0;
      _Islands = null;
      _Identic = null;
      _Exclude = null;
      _ValidTopology = false;
      _ValidData = false;

      if (oCurve != null)
      {
        if (oCurve.Closed)
        {
          _AreaGeometry = oCurve.Area;
          // An open curve, or one with zero area, ends here with only the reset values.
          if (_AreaGeometry > 0)
          {
            _ValidTopology = true;
            _Profile = ScObj.GetScProf(oCurve);
            _Code = ScObj.GetScCode(oCurve);
            // Only the profile falls back to the active profile; an empty code still fails the
            // next check.
            if (_Profile == null || _Profile == "") _Profile = ObjectProfiles.ActiveProfileID;

            // Proceeds only if the record holds exactly the two requested fields and FLAECHE reads
            // "1"; otherwise topology is valid but data is not, and no islands are searched.
            if (_Profile != null && _Profile != "" && _Code != null && _Code != "" && (oThisRec = ObjectManager.FieldsGet(_Profile, _Code, new string[] { "INSEL_KENN", "FLAECHE" })) != null && oThisRec.Count == 2 && oThisRec.ContainsKey("FLAECHE") && oThisRec["FLAECHE"] != null && oThisRec["FLAECHE"].ToString() == "1")
            {

              _Islands = new ObjectIdCollection();
              _Exclude = new ObjectIdCollection();
              _Identic = new ObjectIdCollection();
              _IslandType = Convert.ToInt(oThisRec["INSEL_KENN"]);    // ipt = InselProfileType (gleiches/unterschiedliches Profil...)
              _ValidData = true;

              IEnumerable<ObjectId> oWindowPolygons=null;

              // The filter must be set before any selection below, including the ones made inside
              // GetPolygons.
              _Filter = new SelectionFilter(Filter.AllScPolygonsOfModelspace);

              Point3dCollection oSelection = null;
              // Each branch fills oWindowPolygons with candidate ids; an unmatched method leaves
              // it null, so no islands are counted.
              switch (_Settings.Method)
              {
                case IslandSettingsType.UsingWindow:
                  // Inseln im Fenster finden
                  View.EnsureVisible(oCurve);
                  // The curve was brought into view first because the editor's polygon selections
                  // work on what is shown on screen.
                  oSelection = Pline.GetPoints(oCurve, _Settings.AngleForSegmentation);
                  oWindowPolygons = GetPolygons(oSelection);
                  break;
                case IslandSettingsType.UsingOffset:
                  // Inseln innerhalb eines Offsetfensters finden.

                  DBObject oOffset = null;

                  try
                  {
                    // The offset distance is negated for clockwise curves so both orientations
                    // offset to the same side; only the first returned curve is used.
                    DBObjectCollection oOffsets = oCurve.GetOffsetCurves(Pline.IsClockwise(oCurve) ? -_Settings.Offset : _Settings.Offset);
                    if (oOffsets.Count > 0)
                    {
                      oOffset = oOffsets[0];

                      View.EnsureVisible(oOffsets[0] as Entity);

                      if (_Settings.CreateOffsetPlinesForDebug)
                      {
                        // Kontroll Code für die Offsetpline
                        foreach (DBObject i in oOffsets)
                        {
                          PlineSegmentCollection oSegs = new PlineSegmentCollection(i as Curve);
                          oSegs.Closed = true;
                          oSegs.Draw();
                        }
                      }
                      // Kontrollcode Ende
                    }
                    oOffsets.Dispose();
                    oOffsets = null;
                  }
                  catch (System.Exception e)
                  {
                    string s = e.Message;
                    // A failed offset clears ValidData, but the collections already exist and the
                    // search goes on with oSelection null, which GetPolygons turns into an empty
                    // result.
                    _ValidData = false;
                  }

                  // The offset curve is disposed once its points are taken; oSelection stays null
                  // if no offset curve was produced.
                  if (oOffset != null && oOffset.IsReadEnabled)
                  {
                    oSelection = Pline.GetPoints(oOffset as Curve, _Settings.AngleForSegmentation);

                    if (_Settings.CreateOffsetPlinesForDebug)
                    {
                      // Kontroll Code für die Offsetpline
                      PlineSegmentCollection oSegs = new PlineSegmentCollection(oSelection);
                      oSegs.Closed = true;
                      oSegs.Draw();
                      // Kontrollcode Ende
                    }
                    oOffset.Dispose();
                    oOffset = null;
                  }

                  oWindowPolygons = GetPolygons(oSelection);
                  break;
                case IslandSettingsType.UsingFence:
                  // Inseln im Fenster und am Zaun finden

                  try
                  {
                    // Fence mode combines the polygons inside the curve with those crossing its
                    // boundary.
                    List<ObjectId> oFencedPolygons = new List<ObjectId>();
                    oSelection = Pline.GetPoints(oCurve, _Settings.AngleForSegmentation);

                    View.EnsureVisible(oCurve);
                    PromptSelectionResult curSelResult = Docs.CurrentEd.SelectWindowPolygon(oSelection, _Filter);
                    if (curSelResult.Status == PromptStatus.OK && curSelResult.Value.Count > 0) oFencedPolygons.AddRange((IEnumerable<ObjectId>) curSelResult.Value.GetObjectIds());

                    PlineSegmentCollection oReferenceSegs = new PlineSegmentCollection(oCurve);
                    curSelResult = Docs.CurrentEd.SelectFence(oSelection, _Filter);
                    if (curSelResult.Status == PromptStatus.OK && curSelResult.Value.Count > 0)
                    {
                      bool lSex;
                      foreach (ObjectId curObjId in curSelResult.Value.GetObjectIds())
                      {
                        // A crossing candidate is skipped if it is the curve itself or is already
                        // in the window result; it is added only when it opens as a Curve and
                        // every one of its points passes oReferenceSegs.Contains.
                        if (curObjId != oCurve.ObjectId && !oFencedPolygons.Contains(curObjId))
                        {
                          Curve oFenceCurve = curObjId.GetObject(OpenMode.ForRead) as Curve;
                          lSex = oFenceCurve != null;
                          Point3dCollection oPoints = oFenceCurve == null ? new Point3dCollection() : Pline.GetPoints(oFenceCurve, _Settings.AngleForSegmentation);

                          foreach (Point3d oPoint in oPoints)
                          {
                            if (!oReferenceSegs.Contains(oPoint))
                            {
                              // only points within the START-PLINE allowed
                              lSex = false;
                              break;
                            }
                          }
                          if (lSex)
                          {
                            oFencedPolygons.Add(curObjId);
                          }
                        }
                      }
                    }
                    // Any exception in this branch is swallowed, leaving oWindowPolygons null if
                    // it happens before this assignment.
                    oWindowPolygons = oFencedPolygons;
                  }
                  catch
                  {
                  }
                  break;
              }
              if (oWindowPolygons != null && oWindowPolygons.Count() > 0)
              {
                PolygonAreaCollections oIslandArea = new PolygonAreaCollections();
                _AreaIslands = 0;
                foreach (ObjectId oId in oWindowPolygons)
                {
                  ObjectId oWindowObjId = oId;

                  // The curve itself can be among the selected ids and is never classified against
                  // itself.
                  if (oWindowObjId != oCurve.ObjectId)
                  {
                    Curve oWindowCurve = oWindowObjId.GetObject(OpenMode.ForRead) as Curve;

                    if (oWindowCurve != null)
                    {
                      // A result of 0 puts the polygon in Identic, 3 or more puts it in Islands
                      // and Exclude, and 2 puts it in Islands only; 1, -1 and -2 are ignored. Only
                      // island areas are recorded, keyed by id, for the sum below.
                      int its = braraVia.Analyse.Islands.IsIslandOf(_Profile, _Code, _AreaGeometry, _IslandType, oWindowCurve);
                      // windowObjects sind alle Polygons im Fenster
                      if (its == 0) this.Identic.Add(oWindowObjId);        // es gibt kein Überschneidung, das Flächen identisch sind, 
                      else if (its >= 3)
                      {
                        this.Islands.Add(oWindowObjId);                  // omikron ist Treffer, S/N auch
                        this.Exclude.Add(oWindowObjId);               // omikron darf nicht mit der Ursprungsfläche verbunden werden
                        oIslandArea.Add(oWindowObjId, oWindowCurve.Area);
                      }
                      else if (its > 1)
                      {
                        this.Islands.Add(oWindowObjId);                  // alpha und beta können verbunden werden
                        oIslandArea.Add(oWindowObjId, oWindowCurve.Area);
                      }
                    }
                    oWindowCurve.Dispose();
                    oWindowCurve = null;
                  }
                }

                // Islands lying inside a larger island are dropped so their area is not subtracted
                // twice; with islands of 20 and 5 where the 5 sits inside the 20, only the 20
                // remains.
                if (Islands.Count > 1) _Islands = braraVia.Analyse.Islands.RemoveNested(_Islands);

                if (Islands.Count > 0)
                {
                  if (Islands.Count == 1) Docs.CurrentEd.WriteMessage("\nEine Insel gefunden\n");
                  else if (Islands.Count > 1) Docs.CurrentEd.WriteMessage("\n" + Islands.Count.ToString() + " Inseln gefunden\n");
                  // Only the ids that survive RemoveNested are summed, using the areas stored
                  // during classification.
                  foreach (ObjectId oId in Islands) _AreaIslands += oIslandArea[oId];
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the ids selected by the window polygon through _Filter; null points, a non-OK prompt
    /// status, an empty selection or any exception all give an empty array rather than null.
    /// </summary>
    private ObjectId[] GetPolygons(Point3dCollection oPoints)
    {
      if (oPoints != null)
      {
        try
        {
          PromptSelectionResult curSelResult = Docs.CurrentEd.SelectWindowPolygon(oPoints, _Filter);
          if (curSelResult.Status == PromptStatus.OK)
          {
            if (curSelResult.Value.Count > 0) return curSelResult.Value.GetObjectIds();
          }
        }
        catch
        {
        }
      }
      return new ObjectId[] { };
    }
  }
}
