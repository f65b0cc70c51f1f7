/*
 * Loads layer filter definitions from an XML file in the user data folder and adds them as nested
 * filters of one product filter group in the current drawing's layer filter tree. FromFile
 * deserializes the file and cleans each filter expression. LayerFilterDefinition.CreateFilter
 * turns one definition into a LayerFilter. CreateFilters combines the two and adds only names the
 * group lacks. Filters already present are never altered or removed.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.LayerManager;
using Autodesk.AutoCAD.Colors;
using System.Xml;
using System.Xml.Serialization;
using braraVia.Common;
using System.IO;


namespace braraVia.AutoCAD
{
	[Serializable()]
	[XmlRoot("ScLayerFilterDefinitionFile")]
	public class LayerFilterDefinitons
	{

		#region " Location "

		public const string FileName = "sc_layerfilter.xml";
		public static string Location
		{
			get
			{
				return Path.Combine(SelraTix.ScProduct.ScUserData, LayerFilterDefinitons.FileName);
			}
		}

		#endregion

		/// <summary>
		/// Erzeugt einen Filterordner im Layermanager, wenn es ihn noch nicht gibt.
		/// Und fügt die diesem neue vordefinierte Filter hinzu.
		/// </summary>
		static public bool CreateFilters()
		{
			bool doUpdate = false;
			Database oDB = Docs.CurrentDb;
			LayerFilterTree oTree = oDB.LayerFilters;
			LayerFilterCollection oCol = oTree.Root.NestedFilters;

			LayerFilter oMyFilter = null;
			// The group name is the product name plus "-Layer", and it is looked up only among the
			// root's direct children.
			string strMyFilterName = Properties.Version.Name + "-Layer";
			// suche nach dem AppName-Filter, wenn der nicht da ist, erzeuge ihn
			foreach (LayerFilter Lfil in oCol)
				if (Lfil.Name == strMyFilterName)
				{
					oMyFilter = Lfil;
					break;
				}
			if (oMyFilter == null)
			{
				oMyFilter = new LayerFilter();
				oMyFilter.Name = strMyFilterName;
				oCol.Add(oMyFilter);
				doUpdate = true;
			}
			LayerFilterDefinitons sFilters = LayerFilterDefinitons.FromFile(LayerFilterDefinitons.Location);
			// A missing or unreadable file yields null, in which case only the group itself is
			// created.
			if (sFilters != null && sFilters.Items.Count > 0)
			{
				List<String> lstNames = new List<string>();
				foreach (LayerFilter LfilExist in oMyFilter.NestedFilters)
					lstNames.Add(LfilExist.Name.ToUpper());
				foreach (LayerFilterDefinition oDef in sFilters.Items)
				{
					if (!lstNames.Contains(oDef.Name.ToUpper()))
					{
						oMyFilter.NestedFilters.Add(oDef.CreateFilter());
						doUpdate = true;
					}
				}
			}
			// The tree is assigned back to the database only when something was added; changes to
			// the tree object take effect through this assignment. The method returns true in
			// every case.
			if (doUpdate)
				oDB.LayerFilters = oTree;
			return true;
		}

		static public LayerFilterDefinitons FromFile(string strFile)
		{
			LayerFilterDefinitons rv = null;
			XmlReaderSettings oXRS = XmlBase.CreateNoDtd();


			try
			{
				if (System.IO.File.Exists(strFile))
				{
					using (System.IO.FileStream oStream = new System.IO.FileStream(strFile, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
					{
						// The reader uses the system default code page unless the file starts with
						// a byte order mark, which then selects the encoding.
						using (TextReader oReader = new StreamReader(oStream, System.Text.Encoding.Default, true))
						{
							using (XmlReader oXR = XmlReader.Create(oReader, oXRS))
							{
								XmlSerializer serializer = new XmlSerializer(typeof(LayerFilterDefinitons));
								object oRetVal = serializer.Deserialize(oXR);
								if (oRetVal != null)
								{
									rv = (LayerFilterDefinitons)oRetVal;
									foreach (var oDef in rv.Items)
									{
										// Cleanup removes all backslashes, drops a leading quote
										// and, if the text then ends in two quotes, drops one of
										// them. Example: \"A*\"\" becomes "A*"", then A*"", then
										// A*".
										string strNewFilter = oDef.Filter.Replace("\\", string.Empty);
										if (strNewFilter[0] == '\"')
										{
											strNewFilter = strNewFilter.Substring(1);
											if (strNewFilter[strNewFilter.Length - 1] == '\"' &&
												strNewFilter[strNewFilter.Length - 2] == '\"' )
												strNewFilter = strNewFilter.Substring(0, strNewFilter.Length-1);
										}
										oDef.Filter = strNewFilter;
									}
								}
								oXR.Close();
							} oReader.Close();
						} oStream.Close();
					}
				}
			}
			catch (System.Exception ex)
			{
				string strMsg = ex.Message;
			}
			return rv;
		}


		#region " properties "

		[XmlArray("ScLayerFilterDefinition", IsNullable = false)]
		[XmlArrayItem("ScLayerFilterColumn")]
		public List<LayerFilterDefinition> Items { get; set; }

		#endregion

	}

	[XmlRoot("ScLayerFilterColumn", IsNullable = false)]
	public class LayerFilterDefinition
	{

		public LayerFilter CreateFilter()
		{
			LayerFilter oFilter = new LayerFilter();
			oFilter.Name = Name;
			try
			{
				// An expression that AutoCAD rejects leaves the filter with only its name. The
				// exception is discarded and CreateFilters still adds the filter.
				oFilter.FilterExpression = Filter;
			}
			catch(Autodesk.AutoCAD.Runtime.Exception ex)
			{
				string strMsg = ex.Message;
			}
			return oFilter;
		}

		public override string ToString()
		{
			return Name + ": " + Filter;
		}

		#region " properties "

		/// <summary>
		/// Filter comes from the element's text, while Name and Type come from its "name" and
		/// "type" attributes.
		/// </summary>
		[XmlText]
		public string Filter { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("type")]
		public int Type { get; set; }
		
		#endregion
	}
}
