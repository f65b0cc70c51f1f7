/*
 * Creates and reads AutoCAD render materials that carry an image file as their texture. Each
 * database access runs inside TransactionHelper.Run on the current drawing or RunIn on a given
 * database. It opens the material dictionary for read and returns a default (ObjectId.Null, a
 * default Matrix3d, an empty string) when the item is missing. The Create overloads funnel into
 * the name-plus-path version, which reuses an existing material by name or builds a new one and
 * adds it to the dictionary. Extension methods on Material feed GetMaterials and GetSourceFile,
 * and SelectMaterial returns the item picked in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using Autodesk.AutoCAD.GraphicsInterface;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Manage materials resources
    /// </summary>
    public static class Materials
    {
        /// <summary>
        /// Backing array for DefaultScale, built lazily once; each read makes a new Matrix3d from
        /// it.
        /// </summary>
        private static double[] _DefaultScale;
        public static Matrix3d DefaultScale
        {
            get
            {
                // The sixteen values form the 4x4 identity, so the mapper applies no scale,
                // rotation or offset.
                if (_DefaultScale == null)
                    _DefaultScale = new double[] { 1.0, 0.0, 0.0, 0.0,
                                                   0.0, 1.0, 0.0, 0.0,
                                                   0.0, 0.0, 1.0, 0.0,
                                                   0.0, 0.0, 0.0, 1.0 };
                return new Matrix3d(_DefaultScale);
            }
        }
        /// Materials
        /// <summary>
        /// Requires the following AutoCAD support libraries:
        ///   AcDbMgd.dll
        ///   AcCoreMgd.dll
        ///   AcCui.dll
        ///   AcMgd.dll
        /// </summary>
        public static ObjectId Create(string strFile, Projection nProjection = Projection.Planar)
        {
            // A missing file yields ObjectId.Null without touching the database.
            if (File.Exists(strFile))
                return Create(new Common.ImageData(strFile), nProjection);
            else
                return ObjectId.Null;
        }
        public static ObjectId Create(Common.ImageData oImg, Projection nProjection = Projection.Planar)
        {
            // The image's Filename becomes the material name and its File becomes the texture
            // path.
            return Create(oImg.Filename, oImg.File, nProjection);
        }

        public static ObjectId Create(string sMaterialName, string sTextureMapPath, Projection nProjection)
        {
            ObjectId materialId = ObjectId.Null;
            TransactionHelper.Run(delegate (Transaction oTrans)
            {
                DBDictionary materials =
                    oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId,
                    OpenMode.ForRead) as DBDictionary;

                // An existing name returns that material's id unchanged, even if its texture path
                // differs from sTextureMapPath.
                if (materials.Contains(sMaterialName))
                    materialId = materials.GetAt(sMaterialName);
                else
                {
                    ImageFileTexture image = new ImageFileTexture();
                    image.SourceFileName = sTextureMapPath;
                    // Both tiling directions are cropped, with no automatic transform and the
                    // identity DefaultScale.
                    Mapper mapper = new Mapper(nProjection, Tiling.Crop, 
                                                            Tiling.Crop, 
                                                            AutoTransform.None, 
                                                            DefaultScale);
                    // One map is shared by the diffuse and refraction components; 1.0 is the map's
                    // blend factor.
                    MaterialMap map = new MaterialMap(Source.File, 
                                                            image, 1.0, mapper);
                    MaterialDiffuseComponent diffuse =
                        new MaterialDiffuseComponent(
                            new MaterialColor(), map);
                    MaterialRefractionComponent refraction =
                        new MaterialRefractionComponent(2.0, map);
                    Material material = new Material();
                    material.Name = sMaterialName;
                    material.Diffuse = diffuse;
                    material.Refraction = refraction;
                    material.Mode = Mode.Realistic;
                    material.Reflectivity = 1.0;
                    material.IlluminationModel = IlluminationModel.BlinnShader;
                    // Add the material
                    materials.UpgradeOpen();
                    // The dictionary was opened for read, so it must be upgraded before SetAt;
                    // AddNewlyCreatedDBObject then lets the transaction commit the new material.
                    materialId = materials.SetAt(sMaterialName, material);
                    oTrans.AddNewlyCreatedDBObject(material, true);
                }
            });

            return materialId;
        }
        // or: by ObjectID directly
        public static ObjectId GetMaterialId(ObjectId nObj)
        {
            ObjectId nMaterial = ObjectId.Null;
            TransactionHelper.RunIn(nObj.Database, delegate (Transaction oTrans)
            {
                Entity entity = oTrans.GetObject(nObj,
                   OpenMode.ForRead) as Entity;
                if (entity != null)
                {
                    // Entities with no material assigned, and ids that do not open as entities,
                    // leave the result as ObjectId.Null.
                    if (entity.MaterialId != ObjectId.Null)
                        nMaterial = entity.MaterialId;
                }
            });
            return nMaterial;
        }
        public static Matrix3d GetMatrix(ObjectId nMaterial)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.RunIn(nMaterial.Database, delegate (Transaction oTrans)
            {
                DBDictionary materials =
                    oTrans.GetObject(nMaterial.Database.MaterialDictionaryId,
                    OpenMode.ForRead) as DBDictionary;
                // Contains with an ObjectId checks that the id is an entry of the material
                // dictionary, so ids of other objects return the default matrix.
                if (materials.Contains(nMaterial))
                {
                    Material entity = oTrans.GetObject(nMaterial,
                            OpenMode.ForRead) as Material;
                    // The matrix comes from the diffuse map's mapper, the one Create builds from
                    // DefaultScale.
                    if (entity != null)
                        oMatrix = entity.Diffuse.Map.Mapper.Transform;
                }
            });
            return oMatrix;
        }
        public static Matrix3d GetMatrix(string strMaterialName)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.Run(delegate (Transaction oTrans)
            {
                DBDictionary materials =
                    oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId,
                    OpenMode.ForRead) as DBDictionary;
                if (materials.Contains(strMaterialName))
                {
                    // Looks up by name in the current drawing only; a missing name returns the
                    // default Matrix3d.
                    Material entity = oTrans.GetObject(materials[strMaterialName],
                            OpenMode.ForRead) as Material;
                    if (entity != null)
                        oMatrix = entity.Diffuse.Map.Mapper.Transform;
                }
            });
            return oMatrix;
        }

        public static ObjectId Create(string sMaterialName, Common.ImageData oImg, Projection nProjection = Projection.Planar)
        {
            // Here the caller names the material and the image supplies only the texture path.
            return Create(sMaterialName, oImg.File, nProjection);
        }

        public static MappingInfo GetMappingInfo(this Material oMat)
        {
            return new MappingInfo(oMat);
        }

        public static IEnumerable<MappingInfo> GetMaterials(Database oDb = null)
        {
            if (oDb == null)
                oDb = Docs.CurrentDb;

            List<MappingInfo> lstMaterials = new List<MappingInfo>();
            // The list is filled inside the transaction and returned afterwards, so callers get a
            // complete snapshot rather than a lazy query.
            TransactionHelper.RunIn(oDb, oTrans =>
            {
                DBDictionary matDic = oTrans.GetObject(oDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;

                foreach (DBDictionaryEntry oDbEntry in matDic)
                {
                    Material oMat = oTrans.GetObject(oDbEntry.Value, OpenMode.ForRead) as Material;
                    // Dictionary entries that do not open as a Material are skipped.
                    if (oMat != null)
                        lstMaterials.Add(oMat.GetMappingInfo());
                }
            });

            return lstMaterials;
        }

        public static string GetSourceFile(this Material oMat)
        {
            string strFile = string.Empty;

            // Only materials with the diffuse channel enabled and an image texture in their
            // diffuse map give a path; all others return an empty string.
            if ((oMat.ChannelFlags & ChannelFlags.UseDiffuse) != 0)
            {
                MaterialDiffuseComponent diffuse = oMat.Diffuse;
                if (diffuse.Map != null && diffuse.Map.Texture != null && diffuse.Map.Texture is ImageTexture)
                {
                    ImageFileTexture fileTexture = (ImageFileTexture)diffuse.Map.Texture;
                    strFile = fileTexture.SourceFileName;
                }
            }

            return strFile;
        }
        public static string GetSourceFile(ObjectId nMaterial)
        {
            string strMat = string.Empty;
            TransactionHelper.RunIn(nMaterial.Database, oTrans =>
                {
                    DBDictionary matDic = oTrans.GetObject(nMaterial.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;

                    // Ids that are not in their own database's material dictionary give an empty
                    // string.
                    if (matDic.Contains(nMaterial))
                    {
                        Material oMat = oTrans.GetObject(nMaterial, OpenMode.ForRead) as Material;
                        if (oMat != null)
                            strMat = Materials.GetSourceFile(oMat);
                    }
                });

            return strMat;
        }

        public static MappingInfo SelectMaterial()
        {
            braraVia.Forms.ScMaterialsDialog dlg = new Forms.ScMaterialsDialog();
            // ShowDialog blocks until the dialog closes.
            dlg.ShowDialog();

            // A cancelled dialog or an empty selection returns MappingInfo.Null.
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK && dlg.SelectedItem != null)
                return (MappingInfo)dlg.SelectedItem;

            return MappingInfo.Null;
        }
    }
}
