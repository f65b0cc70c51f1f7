/*
 * Reads and writes the annotation scales stored in a drawing database's context collection. The
 * constructor copies every AnnotationScale found in that collection into the list. The static Add
 * creates or updates one scale by name directly in the database and touches no list, so a Scales
 * list built earlier does not show later Add calls.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Summary description for Scales.
	/// </summary>
	public class Scales : List<AnnotationScale>
    {
        public const string CollectionName = "ACDB_ANNOTATIONSCALES";

        /// <summary>
        /// Any exception is swallowed, leaving the list with the scales added before it; a missing
        /// manager or collection leaves it empty.
        /// </summary>
        public Scales(Database oDb)
        {
            try
            {
                ObjectContextManager oMan = oDb.ObjectContextManager;
                if (oMan != null)
                {
                    ObjectContextCollection oCol = oMan.GetContextCollection(CollectionName);
                    if (oCol == null)
                        return;
                    foreach (ObjectContext oContext in oCol)
                    {
                        if (oContext is AnnotationScale)
                            Add((AnnotationScale)oContext);
                    }
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Returns true after updating or adding a scale, and false when the manager or collection
        /// is missing or a call throws.
        /// </summary>
        public static bool Add(Database oDb, string name, double psunits, double msunits)
        {
            try
            {
                ObjectContextManager oMan = oDb.ObjectContextManager;
                if (oMan != null)
                {
                    ObjectContextCollection oCol = oMan.GetContextCollection(CollectionName);
                    if (oCol == null)
                        return false;
                    AnnotationScale oScale;
                    //update
                    if (oCol.HasContext(name))
                    {
                        oScale = oCol.GetContext(name) as AnnotationScale;
                        oScale.PaperUnits = psunits;
                        oScale.DrawingUnits = msunits;
                        return true;
                    }
                    if (!oCol.HasContext(name))
                    {
                        oScale = new AnnotationScale();
                        oScale.Name = name;
                        oScale.PaperUnits = psunits;
                        oScale.DrawingUnits = msunits;
                        oCol.AddContext(oScale);
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                string strErr = e.Message;
            }
            return false;
        }
	} // end Scale
} // end namespace
