/*
 * Converts a layer theme stored in the drawing's dictionaries into an XML document, and builds a
 * new theme from such a document. Export reads the theme dictionary's "Properties" Xrecord and
 * every entry of its "Groups" dictionary, sorting each entry into either an xref group or a layer
 * group, and then writes the whole object with XmlSerializer. Import calls Open to deserialize the
 * file and picks one theme. It then creates a new theme dictionary under the LayerThemesManager's
 * "Themes" dictionary, with Properties, Groups, a layer state, a standard group listing the
 * drawing's layers and, optionally, pointers to xref groups. GetNames reads only the theme names
 * through the DOM, so files holding themes with identical names can still be listed.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Bricscad.ApplicationServices;

using braraVia.Common;
using braraVia.AutoCAD;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.LTM {

	/// <summary>
	/// XML-Dokument zum Im- und Export von Themenobjekten (zusammengesetzt aus ScDbLayerTheme und ScDbLTMProperty)
	/// </summary>
	[Serializable]
	[XmlRoot("IxvaTroExportFile")]
	public class LTMExportFile {
		public LTMExportFile() {
			Version = "3.0";
			Properties = new ScDbLTMProperties();
			LayerThemes = new ScDbLayerThemes();
			// The separators are quoted as literals, so the culture's time separator is not
			// substituted; a file written at 14:05:09 on 3 March 2021 gets "2021-03-03 14:05:09"
			// in local time.
			Created = DateTime.Now.ToString("yyyy'-'MM'-'dd HH':'mm':'ss");
		}
		public LTMExportFile(string strDWG)
			: this() {
			// The path of the drawing is stored as the "source" attribute.
			Source = strDWG;
		}

		/// <summary>
		/// XML-Dokument zum Im- und Export von Themenobjekten
		/// </summary>
		#region Eigenschaften
		[XmlAttribute("version")]
		public string Version { get; set; }
		[XmlAttribute("created")]
		public string Created { get; set; }
		[XmlAttribute("source")]
		public string Source { get; set; }
		[XmlElement("ScDbLTMProperties")]
		public ScDbLTMProperties Properties { get; set; }
		[XmlElement("ScDbLayerThemes")]
		public ScDbLayerThemes LayerThemes { get; set; }
		#endregion

		//_____________________
		/// <summary>
		/// Exportiert das Themenobjekt nSourceTheme (als Berechnungsergebnis zu einzelnen Layern, Xrefs, Dummy-Layern der Gruppenebenen und wie sie angezeigt sein sollen.)
		/// </summary>
		/// <param name="nSourceTheme"></param>
		/// <param name="strFileName">Ortsangabe und Dateiname der XML-Datei</param>
		/// <returns>Gibt true zurück, wenn die XML-Datei geschrieben wurde.</returns>
		public static bool Export(ObjectId nSourceTheme, string strFileName) {
			// This stays false unless the file exists after serialization; any exception thrown
			// while writing also leaves it false.
			bool isSuc = false;
			Database _db = nSourceTheme.Database;
			Bricscad.ApplicationServices.Document oDoc = Docs.Get(_db);
			TransactionHelper.RunIn(_db, delegate (Transaction _tr) {
				LTMExportFile oXml = new LTMExportFile(Docs.FullName(oDoc));
				DBDictionary oSourceTheme = _tr.GetObject(nSourceTheme, OpenMode.ForRead) as DBDictionary;
				// The exported theme is named after the key of the source dictionary.
				ScDbLayerTheme oTheme = oXml.LayerThemes.Add(ExtDic.GetName(oSourceTheme));
				Xrecord oProperties = ExtDic.GetXrecord(_tr, oSourceTheme, "Properties"); // Properties
				// The theme properties are converted with false, while the group entries below use
				// true.
				if( oProperties != null ) oTheme.Properties.Items.AddRange(LTMExportProperties.FromData(oProperties, false));
				DBDictionary oGroups = ExtDic.GetDictionary(_tr, oSourceTheme, "Groups");
				if (oGroups != null) {
					ScDbThemeXrefs oXrefs = oTheme.Xrefs;
					ScDbLayerGroups oLayergroups = oTheme.Groups;
					foreach(DBDictionaryEntry oEntry in oGroups ) {
						// A non-null key comes back only when the entry is an Xrecord inside a
						// "ScDbLayerthemes" dictionary owned by an xref block; the key is then
						// that block's name.
						string key = XrefLayerGroup.GetName(oEntry.Value, _tr);
						if (key != null) {
							ScDbThemeXref oXref = oXrefs.Add(key);
							Xrecord oXrec = _tr.GetObject(oEntry.Value, OpenMode.ForRead) as Xrecord;
							oXref.Items.AddRange(LTMExportProperties.FromData(oXrec, true));
							oXrec.Dispose();
						}
						else {
							// Entries that are not xref groups are treated as layer groups and
							// named by their own dictionary key.
							Xrecord oXrec = _tr.GetObject(oEntry.Value, OpenMode.ForRead) as Xrecord;
							key = ExtDic.GetName(oXrec);
							ScDbLayerGroup oLayerGroup = oLayergroups.Add(key);
							oLayerGroup.Items.AddRange(LTMExportProperties.FromData(oXrec, true));
							oXrec.Dispose();
						}
					}
				}
				try {
					// FileMode.Create replaces any existing file of that name.
					using( FileStream o = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite) ) {
						using( TextWriter textWriter = new StreamWriter(o) ) {
							XmlSerializer oSerializer = new XmlSerializer(typeof(LTMExportFile));
							oSerializer.Serialize(textWriter, oXml);
							textWriter.Close();
						}
						o.Close();
					}
					// Success is judged only by whether the file exists afterwards.
					isSuc = File.Exists(strFileName);
				} catch(System.Exception ex) {
					// Any exception is swallowed here, so the caller only sees false.
					string s = ex.Message;
				}
			});
			return isSuc;
		}
		/// <summary>
		/// Importiert das (erste) Themenobjekt einer LTM-XML-Datei.
		/// </summary>
		/// <param name="strFileName">Ortsangabe und Dateiname der XML-Datei</param>
		/// <returns>Gibt bei Erfolg des Imports die ObjectId des neuen Themas zurück, andernfalls ObjectId.Null.</returns>
		public static ObjectId Import(string strFileName, string strNewName, string strSourceName = null) {
			ObjectId nNewTheme = ObjectId.Null;
			LTMExportFile oLTMXml;
			// Import proceeds only if the file exists, deserializes, and holds at least one theme.
			if( File.Exists(strFileName) && (oLTMXml = Open(strFileName)) != null && oLTMXml.LayerThemes.Items.Count > 0 ) {
				ScDbLayerTheme oImportTheme;
				// A named source theme is honoured only when the file holds more than one theme.
				// For example, a file with the single theme "A" and strSourceName "B" still
				// imports "A".
				if( oLTMXml.LayerThemes.Items.Count > 1 && strSourceName != null && oLTMXml.LayerThemes.Contains(strSourceName) )
					oImportTheme = oLTMXml.LayerThemes[strSourceName];
				else oImportTheme = oLTMXml.LayerThemes.Items[0];
				// The theme is always imported into the current drawing.
				Database _db = Docs.CurrentDb;
				TransactionHelper.Run(delegate (Transaction _tr) {
					LayerThemesManager oLTM = LayerThemesManager.Get(_db);
					DBDictionary oThemes = _tr.GetObject(oLTM.Themes, OpenMode.ForWrite) as DBDictionary;
					// If strNewName is already taken, nothing is created and ObjectId.Null is
					// returned.
					if( !oThemes.Contains(strNewName) ) {
						DBDictionary oLTMData = ExtDic.GetOrCreateDictionary(_tr, oThemes, strNewName);
						if( oLTMData != null ) {
							// The new id is set as soon as the dictionary exists, before its
							// contents are filled.
							nNewTheme = oLTMData.ObjectId;
							Xrecord oPropData = ExtDic.GetOrCreateXrecord(_tr, oLTMData, "Properties");
							DBDictionary oGroups = ExtDic.GetOrCreateDictionary(_tr, oLTMData, "Groups");
							var nLayerState = LayerState.Create(strNewName, _db, _tr);
							var lstGroups = new LayerGroupCollection();
							// All groups are added first, so the next pass can resolve references
							// to any group, whatever its position in the list.
							oImportTheme.Groups.Items.ForEach(delegate(ScDbLayerGroup oImportGroup) { lstGroups.Add(oImportGroup.Name, oGroups, _tr); });
							// Damit die oben erfolgten Addierungen auch zum setzten von Eigenschaften verwendet werden.
							oImportTheme.Groups.Items.ForEach(delegate(ScDbLayerGroup oImportGroup) { oImportGroup.SetProperties(_tr, lstGroups); });
							// The standard group is the one that receives the drawing's layer list
							// below.
							ObjectId nSG = lstGroups.StandardGroup;
							TypedValueCollection lstData;
							if( nSG != ObjectId.Null ) {
								// Standardgruppe wird im nachhinein ergänzt und mit Layerauflistung versehen
								Xrecord oStandardGroup = _tr.GetObject(nSG, OpenMode.ForWrite) as Xrecord;
								ResultBuffer rb = null;
								try {
									// If reading Data throws InvalidOperationException, the group
									// starts from an empty list.
									rb = oStandardGroup.Data;
								} catch (System.InvalidOperationException ex) {
									string s = ex.Message;
								}
								lstData = (rb != null) ? new TypedValueCollection(rb) : new TypedValueCollection();
								// A soft pointer to each layer returned by Layer.ListOf is
								// appended after any existing data.
								foreach( ObjectId nLayer in Layer.ListOf(_db, _tr) ) {
									lstData.Add(new TypedValue((int)DxfCode.SoftPointerId, nLayer));
								}
								oStandardGroup.Data = (ResultBuffer)lstData;
								oStandardGroup.Dispose();
								if( rb != null ) rb.Dispose();
							}
							// *****
							lstData = oImportTheme.Properties.Items.AsTypedValues(nLayerState, lstGroups);
							// When the property with group code 72 is "1", List creates an Xrecord
							// for the new theme under every xref block, and soft pointers to these
							// Xrecords are appended.
							if( oImportTheme.Properties.Items.GetFirstOfGC(72).Value == "1" ) {
								foreach( ObjectId nLtmGroup in XrefLayerGroup.List(nNewTheme, _tr) ) {
									lstData.Add(new TypedValue((int)DxfCode.SoftPointerId, nLtmGroup));
								}
							}
							oPropData.Data = (ResultBuffer)lstData;
							oPropData.Dispose();
							oGroups.Dispose();
							oLTMData.Dispose();
						}
					}
					oThemes.Dispose();
				});
				oLTMXml = null;
			}
			return nNewTheme;
		}
		/// <summary>
		/// Simples Einlesen (ohne XML-Serialisierung). Kann mehrere Themen beherberbegen, auch Themen mit identischen Namen.
		/// </summary>
		/// <param name="strFile"></param>
		/// <returns></returns>
		public static IEnumerable<string> GetNames(string strFile) {
			// Names come from the "name" attribute of every ScDbLayerTheme element, with
			// duplicates kept; any read or parse error yields whatever was collected so far,
			// usually an empty list.
			List<string> lstThemes = new List<string>();
			try {
				XmlReaderSettings oSettings = XmlBase.CreateNoDtd();
				// With CheckCharacters off, characters that are invalid in XML do not stop the
				// read.
				oSettings.CheckCharacters = false;

				using( XmlReader oReader = XmlReader.Create(strFile, oSettings) ) {
					XmlDocument oDoc = new XmlDocument();
					oDoc.Load(oReader);
					foreach( XmlNode oNode in oDoc.GetElementsByTagName("ScDbLayerTheme") ) {
						lstThemes.Add(oNode.Attributes["name"].Value);
					}
					oDoc = null;
					oReader.Close();
				}
			} catch {
				// nichts tun bzw. leere Auflistung zurückgeben
			}
			return lstThemes;
		}
		/// <summary>
		/// Kommt mit XML-Serialisieren der Dateien (die gleichnamige Objekte beherbergen) nicht klar.
		/// </summary>
		/// <param name="strFile"></param>
		/// <returns></returns>
		public static LTMExportFile Open(string strFile) {
			// Returns null when the file is missing or when deserialization fails.
			if( File.Exists(strFile) ) {
				LTMExportFile oXml = null;
				// FileShare.ReadWrite allows reading while another process has the file open for
				// writing.
				using( Stream o = new FileStream(strFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite) ) {
					XmlReaderSettings oSettings = XmlBase.CreateNoDtd();
					oSettings.CheckCharacters = false;
					using( XmlReader oReader = XmlReader.Create(o, oSettings) ) {
						try {
							XmlSerializer oDeserializer = new XmlSerializer(typeof(LTMExportFile));
							oXml = oDeserializer.Deserialize(oReader) as LTMExportFile;
						} catch (System.Exception ex) {
							string s = ex.Message;
						}
						oReader.Close();
					}
					o.Close();
				}
				return oXml;
			}
			return null;
		}
	}
}
