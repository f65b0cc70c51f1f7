using System;
using System.Collections.Generic;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Schlüssel eines SelraTix-Objekts: Objektprofil (UNIQUEID des Profils) und Code (CODE_NR im Katalog).
    /// </summary>
    public class ScCode : IComparable<ScCode>, IComparable
    {
        protected string _Prof;
        protected string _Code;

        protected ScCode() { }

        public ScCode(string strProf, string strCode)
        {
            _Prof = strProf;
            _Code = strCode;
        }

        /// <summary>
        /// ID (UNIQUEID) des Objektprofils
        /// </summary>
        public string Prof
        {
            get { return _Prof; }
        }

        /// <summary>
        /// Code (CODE_NR) des Objekts im Profil
        /// </summary>
        public string Code
        {
            get { return _Code; }
        }

        /// <summary>
        /// Name des Objektprofils (null, wenn es nicht installiert ist)
        /// </summary>
        public string ProfName
        {
            get
            {
                ObjectProfile oProf = ObjectProfiles.Installed[_Prof];
                return oProf == null ? null : oProf.Name;
            }
        }

        /// <summary>
        /// Zähler des Schlüssels (z.B. Anzahl der Zeichnungsobjekte mit dem Code oder die Ebene im Objektbaum)
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Profil und Code in einer Zeichenkette (<see cref="GetComb"/>)
        /// </summary>
        public string Comb
        {
            get { return GetComb(_Prof, _Code); }
        }

        /// <summary>
        /// Verbindet Profil und Code zu einem Schlüssel "Profil|Code"; sortiert nach Profil, dann Code.
        /// </summary>
        public static string GetComb(string strProf, string strCode)
        {
            return strProf + "|" + strCode;
        }

        public int CompareTo(ScCode oOther)
        {
            return oOther == null ? 1 : string.CompareOrdinal(Comb, oOther.Comb);
        }

        int IComparable.CompareTo(object oOther)
        {
            return CompareTo(oOther as ScCode);
        }

        /// <summary>
        /// Schlüssel sind gleich, wenn Profil und Code gleich sind.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScCode oOther = obj as ScCode;
            return oOther != null && oOther.Comb == Comb;
        }

        public override int GetHashCode()
        {
            return Comb.GetHashCode();
        }

        public override string ToString()
        {
            return Comb;
        }
    }

    /// <summary>
    /// Liste von Objektschlüsseln
    /// </summary>
    public class ScCodes : List<ScCode>
    {
        /// <summary>
        /// Ruft ab, ob die Liste den Schlüssel aus Profil und Code enthält
        /// </summary>
        public bool Contains(string strProf, string strCode)
        {
            return Exists(o => o.Prof == strProf && o.Code == strCode);
        }
    }
}
