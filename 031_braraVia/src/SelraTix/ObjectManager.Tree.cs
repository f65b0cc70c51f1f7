using System;
using System.Collections.Generic;
using braraVia.Common;

namespace braraVia.SelraTix
{
    public static partial class ObjectManager
    {
        /// <summary>
        /// Die Objekte des Profils strProf als Baum: jede Gruppe vor ihren Untereinträgen, Geschwister nach POSITION und CODE_NR;
        /// Count ist die Ebene (0 oben: PARENT_ID "0000000000" oder ein Code, den es im Profil nicht gibt).
        /// </summary>
        public static ScDbObjs QueryTree(string strProf)
        {
            DataRecords lstRecords = Read("select CODE_NR,TYPUS,FLAECHE,PARENT_ID from " + ObjectTable +
                " where UNIQUEID=@p0 order by POSITION,CODE_NR", strProf = ProfileOrActive(strProf));
            HashSet<string> lstCodes = new HashSet<string>();
            foreach (DataRecord oRec in lstRecords) lstCodes.Add(Text(oRec["CODE_NR"]));

            // Untereinträge je Code der Gruppe; "" sammelt die obersten Einträge
            Dictionary<string, List<DataRecord>> dctChildren = new Dictionary<string, List<DataRecord>>();
            foreach (DataRecord oRec in lstRecords)
            {
                string strParent = Text(oRec["PARENT_ID"]);
                if (strParent == Text(oRec["CODE_NR"]) || !lstCodes.Contains(strParent)) strParent = "";
                if (!dctChildren.ContainsKey(strParent)) dctChildren.Add(strParent, new List<DataRecord>());
                dctChildren[strParent].Add(oRec);
            }

            ScDbObjs lstTree = new ScDbObjs();
            AddChildren(lstTree, dctChildren, strProf, "", 0);
            return lstTree;
        }

        private static void AddChildren(ScDbObjs lstTree, Dictionary<string, List<DataRecord>> dctChildren, string strProf, string strParent, int nLevel)
        {
            if (!dctChildren.ContainsKey(strParent)) return;
            List<DataRecord> lstChildren = dctChildren[strParent];
            // jeder Code nur einmal, auch bei einem Ring von PARENT_IDs
            dctChildren.Remove(strParent);
            foreach (DataRecord oRec in lstChildren)
            {
                string strCode = Text(oRec["CODE_NR"]);
                lstTree.Add(new ScDbObj(strProf, strCode, Text(oRec["TYPUS"]),
                    Common.Convert.ToInt(oRec["FLAECHE"]).ToGeometryType(), strParent == "" ? Text(oRec["PARENT_ID"]) : strParent, nLevel));
                AddChildren(lstTree, dctChildren, strProf, strCode, nLevel + 1);
            }
        }

        private static string Text(object oValue)
        {
            return oValue == null ? "" : oValue.ToString();
        }

        /// <summary>
        /// Alle Objekte des Profils, nach CODE_NR sortiert (mit Ebene wie <see cref="QueryTree"/>)
        /// </summary>
        public static ScDbObjs Query(ObjectProfile oProf)
        {
            ScDbObjs lstObjects = QueryTree(oProf.ID);
            lstObjects.Sort((o1, o2) => string.CompareOrdinal(o1.Code, o2.Code));
            return lstObjects;
        }
    }
}
