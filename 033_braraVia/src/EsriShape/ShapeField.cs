/*
 * Holds one attribute-field definition of a shape file (name, type, size, decimals) and its
 * current value, and records each kind of change by appending a letter to an internal status
 * string. Every Modify overload ends in ChangeField, which takes -1 for a size or decimals not
 * given and null for no type. Setting Value updates the shared ShapeGlobals.mvarFieldChange flag.
 * Delete marks or unmarks the field through the same status string.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Colors;

namespace braraVia.EsriShape
{
	public class ShapeField
	{ 	
		/// <summary>
		/// Default size of a new field, and the length CommonExporter cuts field names to.
		/// </summary>
		public readonly static short MaxNameLength = 10;
        public string Name 
        {
            get	{ return mvarFieldName; }
            set	{ mvarFieldName	= value; }
        }


		public ShapeFieldType Type 
        {
            get { return mvarFieldType; }
            set { mvarFieldType = value; }
		}
	
		public short Size 
		{
			get { return mvarFieldSize; }
            set	{ mvarFieldSize	= value; }
		}

		public short Decimal 
		{
			get { return mvarFieldDecimal; }
            set	{ mvarFieldDecimal = value; }
		}
	
		public object Value 
		{
			get { return mvarValue; }
			set 
			{
				// The shared flag is overwritten on each assignment, so it tells only whether the
				// latest one changed the value.
				if (mvarValue == value)
				{
					ShapeGlobals.mvarFieldChange=false;
				}
				else 
				{
					ShapeGlobals.mvarFieldChange=true;
					mvarValue = value;
				}
			}
		}

		/// <summary>
		/// Letters appended by ChangeField and Delete: N name, T type, S size, . decimals, D
		/// delete; a letter can appear more than once.
		/// </summary>
		internal string Status 
		{
            get { return mvarStatus; }
            set { mvarStatus = value; }
		}


		object mvarValue=null;
		string mvarStatus=null;
		string mvarFieldName = "";
		ShapeFieldType mvarFieldType = ShapeFieldType.shpText;
		short mvarFieldSize = MaxNameLength ;
		short mvarFieldDecimal = 0;

		object missing=null;

		public void Modify(string Name, ShapeFieldType Type)
		{
			ChangeField(Name ,Type ,-1,-1);
		}
		public void Modify(string Name, ShapeFieldType Type, short Size)
		{
			ChangeField(Name ,Type ,Size ,-1);
		}
		public void Modify(string Name, ShapeFieldType Type,short Size,short Decimal)
		{
			ChangeField(Name ,Type ,Size,Decimal );
		}
		public void Modify(string Name, short Size)
		{
			ChangeField(Name ,missing ,Size,-1 );
		}
		public void Modify(string Name, short Size,short Decimal)
		{
			ChangeField(Name ,missing ,Size,Decimal );
		}

		public void Modify(ShapeFieldType Type, short Size,short Decimal)
		{
			ChangeField(null,Type,Size,Decimal);
		}
		public void Modify(short Size,short Decimal)
		{
			ChangeField(null,missing,Size,Decimal);

		}
		public void Modify(short Size)
		{
			ChangeField(null,missing,Size,-1);

		}
        
        /// <summary>
        /// Example on a new field (size 10, decimals 0) with NAME, shpDouble, 10, 2: the rename
        /// adds N, then T is added, the double default of 30 adds S, the explicit 10 adds S again
        /// and 2 adds a dot, so the status ends as NTSS. with size 10 and decimals 2.
        /// </summary>
        private void ChangeField(string Name, object Type, short Size, short Decimal)
		{
			short _Size=0;
			short _Decimal=0;
		
			// With no type, size or decimals given, the call returns before the name is looked at.
			if (Type==missing) 
			{
				if (Size==-1) 
				{
					if (Decimal==-1) 
					{
						return;
					}
				}
			}
			// Only a status of exactly "D" blocks changes here.
			if (mvarStatus=="D") return;
			
			if (Name!=null && mvarFieldName!=Name.ToUpper()) 
			{
				mvarStatus=mvarStatus+"N";
				mvarFieldName = Name.ToUpper();
			}

			if (Type!=missing) 
			{
				mvarStatus=mvarStatus+"T";

				if (Size==-1) 
				{
					_Size = 10;
				}
					// length as short
				else if (Size==0) 
				{
					_Size = 10;
				}


				// Each listed type except shpText overwrites _Size, so text keeps 10 when Size is
				// -1 or 0 and 0 otherwise, before an explicit Size replaces it.
				switch  ((ShapeFieldType)Type)
				{
					case ShapeFieldType.shpBoolean:
						_Decimal = 0;
						_Size = 1;
						break;

					case ShapeFieldType.shpDate:
						_Decimal = 0;
						_Size = 8;
						break;

					case ShapeFieldType.shpDouble:
						_Decimal = 10;
						_Size = 30;
						break;

					case ShapeFieldType.shpLong:
						_Decimal = 0;
						_Size = 10;
						break;

					case ShapeFieldType.shpInteger:
						_Decimal = 0;
						_Size = 5;
						break;

					case ShapeFieldType.shpSingle:
						_Decimal = 5;
						_Size = 20;
						break;

					case ShapeFieldType.shpText:
						_Decimal = 0;
						break;
				
					case ShapeFieldType.shpMemo:
						_Decimal = 0;
						_Size = 10;
						break;
				}

				if (_Size != mvarFieldSize)
				{
					mvarStatus=mvarStatus+"S";

					mvarFieldSize =_Size;
				}

				mvarFieldType = (ShapeFieldType)Type;
			}
            
			if (Size!=-1) 
			{
				if (Size!=mvarFieldSize)
				{
					mvarStatus=mvarStatus+"S";
					mvarFieldSize = Size;
				}
			}

			if (Decimal!=-1) 
			{
				if (Decimal!=mvarFieldDecimal)
				{
					mvarStatus=mvarStatus+".";
					mvarFieldDecimal = Decimal;
				}
			}
			else if (Type!=missing) 
			{
				// Decimal -1 takes the type default when a type was given.
				mvarFieldDecimal = _Decimal;
			}
		}
	

		public bool Delete 
		{
			get 
			{
				if (mvarStatus!=null && mvarStatus.Contains("D")) 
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
				if (value) 
				{
					mvarStatus=mvarStatus+"D";
				}
				else 
				{
					if (mvarStatus!=null) mvarStatus= mvarStatus.Replace("D","");
				}
			}
		}
	}
}
