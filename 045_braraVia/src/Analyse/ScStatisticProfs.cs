/*
 * Keeps profiles unique by Id: the string Add creates an entry only when Find finds none. Find
 * compares ids with ==, so a null id matches an entry whose id is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace braraVia.Analyse {
    public class ScStatisticProfs : List<ScStatisticProf> {

        public bool Add(string ProfID) {
            if (!Exists(ProfID)) {
                Add(new ScStatisticProf(ProfID));
                return true;
            }
            return false;
        }

        public bool Exists(string ProfID) {
            return Find(ProfID) != null;
        }

        public ScStatisticProf Find(string ProfID) {
            return (from oProf in this.Cast<ScStatisticProf>() where oProf.Id == ProfID select oProf).FirstOrDefault();
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when no entry has this id.
        /// </summary>
        public bool Remove(string ProfID) {
            ScStatisticProf oProf = Find(ProfID);
            if (oProf != null) {
                Remove(oProf);
                oProf = null;
                return true;
            }
            return false;
        }
    }
}
