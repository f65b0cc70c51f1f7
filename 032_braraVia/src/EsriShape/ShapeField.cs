/*
 * Holds one attribute field of a shape file's table: its name, type, width and decimals, its
 * current value and a status string. Every Modify overload passes its arguments to ChangeField.
 * ChangeField upper-cases the name, takes width and decimals from the type, and appends one letter
 * to the status for each kind of change: N for name, T for type, S for width and . for decimals.
 * The Delete property adds or removes a D in that same status, and a status of exactly D blocks
 * later changes. Setting Value records in a flag on ShapeGlobals, which all fields share, whether
 * that assignment changed anything.
 */
using System;

namespace braraVia.EsriShape
{
    public class ShapeField
    {
        /// <summary>Feldname</summary>
        public String Name
        {
            get
            {
                return mvarFieldName;
            }
            set
            {
                mvarFieldName = value;
            }
        }

        /// <summary>Feldtyp</summary>
        public ShapeFieldType Type
        {
            get
            {
                return mvarFieldType;
            }
            set
            {
                mvarFieldType = value;
            }
        }

        /// <summary>Feldbreite</summary>
        public Int16 Size
        {
            get
            {
                return mvarFieldSize;
            }
            set
            {
                mvarFieldSize = value;
            }
        }

        /// <summary>Nachkommastellen</summary>
        public Int16 Decimal
        {
            get
            {
                return mvarFieldDecimal;
            }
            set
            {
                mvarFieldDecimal = value;
            }
        }

        /// <summary>Feldwert</summary>
        public object Value
        {
            get
            {
                return mvarValue;
            }
            set
            {
                // The == compares object references; when they match, the stored value stays and
                // the shared flag is cleared, otherwise the flag is set and the new value stored.
                if ( mvarValue == value )
                {
                    ShapeGlobals.mvarFieldChange = false;
                }
                else
                {
                    ShapeGlobals.mvarFieldChange = true;
                    mvarValue = value;
                }
            }
        }
        private object mvarValue = null;
        /// <summary>Statusmeldung</summary>
        internal String Status
        {
            get
            {
                return mvarStatus;
            }
            set
            {
                mvarStatus = value;
            }
        }
        private String mvarStatus = null;

        /// <summary>Null-Zeiger</summary>
        private object missing = null;

        /// <summary>'Felddefinition aktualisieren'</summary>
        /// <param name="Name">Feldname</param>
        /// <param name="Type">Feldtyp</param>
        public void Modify( String Name, ShapeFieldType Type )
        {
            // -1 marks width and decimals as not given, so the defaults of the given type apply.
            ChangeField( Name, Type, -1, -1 );
        }
        /// <summary>'Felddefinition aktualisieren'</summary>
        /// <param name="Name">Feldname</param>
        /// <param name="Type">Feldtyp</param>
        /// <param name="Size">Feldbreite</param>
        public void Modify( String Name, ShapeFieldType Type, Int16 Size )
        {
            ChangeField( Name, Type, Size, -1 );
        }
        /// <summary>'Felddefinition aktualisieren'</summary>
        /// <param name="Name">Feldname</param>
        /// <param name="Type">Feldtyp</param>
        /// <param name="Size">Feldbreite</param>
        /// <param name="Decimal">Anzahl der Nachkommastellen</param>
        public void Modify( String Name, ShapeFieldType Type, Int16 Size, Int16 Decimal )
        {
            ChangeField( Name, Type, Size, Decimal );
        }
        public void Modify( String Name, Int16 Size )
        {
            // Passing missing keeps the current type, so only the name and the width can change.
            ChangeField( Name, missing, Size, -1 );
        }
        public void Modify( String Name, Int16 Size, Int16 Decimal )
        {
            ChangeField( Name, missing, Size, Decimal );
        }
        public void Modify( ShapeFieldType Type, Int16 Size, Int16 Decimal )
        {
            // A null name leaves the current name as it is.
            ChangeField( null, Type, Size, Decimal );
        }
        public void Modify( Int16 Size, Int16 Decimal )
        {
            ChangeField( null, missing, Size, Decimal );
        }
        public void Modify( Int16 Size )
        {
            ChangeField( null, missing, Size, -1 );
        }

        /// <summary>Feld aktualisieren</summary>
        /// <param name="Name">Feldname</param>
        /// <param name="Type">Feldtyp</param>
        /// <param name="Size">Feldbreite</param>
        /// <param name="Decimal">Nachkommastellen</param>
        private void ChangeField( String Name, object Type, Int16 Size, Int16 Decimal )
        {
            // These collect the width and decimals belonging to a given type; they are only used
            // when a type was passed.
            Int16 tmpSize = 0;
            Int16 tmpDecimal = 0;

            // With no type, width or decimals given the method returns here, before the name is
            // looked at, so Modify(name, -1) renames nothing.
            if ( Type == missing )
            {
                if ( Size == -1 )
                {
                    if ( Decimal == -1 )
                    {
                        return;
                    }
                }
            }

            // Only a status of exactly "D" stops the change; a status such as "ND" still lets it
            // through.
            if ( mvarStatus == "D" )
                return;

            // The name is stored upper-cased and compared that way, so renaming "Wert" to "WERT"
            // on a field named WERT adds no N.
            if ( Name != null && mvarFieldName != Name.ToUpper() )
            {
                mvarStatus += "N";
                mvarFieldName = Name.ToUpper();
            }

            // Example: Modify("wert", shpDouble) on a new field sets the name WERT, adds T, sets
            // width 30 with an S because it was 10, and sets decimals to 10 without a '.', leaving
            // status "NTS".
            if ( Type != missing )
            {
                mvarStatus += "T";
                // A missing or zero width starts at 10; only shpText keeps that value, because
                // every other listed type sets its own width in the switch.
                if ( Size == -1 )
                {
                    tmpSize = 10;
                }
                else if ( Size == 0 )
                {
                    tmpSize = 10;
                }
                switch ( (ShapeFieldType)Type )
                {
                    case ShapeFieldType.shpBoolean:
                        tmpDecimal = 0;
                        tmpSize = 1;
                        break;
                    case ShapeFieldType.shpDate:
                        tmpDecimal = 0;
                        tmpSize = 8;
                        break;
                    case ShapeFieldType.shpDouble:
                        tmpDecimal = 10;
                        tmpSize = 30;
                        break;
                    case ShapeFieldType.shpLong:
                        tmpDecimal = 0;
                        tmpSize = 10;
                        break;
                    case ShapeFieldType.shpInteger:
                        tmpDecimal = 0;
                        tmpSize = 5;
                        break;
                    case ShapeFieldType.shpSingle:
                        tmpDecimal = 5;
                        tmpSize = 20;
                        break;
                    case ShapeFieldType.shpText:
                        tmpDecimal = 0;
                        break;
                    case ShapeFieldType.shpMemo:
                        tmpDecimal = 0;
                        tmpSize = 10;
                        break;
                }
                if ( !( tmpSize == mvarFieldSize ) )
                {
                    mvarStatus += "S";
                    mvarFieldSize = tmpSize;
                }
                mvarFieldType = (ShapeFieldType)Type;
            }

            // An explicit width is applied after the type default and replaces it, adding another
            // S when it differs from the width then stored.
            if ( Size != -1 )
            {
                if ( !( Size == mvarFieldSize ) )
                {
                    mvarStatus += "S";
                    mvarFieldSize = Size;
                }
            }

            // Explicit decimals replace the current ones and add a '.' only when they differ.
            if ( Decimal != -1 )
            {
                if ( !( Decimal == mvarFieldDecimal ) )
                {
                    mvarStatus += ".";
                    mvarFieldDecimal = Decimal;
                }
            }
            else if ( Type != missing )
            {
                // Without decimals given, the type's default applies, e.g. 10 for shpDouble. When
                // no type was given either, decimals stay as they are.
                mvarFieldDecimal = tmpDecimal;
            }
        }

        /// <summary>Praktisch wie ein Löschkommando</summary>
        public Boolean Delete
        {
            get
            {
                // Status starts out null, which counts as not deleted.
                if ( mvarStatus != null && mvarStatus.Contains( "D" ) )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if ( value )
                {
                    // Each true assignment appends another D, and one false assignment removes all
                    // of them.
                    mvarStatus += "D";
                }
                else
                {
                    // A null status stays null instead of reaching Replace.
                    mvarStatus = mvarStatus == null ? null : mvarStatus.Replace( "D", "" );
                }
            }
        }

        /// <summary>
        /// A new field starts as text with an empty name, width 10 (MaxNameLength) and no decimals.
        /// </summary>
        private String mvarFieldName = "";
        private ShapeFieldType mvarFieldType = ShapeFieldType.shpText;
        private Int16 mvarFieldSize = MaxNameLength;
        private Int16 mvarFieldDecimal = 0;

        /// <summary>
        /// UCase-Länge des Feldnamens im SHP-DB-File
        /// </summary>
        public static readonly Int16 MaxNameLength = 10;
    }
}
