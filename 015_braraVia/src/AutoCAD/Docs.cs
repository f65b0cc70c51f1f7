using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using AcaMgd = Bricscad.ApplicationServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Zugriff auf Doc(s)
    /// </summary>
    public static class Docs
    {
        /// <summary>
        /// Zahl der sich aktuell im Editor befindlichen Dokumete
        /// </summary>
        public static int Count
        {
            get
            {
                return AcaMgd.Application.DocumentManager.Count;
            }
        }

        /// <summary>
        /// Current database
        /// </summary>
        public static Database CurrentDb
        {
            get
            {
                return HostApplicationServices.WorkingDatabase;
            }
        }

        /// <summary>
        /// Das aktuelle Doc
        /// </summary>
        public static Document CurrentDoc
        {
            get
            {
                return AcaMgd.Application.DocumentManager.MdiActiveDocument;
            }
        }

        /// <summary>
        /// Das aktuelle Doc's directory
        /// </summary>
        public static string CurrentDocDir
        {
            get
            {
                // A drawing opened by bare name has no directory part; the DWGPREFIX system
                // variable supplies the folder instead.
                string strDir = System.IO.Path.GetDirectoryName(CurrentDoc.Name);
                if (strDir == "")
                    strDir = AcaMgd.Application.GetSystemVariable("DWGPREFIX").ToString();
                // The returned folder always ends in a backslash, so callers can append a file
                // name directly.
                if (strDir.Substring(strDir.Length - 1) != @"\")
                    strDir += @"\";
                return strDir;
            }
        }

        /// <summary>
        /// Das aktuelle Doc's Editor
        /// </summary>
        public static Editor CurrentEd
        {
            get
            {
                return CurrentDoc.Editor;
            }
        }

        /// <summary>
        /// Das aktuelle Doc als File
        /// </summary>
        public static string CurrentFile
        {
            get
            {
                return FullName(CurrentDoc.Name);
            }
        }

        /// <summary>
        /// Ist der letzte geöffnete Drawing?
        /// </summary>
        public static bool IsLast
        {
            get
            {
                // True when exactly one document is open, i.e. closing it would leave none.
                return Count == 1;
            }
        }

        /// <summary>
        /// Das zur angegebenen Db gehörende Doc liefern
        /// </summary>
        /// <param name="oDb"></param>
        /// <returns></returns>
        public static Document Get(Database oDb)
        {
            return GetDocument(AcaMgd.Application.DocumentManager, oDb);
        }

        /// <summary>
        /// Das zum ObjectId gehöhrende Doc liefern
        /// </summary>
        /// <param name="nObj"></param>
        /// <returns></returns>
        public static Document Get(ObjectId nObj)
        {
            Database oDb;
            // Returns null for a null id or an id without a database, instead of searching with a
            // null database.
            if (nObj != ObjectId.Null && (oDb = nObj.Database) != null)
                return Get(nObj.Database);
            return null;
        }

        /// <summary>
        /// Das zum DbObject gehöhrende Doc liefern
        /// </summary>
        /// <param name="oObj"></param>
        /// <returns></returns>
        public static Document Get(DBObject oObj)
        {
            Database oDb;
            if (oObj != null && (oDb = oObj.Database) != null)
                return Get(oObj.Database);
            return null;
        }

        /// <summary>
        /// Das mit dem angegebenen HashCode identifierte Doc liefern
        /// </summary>
        /// <param name="nHashCode"></param>
        /// <returns></returns>
        public static Document Get(int nHashCode)
        {
            // If several documents share the hash code, the last one enumerated wins; null when
            // none matches.
            Document _result = null;
            IEnumerator nEnum = AcaMgd.Application.DocumentManager.GetEnumerator();
            while (nEnum.MoveNext())
            {
                if (((Document)nEnum.Current).GetHashCode() == nHashCode)
                    _result = ((Document)nEnum.Current);
            }
            return _result;
        }

        /// <summary>
        /// Das zur angegebenen Db gehörende Doc liefern
        /// </summary>
        /// <param name="oDb"></param>
        /// <returns></returns>
        public static Document GetDocument(this DocumentCollection coll, Database oDb)
        {
            // The extension target coll is not used; the search always runs over the application's
            // document manager.
            foreach (Document item in AcaMgd.Application.DocumentManager)
            {
                if (item.Database.Equals(oDb))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Das Doc als property-versorgten String liefern (HINWEIS: das liefert NICHT den absoluten Pfad, wenn der Editor mit dem nackten Namen gestartet wurde und damit ein zwangsläufig unpräziser Pfad geliefert wird; wenn zwingend benötigt, dann erst die Pfad-Ergänzung machen!)
        /// </summary>
        /// <param name="oDoc"></param>
        /// <returns></returns>
        public static string FullName(Document oDoc)
        {
            return FullName(oDoc.Name);
        }

        /// <summary>
        /// Den übergebenen Namen als property-versorgten String liefern (HINWEIS: das liefert NICHT den absoluten Pfad, wenn der Editor mit dem nackten Namen gestartet wurde und damit ein zwangsläufig unpräziser Pfad geliefert wird; wenn zwingend benötigt, dann erst die Pfad-Ergänzung machen!) 
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static string FullName(string strName)
        {
            // Only names without a directory are prefixed with DWGPREFIX; for example "plan.dwg"
            // with DWGPREFIX "C:\maps" becomes "C:\maps\plan.dwg".
            if (Path.GetDirectoryName(strName) == "")
            {
                string strDir = AcaMgd.Application.GetSystemVariable("DWGPREFIX").ToString();
                if (strDir.Substring(strDir.Length - 1) != @"\")
                    strDir += @"\";
                strName = strDir + strName;
            }
            return strName;
        }

        /// <summary>
        /// Das zur angegebenen Db gehörende Doc sperren.
        /// </summary>
        /// <param name="oDb"></param>
        /// <returns></returns>
        public static DocumentLock Lock(Database oDb)
        {
            // Get returns null when no open document owns the database, which makes this call
            // throw.
            return Get(oDb).LockDocument();
        }
    }
}
