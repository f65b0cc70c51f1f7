/*
 * Shows and edits the texture mapping of one AutoCAD 3D face and of the diffuse map of that face's
 * material. The face id comes from the constructor or from a pick prompt. ReadObject copies the
 * face's and the material's projection and 4×4 transform into two combo boxes and two grids. The
 * buttons write grid values, fitted matrices or copied mappers back, each through
 * TransactionHelper, and the handlers that start from a button hold a document lock while they do
 * so. The suppressUpdate flag keeps combo box changes made while values are being loaded from
 * writing straight back to the drawing.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using braraVia.Common;
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace braraVia.Forms
{
    /// <summary>
    /// The upper group box edits the face's own mapper and the lower group box edits the material's
    /// diffuse map mapper; both use the same grid layout of four rows by four columns.
    /// </summary>
    public class ScMappingMatrix : StdModal
    {
        private GroupBox grpMaterial;
        private Label txtMatProj;
        private Label txtMatMatrix;
        private ComboBox cbbMatProj;
        private GroupBox grpObject;
        private Label txtObjMatrix;
        private ComboBox cbbObjProj;
        private Label txtObjProj;
        private Button pbSelect;
        private DataGridView grdMatMatrix;
        private DataGridView grdObjMatrix;
        private DataGridViewTextBoxColumn colMat1;
        private DataGridViewTextBoxColumn colMat2;
        private DataGridViewTextBoxColumn colMat3;
        private DataGridViewTextBoxColumn colMat4;
        private DataGridViewTextBoxColumn colObj1;
        private DataGridViewTextBoxColumn colObj2;
        private DataGridViewTextBoxColumn colObj3;
        private DataGridViewTextBoxColumn colObj4;
        private Button pbFit;
        private Label txtMaterial;
        private TextBox edtMaterial;
        private Button pbCoords;
        private Button pbMatApply;
        private Button pbObjApply;
        private Button pbCopy;
        private Button pbFitSelection;


        /// <summary>
        /// Id of the face being edited; ObjectId.Null until a constructor argument or a successful
        /// pick sets it.
        /// </summary>
        private ObjectId selectedObject;
        /// <summary>
        /// Starts as true so that the SelectedValueChanged events raised while OnLoad binds the
        /// combo boxes do not write to the drawing. Only ReadObject clears it, and only after it
        /// has read a face.
        /// </summary>
        private bool suppressUpdate = true;
        private System.ComponentModel.IContainer components = null;


        #region constructors and destructors
        public ScMappingMatrix() { InitializeComponent(); }
        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the id is stored.
        /// An id that is not a face is kept, but ObjectSelected then reports false and OnLoad
        /// prompts for a face.
        /// </summary>
        public ScMappingMatrix(ObjectId nSelectedObject) : this() { SelectedObject = nSelectedObject; }
        #endregion


        #region properties
        /// <summary>
        /// The setter is private, so only the constructor and SelectObject can change which face
        /// the dialog edits.
        /// </summary>
        public ObjectId SelectedObject { get => selectedObject;  private set => selectedObject = value; }


        /// <summary>
        /// Guards every handler that touches the drawing: the id must be non-null, valid and of
        /// class AcDbFace, which is the class name a 3D face has.
        /// </summary>
        public bool ObjectSelected
        {
            get
            {
                return !SelectedObject.Equals(ObjectId.Null) && SelectedObject.IsValid && SelectedObject.ObjectClass.Name == "AcDbFace";
            }
            
        }
        #endregion


        #region methods
        /// <summary>
        /// Replaces the face's mapper with a new one that keeps the projection, U and V tiling and
        /// auto-transform, and swaps in only the transform. The assignment on the face is what
        /// stores the change, because the mapper read from the face is not edited in place.
        /// </summary>
        private void ApplyToObject(Matrix3d oMatrix)
        {
            TransactionHelper.RunIn(SelectedObject.Database,
                delegate (Transaction oTrans)
                {
                    Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForWrite) as Face;
                    if (oFace != null)
                    {
                        Mapper oMapper = oFace.MaterialMapper;
                        oMapper = new Autodesk.AutoCAD.GraphicsInterface.Mapper(oMapper.Projection,
                                oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMatrix);
                        oFace.MaterialMapper = oMapper;
                    }
                });
        }



        /// <summary>
        /// Builds a mapping matrix from an origin and two points given in world coordinates. The
        /// axis vectors are not normalized, so their lengths come from the points. For example,
        /// O(0,0,0), X(2,0,0) and Y(0,3,0) give vX(2,0,0), vY(0,3,0) and vZ = vX × vY = (0,0,6).
        /// The matrix is shown in the object grid and then written to the face.
        /// </summary>
        private void ApplyToObject(Point3d pO, Point3d pX, Point3d pY)
        {
            Vector3d vX = pO.GetVectorTo(pX);
            Vector3d vY = pO.GetVectorTo(pY);
            Vector3d vZ = vX.CrossProduct(vY);
            Matrix3d oModelMatrix = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, pO, vX, vY, vZ);
            GetMatrix(grdObjMatrix, oModelMatrix);
            ApplyToObject(oModelMatrix);
        }



        /// <summary>
        /// Uses the face's own corners as the mapping frame. Vertex 0 is the origin and vertex 1
        /// lies on the X axis. The Y point is vertex 0 moved by the edge from vertex 1 to vertex 2.
        /// For vertices (0,0,0), (2,0,0) and (2,3,0), the Y point is (0,0,0) + (0,3,0) = (0,3,0).
        /// </summary>
        private void FitToObject()
        {
            if (ObjectSelected)
            {
                TransactionHelper.RunIn(SelectedObject.Database,
                    delegate (Transaction oTrans)
                    {
                        Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                        if (oFace != null)
                        {
                            Point3d ptO = oFace.GetVertexAt(0);
                            ApplyToObject(ptO, oFace.GetVertexAt(1), ptO.Add(oFace.GetVertexAt(1).GetVectorTo(oFace.GetVertexAt(2))));
                        }
                    });
            }
        }



        /// <summary>
        /// Parses the combo box's selected value by name, ignoring case. If there is no selection
        /// or the parse fails, the exception is swallowed and Planar is returned.
        /// </summary>
        private Projection GetProjection(ComboBox control)
        {
            Projection oProj = Projection.Planar;

            try
            {
                oProj = (Projection)Enum.Parse(typeof(Projection), control.SelectedValue.ToString(), true);
            }
            catch
            {
                ;
            }

            return oProj;
        }



        /// <summary>
        /// Reads the grid row by row into 16 values, in the same row and column order that the
        /// writer overload uses, so that a read and a write give back the same matrix. A cell that
        /// is empty or not a number becomes 0, so a grid that is entirely blank yields the zero
        /// matrix rather than an exception.
        /// </summary>
        private Matrix3d GetMatrix(DataGridView oGrid)
        {
            List<double> lstValues = new List<double>();
            double fVal;

            for (int i = 0; i < 4; i++)
            {
                for (int n = 0; n < 4; n++)
                {
                    fVal = 0.0;

                    try
                    {
                        fVal = System.Convert.ToDouble(oGrid.Rows[i].Cells[n].Value);
                    }
                    catch
                    {
                        ;
                    }

                    lstValues.Add(fVal);
                }
            }

            return new Matrix3d(lstValues.ToArray());
        }




        /// <summary>
        /// Despite the name, this overload writes the matrix into the grid. It needs the four rows
        /// that OnLoad adds; without them, Rows[row] is out of range.
        /// </summary>
        private void GetMatrix(DataGridView oGrid, Matrix3d matrix)
        {
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    oGrid.Rows[row].Cells[col].Value = matrix[row, col];
                }
            }
        }





        /// <summary>
        /// Fills both combo boxes and both grids from the face and from the material whose name the
        /// face holds. The material part is skipped when the material dictionary has no entry of
        /// that name, which leaves the material controls showing their earlier values.
        /// </summary>
        private void ReadObject()
        {
            if (ObjectSelected)
            {
                TransactionHelper.RunIn(SelectedObject.Database,
                    delegate (Transaction oTrans)
                    {
                        Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                        if (oFace != null)
                        {
                            // Setting SelectedItem raises SelectedValueChanged, and the projection
                            // handlers would then write the same value back inside this read; the
                            // flag stops them.
                            this.suppressUpdate = true;
                            this.edtMaterial.Text = oFace.Material;
                            // The combo boxes are bound to the Projection enum values, so the
                            // face's enum value selects the matching item directly.
                            this.cbbObjProj.SelectedItem = oFace.MaterialMapper.Projection;
                            this.GetMatrix(grdObjMatrix, oFace.MaterialMapper.Transform);

                            DBDictionary oMaterialDict = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                            if (oMaterialDict.Contains(oFace.Material))
                            {
                                Material oMaterial = oTrans.GetObject(oMaterialDict[oFace.Material], OpenMode.ForRead) as Material;
                                if (oMaterial != null)
                                {
                                    this.cbbMatProj.SelectedItem = oMaterial.Diffuse.Map.Mapper.Projection;
                                    this.GetMatrix(grdMatMatrix, oMaterial.Diffuse.Map.Mapper.Transform);
                                }
                            }
                            this.suppressUpdate = false; 
                        }
                    });
            }
        }



        /// <summary>
        /// Asks for one entity on the current editor. Only a 3D face replaces SelectedObject. Any
        /// other entity only shows a hint, and a cancelled prompt leaves the previous face in
        /// place.
        /// </summary>
        private void SelectObject()
        {
            PromptEntityResult r = Docs.CurrentEd.GetEntity("\nObjekt wählen: ");

            if (r.Status == PromptStatus.OK)
            {
                if (r.ObjectId.ObjectClass.Name == "AcDbFace")
                    SelectedObject = r.ObjectId;
                else
                    braraVia.Common.MsgBox.ShowHint("Das gewählte Objekt ist keine 3D-Fläche!", "");
            }
        }
        #endregion


        #region events
        /// <summary>
        /// Binds both combo boxes to the Projection values and creates the four rows of each grid
        /// before anything writes into them. If no face was passed in, it prompts for one while the
        /// form is still loading, and then reads the face.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            Array projections = Enum.GetValues(typeof(Projection));

            cbbMatProj.DataSource = Enum.GetValues(typeof(Projection));
            cbbObjProj.DataSource = Enum.GetValues(typeof(Projection));

            grdMatMatrix.Rows.Add(4);
            grdObjMatrix.Rows.Add(4);

            if (!ObjectSelected) SelectObject();
            ReadObject();
        }


        /// <summary>
        /// Marks a cell with an error text when its text does not parse as a double, but does not
        /// cancel the edit. A bad value can therefore stay in the grid, and GetMatrix later reads
        /// it as 0.
        /// </summary>
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var grid = (DataGridView)sender;
            var cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            double fVal = 0.0;

            try
            {
                if (double.TryParse(e.FormattedValue.ToString(), out fVal))
                    cell.ErrorText = "";
                else
                    cell.ErrorText = "Wert muss eine Realzahl sein!";
            }
            catch
            {
                cell.ErrorText = "Wert muss eine Realzahl sein!";
            }
        }


        /// <summary>
        /// Marks Escape as handled in the form's KeyDown event.
        /// </summary>
        private void KeyPressed(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                e.Handled = true;
        }


        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            CloseReason cr = e.CloseReason;
        }


        /// <summary>
        /// Wired to pbCancel, which this form relabels as a close button.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Hides the dialog so that the user can pick in the drawing. It shows the dialog again
        /// after reloading the controls, whether or not the pick changed the face.
        /// </summary>
        private void OnSelectObject(object sender, EventArgs e)
        {
            this.Hide();
            SelectObject();
            ReadObject();
            this.Show();
        }


        /// <summary>
        /// The lock is taken here because FitToObject writes to the face.
        /// </summary>
        private void OnFit(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    FitToObject();
                }
            }
        }


        /// <summary>
        /// Fits one planar mapping over several 3D faces, which the user selects, together with the
        /// current face. The frame is vertical: its X axis runs between the two vertices that are
        /// farthest apart in XY, at the lowest Z, and its Y axis rises from the origin to the
        /// highest Z. The same mapper is then given to every face, and the resulting matrix is
        /// shown in the object grid.
        /// </summary>
        private void OnFitSelection(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();

                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    // PICKSTYLE is set to 0 so that the selection does not add whole groups. The
                    // old value is restored after the selection and the transaction.
                    object oPickstyle = SysVar.Get("PICKSTYLE");
                    SysVar.Set("PICKSTYLE", 0);

                    PromptSelectionOptions opts = new PromptSelectionOptions();
                    opts.MessageForAdding = "\r\n3D-Flächen zur Auswahl hinzufügen: ";
                    opts.MessageForRemoval = "\r\n3D-Flächen aus der Auswahl entfernen: ";
                    opts.RejectObjectsOnLockedLayers = true;

                    // The selection filter on DXF start name 3DFACE limits the selection to 3D
                    // faces.
                    SelectionFilter oFilter = new SelectionFilter(new TypedValue[] { braraVia.AutoCAD.TypedValueExtension.ToTypedValue(DxfCode.Start, "3DFACE") });

                    var oRes = Docs.Get(SelectedObject.Database).Editor.GetSelection(opts, oFilter);
                    if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
                    {
                        TransactionHelper.RunIn(SelectedObject.Database, delegate (Transaction oTrans)
                        {
                            //	Ausgangsfläche abrufen
                            Face oposFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                            // The source face is opened for reading only; the loop below upgrades
                            // it before the mapper is written.
                            ObjectId iMatId = oposFace.MaterialId;
                            Mapper oMapper = oposFace.MaterialMapper;

                            var allFaces = new List<Face>();
                            allFaces.Add(oposFace);

                            foreach (ObjectId id in oRes.Value.GetObjectIds())
                            {
                                // The current face was added to allFaces first, so it is skipped
                                // here to avoid adding it twice.
                                if (!id.Equals(SelectedObject))
                                {
                                    Face oFace = oTrans.GetObject(id, OpenMode.ForWrite) as Face;
                                    if (oFace != null)
                                        allFaces.Add(oFace);
                                }
                            }


                            if (allFaces.Count > 0)
                            {
                                List<Point3d> allVertices = new List<Point3d>();
                                var allpoints = new Dictionary<Point2d, List<Point3d>>();

                                foreach (var face in allFaces)
                                {
                                    var anyface = face;
                                    for (short i = 0; i < 4; i++)
                                    {
                                        Point3d ptPoint = anyface.GetVertexAt(i);
                                        // Vertices are grouped by X and Y rounded to 4 decimals.
                                        // Each group keeps one point per distinct Z value,
                                        // compared exactly, so vertices that coincide and are
                                        // shared by neighbouring faces count once.
                                        Point2d pt2d = new Point2d(Math.Round(ptPoint.X, 4), Math.Round(ptPoint.Y, 4));

                                        if (allpoints.ContainsKey(pt2d))
                                        {
                                            var listOfPoints = allpoints[pt2d];
                                            if (listOfPoints.All(ptItem => ptItem.Z != ptPoint.Z))
                                                allpoints[pt2d].Add(ptPoint);
                                        }
                                        else
                                        {
                                            allpoints.Add(pt2d, new List<Point3d>() { ptPoint });
                                        }
                                    }
                                }

                                //	Liste der Z-Koordinaten sortieren
                                foreach (var key in allpoints.Keys)
                                {
                                    // After sorting, the first point of each group has the group's
                                    // lowest Z and the last point has the highest Z, which the
                                    // minimum and maximum below rely on.
                                    allpoints[key].Sort((p1, p2) => p1.Z.CompareTo(p2.Z));
                                }


                                //	Die kleinste und größte Z-Koordinate suchen
                                var minZ = allpoints.Values.Select(lstItems => lstItems[0].Z).Min();
                                var maxZ = allpoints.Values.Select(lstItems => lstItems.Last().Z).Max();


                                //	Die zwei Punkte mit der größten Ausdehnung in XY-Richtung suchen
                                Point2d[] allKeys = allpoints.Keys.ToArray();

                                // Compares every pair of XY keys, which costs n² checks. Because
                                // the test is strictly greater, the pair found first keeps its
                                // place when distances tie, and this order decides which end
                                // becomes the origin.
                                Point2d oP1 = allKeys[0];
                                Point2d oP2 = allKeys[0];
                                foreach (var pt in allKeys)
                                {
                                    foreach (var pt2 in allKeys)
                                    {
                                        if (pt.GetDistanceTo(pt2) > oP1.GetDistanceTo(oP2))
                                        {
                                            oP1 = pt;
                                            oP2 = pt2;
                                        }
                                    }
                                }


                                // Wall example: vertices with XY from (0,0) to (10,0) and Z from 0
                                // to 3 give ptO(0,0,0), ptOy(10,0,0) and ptOz(0,0,3). Then vX =
                                // (10,0,0), vY = (0,0,3) and vZ = vX × vY = (0,−30,0).
                                Point3d oPoint0 = allpoints[oP1][0];
                                Point3d ptO = new Point3d(oPoint0.X, oPoint0.Y, minZ);
                                oPoint0 = allpoints[oP2][0];
                                Point3d ptOy = new Point3d(oPoint0.X, oPoint0.Y, minZ);
                                Point3d ptOz = new Point3d(ptO.X, ptO.Y, maxZ);


                                //	Matrix for mapping
                                Vector3d vX = ptO.GetVectorTo(ptOy);
                                Vector3d vY = ptO.GetVectorTo(ptOz);
                                Vector3d vZ = vX.CrossProduct(vY);
                                Matrix3d oModelMatrix = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, ptO, vX, vY, vZ);


                                Mapper oModMapper = oposFace.MaterialMapper;
                                // A single new mapper is used for all the faces. It always uses
                                // planar projection and takes its tiling and auto-transform from
                                // the material.
                                oModMapper = new Autodesk.AutoCAD.GraphicsInterface.Mapper(Projection.Planar,
                                                        Tiling.InheritTiling, Tiling.InheritTiling, Autodesk.AutoCAD.GraphicsInterface.AutoTransform.InheritAutoTransform, oModelMatrix);

                                foreach (Face oFace in allFaces)
                                {
                                    // Every face except the source face was opened for writing
                                    // above, so this upgrade only happens for the source face.
                                    if (!oFace.IsWriteEnabled)
                                        oFace.UpgradeOpen();
                                    oFace.MaterialMapper = oModMapper;
                                }


                                this.GetMatrix(grdObjMatrix, oModelMatrix);
                            }
                        }
                        );
                    }
                    SysVar.Set("PICKSTYLE", oPickstyle);
                }

                this.Show();
            }
        }





        /// <summary>
        /// Builds the mapping from three points that the user picks: the origin, a point on +X and
        /// a point on +Y. The second and third prompts share one option set, so both draw a rubber
        /// band from the origin. The dialog is shown again even when a prompt is cancelled.
        /// </summary>
        private void OnSelectCoords(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();

                Document oDoc = Docs.Get(SelectedObject.Database);
                using (DocumentLock oLock = oDoc.LockDocument())
                {
                    Editor oEd = oDoc.Editor;
                    PromptPointResult r = oEd.GetPoint("\r\nUrsprungspunkt: ");
                    if (r.Status == PromptStatus.OK)
                    {
                        PromptPointOptions opts = new PromptPointOptions("\r\nPunkt auf der positiven X-Achse: ");
                        opts.BasePoint = r.Value;
                        opts.UseBasePoint = true;

                        PromptPointResult rd = oEd.GetPoint(opts);
                        if (rd.Status == PromptStatus.OK)
                        {
                            opts.Message = "\r\nPunkt auf der positiven Y-Achse: ";
                            PromptPointResult ry = oEd.GetPoint(opts);
                            if (ry.Status == PromptStatus.OK)
                            {
                                // GetPoint returns points in the current UCS. Transforming them by
                                // the UCS matrix turns them into the world coordinates that the
                                // face's mapper uses.
                                Matrix3d oUcs = oEd.CurrentUserCoordinateSystem;
                                ApplyToObject(r.Value.TransformBy(oUcs), rd.Value.TransformBy(oUcs), ry.Value.TransformBy(oUcs));
                            }
                        }
                    }
                    this.Show();
                }
            }
        }

 




        /// <summary>
        /// Gives every other selected 3D face the current face's material and its mapper unchanged.
        /// The current face itself is skipped if it is in the selection. PICKSTYLE is handled the
        /// same way as in OnFitSelection.
        /// </summary>
        private void OnCopy(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();

                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    object oPickstyle = SysVar.Get("PICKSTYLE");
                    SysVar.Set("PICKSTYLE", 0);

                    PromptSelectionOptions opts = new PromptSelectionOptions();
                    opts.MessageForAdding = "3D-Flächen zur Auswahl hinzufügen: ";
                    opts.MessageForRemoval = "3D-Flächen aus der Auswahl entfernen: ";
                    opts.RejectObjectsOnLockedLayers = true;

                    SelectionFilter oFilter = new SelectionFilter(new TypedValue[] { braraVia.AutoCAD.TypedValueExtension.ToTypedValue(DxfCode.Start, "3DFACE") });

                    var oRes = Docs.Get(SelectedObject.Database).Editor.GetSelection(opts, oFilter);
                    if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
                    {
                        TransactionHelper.RunIn(SelectedObject.Database, delegate (Transaction oTrans)
                        {
                            //	Ausgangsfläche abrufen
                            Face oposFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                            ObjectId iMatId = oposFace.MaterialId;
                            Mapper oMapper = oposFace.MaterialMapper;

                            foreach (ObjectId id in oRes.Value.GetObjectIds())
                            {
                                if (!id.Equals(SelectedObject))
                                {
                                    Face oFace = oTrans.GetObject(id, OpenMode.ForWrite) as Face;
                                    if (oFace != null)
                                    {
                                        oFace.MaterialId = iMatId;
                                        oFace.MaterialMapper = oMapper;
                                    }
                                }
                            }
                        }
                        );
                    }
                    braraVia.AutoCAD.SysVar.Set("PICKSTYLE", oPickstyle);
                }

                this.Show();
            }
        }



        /// <summary>
        /// Writes the object grid as the face's transform. The projection kept is the face's own
        /// value, not the one shown in the combo box.
        /// </summary>
        private void OnApplyObject(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    ApplyToObject(GetMatrix(grdObjMatrix));
                }
            }
        }


        /// <summary>
        /// Rebuilds the material's diffuse map with the grid matrix. The source, texture, blend
        /// factor and mapper settings of the map are kept, and so is the material's diffuse colour.
        /// </summary>
        private void OnApplyMaterial(object sender, EventArgs e)
        {
            // The material is looked up by the name shown in the read-only text box, which
            // ReadObject filled from the face. If no material of that name exists, nothing is
            // written.
            if (ObjectSelected)
            {
                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, delegate (Transaction oTrans)
                    {
                        DBDictionary oMaterialDict = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                        if (oMaterialDict.Contains(this.edtMaterial.Text))
                        {
                            Material oMaterial = oTrans.GetObject(oMaterialDict[this.edtMaterial.Text], OpenMode.ForWrite) as Material;
                            if (oMaterial != null)
                            {
                                MaterialMap oMap = oMaterial.Diffuse.Map;
                                Mapper oMapper = oMap.Mapper;
                                oMapper = new Autodesk.AutoCAD.GraphicsInterface.Mapper(oMapper.Projection,
                                        oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, this.GetMatrix(grdMatMatrix));
                                oMap = new Autodesk.AutoCAD.GraphicsInterface.MaterialMap(oMap.Source, oMap.Texture, oMap.BlendFactor, oMapper);
                                oMaterial.Diffuse = new Autodesk.AutoCAD.GraphicsInterface.MaterialDiffuseComponent(oMaterial.Diffuse.Color,
                                        oMap);
                            }
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Runs when the material projection combo box changes. It is skipped while suppressUpdate
        /// is set, when the face has no material name, and when no face is selected. As with the
        /// apply button, the material is looked up by the name in the text box.
        /// </summary>
        private void OnMatProjChanged(object sender, EventArgs e)
        {
            if (!this.suppressUpdate && !string.IsNullOrEmpty(this.edtMaterial.Text) && ObjectSelected)
            {
                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, delegate (Transaction oTrans)
                    {
                        DBDictionary oMaterialDict = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                        if (oMaterialDict.Contains(this.edtMaterial.Text))
                        {
                            Material oMaterial = oTrans.GetObject(oMaterialDict[this.edtMaterial.Text], OpenMode.ForWrite) as Material;
                            if (oMaterial != null)
                            {
                                MaterialMap oMap = oMaterial.Diffuse.Map;
                                Mapper oMapper = oMap.Mapper;
                                // Only the projection changes. Tiling, auto-transform, the
                                // existing transform and the diffuse colour are kept.
                                oMapper = new Autodesk.AutoCAD.GraphicsInterface.Mapper(this.GetProjection(this.cbbMatProj),
                                        oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMapper.Transform);
                                oMap = new Autodesk.AutoCAD.GraphicsInterface.MaterialMap(oMap.Source, oMap.Texture, oMap.BlendFactor, oMapper);
                                oMaterial.Diffuse = new Autodesk.AutoCAD.GraphicsInterface.MaterialDiffuseComponent(oMaterial.Diffuse.Color,
                                        oMap);
                            }
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Writes only the projection chosen in the combo box to the face; the tiling,
        /// auto-transform and transform already on the face stay.
        /// </summary>
        private void OnObjProjChanged(object sender, EventArgs e)
        {
            if (!this.suppressUpdate && ObjectSelected)
            {
                using (Autodesk.AutoCAD.ApplicationServices.DocumentLock oLock = braraVia.AutoCAD.Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, delegate (Transaction oTrans)
                    {
                        Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForWrite) as Face;
                        if (oFace != null)
                        {
                            Mapper oMapper = oFace.MaterialMapper;
                            oMapper = new Autodesk.AutoCAD.GraphicsInterface.Mapper(this.GetProjection(this.cbbObjProj),
                                    oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMapper.Transform);
                            oFace.MaterialMapper = oMapper;
                        }
                    });
                }
            }
        }
        #endregion

        #region Diposable support

        /// <summary>
        /// Disposes the component container, if one exists, before the base form releases its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Builds both group boxes. It moves the buttons inherited from StdModal to the bottom,
        /// hides the accept button and makes the cancel button close the form. It wires both grids
        /// to the same cell validator and wires each projection combo box to its own handler
        /// through SelectedValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.grpMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMaterial.Controls.Add(this.txtMaterial);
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtMaterial.Location = new System.Drawing.Point(105, 21);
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdMatMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbMatProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpObject.Controls.Add(this.pbFitSelection);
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdObjMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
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
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbObjProj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
    }
}
