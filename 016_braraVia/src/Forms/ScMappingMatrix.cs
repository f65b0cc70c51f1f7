/*
 * Edits how textures are mapped onto a 3D face (AcDbFace) in an AutoCAD drawing: the face's own
 * material mapper, and the diffuse map mapper of the material named on the face. SelectedObject
 * holds the face. ReadObject loads the face's material name, its projections and both 4×4
 * transforms into the combo boxes and grids. The button handlers then write these back, derive a
 * transform from face vertices, picked points or the layout of several faces, or copy the face's
 * material and mapper to other faces. Mappers and material maps are never changed in place; each
 * write builds a new one from the old fields plus the changed part, inside TransactionHelper.RunIn
 * under a document lock.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.Common;
using braraVia.AutoCAD;
using ab = Autodesk.AutoCAD.ApplicationServices;
using ajg = Autodesk.AutoCAD.GraphicsInterface;
using Geometry = Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace braraVia.Forms {
  /// <summary>
  /// The base StdModal supplies pbHelp, pbCancel and pbAccept, which InitializeComponent
  /// repositions and relabels.
  /// </summary>
  public class ScMappingMatrix : StdModal {
    private GroupBox grpMaterial;
    private Label txtMatProj;
    private Label txtMatMatrix;
    private ComboBox cbbMatProj;
    private GroupBox grpObject;
    public ScMappingMatrix() {
      InitializeComponent();
    }

    /// <summary>
    /// Preselects a face, so OnLoad skips the pick prompt when this id passes ObjectSelected.
    /// </summary>
    public ScMappingMatrix(ObjectId nSelectedObject):this() {
      SelectedObject = nSelectedObject;
    }

    /// <summary>
    /// Set only by the constructor and by SelectObject, which accepts nothing but AcDbFace
    /// entities.
    /// </summary>
    public ObjectId SelectedObject {
      private set;
      get;
    }

    public bool ObjectSelected {
      get {
        // Gate for every handler that touches the drawing: false for ObjectId.Null, for an id that
        // is not valid, and for any entity whose runtime class is not AcDbFace.
        return ((SelectedObject != ObjectId.Null) && SelectedObject.IsValid) && (SelectedObject.ObjectClass.Name == "AcDbFace");
      }
    }

    /// <summary>
    /// Replaces only the transform of the face's mapper. Projection, U and V tiling and
    /// auto-transform are copied from the current mapper, because the Mapper is rebuilt rather than
    /// edited. Does nothing if the id does not open as a Face.
    /// </summary>
    private void ApplyToObject(Geometry.Matrix3d oMatrix) {
      TransactionHelper.RunIn(SelectedObject.Database, delegate(Transaction oTrans) {
        Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForWrite) as Face;
        if(oFace!=null) {
          ajg.Mapper oMap=oFace.MaterialMapper;
          oMap=new ajg.Mapper(oMap.Projection, oMap.UTiling, oMap.VTiling, oMap.AutoTransform, oMatrix);
          oFace.MaterialMapper=oMap;
        }
      });
    }

    /// <summary>
    /// Builds the transform that carries the world origin and axes onto pO and the axes pO→pX and
    /// pO→pY, with Z as their cross product; the vectors are passed without normalising. Example:
    /// pO=(1,2,0), pX=(3,2,0), pY=(1,5,0) give vX=(2,0,0), vY=(0,3,0), vZ=(0,0,6). The grid is
    /// filled first, so it shows exactly the matrix that is then written to the face.
    /// </summary>
    private void ApplyToObject(Geometry.Point3d pO, Geometry.Point3d pX, Geometry.Point3d pY) {
      Geometry.Vector3d vX=pO.GetVectorTo(pX);
      Geometry.Vector3d vY=pO.GetVectorTo(pY);
      Geometry.Vector3d vZ=vX.CrossProduct(vY);
      Geometry.Matrix3d oMatrix=Geometry.Matrix3d.AlignCoordinateSystem(Geometry.Point3d.Origin, Geometry.Vector3d.XAxis, Geometry.Vector3d.YAxis, Geometry.Vector3d.ZAxis, pO, vX, vY, vZ);
      GetMatrix(grdObjMatrix, oMatrix);
      ApplyToObject(oMatrix);
    }

    /// <summary>
    /// Takes the axes from the face's own edges. X runs from vertex 0 to vertex 1, and Y is the
    /// edge from vertex 1 to vertex 2, moved to start at vertex 0. Example: vertices (0,0,0),
    /// (4,0,0), (4,3,0) give pX=(4,0,0) and pY=(0,0,0)+(0,3,0)=(0,3,0).
    /// </summary>
    private void FitToObject() {
      if(ObjectSelected) {
        TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
          Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForRead) as Face;
          if(oFace!=null) {
            Geometry.Point3d pO=oFace.GetVertexAt(0);
            ApplyToObject(pO,oFace.GetVertexAt(1),pO.Add(oFace.GetVertexAt(1).GetVectorTo(oFace.GetVertexAt(2))));
          }
        });
      }
    }

    /// <summary>
    /// Parses the selected value by its name, ignoring case. Any failure, such as a null
    /// SelectedValue when nothing is selected, falls back to Planar.
    /// </summary>
    private ajg.Projection GetProjection(ComboBox control) {
      ajg.Projection oValue=ajg.Projection.Planar;
      try {
        oValue=(ajg.Projection)Enum.Parse(typeof(ajg.Projection),control.SelectedValue.ToString(),true);
      } catch {
      }
      return oValue;
    }

    /// <summary>
    /// Reads the grid in row-major order (row i, then column j) into 16 doubles, the same order the
    /// writing overload uses with matrix[i,j]. A cell that is empty, null or not convertible in the
    /// current culture becomes 0. Relies on the four rows added in OnLoad.
    /// </summary>
    private Geometry.Matrix3d GetMatrix(DataGridView oGrid) {
      List<double> oValues=new List<double>();
      double fValue=0.0;
      for(int i=0;i<4;i++) {
        for(int j=0;j<4;j++) {
          fValue=0.0;
          try {
            fValue=Convert.ToDouble(oGrid.Rows[i].Cells[j].Value);
          } catch {
          }
          oValues.Add(fValue);
        }
      }
      return new Geometry.Matrix3d(oValues.ToArray());
    }

    /// <summary>
    /// This overload writes rather than reads: matrix[i,j] goes into row i, column j. It is the
    /// display path for every transform the form reads or computes.
    /// </summary>
    private void GetMatrix(DataGridView oGrid, Geometry.Matrix3d matrix) {
      for(int i=0;i<4;i++) {
        for(int j=0;j<4;j++) {
          oGrid.Rows[i].Cells[j].Value=matrix[i,j];
        }
      }
    }

    private void ReadObject() {
      if(ObjectSelected) {
        TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
          Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForRead) as Face;
          if(oFace!=null) {
            // suppressUpdate is true while the combos are set, so the SelectedValueChanged
            // handlers do not write the projection they are loading back into the drawing.
            suppressUpdate=true;
            edtMaterial.Text=oFace.Material;
            cbbObjProj.SelectedItem=oFace.MaterialMapper.Projection;
            GetMatrix(grdObjMatrix,oFace.MaterialMapper.Transform);
            // The material is looked up by the face's material name. With no such entry, the
            // material combo and grid keep what they showed before.
            DBDictionary oDict=oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
            if(oDict.Contains(oFace.Material)) {
              Material oMat=oTrans.GetObject(oDict[oFace.Material], OpenMode.ForRead) as Material;
              if(oMat!=null) {
                cbbMatProj.SelectedItem=oMat.Diffuse.Map.Mapper.Projection;
                GetMatrix(grdMatMatrix,oMat.Diffuse.Map.Mapper.Transform);
              }
            }
            suppressUpdate=false;
          }
        });
      }
    }

    /// <summary>
    /// On cancel or a pick that is not a face, SelectedObject stays unchanged, so a following
    /// ReadObject reloads the previous face.
    /// </summary>
    private void SelectObject() {
      PromptEntityResult oPer=Docs.CurrentEd.GetEntity("\nObjekt wählen: ");
      if(oPer.Status==PromptStatus.OK) {
        if(oPer.ObjectId.ObjectClass.Name=="AcDbFace")
          SelectedObject=oPer.ObjectId;
        else
          MsgBox.ShowHint("Das gewählte Objekt ist keine 3D-Fläche!","");
      }
    }

    private void OnLoad(object sender, EventArgs e) {
      Array oProjections=Enum.GetValues(typeof(ajg.Projection));
      // Any SelectedValueChanged raised by this binding is ignored, because suppressUpdate starts
      // true.
      cbbMatProj.DataSource=Enum.GetValues(typeof(ajg.Projection));
      cbbObjProj.DataSource=Enum.GetValues(typeof(ajg.Projection));      
      // Exactly four rows per grid: the designer disables adding and deleting rows, and GetMatrix
      // indexes rows 0 to 3.
      grdMatMatrix.Rows.Add(4);
      grdObjMatrix.Rows.Add(4);
      if(!ObjectSelected)
        SelectObject();
      ReadObject();
    }

    private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
      DataGridView oGrid=(DataGridView)sender;
      DataGridViewCell oCell=oGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
      try {
        double fValue;
        if(double.TryParse(e.FormattedValue.ToString(),out fValue))
          oCell.ErrorText="";
        else
          oCell.ErrorText="Wert muss eine Realzahl sein!";
      } catch {
        oCell.ErrorText="Wert muss eine Realzahl sein!";
      }
    }

    /// <summary>
    /// Escape key events reaching this handler are marked handled; all other keys pass on.
    /// </summary>
    private void KeyPressed(object sender, KeyEventArgs e) {
      if(e.KeyCode==Keys.Escape) {
        e.Handled=true;
      }
    }

    private void OnClosing(object sender, FormClosingEventArgs e) {
    }

    /// <summary>
    /// Bound to pbCancel, which the designer relabels as the close button.
    /// </summary>
    private void OnClose(object sender, EventArgs e) {
      Close();
    }

    private void OnSelectObject(object sender, EventArgs e) {
      // The form is hidden so the user can pick in the drawing, and the new face is loaded before
      // the form reappears.
      Hide();
      SelectObject();
      ReadObject();
      Show();
    }

    private void OnFit(object sender, EventArgs e) {
      if(ObjectSelected) {
        // FitToObject and the ApplyToObject call it makes run inside this lock.
        using(ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          FitToObject();
        }
      }
    }

    /// <summary>
    /// Fits one planar mapping across several faces, for example the panels of a wall, and gives
    /// all of them the same mapper.
    /// </summary>
    private void OnFitSelection(object sender, EventArgs e) {
      if(ObjectSelected)      {
        Hide();
        using (ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          // PICKSTYLE 0 turns off group selection so that single faces can be picked. The old
          // value is restored after the prompt and the update.
          object oldState=SysVar.Get("PICKSTYLE");
          SysVar.Set("PICKSTYLE",0);
          PromptSelectionOptions oOptions=new PromptSelectionOptions();
          oOptions.MessageForAdding="\r\n3D-Flächen zur Auswahl hinzufügen: ";
          oOptions.MessageForRemoval="\r\n3D-Flächen aus der Auswahl entfernen: ";
          oOptions.RejectObjectsOnLockedLayers=true;
          SelectionFilter oFilter=new SelectionFilter(new TypedValue[] {
            DxfCode.Start.ToTypedValue("3DFACE")
          });
          PromptSelectionResult oRes=Docs.Get(SelectedObject.Database).Editor.GetSelection(oOptions, oFilter);
          if(oRes.Status==PromptStatus.OK && oRes.Value.Count>0) {
            TransactionHelper.RunIn(SelectedObject.Database, delegate(Transaction oTrans) {
              Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForRead) as Face;
              ObjectId materialId=oFace.MaterialId;
              ajg.Mapper materialMapper=oFace.MaterialMapper;

              // The selected face comes first and is opened for read. The picked faces are opened
              // for write, and the selected face is skipped among them so it is not added twice.
              List<Face> faces = new List<Face>();
              faces.Add(oFace);
              foreach(ObjectId oID in oRes.Value.GetObjectIds()) {
                if(!oID.Equals(SelectedObject)) {
                  Face oTest=oTrans.GetObject(oID, OpenMode.ForWrite) as Face;
                  if(oTest!=null)
                    faces.Add(oTest);
                }
              }
              if(faces.Count>0) {
                List<Geometry.Point3d> oCorners=new List<Geometry.Point3d>();
                Dictionary<Geometry.Point2d, List<Geometry.Point3d>> oVertices=new Dictionary<Geometry.Point2d, List<Geometry.Point3d>>();
                foreach(Face faceItem in faces) {
                  for(short i=0;i<4;i++) {
                    Geometry.Point3d pPoint=faceItem.GetVertexAt(i);
                    // Vertices are grouped by X and Y rounded to 4 decimals, and each group keeps
                    // only Z values not yet present (exact comparison). Shared corners of adjacent
                    // faces therefore collapse into one column of heights.
                    Geometry.Point2d pKey=new Geometry.Point2d(Math.Round(pPoint.X,4),Math.Round(pPoint.Y,4));
                    if(oVertices.ContainsKey(pKey)) {
                      if(oVertices[pKey].All(ptItem => ptItem.Z!=pPoint.Z))
                        oVertices[pKey].Add(pPoint);
                    } else
                      oVertices.Add(pKey, new List<Geometry.Point3d>() { pPoint });
                  }
                }
                foreach(Geometry.Point2d pKey in oVertices.Keys) {
                  // Sorting puts each column's lowest point at index 0 and its highest point last;
                  // fMinZ and fMaxZ are the extremes across all columns.
                  oVertices[pKey].Sort((p1, p2) => { return p1.Z.CompareTo(p2.Z); });
                }
                double fMinZ = oVertices.Values.Select(lstItems => lstItems[0].Z).Min();
                double fMaxZ = oVertices.Values.Select(lstItems => lstItems.Last().Z).Max();
                Geometry.Point2d[] keys = oVertices.Keys.ToArray();
                Geometry.Point2d pHi = keys[0];
                Geometry.Point2d pLo = keys[0];
                // Compares every pair of keys to find the two XY positions farthest apart. The
                // strict comparison keeps the first pair found on ties.
                foreach(Geometry.Point2d pPoint1 in keys) {
                  foreach(Geometry.Point2d pPoint2 in keys) {
                    if(pPoint1.GetDistanceTo(pPoint2)>pHi.GetDistanceTo(pLo)) {
                      pHi=pPoint1;
                      pLo=pPoint2;
                    }
                  }
                }
                // Origin and X point lie at the two farthest XY positions at the lowest Z; the Y
                // point stands above the origin at the highest Z. Example: a wall from (0,0) to
                // (10,0), 3 high, with (0,0) found first, gives pMinZ=(0,0,0), pX=(10,0,0) and
                // pY=(0,0,3), so vX=(10,0,0), vY=(0,0,3) and vZ=(0,-30,0).
                Geometry.Point3d pO=oVertices[pHi][0];
                Geometry.Point3d pMinZ=new Geometry.Point3d(pO.X,pO.Y,fMinZ);
                pO=oVertices[pLo][0];
                Geometry.Point3d pX=new Geometry.Point3d(pO.X,pO.Y,fMinZ);
                Geometry.Point3d pY=new Geometry.Point3d(pMinZ.X,pMinZ.Y,fMaxZ);
                Geometry.Vector3d vX=pMinZ.GetVectorTo(pX);
                Geometry.Vector3d vY=pMinZ.GetVectorTo(pY);
                Geometry.Vector3d vZ=vX.CrossProduct(vY);
                Geometry.Matrix3d oMatrix=Geometry.Matrix3d.AlignCoordinateSystem(Geometry.Point3d.Origin, Geometry.Vector3d.XAxis, Geometry.Vector3d.YAxis, Geometry.Vector3d.ZAxis, pMinZ, vX, vY, vZ);
                ajg.Mapper oNewMapper=oFace.MaterialMapper;
                // A planar projection with inherited tiling and auto-transform replaces each
                // face's previous mapper entirely, whereas ApplyToObject keeps those settings.
                oNewMapper = new ajg.Mapper(ajg.Projection.Planar, ajg.Tiling.InheritTiling, ajg.Tiling.InheritTiling, ajg.AutoTransform.InheritAutoTransform, oMatrix);
                foreach(Face faceItem in faces) {
                  // The selected face was opened for read and must be upgraded before its mapper
                  // can be set.
                  if(!faceItem.IsWriteEnabled)
                    faceItem.UpgradeOpen();
                  faceItem.MaterialMapper=oNewMapper;
                }
                GetMatrix(grdObjMatrix,oMatrix);
              }
            });
          }
          SysVar.Set("PICKSTYLE",oldState);
        }
        Show();
      }
    }

    /// <summary>
    /// Asks for an origin, then a point on +X, then a point on +Y. Both axis prompts rubber-band
    /// from the origin, and a cancel at any step ends without changes. Show runs on every path.
    /// </summary>
    private void OnSelectCoords(object sender, EventArgs e) {
      if(ObjectSelected) {
        Hide();
        ab.Document oDoc=Docs.Get(SelectedObject.Database);
        using(oDoc.LockDocument()) {
          Editor oEdit=oDoc.Editor;
          PromptPointResult pprZero=oEdit.GetPoint("\r\nUrsprungspunkt: ");
          if(pprZero.Status==PromptStatus.OK) {
            PromptPointOptions oOptions=new PromptPointOptions("\r\nPunkt auf der positiven X-Achse: ");
            oOptions.BasePoint=pprZero.Value;
            oOptions.UseBasePoint=true;
            PromptPointResult pprX=oEdit.GetPoint(oOptions);
            if(pprX.Status==PromptStatus.OK) {
              oOptions.Message="\r\nPunkt auf der positiven Y-Achse: ";
              PromptPointResult pprY=oEdit.GetPoint(oOptions);
              if(pprY.Status==PromptStatus.OK) {
                // GetPoint returns UCS coordinates; transforming them by the current UCS matrix
                // gives the world points that the mapper transform is built from.
                Geometry.Matrix3d oUcs=oEdit.CurrentUserCoordinateSystem;
                ApplyToObject(pprZero.Value.TransformBy(oUcs), pprX.Value.TransformBy(oUcs), pprY.Value.TransformBy(oUcs));
              }
            }
          }
          Show();
        }
      }
    }

    /// <summary>
    /// Copies the selected face's material id and mapper to every other picked face; the selected
    /// face itself is skipped.
    /// </summary>
    private void OnCopy(object sender, EventArgs e) {
      if(ObjectSelected) {
        Hide();
        using(ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          object oldState=SysVar.Get("PICKSTYLE");
          SysVar.Set("PICKSTYLE",0);
          PromptSelectionOptions oOptions=new PromptSelectionOptions();
          oOptions.MessageForAdding="3D-Flächen zur Auswahl hinzufügen: ";
          oOptions.MessageForRemoval="3D-Flächen aus der Auswahl entfernen: ";
          oOptions.RejectObjectsOnLockedLayers=true;
          SelectionFilter oFilter=new SelectionFilter(new TypedValue[] {
            DxfCode.Start.ToTypedValue("3DFACE")
          });
          PromptSelectionResult oRes=Docs.Get(SelectedObject.Database).Editor.GetSelection(oOptions, oFilter);
          if(oRes.Status==PromptStatus.OK && oRes.Value.Count>0) {
            TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
              Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForRead) as Face;
              ObjectId materialId=oFace.MaterialId;
              ajg.Mapper materialMapper=oFace.MaterialMapper;
              foreach(ObjectId oID in oRes.Value.GetObjectIds()) {
                if(!oID.Equals(SelectedObject)) {
                  Face oTest=oTrans.GetObject(oID, OpenMode.ForWrite) as Face;
                  if(oTest!=null) {
                    oTest.MaterialId=materialId;
                    oTest.MaterialMapper=materialMapper;
                  }
                }
              }
            });
          }
          SysVar.Set("PICKSTYLE",oldState);
        }
        Show();
      }
    }

    private void OnApplyObject(object sender, EventArgs e) {
      if(ObjectSelected) {
        using(ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          // Writes the object grid as typed, with cells that cannot be converted read as 0.
          ApplyToObject(GetMatrix(grdObjMatrix));
        }
      }
    }

    /// <summary>
    /// Edits the material named in the material box, which affects every object that uses that
    /// material. Projection, tilings and auto-transform of the mapper are kept, as are the map's
    /// source, texture and blend factor; only the transform comes from the material grid.
    /// </summary>
    private void OnApplyMaterial(object sender, EventArgs e) {
      if(ObjectSelected) {
        using(ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
            DBDictionary oDict=oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
            if(oDict.Contains(edtMaterial.Text)) {
              Material oMat=oTrans.GetObject(oDict[edtMaterial.Text], OpenMode.ForWrite) as Material;
              if(oMat!=null) {
                ajg.MaterialMap oMap=oMat.Diffuse.Map;
                ajg.Mapper oMapper=oMap.Mapper;
                oMapper=new ajg.Mapper(oMapper.Projection,oMapper.UTiling,oMapper.VTiling,oMapper.AutoTransform,GetMatrix(grdMatMatrix));
                oMap=new ajg.MaterialMap(oMap.Source,oMap.Texture,oMap.BlendFactor,oMapper);
                // The diffuse component is rebuilt with its current MaterialColor. Only the map
                // gets its new matrix.
                oMat.Diffuse=new ajg.MaterialDiffuseComponent(oMat.Diffuse.Color,oMap);
              }
            }
          });
        }
      }
    }

    /// <summary>
    /// Starts true, so nothing is written before ReadObject has filled the controls once.
    /// </summary>
    private bool suppressUpdate=true;

    private void OnMatProjChanged(object sender, EventArgs e) {
      // The empty-name check keeps this handler from running before a material name has been read.
      if(!suppressUpdate && !string.IsNullOrEmpty(edtMaterial.Text) && ObjectSelected) {
        using (ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
            DBDictionary oDict=oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
            if(oDict.Contains(edtMaterial.Text)) {
              Material oMat=oTrans.GetObject(oDict[edtMaterial.Text], OpenMode.ForWrite) as Material;
              if(oMat!=null) {
                ajg.MaterialMap oMap=oMat.Diffuse.Map;
                ajg.Mapper oMapper=oMap.Mapper;
                // Only the projection changes. The transform is taken from the material's current
                // mapper, not from the grid.
                oMapper=new ajg.Mapper(GetProjection(cbbMatProj),oMapper.UTiling,oMapper.VTiling,oMapper.AutoTransform,oMapper.Transform);
                oMap=new ajg.MaterialMap(oMap.Source,oMap.Texture,oMap.BlendFactor,oMapper);
                // As in OnApplyMaterial, the diffuse colour is kept.
                oMat.Diffuse=new ajg.MaterialDiffuseComponent(oMat.Diffuse.Color,oMap);
              }
            }
          });
        }
      }
    }

    private void OnObjProjChanged(object sender, EventArgs e) {
      if(!suppressUpdate && ObjectSelected) {
        using(ab.DocumentLock oLock=Docs.Lock(SelectedObject.Database)) {
          TransactionHelper.RunIn(this.SelectedObject.Database, delegate(Transaction oTrans) {
            Face oFace=oTrans.GetObject(SelectedObject,OpenMode.ForWrite) as Face;
            if(oFace!=null) {
              ajg.Mapper oMap=oFace.MaterialMapper;
              // Only the projection is replaced, and the face's current transform is kept, even
              // when the grid holds edits that were not applied.
              oMap=new ajg.Mapper(GetProjection(cbbObjProj),oMap.UTiling,oMap.VTiling,oMap.AutoTransform,oMap.Transform);
              oFace.MaterialMapper=oMap;
            }
          });
        }
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing && (components!=null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Besides layout, wires both grids to OnCellValidating and both combo boxes'
    /// SelectedValueChanged to the projection handlers, and hides the inherited accept button.
    /// Column headers are hidden, so the U/V/X/Y header texts do not show.
    /// </summary>
    private void InitializeComponent() {
            this.grpMaterial = new System.Windows.Forms.GroupBox();
            this.txtMaterial = new System.Windows.Forms.Label();
            this.edtMaterial = new System.Windows.Forms.TextBox();
            this.grdMatMatrix = new System.Windows.Forms.DataGridView();
            this.colMat1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMat4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pbMatApply = new System.Windows.Forms.Button();
            this.txtMatProj = new System.Windows.Forms.Label();
            this.txtMatMatrix = new System.Windows.Forms.Label();
            this.cbbMatProj = new System.Windows.Forms.ComboBox();
            this.grpObject = new System.Windows.Forms.GroupBox();
            this.pbCopy = new System.Windows.Forms.Button();
            this.grdObjMatrix = new System.Windows.Forms.DataGridView();
            this.colObj1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObj4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pbObjApply = new System.Windows.Forms.Button();
            this.pbFit = new System.Windows.Forms.Button();
            this.pbSelect = new System.Windows.Forms.Button();
            this.pbCoords = new System.Windows.Forms.Button();
            this.txtObjProj = new System.Windows.Forms.Label();
            this.txtObjMatrix = new System.Windows.Forms.Label();
            this.cbbObjProj = new System.Windows.Forms.ComboBox();
            this.pbFitSelection = new System.Windows.Forms.Button();
            this.grpMaterial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatMatrix)).BeginInit();
            this.grpObject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdObjMatrix)).BeginInit();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(340, 434);
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(246, 434);
            this.pbCancel.Text = "Schließen";
            this.pbCancel.Click += new System.EventHandler(this.OnClose);
            // 
            // pbAccept
            // 
            this.pbAccept.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pbAccept.Location = new System.Drawing.Point(152, 434);
            this.pbAccept.Text = "Anwenden";
            this.pbAccept.Visible = false;
            // 
            // grpMaterial
            // 
            this.grpMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); this.grpMaterial.Controls.Add(this.txtMaterial);
            this.grpMaterial.Controls.Add(this.edtMaterial);
            this.grpMaterial.Controls.Add(this.grdMatMatrix);
            this.grpMaterial.Controls.Add(this.pbMatApply);
            this.grpMaterial.Controls.Add(this.txtMatProj);
            this.grpMaterial.Controls.Add(this.txtMatMatrix);
            this.grpMaterial.Controls.Add(this.cbbMatProj);
            this.grpMaterial.Location = new System.Drawing.Point(12, 241);
            this.grpMaterial.Name = "grpMaterial";
            this.grpMaterial.Size = new System.Drawing.Size(416, 187);
            this.grpMaterial.TabIndex = 3;
            this.grpMaterial.TabStop = false;
            this.grpMaterial.Text = "Material";
            // 
            // txtMaterial
            // 
            this.txtMaterial.AutoSize = true;
            this.txtMaterial.Location = new System.Drawing.Point(6, 24);
            this.txtMaterial.Name = "txtMaterial";
            this.txtMaterial.Size = new System.Drawing.Size(52, 13);
            this.txtMaterial.TabIndex = 4;
            this.txtMaterial.Text = "Material:";
            // 
            // edtMaterial
            // 
            this.edtMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.edtMaterial.Location = new System.Drawing.Point(105, 21);
            this.edtMaterial.Name = "edtMaterial";
            this.edtMaterial.ReadOnly = true;
            this.edtMaterial.Size = new System.Drawing.Size(305, 22);
            this.edtMaterial.TabIndex = 5;
            // 
            // grdMatMatrix
            // 
            this.grdMatMatrix.AllowUserToAddRows = false;
            this.grdMatMatrix.AllowUserToDeleteRows = false;
            this.grdMatMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.grdMatMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdMatMatrix.ColumnHeadersVisible = false;
            this.grdMatMatrix.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMat1,
            this.colMat2,
            this.colMat3,
            this.colMat4});
            this.grdMatMatrix.Location = new System.Drawing.Point(105, 76);
            this.grdMatMatrix.Name = "grdMatMatrix";
            this.grdMatMatrix.RowHeadersVisible = false;
            this.grdMatMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdMatMatrix.Size = new System.Drawing.Size(305, 103);
            this.grdMatMatrix.TabIndex = 3;
            this.grdMatMatrix.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            // 
            // colMat1
            // 
            this.colMat1.HeaderText = "U";
            this.colMat1.Name = "colMat1";
            this.colMat1.Width = 75;
            // 
            // colMat2
            // 
            this.colMat2.HeaderText = "V";
            this.colMat2.Name = "colMat2";
            this.colMat2.Width = 75;
            // 
            // colMat3
            // 
            this.colMat3.HeaderText = "X";
            this.colMat3.Name = "colMat3";
            this.colMat3.Width = 75;
            // 
            // colMat4
            // 
            this.colMat4.HeaderText = "Y";
            this.colMat4.Name = "colMat4";
            this.colMat4.Width = 75;
            // 
            // pbMatApply
            // 
            this.pbMatApply.Location = new System.Drawing.Point(9, 155);
            this.pbMatApply.Name = "pbMatApply";
            this.pbMatApply.Size = new System.Drawing.Size(90, 24);
            this.pbMatApply.TabIndex = 10;
            this.pbMatApply.Text = "Anwenden";
            this.pbMatApply.UseVisualStyleBackColor = true;
            this.pbMatApply.Click += new System.EventHandler(this.OnApplyMaterial);
            // 
            // txtMatProj
            // 
            this.txtMatProj.AutoSize = true;
            this.txtMatProj.Location = new System.Drawing.Point(6, 52);
            this.txtMatProj.Name = "txtMatProj";
            this.txtMatProj.Size = new System.Drawing.Size(63, 13);
            this.txtMatProj.TabIndex = 0;
            this.txtMatProj.Text = "Projektion:";
            // 
            // txtMatMatrix
            // 
            this.txtMatMatrix.AutoSize = true;
            this.txtMatMatrix.Location = new System.Drawing.Point(6, 76);
            this.txtMatMatrix.Name = "txtMatMatrix";
            this.txtMatMatrix.Size = new System.Drawing.Size(42, 13);
            this.txtMatMatrix.TabIndex = 2;
            this.txtMatMatrix.Text = "Matrix:";
            // 
            // cbbMatProj
            // 
            this.cbbMatProj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.cbbMatProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbMatProj.FormattingEnabled = true;
            this.cbbMatProj.Location = new System.Drawing.Point(105, 49);
            this.cbbMatProj.Name = "cbbMatProj";
            this.cbbMatProj.Size = new System.Drawing.Size(305, 21);
            this.cbbMatProj.TabIndex = 1;
            this.cbbMatProj.SelectedValueChanged += new System.EventHandler(this.OnMatProjChanged);
            // 
            // grpObject
            // 
            this.grpObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.grpObject.Controls.Add(this.pbFitSelection);
            this.grpObject.Controls.Add(this.pbCopy);
            this.grpObject.Controls.Add(this.grdObjMatrix);
            this.grpObject.Controls.Add(this.pbObjApply);
            this.grpObject.Controls.Add(this.pbFit);
            this.grpObject.Controls.Add(this.pbSelect);
            this.grpObject.Controls.Add(this.pbCoords);
            this.grpObject.Controls.Add(this.txtObjProj);
            this.grpObject.Controls.Add(this.txtObjMatrix);
            this.grpObject.Controls.Add(this.cbbObjProj);
            this.grpObject.Location = new System.Drawing.Point(12, 12);
            this.grpObject.Name = "grpObject";
            this.grpObject.Size = new System.Drawing.Size(416, 220);
            this.grpObject.TabIndex = 4;
            this.grpObject.TabStop = false;
            this.grpObject.Text = "Objekt";
            // 
            // pbCopy
            // 
            this.pbCopy.Location = new System.Drawing.Point(262, 52);
            this.pbCopy.Name = "pbCopy";
            this.pbCopy.Size = new System.Drawing.Size(148, 24);
            this.pbCopy.TabIndex = 8;
            this.pbCopy.Text = "Auf Auswahl übertragen";
            this.pbCopy.UseVisualStyleBackColor = true;
            this.pbCopy.Click += new System.EventHandler(this.OnCopy);
            // 
            // grdObjMatrix
            // 
            this.grdObjMatrix.AllowUserToAddRows = false;
            this.grdObjMatrix.AllowUserToDeleteRows = false;
            this.grdObjMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.grdObjMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdObjMatrix.ColumnHeadersVisible = false;
            this.grdObjMatrix.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colObj1,
            this.colObj2,
            this.colObj3,
            this.colObj4});
            this.grdObjMatrix.Location = new System.Drawing.Point(105, 109);
            this.grdObjMatrix.Name = "grdObjMatrix";
            this.grdObjMatrix.RowHeadersVisible = false;
            this.grdObjMatrix.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdObjMatrix.Size = new System.Drawing.Size(305, 103);
            this.grdObjMatrix.TabIndex = 6;
            this.grdObjMatrix.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            // 
            // colObj1
            // 
            this.colObj1.HeaderText = "U";
            this.colObj1.Name = "colObj1";
            this.colObj1.Width = 75;
            // 
            // colObj2
            // 
            this.colObj2.HeaderText = "V";
            this.colObj2.Name = "colObj2";
            this.colObj2.Width = 75;
            // 
            // colObj3
            // 
            this.colObj3.HeaderText = "X";
            this.colObj3.Name = "colObj3";
            this.colObj3.Width = 75;
            // 
            // colObj4
            // 
            this.colObj4.HeaderText = "Y";
            this.colObj4.Name = "colObj4";
            this.colObj4.Width = 75;
            // 
            // pbObjApply
            // 
            this.pbObjApply.Location = new System.Drawing.Point(9, 188);
            this.pbObjApply.Name = "pbObjApply";
            this.pbObjApply.Size = new System.Drawing.Size(90, 24);
            this.pbObjApply.TabIndex = 9;
            this.pbObjApply.Text = "Anwenden";
            this.pbObjApply.UseVisualStyleBackColor = true;
            this.pbObjApply.Click += new System.EventHandler(this.OnApplyObject);
            // 
            // pbFit
            // 
            this.pbFit.Location = new System.Drawing.Point(105, 22);
            this.pbFit.Name = "pbFit";
            this.pbFit.Size = new System.Drawing.Size(148, 24);
            this.pbFit.TabIndex = 7;
            this.pbFit.Text = "Auf Objekt einpassen";
            this.pbFit.UseVisualStyleBackColor = true;
            this.pbFit.Click += new System.EventHandler(this.OnFit);
            // 
            // pbSelect
            // 
            this.pbSelect.Location = new System.Drawing.Point(9, 21);
            this.pbSelect.Name = "pbSelect";
            this.pbSelect.Size = new System.Drawing.Size(90, 24);
            this.pbSelect.TabIndex = 5;
            this.pbSelect.Text = "wählen";
            this.pbSelect.UseVisualStyleBackColor = true;
            this.pbSelect.Click += new System.EventHandler(this.OnSelectObject);
            // 
            // pbCoords
            // 
            this.pbCoords.Location = new System.Drawing.Point(262, 22);
            this.pbCoords.Name = "pbCoords";
            this.pbCoords.Size = new System.Drawing.Size(148, 24);
            this.pbCoords.TabIndex = 8;
            this.pbCoords.Text = "Koordinaten wählen";
            this.pbCoords.UseVisualStyleBackColor = true;
            this.pbCoords.Click += new System.EventHandler(this.OnSelectCoords);
            // 
            // txtObjProj
            // 
            this.txtObjProj.AutoSize = true;
            this.txtObjProj.Location = new System.Drawing.Point(6, 85);
            this.txtObjProj.Name = "txtObjProj";
            this.txtObjProj.Size = new System.Drawing.Size(63, 13);
            this.txtObjProj.TabIndex = 0;
            this.txtObjProj.Text = "Projektion:";
            // 
            // txtObjMatrix
            // 
            this.txtObjMatrix.AutoSize = true;
            this.txtObjMatrix.Location = new System.Drawing.Point(6, 109);
            this.txtObjMatrix.Name = "txtObjMatrix";
            this.txtObjMatrix.Size = new System.Drawing.Size(42, 13);
            this.txtObjMatrix.TabIndex = 2;
            this.txtObjMatrix.Text = "Matrix:";
            // 
            // cbbObjProj
            // 
            this.cbbObjProj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); this.cbbObjProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbObjProj.FormattingEnabled = true;
            this.cbbObjProj.Location = new System.Drawing.Point(105, 82);
            this.cbbObjProj.Name = "cbbObjProj";
            this.cbbObjProj.Size = new System.Drawing.Size(305, 21);
            this.cbbObjProj.TabIndex = 1;
            this.cbbObjProj.SelectedValueChanged += new System.EventHandler(this.OnObjProjChanged);
            // 
            // pbFitSelection
            // 
            this.pbFitSelection.Location = new System.Drawing.Point(105, 52);
            this.pbFitSelection.Name = "pbFitSelection";
            this.pbFitSelection.Size = new System.Drawing.Size(148, 24);
            this.pbFitSelection.TabIndex = 10;
            this.pbFitSelection.Text = "Auf Objekte einpassen";
            this.pbFitSelection.UseVisualStyleBackColor = true;
            this.pbFitSelection.Click += new System.EventHandler(this.OnFitSelection);
            // 
            // ScMappingMatrix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 470);
            this.Controls.Add(this.grpObject);
            this.Controls.Add(this.grpMaterial);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ScMappingMatrix";
            this.Text = "Mapping-Koordinaten";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyPressed);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.grpMaterial, 0);
            this.Controls.SetChildIndex(this.grpObject, 0);
            this.grpMaterial.ResumeLayout(false);
            this.grpMaterial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatMatrix)).EndInit();
            this.grpObject.ResumeLayout(false);
            this.grpObject.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdObjMatrix)).EndInit();
            this.ResumeLayout(false);

    }


    #endregion

    private Label txtObjMatrix;
    private ComboBox cbbObjProj;

    private Label txtObjProj;

    private Button pbSelect;

    /// <summary>
    /// Shows the transform of the material's diffuse map mapper; OnApplyMaterial reads it.
    /// </summary>
    private DataGridView grdMatMatrix;

    /// <summary>
    /// Shows the face's mapper transform; ReadObject and every fit fill it, and OnApplyObject reads
    /// it.
    /// </summary>
    private DataGridView grdObjMatrix;

    private Button pbFit;

    private Label txtMaterial;

    /// <summary>
    /// Read-only. Holds the material name that OnApplyMaterial and OnMatProjChanged use as the key
    /// into the material dictionary.
    /// </summary>
    private TextBox edtMaterial;

    private Button pbCoords;

    private Button pbMatApply;

    private Button pbObjApply;

    private Button pbCopy;

    private Button pbFitSelection;

    private DataGridViewTextBoxColumn colMat1;

    private DataGridViewTextBoxColumn colMat2;

    private DataGridViewTextBoxColumn colMat3;

    private DataGridViewTextBoxColumn colMat4;

    private DataGridViewTextBoxColumn colObj1;

    private DataGridViewTextBoxColumn colObj2;

    private DataGridViewTextBoxColumn colObj3;

    private DataGridViewTextBoxColumn colObj4;
  } // ScMappingMatrix
} // braraVia.Forms
