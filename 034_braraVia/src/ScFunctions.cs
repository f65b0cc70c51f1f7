/*
 * Adds AutoCAD commands and AutoLISP functions to the partial ScFunctions extension class. The
 * commands open Explorer on the program or data folder, start the object-compare form behind a
 * wait screen, toggle the database and Lisp protocol flags, and show theme colours through the
 * matching Lisp handler. The Lisp functions read their arguments from a ResultBuffer and return
 * nil (null) on any argument shape they do not accept. One returns a face's image-texture file
 * with its vertices in world and face-plane coordinates, one returns a block's draw-order table
 * id, and one returns the ids of a block's references.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Forms;
using braraVia.Properties;
using braraVia.SelraTix;
using DbType = braraVia.SelraTix.DbType;
using DialogResult = System.Windows.Forms.DialogResult;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using FormStartPosition = System.Windows.Forms.FormStartPosition;
using Query = braraVia.SelraTix.Query;
using ScDocs = braraVia.SelraTix.ScDocs;
using ScLisp = braraVia.SelraTix.ScLisp;
using ScSql = braraVia.SelraTix.ScSql;
using Version = braraVia.Properties.Version;

// ScFunctions ist die Klasse der externen Funktionen von >>SelraTix<<
namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region CmdAcThemeShowColors | AutoCAD-Themenfarben anzeigen

        /// <summary>
        /// (->GC) zeigt alle defininierten Themenfarben im aktuellen Document
        /// </summary>
        [CommandMethod("AcThemeShowColors")]
        public static void CmdAcThemeShowColors()
        {
            // Runs the Lisp handler with a null argument buffer, so the command and the Lisp call
            // share one implementation.
            LispScAutoCADThemeShowColors(null);
        }

        #endregion

        #region Materialereignisse

        /// <summary>
        /// Takes a face id plus either a point or a curve id, and returns the diffuse image file of
        /// the face's material together with the vertex outline, once in world coordinates and once
        /// in face-plane coordinates. It returns nil when the arguments, the face or the material
        /// do not fit.
        /// </summary>
        [LispFunction("autocad_mapping_getdata")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Autodesk.AutoCAD.DatabaseServices.ResultBuffer.Add(Autodesk.AutoCAD.DatabaseServices.TypedValue)")]
        public static ResultBuffer GetMapping(ResultBuffer rb)
        {
            if (rb == null) 
                return rb;

            var args = rb.AsArray();

            // Exactly two arguments are accepted: (point entity), (entity point) or (entity
            // entity), where 5009 is LispDataType.Point3d and 5006 is ObjectId.
            if ((args.Length != 2)
                || ((args[0].TypeCode != 5009 || args[1].TypeCode != 5006)
                && (args[1].TypeCode != 5009 || args[0].TypeCode != 5006)
                && (args[1].TypeCode != 5006 || args[0].TypeCode != 5006))
                ) 
                return null;
            
            #pragma warning disable 219
            // rb now serves as the return value and stays null unless an image texture is found
            // further down.
            rb = null;
            #pragma warning restore 219

            var faceId = ObjectId.Null;
            var curveId = ObjectId.Null;
            var ptPlugin = Point3d.Origin;
            
            // With two entity names the first is the face and the second the curve. Otherwise
            // whichever argument is an entity is the face and the other is the point.
            if (args[1].TypeCode == 5006 && args[0].TypeCode == 5006)
            {
                faceId = (ObjectId)args[0].Value;
                curveId = (ObjectId)args[1].Value;
            }
            else if (args[0].TypeCode == 5006)
            {
                faceId = (ObjectId)args[0].Value;
                ptPlugin = (Point3d)args[1].Value;
            }
            else if (args[1].TypeCode == 5006)
            {
                faceId = (ObjectId)args[1].Value;
                ptPlugin = (Point3d)args[0].Value;    
            }

            var imgFile = string.Empty;
            var db = Docs.CurrentDb;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                var face = tr.GetObject(faceId, OpenMode.ForRead) as Face;
                if (face != null)
                {
                    var ptCentroid = face.GetCentroid();
                    // The plane sits at the point from GetCentroid with the reversed normal, and
                    // WorldToPlane maps world points into that plane's coordinates.
                    var plane = new Plane(ptCentroid, face.GetNormal() * (-1));
                    var oMatrix = Matrix3d.WorldToPlane(plane);

                    Point3dCollection vertices = null;
                    // A curve id is set only in the (entity entity) case. If that id does not open
                    // as a Curve, GetCentroid supplies the fallback point instead.
                    if (curveId != ObjectId.Null)
                    {
                        var curve = tr.GetObject(curveId, OpenMode.ForRead) as Curve;
                        if (curve != null) vertices = face.GetVertices(curve);
                        else vertices = face.GetVertices(face.GetCentroid());
                    }
                    else
                        vertices = face.GetVertices(ptPlugin);

                    var ptArray = vertices.ToArray().ToList();
                    // LINQ Min and Max throw InvalidOperationException on an empty vertex list,
                    // and vertices[0] below also needs at least one point.
                    var minZ = ptArray.Min(ptP => ptP.Z);
                    var arrayTrans = ptArray.Select(p => p.TransformBy(oMatrix)).ToList();
                    // The minimum X and Y of the plane-space points are handed to Convert3d below,
                    // which offsets every point by them.
                    var nXMin = arrayTrans.Min(p => p.X);
                    var nYMin = arrayTrans.Min(p => p.Y);
                    var nWdt = arrayTrans.Max(p => p.X) - nXMin;
                    var nHgt = arrayTrans.Max(p => p.Y) - nYMin;
                    arrayTrans = arrayTrans.Select(p => p.Convert3d(nXMin, nYMin, 0, -1)).ToList();
                    // Both lists get their first point appended again, so each outline comes back
                    // closed, e.g. 4 vertices give 5 points.
                    ptArray.Add(vertices[0]);
                    arrayTrans.Add(arrayTrans[0]);

                    var matName = face.Material;
                    var matId = face.MaterialId;
                    var matDict = tr.GetObject(
                                db.MaterialDictionaryId,
                                OpenMode.ForRead) as DBDictionary;

                    // The material is looked up by the face's material name in the drawing's
                    // material dictionary. An unknown name leaves the result nil.
                    if (matDict.Contains(matName))
                    {
                        var mat = tr.GetObject(
                            matDict[matName],
                            OpenMode.ForRead) as Material;

                        // Only a material whose diffuse channel is enabled and whose diffuse map
                        // holds an ImageTexture produces a result.
                        if ((mat.ChannelFlags & ChannelFlags.UseDiffuse) != 0)
                        {
                            var diff = mat.Diffuse;
                            if (diff.Map != null)
                            {
                                if (diff.Map.Texture != null)
                                {
                                    if (diff.Map.Texture is ImageTexture)
                                    {
                                        // This material is defined from an image file
                                        var imageTexture = (ImageFileTexture)(diff.Map.Texture);

                                        imgFile = imageTexture.SourceFileName;

                                        // Result shape: (file (world points...) (plane
                                        // points...)), with the two point lists in the same order.
                                        rb = new ResultBuffer();
                                        rb.BeginList();
                                        rb.Add(imgFile.ToTypedValue());
                                        rb.BeginList();
                                        ptArray.ForEach(ptXYZ => rb.Add(new TypedValue(5005, ptXYZ)));
                                        rb.EndList();
                                        rb.BeginList();
                                        arrayTrans.ForEach(ptXYZ => rb.Add(new TypedValue(5005, ptXYZ)));
                                        rb.EndList();
                                        rb.EndList();
                                    }
                                }

                            }
                        }
                    }

                }
            }
            // The transaction is only read from and is not committed before it is disposed.
            return rb;
        }

        #endregion


        #region ScExplorerPrg | Start >>SelraTix<< Explorer

        /// <summary>
        /// (->GC) Start Explorer zeigt das Verzeichnis, in dem >>SelraTix<< installiert ist.
        /// </summary>
        [CommandMethod("ScExplorerPrg")]
        public static void CmdScExplorerPrg()
        {
            // Opens Windows Explorer on the folder in ScProduct.ScProductPath.
            Process.Start("explorer.exe", ScProduct.ScProductPath);
        }

        #endregion

        #region ScExplorerData | Start Data-Explorer

        /// <summary>
        /// (->GC) Start Explorer für den Data-Ordner
        /// </summary>
        [CommandMethod("ScExplorerData")]
        public static void CmdScExplorerData()
        {
            // Opens Windows Explorer on the folder in ScProduct.ScProductDataPath.
            Process.Start("explorer.exe", ScProduct.ScProductDataPath);
        }

        #endregion

        #region ScObjCompare | Vergleich der Inhalte von Parameterobjekten und Dokumenten

        /// <summary>
        /// (->GC) Objektvergleich
        /// </summary>
        [CommandMethod("ScObjCompare")]
        public static void CmdScObjCompare()
        {
            // The wait screen is shown before the form is built and is passed to the ScObjCompare
            // constructor.
            var waitScreen = ScWaitScreen.Display(Version.Name + @"-Objektvergleich wird gestartet...");

            var objcomp = new ScObjCompare(waitScreen);
            objcomp.Show();
        }

        #endregion

        #region ScDbProtocol | DB-Protocol ein/ausschalten

        /// <summary>
        /// (->GC) Protokollfunktion für Datenbankzugriff ein- ausschalten
        /// </summary>
        [CommandMethod("ScDbProtocol")]
        public static void CmdScDbProtocol()
        {
            // The message reports the new state from the old value: if the protocol was active, it
            // now says switched off.
            bool activateDb = ScError.DbActive;
            ScError.ActivateDb(!activateDb);
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                @"
Ich habe das Protokoll für den Datenbankzugriff " + (activateDb ? @"ausgeschalten" : @"eingeschalten") +
                @". " + @"Die Änderung wird nach einem Neustart von AutoCAD aktiv.
");
        }

        #endregion

        #region ScLisp-Protokoll | [Lisp-Protokoll ein/ausschalten]

        /// <summary>
        /// (->GC) Protokollfunktion für Lisp ein- ausschalten
        /// </summary>
        [CommandMethod("ScLispProtocol")]
        public static void CmdScLispProtocol()
        {
            // Same toggle as for the database protocol, applied to the Lisp protocol flag.
            bool activateLisp = ScError.LispActive;
            ScError.ActivateLisp(!activateLisp);
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                @"
Ich habe das Protokoll der Lisp-Funktionen " + (activateLisp ? @"ausgeschalten" : @"eingeschalten") + @". " +
                @"Die Änderung wird nach einem Neustart von AutoCAD aktiv.
");
        }

        #endregion

        #region autocad_blocks_getsortentstable | Lisp-Funktion | DrawOrderTable

        /// <summary>
        /// (-> Lisp) autocad_blocks_getsortentstable
        /// </summary>
        /// <param name="rb">my argument resultbuffer</param>
        [LispFunction("autocad_blocks_getsortentstable")]
        public static object LispScAutoCADBlocksGetSortentsTable(ResultBuffer rb)
        {
            // Returns the draw-order table id of a block record. With no argument it uses the
            // current space, with an entity name that record, and with a text argument the block
            // of that name.
            WriteLog("autocad_blocks_getsortentstable", rb);

            var blkId = ObjectId.Null;

            if (rb != null)
            {
                var args = rb.AsArray();

                // 5006 is an entity name used directly. 5005 is text looked up in the block table,
                // and an unknown name leaves blkId null. Any other argument shape returns nil.
                if (args.Length == 1 && args[0].TypeCode == 5006)
                    blkId = (ObjectId)args[0].Value;
                else if (args.Length == 1 && args[0].TypeCode == 5005)
                {
                    var blkName = args[0].Value.ToString();
                    using (var tr = TransactionHelper.Create())
                    {
                        var bt = tr.GetObject(
                            Docs.CurrentDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                        if (bt.Has(blkName))
                            blkId = bt[blkName];

                        tr.Commit();
                    }
                }
                else
                    return null;
            }
            else
                blkId = Docs.CurrentDb.CurrentSpaceId;

            if (blkId != ObjectId.Null)
            {
                var dwgId = ObjectId.Null;
                try
                {
                    // The record is opened for write. If blkId is not a BlockTableRecord, btr is
                    // null, and the exception that follows is caught below so the call returns
                    // nil.
                    using (var tr = TransactionHelper.Create())
                    {
                        var btr = tr.GetObject(blkId, OpenMode.ForWrite) as BlockTableRecord;
                        dwgId = btr.DrawOrderTableId;
                        tr.Commit();
                    }
                }
                catch (System.Exception e)
                {
                    string msg = e.Message;
                }

                // The ObjectId comes back to Lisp as an entity name, and a null id gives nil.
                if (dwgId != ObjectId.Null) return dwgId;
            }
            return null;
        }

        #endregion

        #region autocad_blocks_selectreferences | Lisp-Funktion | BlockReferences

        /// <summary>
        /// autocad_blocks_selectreferences
        /// </summary>
        /// <param name="rb">my argument resultbuffer</param>
        [LispFunction("autocad_blocks_selectreferences")]
        public static ResultBuffer LispScAutoCADBlocksSelectReferences(ResultBuffer rb)
        {
            // Accepts (block flag filter) or (database block flag filter), where flag is T or nil
            // and T passes bErase as true to Blocks.GetReferences.
            WriteLog("autocad_blocks_selectreferences", rb);

            if (rb == null) return null;

            ResultBuffer rbRef = null;
            var refIds = new ObjectIdCollection();
            var args = rb.AsArray();
            TypedValue[] tvFlt = null;
            var lenArray = args.Length;
            var nFlt = 0;
            string blockName = null;
            string databaseName = null;
            bool bErase = false;
            bool bName = false;
            // LispDataType codes used to classify the arguments: text, T, nil and the start of a
            // list.
            const short c_string = (short) LispDataType.Text;
            const short c_t = (short) LispDataType.T_atom;
            const short c_nil = (short) LispDataType.Nil;
            const short c_lbrk = (short) LispDataType.ListBegin;

            // A T, nil or list in the second slot means the first argument is the block name. Two
            // strings in a row mean database name followed by block name.
            if ((lenArray == 1 && args[0].TypeCode == c_string) ||
                (lenArray > 1 && args[1].TypeCode == c_t) ||
                (lenArray > 1 && args[1].TypeCode == c_nil) ||
                (lenArray > 1 && args[1].TypeCode == c_lbrk))
                blockName = args[0].Value.ToString();
            else if (lenArray > 1 && args[0].TypeCode == c_string && args[1].TypeCode == c_string)
            {
                // Diese Funktion akzeptiert sowohl autocad_blocks_selectreferences (BlockName DatenbankName flags {filter})
                // als auch (BlockName flags {filter}) 
                bName = true;
                databaseName = args[0].Value.ToString();
                blockName = args[1].Value.ToString();
            }
            else
                return null;

            // The flag slot is the second argument, or the third after a database name. A list
            // found there means the flag was left out and bErase stays false. A single argument
            // fails every test here and returns nil.
            if (lenArray > 1 && !bName && (args[1].TypeCode == c_nil || args[1].TypeCode == c_t))
                bErase = args[1].TypeCode == c_t;
            else if ((lenArray > 2 && bName) && (args[2].TypeCode == c_nil || args[2].TypeCode == c_t))
                bErase = args[2].TypeCode == c_t;
            else if ((!bName && lenArray > 1 && args[1].TypeCode == c_lbrk) ||
                     (bName && lenArray > 2 && args[2].TypeCode == c_lbrk)) bErase = false;
            else
                return null;

            // nFlt is the index of the filter slot, which must hold a list or nil. Without a
            // database name, (name (..)) gives 1 and (name T (..)) gives 2.
            if (!bName && lenArray > 1 && (args[1].TypeCode == c_lbrk || args[1].TypeCode == c_nil))
                nFlt = 1;
            else if (bName && lenArray > 2 && (args[2].TypeCode == c_lbrk || args[2].TypeCode == c_nil))
                nFlt = 2;
            else if (!bName && lenArray > 2 && (args[2].TypeCode == c_lbrk || args[2].TypeCode == c_nil)) nFlt = 2;
            else if (bName && lenArray > 3 && (args[3].TypeCode == c_lbrk || args[3].TypeCode == c_nil)) nFlt = 3;
            else
                return null;

            if (args[nFlt].TypeCode == c_lbrk)
            {
                try
                {
                    // The filter drops everything up to and including the list-begin marker, plus
                    // the last argument. Example: 6 arguments with nFlt 2 give an array of 2 that
                    // holds args[3] and args[4]. A negative size throws, and the catch returns
                    // nil.
                    tvFlt = new TypedValue[args.Length - (nFlt + 2)];
                    lenArray = args.Length - 1;
                    for (int i = (nFlt + 1); i < lenArray; i++)
                    {
                        var t = args[i];
                        tvFlt[i - nFlt - 1] = t;
                    }
                }
                catch
                {
                    return null;
                }
            }

            // databaseName stays null in the form without a database name.
            refIds = Blocks.GetReferences(databaseName, blockName, bErase, tvFlt);

            // With no references found, rbRef stays null and Lisp receives nil. Otherwise each id
            // is added as an entity name (5006).
            if (refIds.Count > 0)
            {
                rbRef = new ResultBuffer();
                foreach (ObjectId id in refIds) rbRef.Add(new TypedValue(5006, id));
            }

            return rbRef;
        }

        #endregion
    }
}
