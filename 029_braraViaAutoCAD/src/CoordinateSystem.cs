using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Linq;
using System.Xml;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Findet Koordinatensysteme einer DWG.
	/// </summary>
	public static class CoordinateSystem
	{
		/// <summary>
		/// Ermittelt den Namen und den EPSG-Code des Koordinatensystems der 
		/// Zeichnung des aktuellen Dokuments.
		/// </summary>
		/// <param name="oDb">Die Datenbank.</param>
		/// <param name="strName">(OUT) Auf den gefundenen Namen gesetzt, sonst NULL.</param>
		/// <param name="strEpsg">(OUT) Auf den gefundenen EPSG-Code gesetzt, sonst NULL.</param>
		/// <returns>TRUE==Oki, FALSE==Nicht gefunden</returns>
		public static bool GetCrs(global::Autodesk.AutoCAD.DatabaseServices.Database oDb, out string strName, out string strEpsg)
		{
			// Out values stay null unless a name or an EPSG code is found.
			strName = null;
			strEpsg = null;
			string strTempName = null;
			string strTempEpsg = null;
			if (oDb == null)
				oDb = Docs.CurrentDb;
			TransactionHelper.RunIn(oDb, delegate(Transaction oTrans)
			{
				/* LAND DES KOORDINATENSYSTEMS ERMITTELN */
				// Beispiel:
				// EPSG  <Alias type = "CoordinateSystem" id = "31466”>
				// 
				// land ´<CoordinateSystem><ProjectedCoordinateSystem><Name>GK2</Name>
				//
				// GeoCoordinateSystem = <GeographicCoordinateSystem><GeodeticModel><Name>DHDN</Name>"
				try
				{
					// The GeoLocationData XML is read first; for example an Alias with type
					// "CoordinateSystem" and id "31466" yields strEpsg "31466".
					ObjectId nId = oDb.GeoDataObject;
					if (nId != ObjectId.Null)
					{
						GeoLocationData d = oTrans.GetObject(nId, OpenMode.ForRead) as GeoLocationData;
						if (d != null)
						{
							string strCoordSystem = d.CoordinateSystem;
							if (!String.IsNullOrEmpty(strCoordSystem))
							{
								XmlDocument xmlDoc = new XmlDocument();
								xmlDoc.LoadXml(strCoordSystem);
								XmlNodeList lstProjections = xmlDoc.GetElementsByTagName("ProjectedCoordinateSystem");
								if (lstProjections.Count > 0)
								{
									XmlNode xmlProjection = lstProjections[0];
									var match = xmlProjection.ChildNodes.OfType<XmlNode>().Where(oItem => oItem.Name == "Name");
									if (match.Count() > 0)
										strTempName = match.ElementAt(0).InnerText;
								}

								// Das Koordinatensystem über den EPGS-Code suchen
								lstProjections = xmlDoc.GetElementsByTagName("Alias");
								if (lstProjections.Count > 0)
								{
									// Only aliases of type CoordinateSystem are taken; the first
									// one's id attribute is used as the EPSG code.
									var match = lstProjections.OfType<XmlNode>().Where(oItem => ((oItem.Attributes["type"] != null) && (oItem.Attributes["type"].InnerText == "CoordinateSystem")));
									if (match.Count() > 0)
									{
										XmlAttribute xmlAtt = match.ElementAt(0).Attributes["id"];
										if (xmlAtt != null)
											strTempEpsg = xmlAtt.InnerText;
									}
								}
							}
						}
					}
				}
				catch { }
				// Fallback for drawings without geolocation: the first 1000-code string in the
				// named objects dictionary XData is used as the name.
				if (String.IsNullOrEmpty(strTempName))
				{
					try
					{
						DBDictionary oDict = oTrans.GetObject(oDb.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
						if (oDict != null)
						{
							ResultBuffer oXData = oDict.GetXDataForApplication("ADE_PROJECTION");
							if (oXData != null)
							{
								TypedValue[] arrData = oXData.AsArray();
								if (arrData.Length > 0)
								{
									var match = arrData.Where(oItem => oItem.TypeCode == (int)DxfCode.ExtendedDataAsciiString /*1000*/);
									if (match.Count() > 0)
										strTempName = match.ElementAt(0).Value.ToString();
								}
							}
						}
					}
					catch { }
				}
			});
			// A name alone or an EPSG code alone counts as found; the other out value may stay
			// null.
			if (!String.IsNullOrEmpty(strTempName) || !String.IsNullOrEmpty(strTempEpsg))
			{
				strName = strTempName;
				strEpsg = strTempEpsg;
				return true;
			}
			else
				return false;
		}
	}
}
