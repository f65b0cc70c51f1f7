using System.Collections.Generic;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Ein Eintrag (Code) des Objektkatalogs, wie ihn der Codebaum und die Objektlisten zeigen.
    /// Count ist die Ebene im Baum: 0 für einen Eintrag ohne übergeordneten Code.
    /// </summary>
    public class ScDbObj : ScCode
    {
        private string _Name;
        private string _Parent;
        private GeometryType _Type;

        /// <summary>
        /// Bezeichnung (Katalogspalte TYPUS).
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Code des übergeordneten Eintrags.
        /// </summary>
        public string Parent
        {
            get { return _Parent; }
        }

        /// <summary>
        /// Topologie (Katalogspalte FLAECHE).
        /// </summary>
        public GeometryType Type
        {
            get { return _Type; }
        }

        /// <summary>
        /// Bildindex im Codebaum: 0 Ordner, 2 Fläche, 3 Linie, 4 Punkt (1 ist der geöffnete Ordner).
        /// </summary>
        public int Icon
        {
            get { return _Type == GeometryType.Unknown ? 0 : _Type.ToInt() + 1; }
        }

        /// <summary>
        /// Ein leeres Objekt (kein Profil, kein Code).
        /// </summary>
        public ScDbObj()
            : this("", "", "", GeometryType.Unknown, "", 0)
        {
        }

        public ScDbObj(string strProf, string strCode, string strName, GeometryType nType, string strParent, int nLevel)
            : base(strProf, strCode)
        {
            _Name = strName;
            _Type = nType;
            _Parent = strParent;
            Count = nLevel;
        }
    }

    /// <summary>
    /// Liste von Katalogeinträgen.
    /// </summary>
    public class ScDbObjs : List<ScDbObj>
    {
        /// <summary>
        /// Der Eintrag mit diesem Profil und Code oder null.
        /// </summary>
        public ScDbObj this[string strProf, string strCode]
        {
            get { return Find(o => o.Prof == strProf && o.Code == strCode); }
        }

        /// <summary>
        /// true, wenn die Liste einen Eintrag mit diesem Profil und Code hat.
        /// </summary>
        public bool Contains(string strProf, string strCode)
        {
            return this[strProf, strCode] != null;
        }
    }
}
