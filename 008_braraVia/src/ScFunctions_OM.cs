/*
 * Exposes AutoLISP functions that read, list, query, create and rename records kept by
 * SelraTix.ObjectManager, each record addressed by a profile ID and a code number. Each function
 * logs its arguments with WriteLog and calls ProtocolInit. It then decides what the arguments mean
 * from the item count and the TypedValue type codes in the ResultBuffer. When no profile is given
 * it uses ObjectProfiles.ActiveProfileID. After the object manager call it usually calls
 * ProtocolPrint, and it turns the result into a Lisp atom or association list. Argument shapes
 * that match no branch return null, or false for the rename function.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

using braraVia.AutoCAD;

namespace braraVia
{
	/// <summary>
	/// Public class for all ScFunctions
	/// </summary>
	public partial class ScFunctions : IExtensionApplication
	{
		#region LispScObjManagerGetFields(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_getfields
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>ResultBuffer object from database</returns>
		[LispFunction("selratix_objmanager_getfields")]
		public static object LispScObjManagerGetFields(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_getfields", rb);
			ProtocolInit();

			if (rb == null)
				return null;
			// The count includes list-begin and list-end markers, so a call that passes a list has
			// more items than Lisp arguments.
			var iCount = rb.Count();
			var atv = rb.AsArray();
			// A trailing T atom selects the whole-record form: ("12345" T) has two items and uses
			// the active profile, while ("Prof" "12345" T) has three and names the profile.
			var tvLast = atv[atv.Length - 1];
			if (iCount > 1 && iCount <= 3 && tvLast.TypeCode == (short)LispDataType.T_atom)
			{
				string sProfileID = null;
				string sCodeNumber = null;

				// This branch takes only two or three items ending in T. Any other shape falls
				// through to the list form or the plain-string form below.
				if (iCount == 2)
				{
					sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
					// iCount is reused as the index of the code number. It is 0 when the profile
					// comes from the active profile and 1 when argument 0 is the profile.
					iCount = 0;
				}
				else
				{
					var tmpObj = atv.GetItemValue(0, LispDataType.Text);
					if (tmpObj != null) 
						sProfileID = tmpObj.ToString();
					iCount = 1;
				}

				var tmpObj2 = atv.GetItemValue(iCount, LispDataType.Text);
				if (tmpObj2 != null)
					sCodeNumber = tmpObj2.ToString();

				// If either argument was not text, one of the two stays null and the call returns
				// nil without a lookup.
				if (sProfileID != null && sCodeNumber != null)
				{
					// Calling FieldsGet with no field names returns the whole record, which
					// CreateResultBuffer converts directly. ProtocolPrint runs only on this
					// success path.
					var rbReturn = SelraTix.ObjectManager.FieldsGet(sProfileID, sCodeNumber).CreateResultBuffer();
					ProtocolPrint(rb);
					return rbReturn;
				}
				else
				{
					return null;
				}
			}
			else if (iCount >= 2)
			{
				// profile name is possible
				if (atv.ContainsList())
				{
					// The index of the first list start tells the forms apart. At index 1,
					// ("12345" (LIST ...)), the code number uses the active profile. At index 2,
					// ("Prof" "12345" (LIST ...)), the first two strings are the profile and the
					// code number.
					var iStartListCounter = atv.IndexOfListBegin();
					var item0 = atv[0];
					var item1 = atv[1];

					string sCodeNumber = null;
					string sProfileID = null;

					if (iStartListCounter == 1 && item0.TypeCode == (short)LispDataType.Text)
					{
						sCodeNumber = item0.Value.ToString();
						sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
					}
					else if (iStartListCounter == 2 && item0.TypeCode == (short)LispDataType.Text && item1.TypeCode == (short)LispDataType.Text)
					{
						sProfileID = item0.Value.ToString();
						sCodeNumber = item1.Value.ToString();
					}
					else
					{
						return null;
					}

					if (sCodeNumber != null && sProfileID != null && iStartListCounter > 0)
					{
						// list of fieldnames
						// (LIST "Field1" "Field2" "Field3" "FieldN" ...)
						var iFields = atv.GetStrings(iStartListCounter);

						// The list must give at least one string. Empty entries are removed only
						// afterwards, so a list of nothing but empty strings reaches FieldsGet
						// with zero names.
						if (iFields != null && iFields.Length > 0)
						{
							// Remove empty strings. This can happen from list syntax like this:
							// (SETQ sFields (LIST "STATUS" "" "OKSTR_NEW"))
							iFields = iFields.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
							
							// The dictionary is probed below with upper-cased names, so each
							// requested field is matched against the returned keys in upper case.
							var dkFields = SelraTix.ObjectManager.FieldsGet(sProfileID, sCodeNumber, iFields);
							ProtocolPrint(rb);

							if (dkFields != null && dkFields.Count > 0)
							{
								// The result is one association list in the caller's order. Each
								// upper-cased name is paired with its value, or with null when the
								// record lacks it; for example ("status" "x") gives ("STATUS" .
								// value) and ("X" . null).
								var tvdArg = new TypedValueCollection();
								tvdArg.AddListBegin();
								foreach (var sField in iFields)
								{
									var sFieldUpper = sField.ToUpper();
									if (dkFields.ContainsKey(sFieldUpper))
										tvdArg.AddDottedPair(sFieldUpper, dkFields[sFieldUpper]);
									else
										tvdArg.AddDottedPair(sFieldUpper, null);
								}
								tvdArg.AddListEnd();

								return tvdArg.ToResultBuffer();
							}
							else
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
				else
				{
					// one object
					// (selratix_objmanager_getfields "Profil" "12345" "FIELD1")
					var strargs = atv.GetStrings();
					// Two strings are read as code and field and passed with a null profile. Three
					// strings add the profile in front. Any other count skips the lookup and
					// returns null.
					object oReturn = null;
					if (strargs.Length == 2)
						oReturn = SelraTix.ObjectManager.FieldGet(null, strargs[0], strargs[1]);
					else if (strargs.Length == 3)
						oReturn = SelraTix.ObjectManager.FieldGet(strargs[0], strargs[1], strargs[2]);
					ProtocolPrint(rb);

					return oReturn;
				}
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerGetFieldsAsString(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_getfieldsasstring
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>ResultBuffer object from database</returns>
		[LispFunction("selratix_objmanager_getfieldsasstring")]
		public static object LispScObjManagerGetFieldsAsString(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_getfieldsasstring", rb);
			ProtocolInit();

			object oReturn;
			if (rb == null)
			{
				oReturn = null;
			}
			else
			{
				var atv = rb.AsArray();
				string sProfileID = null;
				string sCodeNumber = null;

				// A T atom anywhere, or a lone string, selects the whole-record form. ContainsType
				// only checks that T is present, but the tests below also require each item to be
				// in its exact position.
				if (atv.ContainsType(LispDataType.T_atom) || (atv.Length == 1 && atv[0].TypeCode == (short)LispDataType.Text))
				{
					// A single item, or (code T), uses the active profile. (profile code T) names
					// the profile. Any other shape leaves both values null and returns nil.
					if ((atv.Length == 1) || (atv.Length == 2 && atv[0].TypeCode == (short)LispDataType.Text && atv[1].TypeCode == (short)LispDataType.T_atom))
					{
						sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
						sCodeNumber = atv[0].Value.ToString();
					}
					else if (atv.Length == 3 && atv[0].TypeCode == (short)LispDataType.Text && atv[1].TypeCode == (short)LispDataType.Text && atv[2].TypeCode == (short)LispDataType.T_atom)
					{
						sProfileID = atv[0].Value.ToString();
						sCodeNumber = atv[1].Value.ToString();
					}

					if (sProfileID != null && sCodeNumber != null)
					{
						// selratix_objmanager_getfieldsasstring SelraTix 12345
						var tvc = new TypedValueCollection();
						tvc.AddListBegin();
						// The profile used is stored first under UNIQUEID, so the caller can see
						// which profile applied even when the lookup finds nothing.
						tvc.AddDottedPair("UNIQUEID", sProfileID);
						var dkFields = SelraTix.ObjectManager.FieldsGet(sProfileID, sCodeNumber);
						ProtocolPrint(rb);

						if (dkFields != null && dkFields.Count > 0)
						{
							// Every value is turned into text with ToString, so this form returns
							// strings whatever the stored types are.
							foreach (var item in dkFields)
								tvc.AddDottedPair(item.Key, item.Value.ToString());
						}
						else
						{
							// When no fields come back, the list still carries the code number
							// under CODE_NR, so the caller gets a two-pair list rather than nil.
							tvc.AddDottedPair("CODE_NR", sCodeNumber);
						}

						tvc.AddListEnd();

						oReturn = tvc.ToResultBuffer();
					}
					else
					{
						oReturn = null;
					}
				}
				else
				{
					// Strings are collected from index 0. Exactly two or three strings mean a flat
					// single-field call.
					var sFields = rb.GetStrings(0);

					if (sFields != null && (sFields.Length == 2 || sFields.Length == 3))
					{
						// Empty strings are removed after the length check. ("Prof" "" "F")
						// therefore becomes two strings and is read as code "Prof", field "F"
						// under the active profile. If two entries are removed, no branch assigns
						// sField and the result is nil.
						sFields = sFields.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
						string sField = null;
						if (sFields.Length == 2)
						{
							sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
							sCodeNumber = sFields[0];
							sField = sFields[1];
						}
						else if (sFields.Length == 3)
						{
							sProfileID = sFields[0];
							sCodeNumber = sFields[1];
							sField = sFields[2];
						}

						if (sProfileID != null && sCodeNumber != null & sField != null)
						{
							oReturn = SelraTix.ObjectManager.FieldGet(sProfileID, sCodeNumber, sField);
							ProtocolPrint(rb);
							// A single field is returned as its string form, or null when FieldGet
							// found nothing.
							oReturn = (oReturn == null) ? null : oReturn.ToString();
						}
						else
						{
							oReturn = null;
						}
					}
					else if (rb.ContainsList())
					{
						// list of fieldnames
						// (LIST "Profilname" "12345" "Field1" "Field2" "Field3" "FieldN" ...)
						// or
						// (LIST "12345" "Field1" "Field2" "Field3" "FieldN" ...)
						var iStartListCounter = atv.IndexOfListBegin();

						// At index 1, one leading string is the code number under the active
						// profile. Any other list position reads argument 0 as the profile and
						// argument 1 as the code number.
						if (iStartListCounter == 1)
						{
							sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
							var tmpObj = rb.GetItemValue(0, LispDataType.Text);
							if (tmpObj != null)
								sCodeNumber = tmpObj.ToString();
						}
						else
						{
							var tmpObj = rb.GetItemValue(0, LispDataType.Text);
							if (tmpObj != null)
								sProfileID = tmpObj.ToString();

							tmpObj = rb.GetItemValue(1, LispDataType.Text);
							if (tmpObj != null)
								sCodeNumber = tmpObj.ToString();
						}


						sFields = atv.GetStrings(iStartListCounter);
						if (sProfileID != null && sCodeNumber != null && sFields != null && sFields.Length != 0)
						{
							// Remove empty strings. This can happen from list syntax like this:
							// (SETQ sFields (LIST "STATUS" "" "OKSTR_NEW"))
							sFields = sFields.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
							
							var dkFields = SelraTix.ObjectManager.FieldsGet(sProfileID, sCodeNumber, sFields);
							ProtocolPrint(rb);

							if (dkFields != null && dkFields.Count > 0)
							{
								var tvc = new TypedValueCollection();
								tvc.AddListBegin();

								foreach (var sField in sFields)
								{
									// The dictionary is looked up with the name exactly as passed,
									// while the output key is upper-cased. A missing field is
									// paired with an empty string here, not with null as in
									// selratix_objmanager_getfields.
									if (dkFields.ContainsKey(sField))
										tvc.AddDottedPair(sField.ToUpper(), dkFields[sField].ToString());
									else
										tvc.AddDottedPair(sField.ToUpper(), "");
								}

								tvc.AddListEnd();

								oReturn = tvc.ToResultBuffer();
							}
							else
							{
								oReturn = null;
							}
						}
						else
						{
							oReturn = null;
						}
					}
					else
					{
						oReturn = null;
					}
				}
			}

			return oReturn;
		}
		#endregion
		#region LispScObjManagerList(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_list
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>ResultBuffer object from database</returns>
		[LispFunction("selratix_objmanager_list")]
		public static ResultBuffer LispScObjManagerList(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_list", rb);
			ProtocolInit();

			string sProfileID = null;

			// With no arguments the codes of the active profile are listed. Otherwise the first
			// item must be text naming the profile, or the call returns nil.
			if (rb == null)
			{
				sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
			}
			else
			{
				var tmpObj = rb.GetItemValue(0, LispDataType.Text);
				if (tmpObj != null)
					sProfileID = tmpObj.ToString();
			}

			if (sProfileID != null)
			{
				var lCodes = SelraTix.ObjectManager.List(sProfileID);
				ProtocolPrint(rb);

				// An empty code list returns nil instead of an empty Lisp list. Each code is added
				// as a Text atom inside one list.
				if (lCodes.Count > 0)
				{
					var tvdref = new TypedValueCollection();
					tvdref.AddListBegin();
					foreach (var value in lCodes)
						tvdref.Add(new TypedValue((short)LispDataType.Text, value));
					tvdref.AddListEnd();

					return tvdref.ToResultBuffer();
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerName(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_name
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>string respectively type of object</returns>
		/// <example>
		/// (selratix_objmanager_name (LIST "12345")) respectively ProfileID=ActiveProfileID
		/// (selratix_objmanager_name (LIST "Profile" "12345"))
		/// (selratix_objmanager_name (LIST data)) data=received from selratix_poincode_read
		/// </example>
		[LispFunction("selratix_objmanager_name")]
		public static string LispScObjManagerName(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_name", rb);
			ProtocolInit();

			// Only one or two items are accepted. More items, or none, return nil before any
			// lookup.
			if (rb != null && rb.Count() > 0 && rb.Count() <= 2)
			{
				object oVal = null;
				string[] sArr;
				string sCode = null;
				string sProfile = null;
				// This fallback text is returned when the arguments were usable but the TYPUS
				// field was not found. Unusable arguments return nil instead.
				string sReturn = "Unbekanntes Objekt";

				// The assignment inside the condition captures the strings: the first is the
				// profile and the second is the code.
				if (rb.Count() == 2 && (sArr = rb.GetStrings(0)) != null)
				{
					sProfile = sArr[0];
					sCode = sArr[1];
					oVal = SelraTix.ObjectManager.FieldGet(sProfile, sCode, "TYPUS");
					ProtocolPrint(rb);

					if (oVal != null)
						return oVal.ToString();
					else
						return sReturn;
				}
				else if (rb.Count() == 1 && (oVal = rb.GetItemValue(0, LispDataType.Text)) != null)
				{
					sProfile = SelraTix.ObjectProfiles.ActiveProfileID;
					sCode = oVal.ToString();
					oVal = SelraTix.ObjectManager.FieldGet(sProfile, sCode, "TYPUS");
					ProtocolPrint(rb);

					if (oVal != null)
						return oVal.ToString();
					else
						return sReturn;
				}
				else if (rb.Count() == 1 && (oVal = rb.GetItemValue(0, LispDataType.ObjectId)) != null)
				{
					// Both buffers are captured by the delegate, so their values are still
					// available after Run returns.
					ResultBuffer rbProf = null, rbCode = null;
					TransactionHelper.Run(delegate(Transaction _tr) {
						using (DBObject obj = _tr.GetObject((ObjectId)oVal, OpenMode.ForRead))
						{
							rbProf = obj.GetXDataForApplication("SelraTix_OP");
							rbCode = obj.GetXDataForApplication("SelraTix_NT");
						}
					});
					
					// An entity with no code in its xdata returns nil. A missing profile falls
					// back to the active profile.
					if ((sCode = EED.FirstGC1000(rbCode)) == null)
						return null;

					if ((sProfile = EED.FirstGC1000(rbProf)) == null)
						sProfile = SelraTix.ObjectProfiles.ActiveProfileID;

					if (sProfile != null && sCode != null)
					{
						oVal = SelraTix.ObjectManager.FieldGet(sProfile, sCode, "TYPUS");
						ProtocolPrint(rb);

						if (oVal != null)
							return oVal.ToString();
						else
							return sReturn;
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerNew(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_new
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>ResultBuffer object from database</returns>
		[LispFunction("selratix_objmanager_new")]
		public static ResultBuffer LispScObjManagerNew(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_new", rb);
			ProtocolInit();

			// A usable result has exactly three strings: profile, code number and parent ID, in
			// that order.
			string[] sNewCode = null;
			if (rb != null)
			{
				string sProfileID = null;
				// The defaults are an empty parent ID with parent-ID creation on; the argument
				// forms below override them.
				string sParentId = "";
				bool bMakeParentId = true;
				bool bArgsOk = false;

				var dtv = rb.AsArray();
				var iCount = dtv.Length;
				// Four shapes are accepted: (parent), (parent T|nil), (profile parent) and
				// (profile parent T|nil). ("A" "B") therefore means profile A with parent B, while
				// ("A" T) means parent A under the active profile.
				if (iCount == 1 && 
					dtv[0].TypeCode == (short)LispDataType.Text)
				{
					sParentId = dtv[0].Value.ToString();
					bArgsOk = true;
				}
				else if (iCount == 2 &&
					dtv[0].TypeCode == (short)LispDataType.Text &&
					(dtv[1].TypeCode == (short)LispDataType.T_atom ||
					dtv[1].TypeCode == (short)LispDataType.Nil))
				{
					sParentId = dtv[0].Value.ToString();
					bMakeParentId = (dtv[1].TypeCode == (short)LispDataType.T_atom) ? true : false;
					bArgsOk = true;
				}
				else if (iCount == 2 &&
					dtv[0].TypeCode == (short)LispDataType.Text &&
					dtv[1].TypeCode == (short)LispDataType.Text)
				{
					sProfileID = dtv[0].Value.ToString();
					sParentId = dtv[1].Value.ToString();
					bArgsOk = true;
				}
				else if (iCount == 3 &&
					dtv[0].TypeCode == (short)LispDataType.Text &&
					dtv[1].TypeCode == (short)LispDataType.Text &&
					(dtv[2].TypeCode == (short)LispDataType.T_atom ||
					dtv[2].TypeCode == (short)LispDataType.Nil))
				{
					sProfileID = dtv[0].Value.ToString();
					sParentId = dtv[1].Value.ToString();
					bMakeParentId = (dtv[2].TypeCode == (short)LispDataType.T_atom) ? true : false;
					bArgsOk = true;
				}
				if (bArgsOk)
				{
					// An empty profile string also falls back to the active profile, not only a
					// missing one.
					if (sProfileID == null || sProfileID == "")
						sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
					sNewCode = SelraTix.ObjectManager.SelectNewCode(sProfileID, sParentId, bMakeParentId);
				}
			}
			else
			{
				// With no arguments a code is chosen for the active profile with an empty parent
				// ID and parent-ID creation on.
				sNewCode = SelraTix.ObjectManager.SelectNewCode(SelraTix.ObjectProfiles.ActiveProfileID, "", true);
			}

			// Any result other than three strings returns nil. Otherwise the caller gets an
			// association list keyed PROFILE, CODE_NR and PARENT_ID.
			if (sNewCode != null && sNewCode.Length == 3)
			{
				var tvdref = new TypedValueCollection();
				tvdref.AddListBegin();
				tvdref.AddDottedPair("PROFILE", sNewCode[0]);
				tvdref.AddDottedPair("CODE_NR", sNewCode[1]);
				tvdref.AddDottedPair("PARENT_ID", sNewCode[2]);
				tvdref.AddListEnd();

				return tvdref.ToResultBuffer();
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerNext(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_next
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>string respectively NewCode</returns>
		[LispFunction("selratix_objmanager_next")]
		public static string LispScObjManagerNext(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_next", rb);
			ProtocolInit();

			if (rb != null)
			{
				var dtv = rb.AsArray();
				int iCount = dtv.Length;
				string sRes = null;
				// A single string goes to GetNewCode with the active profile. Two strings are
				// passed as the profile and that same argument. Any other shape leaves sRes null,
				// but ProtocolPrint still runs.
				if (iCount == 1 && dtv[0].TypeCode == (short)LispDataType.Text)
				{
					sRes = SelraTix.ObjectManager.GetNewCode(SelraTix.ObjectProfiles.ActiveProfileID, dtv[0].Value.ToString());
				}
				else if (iCount == 2 && 
					dtv[0].TypeCode == (short)LispDataType.Text &&
					dtv[1].TypeCode == (short)LispDataType.Text)
				{
					sRes = SelraTix.ObjectManager.GetNewCode(dtv[0].Value.ToString(), dtv[1].Value.ToString());
				}
				ProtocolPrint(rb);

				return sRes;
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerQuery(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_query
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>ResultBuffer object from database</returns>
		[LispFunction("selratix_objmanager_query")]
		public static ResultBuffer LispScObjManagerQuery(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_query", rb);
			ProtocolInit();

			object oArg = null;
			// With no arguments tvArgsAll stays null. The branches below rely on the item count
			// from the raw buffer, markers included.
			TypedValue[] tvArgsAll = (rb == null) ? null : rb.AsArray();
			bool contains_List = rb.ContainsList();
			string[] args = null;
			string sProfile = null;
			string sField = null;
			string sOp = null;
			var count = rb.Count();
			// With no arguments, or one text profile name, every record of that profile is queried
			// over the fixed column set below.
			if (rb == null || ((count == 1) && ((oArg = rb.GetItemValue(0, LispDataType.Text)) != null)))
			{
				if (oArg != null)
					sProfile = oArg.ToString();
				else
					sProfile = SelraTix.ObjectProfiles.ActiveProfileID;

				string[] Fields = new string[] { "CODE_NR", "TYPUS", "SYMB", "PARENT_ID", "FLAECHE", "PREVIEW" };

				var dkRecords = SelraTix.ObjectManager.Query(sProfile, Fields);
				ProtocolPrint(rb);

				if (dkRecords != null && dkRecords.Count > 0)
					return dkRecords.CreateResultBuffer();
				else
					return null;
			}
			else if ((count == 3 || count == 4) && !contains_List)
			{
				// query 1 Profile Field Value
				// query 0 Field Value
				if (count == 3)
				{
					// This is the flat form (field value op), which uses the active profile, or
					// (profile field value op). count is reused as an offset of 0 or 1.
					sProfile = SelraTix.ObjectProfiles.ActiveProfileID;
					count = 0;
				}
				else
				{
					oArg = tvArgsAll.GetItemValue(0, LispDataType.Text);
					if (oArg != null)
						sProfile = oArg.ToString();

					count = 1;
				}

				oArg = tvArgsAll.GetItemValue(count, LispDataType.Text);
				if (oArg != null)
					sField = oArg.ToString();

				// Each position is offset by count: the field is at count, the value at 1+count
				// and the operator at 2+count. For example, four items with a profile put the
				// field at 1, the value at 2 and the operator at 3.
				oArg = tvArgsAll.GetItemValue(3 + count - 1, LispDataType.Text);
				if (oArg != null)
					sOp = oArg.ToString();


				var tvValue = tvArgsAll[1 + count];
				object oValue = null;
				// Only Text, Double and Int16 values are accepted. Any other type leaves oValue
				// null, and the call returns nil.
				switch (tvValue.TypeCode)
				{
					case (short)LispDataType.Text:
					case (short)LispDataType.Double:
					case (short)LispDataType.Int16:
						oValue = tvValue.Value;
						break;
				}


				if (sProfile != null && sField != null && oValue != null && sOp != null)
				{
					var rbReturn = SelraTix.ObjectManager.Query(sProfile, sField, oValue, sOp).CreateResultBuffer<object>();
					ProtocolPrint(rb);
					return rbReturn;
				}
				else
				{
					return null;
				}
			}
			else if (contains_List && tvArgsAll[0].TypeCode != (short)LispDataType.ListBegin && count >= 4)
			{
				// query [ProfileName] (LIST list of fieldnames) (LIST sort order)
				// query [[ProfileName] Field] [(LIST list of values)] [(LIST sort order)]
				// query [[[ProfileName] Field] Value] [(LIST sort order)]
				// sort orders: LIST ("TYPUS" "ASC") ("STATUS" "DESC") ("...")
				// example: (selratix_objmanager_query "SelraTix" (LIST "TYPUS") (LIST "STATUS" "OKSTR_NEW"))
				int iStartSearchListCounter = tvArgsAll.IndexOfListBegin();

				// In this shape a profile string is followed by a list of field names, and the
				// buffer must end with a list end. If the profile is unknown or no records match,
				// execution continues below and returns nil, because sField is still null.
				if (contains_List && count >= 4 && tvArgsAll[0].TypeCode == (short)LispDataType.Text && iStartSearchListCounter == 1 && tvArgsAll[tvArgsAll.Length - 1].TypeCode == (short)LispDataType.ListEnd)
				{
					// query SelraTix (LIST "TYPUS") (LIST "TYPUS" "DESC")
					sProfile = tvArgsAll[0].Value.ToString();
					string[] sSelectFields = tvArgsAll.GetStrings(1);
					if (SelraTix.ObjectProfiles.Exists(sProfile))
					{
						// Remove empty strings. This can happen from list syntax like this:
						// (setq arg1 (list "Field1" "Field2" "" "Field3")
						sSelectFields = sSelectFields.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
						
						var dkRecords = SelraTix.ObjectManager.Query(sProfile, sSelectFields);
						if (dkRecords != null && dkRecords.Count > 0)
						{
							var rbReturn = dkRecords.CreateResultBuffer();
							return rbReturn;
						}
					}
				}
				else if (iStartSearchListCounter == 2)
				{
					// query (LIST "TYPUS") (LIST "TYPUS" "DESC")
					sProfile = SelraTix.ObjectProfiles.ActiveProfileID;
					oArg = tvArgsAll.GetItemValue(0, LispDataType.Text);
					if (oArg != null)
						sField = oArg.ToString();
				}
				else if (iStartSearchListCounter == 3)
				{
					// query "SelraTix" "TYPUS" (LIST "SSTINV" "GRUENES_DACH" "BUSHALTESTELLE") (LIST "TYPUS" "DESC")
					oArg = tvArgsAll.GetItemValue(0, LispDataType.Text);
					if (oArg != null)
						sProfile = oArg.ToString();

					oArg = tvArgsAll.GetItemValue(1, LispDataType.Text);
					if (oArg != null)
						sField = oArg.ToString();

					oArg = tvArgsAll.GetItemValue(2, LispDataType.Text);
					if (oArg != null)
						sOp = oArg.ToString();
				}
				else
				{
					return null;
				}

				// The value is always the item just before the first list, which is index 1 or 2
				// depending on the form.
				var tvValue = tvArgsAll[iStartSearchListCounter - 1];
				object oValue = null;
				switch (tvValue.TypeCode)
				{
					case (short)LispDataType.Text:
					case (short)LispDataType.Double:
					case (short)LispDataType.Int16:
						oValue = tvValue.Value;
						break;
				}

				// All strings from the first list onward, with empties removed, are passed to
				// Query as its fourth argument.
				args = tvArgsAll.GetStrings(iStartSearchListCounter);
				
				if (sProfile != null && sField != null && oValue != null && args != null)
				{
					// Remove empty strings. This can happen from list syntax like this:
					// (setq arg1 (list "Field1" "Field2" "" "Field3")
					args = args.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
					var dkRecords = SelraTix.ObjectManager.Query(sProfile, sField, oValue, args);
					ProtocolPrint(rb);
					if (dkRecords != null && dkRecords.Count > 0)
						return dkRecords.CreateResultBuffer();
					else
						return null;
				}
				else
				{
					return null;
				}
			}
			else if (contains_List && count > 5 && tvArgsAll[0].TypeCode == (short)LispDataType.ListBegin &&
				tvArgsAll[1].TypeCode == (short)LispDataType.ListBegin && tvArgsAll[count - 1].TypeCode == (short)LispDataType.ListEnd)
			{
				// The nested-list form is parsed as a small state machine in iSwitch. Level 2 is
				// inside a selector list, level 3 follows a profile, and a closing item goes back
				// one level. After the outer list closes with selectors the state becomes 4, the
				// next list (5) collects result field names, and its close moves to 6.
				TypedValue tvPrev;
				string sFieldName = null;
				var alSelect = new SelraTix.ScCodes();
				var alFields = new List<string>();
				var iSwitch = 0;
				var odListBegin = (short)LispDataType.ListBegin;
				var odListEnd = (short)LispDataType.ListEnd;
				var odDottedPair = (short)LispDataType.DottedPair;
				var odText = (short)LispDataType.Text;
				var odNil = (short)LispDataType.Nil;
				string sProfileID = SelraTix.ObjectProfiles.ActiveProfileID;

				// For example, the items LB LB "P" "F" LE LE LB "A" LE give the selector (P, F)
				// and the result fields ["A"].
				for (int i = 0; i < count; i++)
				{
					tvPrev = tvArgsAll[i];

					if (tvPrev.TypeCode == odListBegin)
					{
						iSwitch++;
						sFieldName = null;
						sField = null;
						continue;
					}

					if (tvPrev.TypeCode == odDottedPair || tvPrev.TypeCode == odListEnd)
					{
						// A selector is stored only when its profile and a non-blank field name
						// were both seen. A duplicate pair is skipped, and a dotted-pair end
						// closes a level just like a list end.
						if (iSwitch == 2 && sField != null && sFieldName != null && sFieldName.Trim() != "" &&
							!alSelect.Contains(sField, sFieldName))
							alSelect.Add(new SelraTix.ScCode(sField, sFieldName));

						iSwitch--;
						
						if (iSwitch == 0 && tvPrev.TypeCode == odListEnd && alSelect.Count > 0)
							iSwitch = 4;
						else if (iSwitch == 4)
							iSwitch = 6;

						continue;
					}

					// A nil in the profile position stands for the active profile.
					if (iSwitch == 2 && tvPrev.TypeCode == odNil)
					{
						sField = sProfileID;
						iSwitch++;
						// search continue
						continue;
					}

					// Text is the only value type accepted here. Any other type code falls to the
					// return below, and the whole call returns nil.
					if (tvPrev.TypeCode == odText)
					{
						if (iSwitch == 2)
						{
							// ProfileName
							sField = ((string)tvPrev.Value).Trim();
							iSwitch++;
						}
						else if (iSwitch == 3)
						{
							// Fieldname
							sFieldName = ((string)tvPrev.Value).Trim();
							iSwitch--;
						}
						else if (iSwitch == 5)
						{
							// only Fieldnames for resultbuffer
							string Field = ((string)tvPrev.Value).Trim();
							if (Field != "")
								alFields.Add(Field);
						}
						continue;
					}

					// unknown
					return null;
				}


				if (alSelect.Count > 0)
				{
					// The selectors are sorted before being passed to Query together with the
					// result field names.
					alSelect.Sort();
					var dkrRecords = SelraTix.ObjectManager.Query(alSelect, alFields);
					ProtocolPrint(rb);
					if (dkrRecords != null && dkrRecords.Count > 0)
					{
						var tvc = new TypedValueCollection();
						tvc.AddListBegin();

						foreach (var record in dkrRecords)
						{
							tvc.AddListBegin();
							// Each record list starts with an item built by ScCode.GetComb from
							// the record's UNIQUEID and CODE_NR. Every field then follows as a
							// dotted pair with its value converted to a string.
							tvc.Add(SelraTix.ScCode.GetComb(record["UNIQUEID"].ToString(), record["CODE_NR"].ToString()).ToTypedValue());

							foreach (var field in record)
								tvc.AddDottedPair(field.Key, Common.Convert.ToString(field.Value, false));

							tvc.AddListEnd();
						}

						tvc.AddListEnd();

						return tvc.ToResultBuffer();
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region LispScObjManagerRename(ResultBuffer rb)
		/// <summary>
		/// selratix_objmanager_rename
		/// </summary>
		/// <param name="arg">rb</param>
		/// <returns>result bool</returns>
		[LispFunction("selratix_objmanager_rename")]
		public static bool LispScObjManagerRename(ResultBuffer rb)
		{
			WriteLog("selratix_objmanager_rename", rb);
			ProtocolInit();

			// Only a flat call of two or three strings renames. Anything else returns false.
			var sArr = rb.GetStrings(0);

			if (sArr != null && (sArr.Length == 2 || sArr.Length == 3))
			{
				// Empties are removed after the length check, so ("P" "" "N") becomes two strings
				// and runs FieldPut(null, "P", "TYPUS", "N"). This writes the TYPUS field that
				// selratix_objmanager_name reads back.
				sArr = sArr.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
				bool bReturn = false;
				if (sArr.Length == 2)
					bReturn = SelraTix.ObjectManager.FieldPut(null, sArr[0], "TYPUS", sArr[1]);
				else if (sArr.Length == 3)
					bReturn = SelraTix.ObjectManager.FieldPut(sArr[0], sArr[1], "TYPUS", sArr[2]);
				ProtocolPrint(rb);

				return bReturn;
			}
			else
			{
				return false;
			}
		}
		#endregion
	}
}
