/*
 * Defines a structure-update plug-in for a document data model, plus a small record type for
 * relations between class fields. The plug-in reports a fixed data model code, a description text
 * and the data model category. It gets its version steps by delegating to an inherited collector.
 * The relation struct and its list type hold parent and child class and field names, with a type
 * code that defaults to "N".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
#pragma warning disable CS0618

namespace braraVia.SelraTix.XPlanGML
{
    internal struct AttributRelation
    {
        public string ParentClass { get; private set; }
        public string ParentField { get; private set; }
        public string ChildClass { get; private set; }
        public string ChildField { get; private set; }
        public string Type { get; private set; }

        /// <summary>
        /// A relation counts as a domain relation only when its parent field is exactly "ID"; the
        /// comparison is case-sensitive.
        /// </summary>
        public bool IsDomain
        {
            get
            {
                return ParentField == "ID";
            }
        }

        public AttributRelation(string pc, string pf, string cc, string cf, string type = "N")
            : this()
        {
            ParentClass = pc;
            ParentField = pf;
            ChildClass = cc;
            ChildField = cf;
            Type = type;
        }
    }

    internal class AttributRelations : List<AttributRelation>
    {
        /// <summary>
        /// Builds the struct from the five values so callers can add a relation in one call.
        /// </summary>
        public void Add(string pc, string pf, string cc, string cf, string type = "N")
        {
            base.Add(new AttributRelation(pc, pf, cc, cf, type));
        }
    }

    public class StructureUpdatePlugIn : DocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// This field is static, so every plug-in instance returns this same code object.
        /// </summary>
        public static DMCodeNumber XPlanGMLDMCode = new DMCodeNumber(34, 40, 0);

        public override DMCodeNumber DataModelCode
        {
            get { return XPlanGMLDMCode; }
        }

        public override string DataModelCodeText
        {
            get { return "XPlanGML-Erweiterung für die Bauleitplanung"; }
        }

        public override CategoryType Category()
        {
            return CategoryType.DataModel;
        }

        public override bool LicenseAvailable()
        {
            return true;
        }

        protected override List<Autodesk.Map.IM.Update.DocumentStructureUpdateVersionBase>
            GetRawVersionSteps()
        {
            return CollectAllStructureUpdateClasses();
        }
    }
}
