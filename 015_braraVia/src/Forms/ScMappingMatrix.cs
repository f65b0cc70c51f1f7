/*
 * Edits how a material's texture is laid onto one 3D face, both on the face's own mapper and on
 * the diffuse map of the material it uses. The form keeps one chosen face in SelectedObject;
 * ReadObject copies its material name, projections and transforms into the two combo boxes and the
 * two 4x4 grids, and the button handlers write grid or combo values back in a transaction under a
 * document lock. Several handlers hide the form, prompt in the drawing and then show it again. The
 * suppressUpdate flag keeps combo changes made while filling the form from being written back to
 * the drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using System.Windows.Forms;
using braraVia.AutoCAD;
using braraVia.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.EditorInput;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace braraVia.Forms
{
    public partial class ScMappingMatrix : StdModal
    {
        /// <summary>
        /// Starts true so that setting the combo DataSource in OnLoad, which raises
        /// SelectedValueChanged, writes nothing; ReadObject clears it only after a face has been
        /// read, so while no face is loaded the projection handlers stay inactive.
        /// </summary>
        private bool suppressUpdate = true;

        public ScMappingMatrix():base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preselects a face; OnLoad then skips the prompt if this id passes ObjectSelected.
        /// </summary>
        public ScMappingMatrix(ObjectId nSelectedObject)
            : this()
        {
            SelectedObject = nSelectedObject;
        }


        public ObjectId SelectedObject { get; private set; }

        /// <summary>
        /// True only for a non-null, valid id whose runtime class name is exactly "AcDbFace"; every
        /// action handler checks this first.
        /// </summary>
        public bool ObjectSelected
        {
            get { return SelectedObject != ObjectId.Null && SelectedObject.IsValid && SelectedObject.ObjectClass.Name == "AcDbFace"; }
        }

        /// <summary>
        /// Builds a new Mapper that keeps the face's projection, U/V tiling and auto-transform and
        /// swaps in only the given transform, then assigns it back to the face in its own
        /// transaction.
        /// </summary>
        private void ApplyToObject(Matrix3d oMatrix)
        {
            TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
            {
                Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForWrite) as Face;
                if (oFace != null)
                {
                    Mapper oMapper = oFace.MaterialMapper;
                    oMapper = new Mapper(oMapper.Projection, oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMatrix);
                    oFace.MaterialMapper = oMapper;
                }
            });
        }

        /// <summary>
        /// The axis vectors are not normalized, so their lengths scale the mapping: picking X at
        /// distance 2 from the origin stretches one unit along U over 2 drawing units. The third
        /// axis is the cross product of the two, and the matrix is also written into the object
        /// grid before it is applied.
        /// </summary>
        private void ApplyToObject(Point3d pO, Point3d pX, Point3d pY)
        {
            Vector3d a = pO.GetVectorTo(pX);
            Vector3d b = pO.GetVectorTo(pY);
            Vector3d c = a.CrossProduct(b);
            Matrix3d m = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, pO, a, b, c);
            GetMatrix(grdObjMatrix, m);
            ApplyToObject(m);
        }

        /// <summary>
        /// Takes vertex 0 as origin and vertex 1 as the X end; the Y end is the origin moved by the
        /// edge from vertex 1 to vertex 2. For a face (0,0),(2,0),(2,1),(0,1) this gives X=(2,0,0)
        /// and Y=(0,1,0).
        /// </summary>
        private void FitToObject()
        {
            if (ObjectSelected)
            {
                TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                {
                    Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                    if (oFace != null)
                    {
                        Point3d pO = oFace.GetVertexAt(0);
                        ApplyToObject(pO, oFace.GetVertexAt(1), pO.Add(oFace.GetVertexAt(1).GetVectorTo(oFace.GetVertexAt(2))));
                    }
                });
            }
        }

        /// <summary>
        /// Parses the selected value's text as a Projection, ignoring case; if anything fails,
        /// including a missing selection, Planar is returned.
        /// </summary>
        private Projection GetProjection(ComboBox control)
        {
            Projection enmResult = Projection.Planar;
            try
            {
                enmResult = (Projection)Enum.Parse(typeof(Projection), control.SelectedValue.ToString(), true);
            }
            catch
            {
            }
            return enmResult;
        }

        /// <summary>
        /// Reads the grid row by row into 16 values in row-major order, matching the layout the
        /// writing overload uses. An empty cell or text that does not convert becomes 0, so a
        /// half-filled grid still yields a matrix. The grid must already have its four rows from
        /// OnLoad.
        /// </summary>
        private Matrix3d GetMatrix(DataGridView oGrid)
        {
            List<double> lstRawData = new List<double>();
            double value;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    value = 0;
                    try
                    {
                        value = Convert.ToDouble(oGrid.Rows[i].Cells[j].Value);
                    }
                    catch
                    { }
                    lstRawData.Add(value);
                }
            }
            return new Matrix3d(lstRawData.ToArray());
        }

        /// <summary>
        /// Writes element [i, j] of the matrix into row i, column j, so reading the grid back
        /// reproduces the same matrix.
        /// </summary>
        private void GetMatrix(DataGridView oGrid, Matrix3d oMatrix)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    oGrid.Rows[i].Cells[j].Value = oMatrix[i, j];
                }
            }
        }

        /// <summary>
        /// Fills the form from the face: material name, face projection and transform, and, when
        /// the drawing's material dictionary has an entry with that name, the projection and
        /// transform of that material's diffuse map. If the material is not found, the material
        /// controls keep their previous contents.
        /// </summary>
        private void ReadObject()
        {
            if (ObjectSelected)
            {
                TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                {
                    Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                    if (oFace != null)
                    {
                        // Raised so the SelectedItem assignments below do not trigger the
                        // projection handlers and write the values straight back.
                        suppressUpdate = true;
                        edtMaterial.Text = oFace.Material;
                        cbbObjProj.SelectedItem = oFace.MaterialMapper.Projection;
                        GetMatrix(grdObjMatrix, oFace.MaterialMapper.Transform);
                        DBDictionary oMaterials = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                        if (oMaterials.Contains(oFace.Material))
                        {
                            Material oMaterial = oTrans.GetObject(oMaterials.GetAt(oFace.Material), OpenMode.ForRead) as Material;
                            if (oMaterial != null)
                            {
                                cbbMatProj.SelectedItem = oMaterial.Diffuse.Map.Mapper.Projection;
                                GetMatrix(grdMatMatrix, oMaterial.Diffuse.Map.Mapper.Transform);
                            }
                        }
                        suppressUpdate = false;
                    }
                });
            }
        }

        /// <summary>
        /// Prompts for one entity and keeps it only if its class is "AcDbFace"; a cancelled prompt
        /// or a rejected pick leaves SelectedObject unchanged.
        /// </summary>
        private void SelectObject()
        {
            PromptEntityResult oRes = Docs.CurrentEd.GetEntity("\nObjekt wählen: ");
            if (oRes.Status == PromptStatus.OK)
            {
                if (oRes.ObjectId.ObjectClass.Name == "AcDbFace")
                    SelectedObject = oRes.ObjectId;
                else
                    MsgBox.ShowHint("Das gewählte Objekt ist keine 3D-Fläche!", "");
            }
        }

        /// <summary>
        /// Both combos list every Projection value, and each grid gets exactly four rows, which
        /// GetMatrix relies on. Without a preselected face the user is prompted before the form is
        /// filled.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            cbbMatProj.DataSource = Enum.GetValues(typeof(Projection));
            cbbObjProj.DataSource = Enum.GetValues(typeof(Projection));
            grdMatMatrix.Rows.Add(4);
            grdObjMatrix.Rows.Add(4);
            if (!ObjectSelected)
                SelectObject();
            ReadObject();
        }

        /// <summary>
        /// Only sets or clears the cell's error text and never cancels the edit, so non-numeric
        /// text stays in the cell and GetMatrix later reads it as 0.
        /// </summary>
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView oGrid = (DataGridView)sender;
            DataGridViewCell oCell = oGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            try
            {
                double dblValue;
                if (double.TryParse(e.FormattedValue.ToString(), out dblValue))
                    oCell.ErrorText = "";
                else
                    oCell.ErrorText = "Wert muss eine Realzahl sein!";
            }
            catch
            {
                oCell.ErrorText = "Wert muss eine Realzahl sein!";
            }
        }

        /// <summary>
        /// Marks Escape as handled on KeyDown; other keys pass through unchanged.
        /// </summary>
        private void KeyPressed(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                e.Handled = true;
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void OnClose(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The form is hidden so the user can pick in the drawing, then the new face is read and
        /// the form shown again.
        /// </summary>
        private void OnSelectObject(object sender, EventArgs e)
        {
            this.Hide();
            SelectObject();
            ReadObject();
            this.Show();
        }

        /// <summary>
        /// The document is locked because FitToObject writes the face's mapper.
        /// </summary>
        private void OnFit(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                using (Docs.Lock(SelectedObject.Database))
                {
                    FitToObject();
                }
            }
        }

        /// <summary>
        /// Fits one planar mapping over a set of 3D faces, typically a wall, so the texture runs on
        /// across them. The chosen face is always part of the set, and other picked faces are
        /// opened for write.
        /// </summary>
        private void OnFitSelection(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();
                using (Docs.Lock(SelectedObject.Database))
                {
                    // PICKSTYLE is saved, set to 0 for the selection prompt and restored after it,
                    // whatever the prompt returned.
                    object value = SysVar.Get("PICKSTYLE");
                    SysVar.Set("PICKSTYLE", 0);
                    PromptSelectionOptions oOptions = new PromptSelectionOptions();
                    oOptions.MessageForAdding = "\r\n3D-Flächen zur Auswahl hinzufügen: ";
                    oOptions.MessageForRemoval = "\r\n3D-Flächen aus der Auswahl entfernen: ";
                    oOptions.RejectObjectsOnLockedLayers = true;
                    // The filter lets only 3DFACE entities into the selection.
                    SelectionFilter oFilter = new SelectionFilter(new TypedValue[] { DxfCode.Start.ToTypedValue("3DFACE") });
                    PromptSelectionResult oRes = Docs.Get(SelectedObject.Database).Editor.GetSelection(oOptions, oFilter);
                    if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
                    {
                        TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                        {
                            Face oRefFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                            List<Face> lstFaces = new List<Face>();
                            lstFaces.Add(oRefFace);
                            foreach (ObjectId oId in oRes.Value.GetObjectIds())
                            {
                                if (!oId.Equals(SelectedObject))
                                {
                                    Face oFace = oTrans.GetObject(oId, OpenMode.ForWrite) as Face;
                                    if (oFace != null)
                                        lstFaces.Add(oFace);
                                }
                            }
                            if (lstFaces.Count > 0)
                            {
                                // Vertices are grouped by their plan position rounded to 4
                                // decimals, so shared corners of neighbouring faces fall on one
                                // key; under each key only points with a Z not yet present are
                                // kept.
                                Dictionary<Point2d, List<Point3d>> dicFlatPoints = new Dictionary<Point2d, List<Point3d>>();
                                foreach (Face oFace in lstFaces)
                                {
                                    for (short i = 0; i < 4; i++)
                                    {
                                        Point3d ptPoint = oFace.GetVertexAt(i);
                                        Point2d ptFlatPoint = new Point2d(Math.Round(ptPoint.X, 4), Math.Round(ptPoint.Y, 4));
                                        if (dicFlatPoints.ContainsKey(ptFlatPoint))
                                        {
                                            if (dicFlatPoints[ptFlatPoint].All(ptItem => ptItem.Z != ptPoint.Z))
                                                dicFlatPoints[ptFlatPoint].Add(ptPoint);
                                        }
                                        else
                                            dicFlatPoints.Add(ptFlatPoint, new List<Point3d>() { ptPoint });
                                    }
                                }
                                foreach (Point2d key in dicFlatPoints.Keys)
                                {
                                    dicFlatPoints[key].Sort((p1, p2) => p1.Z.CompareTo(p2.Z));
                                }
                                // The lowest Z of all groups becomes the bottom of the mapping and
                                // the highest Z its top.
                                double dblFromZ = dicFlatPoints.Values.Select(lstItems => lstItems[0].Z).Min();
                                double dblToZ = dicFlatPoints.Values.Select(lstItems => lstItems.Last().Z).Max();
                                // Searches every pair of plan positions for the largest distance;
                                // ties keep the first pair found, and the two ends define the
                                // horizontal span.
                                Point2d[] aDistCoords = dicFlatPoints.Keys.ToArray();
                                Point2d ptC1 = aDistCoords[0];
                                Point2d ptC2 = aDistCoords[0];
                                foreach (Point2d ptO in aDistCoords)
                                {
                                    foreach (Point2d ptI in aDistCoords)
                                    {
                                        if (ptO.GetDistanceTo(ptI) > ptC1.GetDistanceTo(ptC2))
                                        {
                                            ptC1 = ptO;
                                            ptC2 = ptI;
                                        }
                                    }
                                }
                                // The origin is the first end at the bottom Z, X runs to the
                                // second end at the bottom Z, and Y runs straight up to the top Z.
                                // For a wall from (0,0) to (5,0) with Z from 0 to 3, X=(5,0,0),
                                // Y=(0,0,3) and Z=X×Y=(0,-15,0).
                                Point3d ptO1from = dicFlatPoints[ptC1][0];
                                Point3d ptO1to = new Point3d(ptO1from.X, ptO1from.Y, dblFromZ);
                                ptO1from = dicFlatPoints[ptC2][0];
                                Point3d ptO2to = new Point3d(ptO1from.X, ptO1from.Y, dblFromZ);
                                Point3d ptZCorr = new Point3d(ptO1to.X, ptO1to.Y, dblToZ);
                                Vector3d vecX = ptO1to.GetVectorTo(ptO2to);
                                Vector3d vecY = ptO1to.GetVectorTo(ptZCorr);
                                Vector3d vecZ = vecX.CrossProduct(vecY);
                                Matrix3d oMatrix = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, ptO1to, vecX, vecY, vecZ);
                                Mapper oMapper = oRefFace.MaterialMapper;
                                // The shared mapper is always planar and inherits tiling and
                                // auto-transform from the material.
                                oMapper = new Mapper(Projection.Planar, Tiling.InheritTiling, Tiling.InheritTiling, AutoTransform.InheritAutoTransform, oMatrix);
                                foreach (Face oFace in lstFaces)
                                {
                                    // The reference face was opened for read, so it is upgraded
                                    // before it is written.
                                    if (!oFace.IsWriteEnabled)
                                        oFace.UpgradeOpen();
                                    oFace.MaterialMapper = oMapper;
                                }
                                GetMatrix(grdObjMatrix, oMatrix);
                            }
                        }
                        );
                    }
                    SysVar.Set("PICKSTYLE", value);
                }
                this.Show();
            }
        }

        /// <summary>
        /// Asks for origin, X point and Y point; the last two prompts draw a rubber band from the
        /// origin. Cancelling any prompt leaves the face unchanged.
        /// </summary>
        private void OnSelectCoords(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();
                Document oDoc = Docs.Get(SelectedObject.Database);
                using (oDoc.LockDocument())
                {
                    Editor oEdit = oDoc.Editor;
                    PromptPointResult oOrigin = oEdit.GetPoint("\r\nUrsprungspunkt: ");
                    if (oOrigin.Status == PromptStatus.OK)
                    {
                        PromptPointOptions oOptions = new PromptPointOptions("\r\nPunkt auf der positiven X-Achse: ");
                        oOptions.BasePoint = oOrigin.Value;
                        oOptions.UseBasePoint = true;
                        PromptPointResult oXPos = oEdit.GetPoint(oOptions);
                        if (oXPos.Status == PromptStatus.OK)
                        {
                            oOptions.Message = "\r\nPunkt auf der positiven Y-Achse: ";
                            PromptPointResult oYPos = oEdit.GetPoint(oOptions);
                            if (oYPos.Status == PromptStatus.OK)
                            {
                                ApplyToObject(oOrigin.Value, oXPos.Value, oYPos.Value);
                            }
                        }
                    }
                    this.Show();
                }
            }
        }

        /// <summary>
        /// Copies the chosen face's material and its mapper unchanged onto every other selected 3D
        /// face; the chosen face itself is skipped.
        /// </summary>
        private void OnCopy(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                this.Hide();
                using (Docs.Lock(SelectedObject.Database))
                {
                    object value = SysVar.Get("PICKSTYLE");
                    SysVar.Set("PICKSTYLE", 0);
                    PromptSelectionOptions oOptions = new PromptSelectionOptions();
                    oOptions.MessageForAdding = "3D-Flächen zur Auswahl hinzufügen: ";
                    oOptions.MessageForRemoval = "3D-Flächen aus der Auswahl entfernen: ";
                    oOptions.RejectObjectsOnLockedLayers = true;
                    SelectionFilter oFilter = new SelectionFilter(new TypedValue[] { DxfCode.Start.ToTypedValue("3DFACE") });
                    PromptSelectionResult oRes = Docs.Get(SelectedObject.Database).Editor.GetSelection(oOptions, oFilter);
                    if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
                    {
                        TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                        {
                            Face oRefFace = oTrans.GetObject(SelectedObject, OpenMode.ForRead) as Face;
                            ObjectId oRefMaterialId = oRefFace.MaterialId;
                            Mapper oRefMapper = oRefFace.MaterialMapper;
                            foreach (ObjectId oId in oRes.Value.GetObjectIds())
                            {
                                if (!oId.Equals(SelectedObject))
                                {
                                    Face oFace = oTrans.GetObject(oId, OpenMode.ForWrite) as Face;
                                    if (oFace != null)
                                    {
                                        oFace.MaterialId = oRefMaterialId;
                                        oFace.MaterialMapper = oRefMapper;
                                    }
                                }
                            }
                        }
                        );
                    }
                    SysVar.Set("PICKSTYLE", value);
                }
                this.Show();
            }
        }

        /// <summary>
        /// Applies the object grid to the face as its mapping transform, keeping its other mapper
        /// settings.
        /// </summary>
        private void OnApplyObject(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                using (Docs.Lock(SelectedObject.Database))
                {
                    ApplyToObject(GetMatrix(grdObjMatrix));
                }
            }
        }

        /// <summary>
        /// Changes the material definition named in the read-only text box, not the face, so every
        /// entity using that material sees the new transform. The diffuse map keeps its source,
        /// texture, blend factor, projection, tiling and auto-transform; only the transform comes
        /// from the material grid.
        /// </summary>
        private void OnApplyMaterial(object sender, EventArgs e)
        {
            if (ObjectSelected)
            {
                using (Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                    {
                        DBDictionary oMaterials = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                        if (oMaterials.Contains(edtMaterial.Text))
                        {
                            Material oMaterial = oTrans.GetObject(oMaterials.GetAt(edtMaterial.Text), OpenMode.ForWrite) as Material;
                            if (oMaterial != null)
                            {
                                MaterialMap oMap = oMaterial.Diffuse.Map;
                                Mapper oMapper = oMap.Mapper;
                                oMapper = new Mapper(oMapper.Projection, oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, GetMatrix(grdMatMatrix));
                                oMap = new MaterialMap(oMap.Source, oMap.Texture, oMap.BlendFactor, oMapper);
                                // The diffuse component is rebuilt with the existing color and
                                // the new map.
                                oMaterial.Diffuse = new MaterialDiffuseComponent(oMaterial.Diffuse.Color, oMap);
                            }
                        }
                    }
                    );
                }
            }
        }

        /// <summary>
        /// Runs on a user change of the material projection; it needs a loaded face and a material
        /// name, and replaces only the projection of the material's diffuse map.
        /// </summary>
        private void OnMatProjChanged(object sender, EventArgs e)
        {
            if (!suppressUpdate && !string.IsNullOrEmpty(edtMaterial.Text) && ObjectSelected)
            {
                using (Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                    {
                        DBDictionary oMaterials = oTrans.GetObject(SelectedObject.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                        if (oMaterials.Contains(edtMaterial.Text))
                        {
                            Material oMaterial = oTrans.GetObject(oMaterials.GetAt(edtMaterial.Text), OpenMode.ForWrite) as Material;
                            if (oMaterial != null)
                            {
                                MaterialMap oMap = oMaterial.Diffuse.Map;
                                Mapper oMapper = oMap.Mapper;
                                oMapper = new Mapper(GetProjection(cbbMatProj), oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMapper.Transform);
                                oMap = new MaterialMap(oMap.Source, oMap.Texture, oMap.BlendFactor, oMapper);
                                oMaterial.Diffuse = new MaterialDiffuseComponent(oMaterial.Diffuse.Color, oMap);
                            }
                        }
                    }
                    );
                }
            }
        }

        /// <summary>
        /// Runs on a user change of the face projection and replaces only the projection in the
        /// face's mapper, keeping tiling, auto-transform and transform.
        /// </summary>
        private void OnObjProjChanged(object sender, EventArgs e)
        {
            if (!suppressUpdate && ObjectSelected)
            {
                using (Docs.Lock(SelectedObject.Database))
                {
                    TransactionHelper.RunIn(SelectedObject.Database, oTrans =>
                    {
                        Face oFace = oTrans.GetObject(SelectedObject, OpenMode.ForWrite) as Face;
                        if (oFace != null)
                        {
                            Mapper oMapper = oFace.MaterialMapper;
                            oMapper = new Mapper(GetProjection(cbbObjProj), oMapper.UTiling, oMapper.VTiling, oMapper.AutoTransform, oMapper.Transform);
                            oFace.MaterialMapper = oMapper;
                        }
                    }
                    );
                }
            }
        }
    }
}
