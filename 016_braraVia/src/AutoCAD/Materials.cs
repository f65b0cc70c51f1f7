/*
 * Creates image-textured materials in the current drawing's material dictionary, reads a
 * material's id or mapper transform back, and assigns a material and a planar mapper to faces.
 * Each database access runs inside TransactionHelper.Run or RunIn, and lookups that find nothing
 * return ObjectId.Null or a default-constructed Matrix3d rather than throwing. The identity
 * DefaultScale feeds the mapper of newly created materials, while SetMaterialAndMapping builds its
 * own mapper from a boundary. Faces passed to SetMaterialAndMapping are opened for write in place,
 * so the caller must hold them in an open transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using GeoAPI.Geometries;

using braraVia.Common;


namespace braraVia.AutoCAD
{
    /// <summary>
    /// Utility class for creating, querying and applying image materials
    /// </summary>
    public static class Materials
    {
        /// <summary>
        /// Row-major values of a 4×4 identity matrix, cached after the first read. Each get builds
        /// a new Matrix3d from them.
        /// </summary>
        private static double[] _DefaultScale = null;
        public static Matrix3d DefaultScale
        {
            get
            {
                if (_DefaultScale == null)
                    _DefaultScale = new double[16] { 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0 };
                return new Matrix3d(_DefaultScale);
            }
        }

        /// <summary>
        /// The material name is the file name without its extension, so "brick.png" becomes
        /// "brick". A missing file yields ObjectId.Null without touching the drawing.
        /// </summary>
        public static ObjectId Create(string strFile, Projection nProjection = Projection.Planar)
        {
            if (File.Exists(strFile))
                return Create(Path.GetFileNameWithoutExtension(strFile), strFile, nProjection);

            return ObjectId.Null;
        }

        public static ObjectId Create(string sMaterialName, string sTextureMapPath, Projection nProjection)
        {
            ObjectId materialId = ObjectId.Null;


            TransactionHelper.Run(oTrans =>
            {
                DBDictionary matDic = oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                // An existing material with this name is returned as it is, and sTextureMapPath
                // and nProjection are ignored for it.
                if (matDic.Contains(sMaterialName))
                    materialId = matDic.GetAt(sMaterialName);
                else
                {
                    ImageFileTexture imageTexture = new ImageFileTexture();
                    imageTexture.SourceFileName = sTextureMapPath;

                    // The mapper uses crop tiling in both directions, no automatic transform and
                    // the identity DefaultScale, so the image is placed once at the mapper's own
                    // scale.
                    Mapper mapper = new Mapper(nProjection, Tiling.Crop, Tiling.Crop, AutoTransform.None, DefaultScale);

                    MaterialMap imageMap = new MaterialMap(Source.File, imageTexture, 1.0, mapper);

                    MaterialDiffuseComponent imageDiffuse = new MaterialDiffuseComponent(new MaterialColor(), imageMap);

                    // The diffuse and refraction channels share the same image map; the refraction
                    // component is built with 2.0 and the map.
                    MaterialRefractionComponent imageRefraction = new MaterialRefractionComponent(2.0, imageMap);

                    Material imageMaterial = new Material();
                    imageMaterial.Name = sMaterialName;
                    imageMaterial.Diffuse = imageDiffuse;
                    imageMaterial.Refraction = imageRefraction;
                    imageMaterial.Mode = Mode.Realistic;
                    imageMaterial.Reflectivity = 1.0;
                    imageMaterial.IlluminationModel = IlluminationModel.BlinnShader;

                    // The dictionary was opened for read for the lookup, so it must be upgraded to
                    // write before SetAt can add the new entry.
                    matDic.UpgradeOpen();
                    materialId = matDic.SetAt(sMaterialName, imageMaterial);

                    // Registers the new Material with the transaction so it is committed and owned
                    // by the database.
                    oTrans.AddNewlyCreatedDBObject(imageMaterial, true);
                }
            });

            return materialId;
        }

        public static ObjectId GetMaterialId(ObjectId nObj)
        {
            ObjectId nMaterial = ObjectId.Null;

            TransactionHelper.RunIn(nObj.Database, oTrans =>
            {
                Entity oEnt = oTrans.GetObject(nObj, OpenMode.ForRead) as Entity;
                if (oEnt != null)
                {
                    // Entities without an assigned material keep the ObjectId.Null result, as do
                    // ids that do not open as an Entity.
                    if (oEnt.MaterialId != ObjectId.Null)
                        nMaterial = oEnt.MaterialId;
                }
            });

            return nMaterial;
        }

        /// <summary>
        /// Returns the transform of the diffuse map's mapper, or a default-constructed Matrix3d
        /// when the id is not in its database's material dictionary. This overload searches the
        /// database the id belongs to.
        /// </summary>
        public static Matrix3d GetMatrix(ObjectId nMaterial)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.RunIn(nMaterial.Database, oTrans =>
                {
                    DBDictionary matDic = oTrans.GetObject(nMaterial.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;

                    if (matDic.Contains(nMaterial))
                    {
                        Material oMat = oTrans.GetObject(nMaterial, OpenMode.ForRead) as Material;
                        if (oMat != null)
                            oMatrix = oMat.Diffuse.Map.Mapper.Transform;
                    }
                });

            return oMatrix;
        }
        /// <summary>
        /// Same as the id overload, except that it looks the name up in the current document's
        /// material dictionary.
        /// </summary>
        public static Matrix3d GetMatrix(string strMaterialName)
        {
            Matrix3d oMatrix = new Matrix3d();
            TransactionHelper.Run(oTrans =>
                {
                    DBDictionary matDic = oTrans.GetObject(Docs.CurrentDb.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;

                    if (matDic.Contains(strMaterialName))
                    {
                        Material oMat = oTrans.GetObject(matDic[strMaterialName], OpenMode.ForRead) as Material;
                        if (oMat != null)
                            oMatrix = oMat.Diffuse.Map.Mapper.Transform;
                    }
                });

            return oMatrix;
        }

        /// <summary>
        /// lstBound must hold at least four points: index 0 is the origin, index 1 ends the mapping
        /// X edge and index 3 ends the edge used as its second axis. The vectors are not
        /// normalized, so edge lengths also scale the map. With origin (0,0,0), (10,0,0) and
        /// (0,0,5), vDirX=(10,0,0), vDirZ=(0,0,5) and vDirY=X×Z=(0,-50,0).
        /// </summary>
        public static void SetMaterialAndMapping(IEnumerable<Face> lstFaces, MappingInfo oMaterial, Point3dCollection lstBound)
        {
            Point3d ptOrigin = lstBound[0];
            Point3d ptX = lstBound[1];
            Point3d ptZ = lstBound[3];

            Vector3d vDirX = ptOrigin.GetVectorTo(ptX);
            Vector3d vDirZ = ptOrigin.GetVectorTo(ptZ);
            Vector3d vDirY = vDirX.CrossProduct(vDirZ);

            // World Y is aligned to vDirZ and world Z to vDirY, so the image's vertical axis
            // follows the index 0 to 3 edge and the cross product becomes the projection normal.
            Matrix3d matTransform = Matrix3d.AlignCoordinateSystem(
                    Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                    ptOrigin, vDirX, vDirZ, vDirY);
            // A single mapper instance is assigned to every face, and tiling and auto-transform
            // are inherited from the material.
            Mapper oMap = new Mapper(Projection.Planar, Tiling.InheritTiling, Tiling.InheritTiling, AutoTransform.InheritAutoTransform, matTransform);

            foreach (Face oFace in lstFaces)
            {
                // Faces opened read-only are upgraded in place, which requires their owning
                // transaction to still be open.
                if (!oFace.IsWriteEnabled)
                    oFace.UpgradeOpen();

                oFace.MaterialId = oMaterial.MaterialId;
                oFace.MaterialMapper = oMap;
            }
        }
    }
}
