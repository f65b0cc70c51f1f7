using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Az = Autodesk.AutoCAD;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;


namespace braraVia.AutoCAD
{
    /** <summary>
    * AutoCAD Database Objects utilities.
    * <para/>
    *
    *
    * <para/>
    * @version 1.8
    * @since 2016-12-29
    * @lastUpdate 2016-12-29
    * </summary>
    */
    public static class Objects
    {


        /// <summary>
        /// The 32-bit and 64-bit AcDb exports have different entry-point names, so each bitness
        /// gets its own declaration and the caller picks one at run time. Calling the wrong one
        /// fails to bind.
        /// </summary>
        [DllImport("AcDb18.dll", EntryPoint = "?acdbGetAdsName@@YA?AW4ErrorStatus@Acad@@AAY01JVAcDbObjectId@@@Z", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        static extern int acdbGetAdsNamex86(ref ads_name name, ObjectId objId);
        [DllImport("AcDb18.dll", EntryPoint = "?acdbGetAdsName@@YA?AW4ErrorStatus@Acad@@AEAY01_JVAcDbObjectId@@@Z", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        static extern int acdbGetAdsNamex64(ref ads_name name, ObjectId objId);
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        static extern IntPtr acdbEntGet(ref ads_name ename);


        /// <summary>
        /// Two pointer-sized fields give the native ads_name layout on both bitnesses. The field
        /// order and count must not change, because the struct is passed by reference to native
        /// code.
        /// </summary>
        private struct ads_name
        {
            private IntPtr a;
            private IntPtr b;
        }

        // Temporary, till the AutoCAD 2018 bug is fixed
        private static MethodInfo intersectWithMethod1 = intersectWith1();
        /// <summary>
        /// The overload is looked up by exact parameter types. The last two parameters are
        /// pointer-sized, so Int64 is used in a 64-bit process and Int32 in a 32-bit one. If no
        /// overload matches, the field stays null and every call through it throws.
        /// </summary>
        private

        static MethodInfo intersectWith1()
        {
            Type[] parameterTypes;
            if (IntPtr.Size>4)
                parameterTypes = new Type[] { typeof(Entity), typeof(Intersect), typeof(Point3dCollection), typeof(Int64), typeof(Int64) };
            else
                parameterTypes = new Type[] { typeof(Entity), typeof(Intersect), typeof(Point3dCollection), typeof(Int32), typeof(Int32) };

            return typeof(Entity).GetMethod("IntersectWith", 
                BindingFlags.Instance | BindingFlags.Public, null, parameterTypes, null);            
        }
        /// <summary>
        /// This is the same lookup for the overload that takes a projection Plane, with the same
        /// pointer-sized trailing parameters.
        /// </summary>
        private static MethodInfo intersectWithMethod2 = intersectWith2();
        private static MethodInfo intersectWith2()
        {
            Type[] parameterTypes;
            if (IntPtr.Size > 4)
                parameterTypes = new Type[] { typeof(Entity), typeof(Intersect), typeof(Plane), typeof(Point3dCollection), typeof(Int64), typeof(Int64) };
            else
                parameterTypes = new Type[] { typeof(Entity), typeof(Intersect), typeof(Plane), typeof(Point3dCollection), typeof(Int32), typeof(Int32) };


            return typeof(Entity).GetMethod("IntersectWith",
                BindingFlags.Instance | BindingFlags.Public, null, parameterTypes, null);
        }
        #region Methods

        /**<summary> 
         * Returns name of the layoot on which object is drown
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId oObj</term><description>Object</description></item>
         * <item><term>Return</term><description>Layout name</description></item>
         * </list>
         * </summary>
         */
        public static string DrawnOnLayout(ObjectId oObj)
        {
            // "Model" is returned when the object has no owning layout.
            string strLayout = "Model";
            Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity;
                strLayout = Objects.DrawnOnLayout(_tr, oEnt);
            });
            return strLayout;
        }

        /**<summary> 
         * Returns name of the layoot on which object is drown
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Transaction tr</term><description>Current Transaction</description></item>
         * <item><term>Entity oObj</term><description>Drown Object</description></item>
         * <item><term>Return</term><description>Layout name</description></item>
         * </list>
         * </summary>
         */
        public static string DrawnOnLayout(Transaction _tr, Entity oEnt)
        {
            string strLayout = "Model";
            // An owner that is not a block table record leaves the default "Model".
            using (BlockTableRecord oBTrec = _tr.GetObject(oEnt.OwnerId, OpenMode.ForRead) as BlockTableRecord)
            {
                if (oBTrec != null)
                {
                    // A block record with no layout yields null here, and the default is kept.
                    using (Layout oLayOut = _tr.GetObject(oBTrec.LayoutId, OpenMode.ForRead) as Layout)
                    {
                        if (oLayOut != null)
                        {
                            strLayout = oLayOut.LayoutName;
                        }
                    }
                }
            }
            return strLayout;
        }



        /**<summary> 
         * Returns AutoCAD EntGet result buffer
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>DBObject oObj</term><description>Database object</description></item>
         * <item><term>Return</term><description>AutoCAD EntGet ResultBuffer</description></item>
         * </list>
         * </summary>
         */
        public static ResultBuffer EntGet(DBObject oObj)
        {
            return EntGet(oObj.ObjectId);
        }


        /**<summary> 
         * Returns AutoCAD EntGet result buffer
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId nObj</term><description>Object Id</description></item>
         * <item><term>Return</term><description>AutoCAD EntGet ResultBuffer</description></item>
         * </list>
         * </summary>
         */
        public static ResultBuffer EntGet(ObjectId nObj)
        {
            // wrap result buffer of acdbEntGet
            ResultBuffer rb = new ResultBuffer();
            ads_name a = new ads_name();
            // The export is chosen by process bitness and must agree with the ads_name field size.
            if (braraVia.Common.OS.Is64Bit)
                acdbGetAdsNamex64(ref a, (ObjectId)nObj);
            else
                acdbGetAdsNamex86(ref a, (ObjectId)nObj);
            // Passing true hands ownership of the native buffer to the ResultBuffer, so disposing
            // rb frees it. It must not be freed anywhere else.
            Autodesk.AutoCAD.Runtime.Interop.AttachUnmanagedObject(rb, acdbEntGet(ref a), true);
            return rb;
        }


        /**<summary> 
         * Erases an AutoCAD Object
         * <para/>
         * Locked layer are not checked
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId oObj</term><description>ObjectId</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Erase(ObjectId oObj)
        {
            bool isSuc = false;
            // The transaction runs on the object's own database, which need not be the current
            // drawing's database.
            braraVia.AutoCAD.Transactions.TransactionHelper.RunIn(oObj.Database, delegate (Az.DatabaseServices.Transaction _tr)
            {
                isSuc = Objects.Erase(_tr, oObj);
            });
            return isSuc;
        }


        /**<summary> 
         * Erases an AutoCAD Object
         * <para/>
         * Locked layer are not checked
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Transaction _tr</term><description>Active transaction</description></item>
         * <item><term>ObjectId oObj</term><description>Objects (Entity) Id</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Erase(Transaction _tr, ObjectId oObj)
        {
            // An id that does not open as an Entity, such as a table record, returns false without
            // any change.
            if (_tr.GetObject(oObj, Az.DatabaseServices.OpenMode.ForRead) is Az.DatabaseServices.Entity oEnt)
            {
                using (oEnt)
                {
                    bool isSuc = Objects.Erase(_tr, oEnt);
                    oEnt.Dispose();
                    return isSuc;
                }
            }
            else
            {
                return false;
            }
        }


        /**<summary> 
         * Erases an AutoCAD Object
         * <para/>
         * Locked layer are not checked
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Transaction _tr</term><description>Active transaction</description></item>
         * <item><term>Entity oEnt</term><description>Entity Object</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Erase(Transaction _tr, Az.DatabaseServices.Entity oEnt)
        {
            // The layer id is saved first, so the layer can be re-locked in finally even after the
            // entity is erased.
            bool isSuc = false;
            ObjectId nOId = oEnt.LayerId;
            // When UnLock reports true, the layer is taken to have been locked before this call,
            // and it is locked again in finally. When it reports false, the layer is left as it
            // is.
            bool isUnlocked = Layer.UnLock(nOId);
            // This records whether the caller opened the entity for read, so the open mode can be
            // restored afterwards.
            bool isDowngrade = !oEnt.IsWriteEnabled;
            try
            {              
                if (isDowngrade)
                    oEnt.UpgradeOpen();
                oEnt.Erase();
                isSuc = true;
            }
            catch
            {
            }
            finally
            {
                // The entity is downgraded only if it was upgraded here and is still
                // write-enabled, which leaves the caller's open mode unchanged.
                if (isDowngrade && oEnt.IsWriteEnabled)
                    oEnt.DowngradeOpen();
                if (isUnlocked)
                {
                    // The layer record is opened for write in the same transaction, so the re-lock
                    // commits or aborts together with the erase.
                    Az.DatabaseServices.LayerTableRecord lrLayer = (Az.DatabaseServices.LayerTableRecord)_tr.GetObject(nOId, Az.DatabaseServices.OpenMode.ForWrite);
                    lrLayer.IsLocked = true;
                    lrLayer.Dispose();
                };
            }
            return isSuc;
        }


        /**<summary> 
         * Returns true if entity is erased
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId oObj</term><description>ObjectId</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Erased(this ObjectId nObj)
        {
            // IsEffectivelyErased also covers objects whose owner has been erased, not only
            // objects erased directly.
            return (nObj.IsErased || nObj.IsEffectivelyErased);
        }


        /**<summary> 
         * Converts a handle to an ObjectId
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>string strHandle</term><description>Handle</description></item>
         * <item><term>Return</term><description>ObjectId</description></item>
         * </list>
         * </summary>
         */
        public static ObjectId ToObjectId(this string strHandle)
        {
            return strHandle.ToObjectId(Docs.CurrentDb);
        }



        /**<summary> 
         * Converts a handle to an ObjectId
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>string strHandle</term><description>Handle</description></item>
         * <item><term>Database oDb</term><description>Database wehere the ObjectId is resolved</description></item>
         * <item><term>Return</term><description>ObjectId (or ObjectId.Null if notfound or erased)</description></item>
         * </list>
         * </summary>
         */
        public static ObjectId ToObjectId(this string strHandle, Az.DatabaseServices.Database oDb)
        {
            // The handle string is parsed as hexadecimal, so "1A" becomes handle 26. A non-hex
            // string throws FormatException, and an empty string throws an exception as well.
            long nHandle = Convert.ToInt64(strHandle, 16);
            Az.DatabaseServices.Handle hndMatching = new Az.DatabaseServices.Handle(nHandle);
            ObjectId ObjId;
            // Ids that resolve but are erased are treated as not found and come back as
            // ObjectId.Null.
            if (oDb.TryGetObjectId(hndMatching, out ObjId) && !(ObjId.Erased()))
                return ObjId;
            else
                return ObjectId.Null;
        }


        /**<summary> 
         * Converts a handles list to an ObjectIdCollection
         * <para/>
         * Handles are seperated with spaces
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>string HandleList</term><description>List of handles</description></item>
         * <item><term>Return</term><description>ObjectIdCollection</description></item>
         * </list>
         * </summary>
         */
        public static ObjectIdCollection ToObjectIdCollection(this string HandleList)
        {
            // Handles are split on single spaces, so runs of spaces produce empty entries. Those
            // are skipped below.
            string[] arrHanles = HandleList.Trim().Split(' ');
            ObjectIdCollection idsLayer = new ObjectIdCollection();
            ObjectId nObj;
            if ((arrHanles != null) && (arrHanles.Length > 0))
            {
                foreach (string strHandle in arrHanles)
                {
                    if (!(strHandle == ""))
                    {
                        // ToObjectId needs every token to be valid hex. A single bad token throws
                        // and stops the whole conversion.
                        if (!(nObj = strHandle.ToObjectId()).IsNull && !(nObj.Erased()))
                        {
                            idsLayer.Add(nObj);
                        }
                    }
                }
            }
            return idsLayer;
        }


        public static Extents3d GetBoundingBox(ObjectId oObj)
        {
            Extents3d oExtents = new Extents3d();
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity;
                oExtents = oEnt.GeometricExtents;
                oEnt.Dispose();
            });
            return oExtents;
        }
        /// <summary>
        /// The result is the union of the per-object boxes, taken axis by axis as the minimum of
        /// the mins and the maximum of the maxes. An empty array makes Min throw
        /// InvalidOperationException.
        /// </summary>
        public static Extents3d GetBoundingBox(ObjectId[] arrObjects)
        {
            Extents3d oExtents = new Extents3d();
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                // Each box is read in the shared transaction through the private overload, so the
                // entities are opened once each.
                List<Extents3d> lstExtents = new List<Extents3d>();
                foreach (ObjectId oObj in arrObjects)
                    lstExtents.Add(Objects.GetBoundingBox(_tr, oObj));
                Point3d ptMin = new Point3d(lstExtents.Min(oExt => oExt.MinPoint.X), lstExtents.Min(oExt => oExt.MinPoint.Y), lstExtents.Min(oExt => oExt.MinPoint.Z));
                Point3d ptMax = new Point3d(lstExtents.Max(oExt => oExt.MaxPoint.X), lstExtents.Max(oExt => oExt.MaxPoint.Y), lstExtents.Max(oExt => oExt.MaxPoint.Z));
                oExtents = new Extents3d(ptMin, ptMax);
            });
            return oExtents;
        }
        private static Extents3d GetBoundingBox(Transaction _tr, ObjectId nObj)
        {
            Extents3d oExtents;
            // A non-entity id makes the as-cast yield null, and GeometricExtents then throws
            // NullReferenceException.
            using (Entity oEnt = _tr.GetObject(nObj, OpenMode.ForRead) as Entity)
            {
                oExtents = oEnt.GeometricExtents;
                oEnt.Dispose();
            }
            return oExtents;
        }




        /**<summary> 
         * Returns intersection points of 2 objects
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Entity entity</term><description>Entity</description></item>
         * <item><term>Entity other</term><description>Other entity</description></item>
         * <item><term>Intersect intersectType</term><description>Intersection type</description></item>
         * <item><term>Return</term><description>3d Points collection</description></item>
         * </list>
         * </summary>
         */
        public static Point3dCollection IntersectWith(Entity entity, Entity other, Intersect intersectType)
        {
            // Temporary, till the AutoCAD 2018 bug is fixed
            Point3dCollection intersectionPoints = new Point3dCollection();
            object[] invokingParams;
            // The boxed argument types must match the types the MethodInfo was resolved with. An
            // int passed where Int64 is expected makes Invoke throw ArgumentException.
            if (IntPtr.Size>4)
                invokingParams = new object[] { other, intersectType, intersectionPoints, (Int64)0, (Int64)0 };
            else
                invokingParams = new object[] { other, intersectType, intersectionPoints, (int)0, (int)0 };
            // IntersectWith appends to the collection it is given, so the points are read back
            // from intersectionPoints after the call.
            intersectWithMethod1.Invoke(entity, invokingParams);
            return intersectionPoints;
        }

        /**<summary> 
         * Extends intersection points of 2 objects
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Entity entity</term><description>Entity</description></item>
         * <item><term>Entity other</term><description>Other entity</description></item>
         * <item><term>Intersect intersectType</term><description>Intersection type</description></item>
         * <item><term>Point3dCollection points</term><description>3d Points collection</description></item>
         * <item><term>Return</term><description>Number of intersection points</description></item>
         * </list>
         * </summary>
         */
        public static int IntersectWith(Entity entity, Entity other, Intersect intersectType, Point3dCollection points)
        {
            // Temporary, till the AutoCAD 2018 bug is fixed
            int cnt = points.Count;
            // Points already in the collection are kept. The count taken before the call lets the
            // method return only how many were added. For example, 3 points before and 5 after
            // returns 2.
            object[] invokingParams;
            if (IntPtr.Size > 4)
                invokingParams = new object[] { other, intersectType, points, (Int64)0, (Int64)0 };
            else
                invokingParams = new object[] { other, intersectType, points, (int)0, (int)0 };
            intersectWithMethod1.Invoke(entity, invokingParams);
            // count the points added by IntersectWith
            return points.Count - cnt; 
        }

        /**<summary> 
         * Extends intersection points of 2 objects
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Entity entity</term><description>Entity</description></item>
         * <item><term>Entity other</term><description>Other entity</description></item>
         * <item><term>Intersect intersectType</term><description>Intersection type</description></item>
         * <item><term>Plane plane</term><description>Plane</description></item>
         * <item><term>Point3dCollection points</term><description>3d Points collection</description></item>
         * <item><term>Return</term><description>Number of intersection points</description></item>
         * </list>
         * </summary>
         */
        public static int IntersectWith(Entity entity, Entity other, Intersect intersectType, Plane plane, Point3dCollection points)
        {
            // Temporary, till the AutoCAD 2018 bug is fixed
            int cnt = points.Count;
            // The plane sits between the type and the collection, matching the parameter order
            // resolved in intersectWith2.
            object[] invokingParams;
            if (IntPtr.Size > 4)
                invokingParams = new object[] { other, intersectType, plane, points, (Int64)0, (Int64)0 };
            else
                invokingParams = new object[] { other, intersectType, plane, points, (int)0, (int)0 };
            intersectWithMethod2.Invoke(entity, invokingParams);
            // count the points added by IntersectWith
            return points.Count - cnt;
        }

        /**<summary> 
         * Moves an entity
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Entity oEnt</term><description>Entity</description></item>
         * <item><term>Point3d ptFrom</term><description>Move from point</description></item>
         * <item><term>Point3d ptTo</term><description>Move to point</description></item>
         * <item><term>Return</term><description>None</description></item>
         * </list>
         * </summary>
         */
        public static void Move(Entity oEnt, Point3d ptFrom, Point3d ptTo)
        {
            // The displacement is the vector from ptFrom to ptTo. Only the difference between the
            // two points matters.
            Matrix3d moveMatrix = Matrix3d.Displacement(ptFrom.GetVectorTo(ptTo));
            try
            {
                // An entity opened for read is upgraded here and left open for write. The caller
                // must hold it in a transaction or an open context.
                if (!(oEnt.IsWriteEnabled))
                    oEnt.UpgradeOpen();
                 oEnt.TransformBy(moveMatrix);
            }                
                catch (Autodesk.AutoCAD.Runtime.Exception e)
            {
                string mess = e.Message;
            }
        }

        /**<summary> 
         * Moves an Object
         * <para/>
         * Single object
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObject</term><description>ObjectId of the object</description></item>
         * <item><term>Point3d ptFrom</term><description>Point form wehere the object is moved</description></item>
         * <item><term>Point3d ptTo</term><description>Point to wehere the object is moved</description></item>
         * <item><term>Return</term><description>None</description></item>
         * </list>
         * </summary>
         */
        public static void Move(ObjectId oObject, Point3d ptFrom, Point3d ptTo)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d moveMatrix = Matrix3d.Displacement(ptFrom.GetVectorTo(ptTo));
                // The direct cast throws InvalidCastException for a non-entity id. That exception
                // is not caught below, and it ends the transaction.
                using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                {
                    try
                    {
                        oEnt.TransformBy(moveMatrix);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception e)
                    {
                        string mess = e.Message;
                    };
                };
            });
        }

        /**<summary> 
         * Moves an Object
         * <para/>
         * Multiple objects
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObjects</term><description>ObjectIdCollection of the object</description></item>
         * <item><term>Point3d ptFrom</term><description>Point form wehere the object is moved</description></item>
         * <item><term>Point3d ptTo</term><description>Point to wehere the object is moved</description></item>
         * <item><term>Return</term><description>None</description></item>
         * </list>
         * </summary>
         */
        public static void Move(ObjectIdCollection oObjects, Point3d ptFrom, Point3d ptTo)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d moveMatrix = Matrix3d.Displacement(ptFrom.GetVectorTo(ptTo));
                // All ids share one transaction and one matrix. A failing entity is skipped, and
                // the others are still moved.
                foreach (ObjectId oObject in oObjects)
                {
                    using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                    {
                        try
                        {
                            oEnt.TransformBy(moveMatrix);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            string mess = e.Message;
                        };
                    };
                };
            });
        }

        /**<summary> 
         * Moves an Object
         * <para/>
         * Multiple objects
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObjects</term><description>Objects</description></item>
         * <item><term>Point3d ptFrom</term><description>Point form wehere the objects are moved</description></item>
         * <item><term>Point3d ptTo</term><description>Point to wehere the objects are moved</description></item>
         * <item><term>Return</term><description>None</description></item>
         * </list>
         * </summary>
         */
        public static void Move(ObjectId[] oObjects, Point3d ptFrom, Point3d ptTo)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d moveMatrix = Matrix3d.Displacement(ptFrom.GetVectorTo(ptTo));
                foreach (ObjectId oObject in oObjects)
                {
                    using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                    {
                        try
                        {
                            oEnt.TransformBy(moveMatrix);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            string mess = e.Message;
                        };
                    };
                };
            });
        }

        /**<summary> 
         * Owner
         * <para/>
         * Returns Database Object owner
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>DBObject oObj</term><description>Database object</description></item>
         * <item><term>Transaction _tr</term><description>Transaction</description></item>
         * <item><term>Return</term><description>Owner</description></item>
         * </list>
         * </summary>
         */
        public static DBObject Owner(DBObject oObj, Transaction _tr)
        {
            // A null object or a null transaction returns null instead of throwing.
            if (oObj != null && _tr != null)
                return _tr.GetObject(oObj.OwnerId, OpenMode.ForRead);
            else
                return null;
        }

        /**<summary> 
         * Owner
         * <para/>
         * Returns Owner ID
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId nObj</term><description>Object's ID</description></item>
         * <item><term>Return</term><description>Owner Object ID</description></item>
         * </list>
         * </summary>
         */
        public static ObjectId Owner(ObjectId nObj)
        {
            ObjectId nOwnerId = ObjectId.Null;
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                // The object is opened for read only to copy its OwnerId before the transaction
                // ends.
                using (Autodesk.AutoCAD.DatabaseServices.DBObject oObj = _tr.GetObject(nObj, OpenMode.ForRead))
                {
                    nOwnerId = oObj.OwnerId;
                    oObj.Dispose();
                };
            });
            return nOwnerId;
        }

        /**<summary> 
         * Rotates an Entity
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>Entity oEnt</term><description>Entity Object</description></item>
         * <item><term>Point3d ptBase</term><description>Rotation base point</description></item>
         * <item><term>double nAngle</term><description>Rotation angle</description></item>
         * </list>
         * </summary>
         */
        public static void Rotate(Entity oEnt, Point3d ptBase, double nAngle)
        {
            // The rotation is about the axis given by Angle.WCS.Normal through ptBase. nAngle is
            // passed to Matrix3d.Rotation, which takes radians.
            Matrix3d transform = Matrix3d.Rotation(nAngle, braraVia.AutoCAD.Angle.WCS.Normal, ptBase);
            try
            {
                // An entity opened for read is upgraded and stays open for write after the call.
                if (!(oEnt.IsWriteEnabled))
                    oEnt.UpgradeOpen();
                oEnt.TransformBy(transform);
            }
            catch (Autodesk.AutoCAD.Runtime.Exception e)
            {
                string mess = e.Message;
            }
        }

        /**<summary> 
         * Rotates an Object
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObject</term><description>Object</description></item>
         * <item><term>Point3d ptBase</term><description>Rotation base point</description></item>
         * <item><term>double nAngle</term><description>Rotation angle</description></item>
         * </list>
         * </summary>
         */
        public static void Rotate(ObjectId oObject, Point3d ptBase, double nAngle)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d transform = Matrix3d.Rotation(nAngle, braraVia.AutoCAD.Angle.WCS.Normal, ptBase);
                using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                {
                    try
                    {
                        oEnt.TransformBy(transform);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception e)
                    {
                        string mess = e.Message;
                    };
                };
            });
        }

        /**<summary> 
         * Rotates an Object
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObject</term><description>Objects</description></item>
         * <item><term>Point3d ptBase</term><description>Rotation base point</description></item>
         * <item><term>double nAngle</term><description>Rotation angle</description></item>
         * </list>
         * </summary>
         */
        public static void Rotate(ObjectIdCollection oObjects, Point3d ptBase, double nAngle)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d transform = Matrix3d.Rotation(nAngle, braraVia.AutoCAD.Angle.WCS.Normal, ptBase);
                // One transaction covers every id, and an AutoCAD exception on one entity does not
                // stop the rest.
                foreach (ObjectId oObject in oObjects)
                {
                    using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                    {
                        try
                        {
                            oEnt.TransformBy(transform);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            string mess = e.Message;
                        };
                    };
                };
            });
        }

        /**<summary> 
         * Rotates an Object
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>oObject</term><description>Objects</description></item>
         * <item><term>Point3d ptBase</term><description>Rotation base point</description></item>
         * <item><term>double nAngle</term><description>Rotation angle</description></item>
         * </list>
         * </summary>
         */
        public static void Rotate(ObjectId[] oObjects, Point3d ptBase, double nAngle)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                Matrix3d transform = Matrix3d.Rotation(nAngle, braraVia.AutoCAD.Angle.WCS.Normal, ptBase);
                foreach (ObjectId oObject in oObjects)
                {
                    using (Az.DatabaseServices.Entity oEnt = (Autodesk.AutoCAD.DatabaseServices.Entity)_tr.GetObject(oObject, OpenMode.ForWrite))
                    {
                        try
                        {
                            oEnt.TransformBy(transform);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            string mess = e.Message;
                        };
                    };
                };
            });
        }



        /**<summary> 
         * Returns AutoCAD Transparency
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>int nVal</term><description>Value (from 0 to 100%)</description></item>
         * <item><term>Return</term><description>Autodesk.AutoCAD.Colors.Transparency</description></item>
         * </list>
         * </summary>
         */
        public static Transparency TransparencyFromPercentage(int nVal)
        {
            // The percentage counts transparency, so it is inverted into an alpha of 255 for
            // opaque down to 0 for clear. For example, 0 gives 255, 100 gives 0, and 50 gives
            // 127.5, truncated to 127. A value below 0 or above 100 falls outside 0..255, and
            // Convert.ToByte then throws OverflowException.
            byte nPortion = Convert.ToByte(Math.Truncate((255.0 * (100 - nVal) / 100.0)));
            return new Transparency(nPortion);
        }



        /**<summary> 
         * Returns true if entity is visible (layer check is inncluded)
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId oObj</term><description>ObjectId</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Visible(ObjectId oObj)
        {
            bool isVis = true;
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                using (Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity)
                {
                    // This reads only the entity's own Visible flag, inside its own transaction.
                    isVis = oEnt.Visible;
                    oEnt.Dispose();
                };
            });
            return isVis;
        }

        /**<summary> 
         * Returns true if entity is visible (layer check is inncluded)
         * <para/>
         * <list type="table">
         * <listheader><description>Arguments</description></listheader>
         * <item><term>ObjectId strHandle</term><description>Object</description></item>
         * <item><term>bool isVis</term><description>isVis</description></item>
         * <item><term>Return</term><description>True or false</description></item>
         * </list>
         * </summary>
         */
        public static bool Visible(ObjectId oObj, bool isVis = true)
        {
            braraVia.AutoCAD.Transactions.TransactionHelper.Run(delegate (Transaction _tr)
            {
                using (Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity)
                {
                    // The entity is upgraded and written only when its visibility differs, so
                    // unchanged entities are never opened for write.
                    if (!(oEnt.Visible == isVis))
                    {
                        // The layer is unlocked before the write, because a locked layer rejects
                        // changes to its entities. It is not locked again afterwards.
                        Layer.UnLock(oEnt.LayerId);
                        oEnt.UpgradeOpen();
                        oEnt.Visible= isVis;
                        oEnt.Dispose();
                    };
                };
            });
            // True is returned whether or not anything changed.
            return true;
        }

        #endregion

        #region GetPoints
        /// <summary>
        /// Die Punkte eines Objekts (z.B. als Stützpunkte eines Geländemodells): Punkt, Text und Block
        /// liefern ihre Einfügepunkte, Linie und Bogen Anfang und Ende, der Kreis seinen Mittelpunkt,
        /// Polylinien ihre Stützpunkte; null für jedes andere Objekt.
        /// </summary>
        public static Point3dCollection GetPoints(Entity oEnt, Transaction _tr)
        {
            if (oEnt is DBPoint) return new Point3dCollection { ((DBPoint)oEnt).Position };
            if (oEnt is DBText) return new Point3dCollection { ((DBText)oEnt).Position };
            if (oEnt is BlockReference) return new Point3dCollection { ((BlockReference)oEnt).Position };
            if (oEnt is Line || oEnt is Arc) return new Point3dCollection { ((Curve)oEnt).StartPoint, ((Curve)oEnt).EndPoint };
            if (oEnt is Circle) return new Point3dCollection { ((Circle)oEnt).Center };
            if (oEnt is Polyline || oEnt is Polyline2d || oEnt is Polyline3d) return Pline.GetPoints((Curve)oEnt);
            return null;
        }
        #endregion
    }

}
