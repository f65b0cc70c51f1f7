/*
 * Describes one group of system variables with an id, a parent id, a name and a description. Each
 * setter raises PropertyChanged so that bound views update. Groups are read from SQLite rows by
 * CreateFromReader, while Root is a single shared group with Id 0 that IsRoot recognizes.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.ComponentModel;

namespace braraVia.AutoCAD
{
    public class SysVarGroup : INotifyPropertyChanged
    {
        private static SysVarGroup _Root;
        private int _Id;
        private int _Parent;
        private string _Name;
        private string _Description;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                RaisePropertyChanged("Id");
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                RaisePropertyChanged("Description");
            }
        }

        public int Parent
        {
            get { return _Parent; }
            set
            {
                _Parent = value;
                RaisePropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Any group with Id 0 counts as root, including one built from a row whose id column is
        /// NULL.
        /// </summary>
        public bool IsRoot { get { return Id == 0; } }


        protected void RaisePropertyChanged(string strProp)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strProp));
        }

        /// <summary>
        /// Nulls from the database arrive as DBNull, not null; a NULL column gives 0.
        /// </summary>
        private static int GetInt(IDataReader oReader, int nCol)
        {
            return oReader.IsDBNull(nCol) ? 0 : oReader.GetInt32(nCol);
        }

        /// <summary>
        /// GetValue returns DBNull, not null, for a NULL column, and DBNull.ToString gives an empty
        /// string, so a NULL text column yields "". Non-string values are converted with ToString.
        /// </summary>
        private static string GetString(IDataReader oReader, int nCol)
        {
            var oValue = oReader.GetValue(nCol);
            if (oValue == null)
                return null;
            else if (oValue is string)
                return oReader.GetString(nCol);
            else
                return oValue.ToString();

        }

        /// <summary>
        /// Assigns the fields directly, so constructing a group raises no PropertyChanged events.
        /// </summary>
        public SysVarGroup(int id, int parent, string name, string description)
        {
            _Id = id;
            _Parent = parent;
            _Name = name;
            _Description = description;
        }

        /// <summary>
        /// Reads column 0 as the id, column 1 as the name and column 2 as the description, and
        /// Parent is always 0. Any exception while reading returns null instead of throwing.
        /// </summary>
        public static SysVarGroup CreateFromReader(SQLiteDataReader oReader)
        {
            SysVarGroup oSysVarGroup = null;

            try
            {
                oSysVarGroup = new SysVarGroup(
                    GetInt(oReader, 0),
                    0,
                    GetString(oReader, 1),
                    GetString(oReader, 2));

            }
            catch { }

            return oSysVarGroup;
        }

        public static SysVarGroup Root
        {
            get
            {
                // Created on first access and reused afterwards, so every caller gets the same
                // instance.
                if (_Root == null)
                    _Root = new SysVarGroup(0, 0, "Alle Systemvarieblen",
                        "Listet alle verfügbaren Systemvariablen auf");
                return _Root;
            }
        }

        public override string ToString()
        {
            // A null or empty name, for instance from a NULL name column, is shown as "unbenannt".
            return !String.IsNullOrEmpty(Name) ? Name : "unbenannt";

        }
    }
}
