/*
 * Helpers that create, look up and read materials in a drawing's material dictionary, and apply a
 * material with a planar mapping to faces. Each database access runs inside a TransactionHelper
 * transaction, and results are passed out through captured locals. Run works on the current
 * document, and RunIn works on the database that owns a given ObjectId. Lookups by ObjectId first
 * check the material dictionary, so only material entries are opened. GetSourceFile(Material)
 * extracts the texture path; MappingInfo relies on it, so GetMaterials yields one MappingInfo per
 * Material entry with its path filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using braraVia.Common;
using braraVia.Forms;

using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
using Teigha.Runtime;

namespace braraVia.AutoCAD
{
    public static class Materials
    {
        #region Private Members

        /// <summary>
        /// Caches the 16 values of the identity matrix in row-major order, built on first use of
        /// DefaultScale.
        /// </summary>
        private static double[] _DefaultScale;

        #endregion

        #region Public Methods

        /// <summary>
        /// The material name is the file name without its extension; for example, a path ending in
        /// brick.png gives "brick". A missing file returns ObjectId.Null without opening the
        /// database.
        /// </summary>
        public static ObjectId Create(string strFile, Projection nProjection = Projection.Planar)
        {
            if (File.Exists(strFile))
                return Create(Path.GetFileNameWithoutExtension(strFile), strFile, nProjection);
            else
                return ObjectId.Null;
        }

        public static ObjectId Create(string sMaterialName, ImageData oImg, Projection nProjection = Projection.Planar)
        {
            return Create(sMaterialName, oImg.File, nProjection);
        }

        public static ObjectId Create(string sMaterialName, string sTextureMapPath, Projection nProjection)
        {
            Teigha.DatabaseServices.ObjectId materialId = Teigha.DatabaseServices.ObjectId.Null;
            TransactionHelper.Run((oTrans) =>
            {
                DBDictionary oMatDict = oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                // An existing material with that name is returned as it is. Its texture and
                // projection are not replaced by the new arguments.
                if (oMatDict.Contains(sMaterialName))
                    materialId = oMatDict.GetAt(sMaterialName);
                else
                {
                    ImageFileTexture textureMap = new ImageFileTexture();
                    textureMap.SourceFileName = sTextureMapPath;

                    // Sets Crop tiling on both axes, no automatic transform, and the identity
                    // DefaultScale as the mapper matrix.
                    Mapper mapper = new Mapper(nProjection, Tiling.Crop, Tiling.Crop, AutoTransform.None, Materials.DefaultScale);
                    MaterialMap map = new MaterialMap(Source.File,
                         textureMap,			    // MaterialTexture
                         1.0,					    // double              opacityPercent 
                         mapper				    // Mapper 
                     );

                    MaterialDiffuseComponent diffuse = new MaterialDiffuseComponent(
                        new MaterialColor(),	// MaterialColor 
                        map					// MaterialMap	
                    );

                    // Refraction reuses the same map object as the diffuse channel.
                    MaterialRefractionComponent refract = new MaterialRefractionComponent(2.0, map);

                    // Create the new material
                    Material mat = new Material();
                    mat.Name = sMaterialName;
                    mat.Diffuse = diffuse;
                    mat.Refraction = refract;
                    mat.Mode = Mode.Realistic;
                    mat.Reflectivity = 1.0;
                    mat.IlluminationModel = IlluminationModel.BlinnShader;

                    // The dictionary was opened for read, so it must be upgraded to write before
                    // SetAt can add an entry.
                    oMatDict.UpgradeOpen();

                    // attach material definition to the db dictionary
                    materialId = oMatDict.SetAt(sMaterialName, mat);
                    // SetAt adds the material to the database under its name. This call then
                    // registers it with the transaction, so it is committed together with the
                    // dictionary change.
                    oTrans.AddNewlyCreatedDBObject(mat, true);
                }
            });

            return materialId;
        }

        /// <summary>
        /// Returns ObjectId.Null when the id does not open as an Entity or the entity has no
        /// material assigned.
        /// </summary>
        public static ObjectId GetMaterialId(ObjectId nObj)
        {
            Teigha.DatabaseServices.ObjectId nMaterial = Teigha.DatabaseServices.ObjectId.Null;
            TransactionHelper.RunIn(nObj.Database, (oTrans) =>
            {
                Entity oEnt = oTrans.GetObject(nObj, OpenMode.ForRead) as Entity;
                if (oEnt != null)
                {
                    if (oEnt.MaterialId != ObjectId.Null)
                        nMaterial = oEnt.MaterialId;
                }
            });
            return nMaterial;
        }

        public static MappingInfo GetMappingInfo(this Material oMat)
        {
            return new MappingInfo(oMat);
        }

        /// <summary>
        /// A null database means the current document's database. Entries that are not Material
        /// objects are skipped. Each material becomes a MappingInfo with empty coordinate lists.
        /// </summary>
        public static IEnumerable<MappingInfo> GetMaterials(Database oDb = null)
        {
            if (oDb == null)
                oDb = Docs.CurrentDb;

            List<MappingInfo> lstMaterials = new List<MappingInfo>();
            TransactionHelper.RunIn(oDb, (oTrans) =>
            {
                DBDictionary oMatDict = oTrans.GetObject(oDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                foreach (DBDictionaryEntry item in oMatDict)
                {
                    Material oMat = oTrans.GetObject(item.Value, OpenMode.ForRead) as Material;
                    if (oMat != null)
                        lstMaterials.Add(oMat.GetMappingInfo());
                }
            });

            return lstMaterials;
        }

        /// <summary>
        /// Returns the diffuse map's mapper transform. If the id is not in its database's material
        /// dictionary or does not open as a Material, it returns new Matrix3d().
        /// </summary>
        public static Matrix3d GetMatrix(ObjectId nMaterial)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.RunIn(nMaterial.Database, (oTrans) =>
               {
                   DBDictionary oMatDict = oTrans.GetObject(nMaterial.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                   if (oMatDict.Contains(nMaterial))
                   {
                       Material oMat = oTrans.GetObject(nMaterial, OpenMode.ForRead) as Material;
                       if (oMat != null)
                           oMatrix = oMat.Diffuse.Map.Mapper.Transform;
                   }

               });

            return oMatrix;
        }

        /// <summary>
        /// Works like the ObjectId overload, but looks the name up in the current document only.
        /// </summary>
        public static Matrix3d GetMatrix(string strMaterialName)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.Run((oTrans) =>
            {
                DBDictionary oMatDict = oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                if (oMatDict.Contains(strMaterialName))
                {
                    Material oMat = oTrans.GetObject((ObjectId)oMatDict[strMaterialName], OpenMode.ForRead) as Material;
                    if (oMat != null)
                        oMatrix = oMat.Diffuse.Map.Mapper.Transform;
                }
            });
            return oMatrix;
        }

        /// <summary>
        /// A path is returned only when the channel flags include UseDiffuse and the diffuse map
        /// holds an ImageTexture; otherwise the result is an empty string. No transaction is used,
        /// because the Material is already open.
        /// </summary>
        public static string GetSourceFile(this Material oMat)
        {
            string strMat = string.Empty;
            // Current Material has a diffuse component
            if ((oMat.ChannelFlags & ChannelFlags.UseDiffuse) != 0)
            {
                MaterialDiffuseComponent oComponent = oMat.Diffuse;
                // The diffuse component has map
                if (oComponent.Map != null && oComponent.Map.Texture != null)
                {
                    // And that map has an image texture
                    if (oComponent.Map.Texture is ImageTexture)
                    {
                        ImageFileTexture oTextMap = (ImageFileTexture)oComponent.Map.Texture;
                        strMat = oTextMap.SourceFileName;
                    }
                }
            }
            return strMat;
        }

        /// <summary>
        /// Runs the Material overload inside a transaction on the id's database. Returns an empty
        /// string when the id is not a material dictionary entry.
        /// </summary>
        public static string GetSourceFile(ObjectId nMaterial)
        {
            string strMat = string.Empty;

            TransactionHelper.RunIn(nMaterial.Database, (oTrans) =>
            {
                DBDictionary oMatDict = oTrans.GetObject(nMaterial.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                if (oMatDict.Contains(nMaterial))
                {
                    Material oMat = oTrans.GetObject(nMaterial, OpenMode.ForRead) as Material;
                    if (oMat != null)
                        strMat = GetSourceFile(oMat);

                }
            });

            return strMat;
        }

        /// <summary>
        /// Shows the materials dialog modally. Cancel or no selection returns MappingInfo.Null,
        /// which callers can test with IsEmpty.
        /// </summary>
        public static MappingInfo SelectMaterial()
        {
            ScMaterialsDialog oDialog = new ScMaterialsDialog();
            oDialog.ShowDialog();
            if (oDialog.DialogResult == System.Windows.Forms.DialogResult.OK && oDialog.SelectedItem != null)
                return (MappingInfo)oDialog.SelectedItem;
            else
                return MappingInfo.Null;
        }

        /// <summary>
        /// The faces must already be open in an active transaction; each one is upgraded to write
        /// if needed. lstBound needs at least four points: 0 is the origin, 1 ends the X edge and 3
        /// ends the Y edge, and point 2 is not read.
        /// </summary>
        public static void SetMaterialAndMapping(IEnumerable<Face> lstFaces, MappingInfo oMaterial, Point3dCollection lstBound)
        {
            Point3d ptOrigin = lstBound[0];
            Point3d ptMax = lstBound[1];
            Point3d ptVmax = lstBound[3];
            Vector3d vXAxis = ptOrigin.GetVectorTo(ptMax);
            Vector3d vYAxis = ptOrigin.GetVectorTo(ptVmax);
            // Axis lengths are kept, not normalised. For example, the bound
            // (0,0,0),(4,0,0),(4,2,0),(0,2,0) gives X (4,0,0), Y (0,2,0) and Z (0,0,8), so the
            // matrix carries the unit square at the world origin onto that 4 by 2 rectangle.
            Vector3d vZAxis = vXAxis.CrossProduct(vYAxis);

            Matrix3d oMapping = Matrix3d.AlignCoordinateSystem(
                Point3d.Origin,
                Vector3d.XAxis,
                Vector3d.YAxis,
                Vector3d.ZAxis,
                ptOrigin,
                vXAxis,
                vYAxis,
                vZAxis);

            // A single Mapper instance is assigned to every face. Its tiling and auto-transform
            // are inherited from the material.
            Mapper mathMapper = new Mapper(Projection.Planar, Tiling.InheritTiling,
                Tiling.InheritTiling, AutoTransform.InheritAutoTransform, oMapping);

            foreach (Face oFace in lstFaces)
            {
                if (!oFace.IsWriteEnabled)
                    oFace.UpgradeOpen();
                // A Null MappingInfo sets ObjectId.Null here, because that is the default value of
                // MaterialId.
                oFace.MaterialId = oMaterial.MaterialId;
                oFace.MaterialMapper = mathMapper;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each read builds a new identity Matrix3d from the cached array.
        /// </summary>
        public static Matrix3d DefaultScale
        {
            get
            {
                if (_DefaultScale == null)
                    _DefaultScale = new double[] {  1.0, 0.0, 0.0, 0.0,
							            0.0, 1.0, 0.0, 0.0,
							            0.0, 0.0, 1.0, 0.0,
							            0.0, 0.0, 0.0, 1.0 };

                return new Matrix3d(_DefaultScale);
            }
        }

        #endregion
    }
}
