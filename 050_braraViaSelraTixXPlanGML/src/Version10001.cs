/*
 * Builds a database data model from the XPlanGML schema picked in an import dialog. Enumerations
 * become domain tables with their entries, and feature types become topics and feature classes
 * with columns. List-valued properties become REL_ relation tables. Every shortened table and
 * column name is recorded in the masters and subtables dictionaries, and pending links are
 * gathered in an AttributRelations collection that is resolved only after all tables exist. The
 * name mappings are then written to XP_TABLEMAPPING and XP_FIELDMAPPING and the schema version is
 * stored as a setting. Default dialogs are generated with captions and reference buttons, and SQL
 * statements from the resources are run. If no schema comes back from the dialog, the data-model
 * code information is deleted instead.
 */
namespace braraVia.SelraTix.XPlanGML
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;

	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Forms;
	using Autodesk.Map.IM.Update;
	using Autodesk.Map.IM.Data.Provider;

	using braraVia.SelraTix.XPlanGML.Properties;

	/// <summary>
	/// Structure update step: the overridden properties describe it to the base class, and
	/// UpdateStructure does all the work in one pass.
	/// </summary>
	public class Version10001 : DocumentStructureUpdateVersionBase
	{
		public override Autodesk.Map.IM.Data.VersionNumber Version {
			get { return new Autodesk.Map.IM.Data.VersionNumber(1,0,0); }
		}

		public override string Commentary {
			get { return "Generiert das Datenmodell für ein gewähltes XPlanGML-Schema"; }
		}
		/// <summary>
		/// No check is made, so this step is not gated by any state of the document.
		/// </summary>
		public override bool UpdateCondition {
			get { return true; }
		}

		/// <summary>
		/// Order matters here. The relation pass tests TBConnection.FeatureClasses and Domains for
		/// the parent table, so it must follow the table creation. The mapping tables are filled
		/// only once masters and subtables hold their final names, and dialogs are built last so
		/// they see the new columns and relations.
		/// </summary>
		public override void UpdateStructure()
		{
			// Guards each call that changes database structure or rows, while the naming
			// dictionaries and the relation list are built regardless of it.
			bool alter = true;
			braraVia.SelraTix.XPlanGML.Schema.SchemaReader schema = null;
			// ShowDialog is modal, so Schema is read after the dialog closes and before it is
			// disposed; a null schema takes the else branch at the end.
			using (ImportDialog id = new ImportDialog()) {
				id.ShowDialog();
					schema = id.Schema;
			}

			if (schema != null) {

				// Key is the shortened upper-case table name and value the original schema name;
				// domains and feature classes share this dictionary, so their table names are
				// unique across both.
				Dictionary<string, string> masters = new Dictionary<string, string>();
				// Key is "TABLE|COLUMN" and value the original property name, so column names only
				// need to be unique within one table.
				Dictionary<string, string> subtables = new Dictionary<string, string>();
				// Filled with the created objects for dialog generation later; entries can be null
				// and are dropped before use.
				List<Autodesk.Map.IM.Data.Domain> domains = new List<Autodesk.Map.IM.Data.Domain>();
				List<Autodesk.Map.IM.Data.FeatureClass> classes = new List<Autodesk.Map.IM.Data.FeatureClass>();
				// Holds properties that already got a relation table, so a property already
				// contained does not create a second one.
				braraVia.SelraTix.XPlanGML.Schema.FeatureAttributes relationfields = new braraVia.SelraTix.XPlanGML.Schema.FeatureAttributes(null);

				foreach (braraVia.SelraTix.XPlanGML.Schema.Enumeration e in schema.Enumerations)
				{
					// Boolean gets no domain table; boolean properties become IS_ number columns
					// instead.
					if (e.Name != "Boolean")
					{
						// Name der Domain ermitteln und ggfs. verkürzen
						string table_name = e.Name.ToUpper();
						// Names without an underscore at index 2 get the XP_ prefix, e.g. ABCDEF
						// becomes XP_ABCDEF while AB_CDEF stays as it is; the result is then cut
						// to 24 characters.
						if (table_name[2] != '_')
							table_name = "XP_" + table_name;
						if (table_name.Length > 24)
							table_name = table_name.Substring(0, 24).ToUpper();

						// Sicherstellen, dass der Tabellenname einmalig ist
						int cur_num_of_char = 1;
						// On a clash the 24th character is replaced by a counter: the first retry
						// ends in 1, and if that also exists the next ends in 2.
						while (masters.ContainsKey(table_name))
						{
							table_name = table_name.Substring(0, 23) + cur_num_of_char.ToString();
							++cur_num_of_char;
						}

						// Adding only after the uniqueness loop keeps Add from throwing on a
						// duplicate key.
						masters.Add(table_name, e.Name);
						if (alter)
							domains.Add(this.AddDomainTable(StructureUpdateExceptionHandling.Throw, table_name, e.Name));

						// If every item key parses as a long, the keys themselves become the
						// domain ids; otherwise ids are numbered 1, 2, 3 in item order. The
						// TryParse calls inside All overwrite id, which is why it is reset to 0 on
						// failure so the first increment yields 1. Example: keys 1000 and 2000
						// give ids 1000 and 2000, keys 1000 and abc give 1 and 2, and an empty
						// enumeration counts as not valid.
						long id = 1;
						bool id_valid = e.Items.Count > 0 && e.Items.All(d => long.TryParse(d.Key, out id));
						if (e.Items.Count > 0)
							e.ToString();
						if (!id_valid) id = 0;

						foreach (braraVia.SelraTix.XPlanGML.Schema.EnumerationItem item in e.Items)
						{
							// The value is cut to 255 characters and the short value to 30, while
							// the untruncated value is also passed as a further argument.
							string i_value = item.Value;
							if (!string.IsNullOrEmpty(i_value) && i_value.Length > 255)
								i_value = i_value.Substring(0, 255);
							string i_shortValue = item.ShortValue;
							if (!string.IsNullOrEmpty(i_shortValue) && i_shortValue.Length > 30)
								i_shortValue = i_shortValue.Substring(0, 30);

							if (id_valid) long.TryParse(item.Key, out id);
							else ++id;

							if (alter)
								this.AddDomainEntry(StructureUpdateExceptionHandling.Throw, table_name, id, i_value, i_shortValue, item.Value, true);
						}

					} else { e.ToString(); } // Boolean ist als Domain überflüssig.

				}

				// Basis-Objekte
				IEnumerable<braraVia.SelraTix.XPlanGML.Schema.Plan> plans = schema.FeatureTypes.Select(f => f.Plan).Distinct();
				// A null plan stands for feature types without a plan, which go under the topic
				// XP; every other plan uses its BaseType.Key, the same key later passed to
				// AddFeatureClass.
				if (alter)
				{
					foreach (braraVia.SelraTix.XPlanGML.Schema.Plan plan in plans) {
						if (plan == null)
							this.AddTopic(StructureUpdateExceptionHandling.Throw, "XP", "Basisobjekte");
						else
							this.AddTopic(StructureUpdateExceptionHandling.Throw, plan.BaseType.Key, plan.Name);
					}
					// Topic key REL receives all relation tables created below.
					this.AddTopic(StructureUpdateExceptionHandling.Throw, "REL", "Relationstabellen");
				}
				// Collects links as parent, parent field, child table, child field and relation
				// type, so they can be created after every table exists.
				AttributRelations revisions = new AttributRelations();

				foreach (braraVia.SelraTix.XPlanGML.Schema.FeatureType f in schema.FeatureTypes)
				{
					// Abstract feature types get no table of their own.
					if (!f.IsAbstract)
					{
						// Name der Feature-Class ermitteln und ggfs. verkürzen
						string table_name = f.Name.ToUpper();
						// Feature class names get no prefix, but they share masters with the
						// domains, so a clash with a domain name is numbered the same way.
						if (table_name.Length > 24)
							table_name = table_name.Substring(0, 24);

						// Sicherstellen, dass der Tabellenname einmalig ist
						int cur_num_of_char = 1;
						while (masters.ContainsKey(table_name))
						{
							table_name = table_name.Substring(0, 23) + cur_num_of_char.ToString();
							++cur_num_of_char;
						}

						masters.Add(table_name, f.Name);

						// Line, multi, point and surface map to their feature class types; any
						// other geometry, including none, gives a plain table.
						FeatureClassType classType = FeatureClassType.Table;
						switch (f.Geometry)
						{
							case GeometryType.Line:
								classType = FeatureClassType.Polyline;
								break;
							case GeometryType.Multi:
								classType = FeatureClassType.Multipolygon;
								break;
							case GeometryType.Point:
								classType = FeatureClassType.Point;
								break;
							case GeometryType.Surface:
								classType = FeatureClassType.Polygon;
								break;
							default:
								classType = FeatureClassType.Table;
								break;
						}

						string base_name = "XP";
						if (f.Plan != null)
							base_name = f.Plan.BaseType.Key;

						if (alter)
						{
							classes.Add(this.AddFeatureClass(StructureUpdateExceptionHandling.Throw, base_name, table_name, f.Name, classType));
							// Every generated class gets a GMLID text column of 255 characters.
							base.AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling.Throw, table_name, "GMLID", 255, "GML-Id", "Eindeutige Identifizierung");
						}

						foreach (braraVia.SelraTix.XPlanGML.Schema.FeatureAttribute p in f.AllProperties)
						{
							string column_name = p.Name.ToUpper();

							bool boolean = p.Domain != null && p.Domain.Name == "Boolean";

							// Prefixes mark the column kind: a Boolean domain gives IS_, an
							// association ID_, and a composition or feature array FID_, while
							// INDEX is renamed INDX; e.g. an association property abc becomes
							// ID_ABC.
							if (boolean) column_name = "IS_" + column_name;
							else if (p.Type == XFeatureAttributeType.Association) column_name = "ID_" + column_name;
							else if (p.Type == XFeatureAttributeType.Composition || p.Type == XFeatureAttributeType.ArrayOfFeatures) column_name = "FID_" + column_name;
							else if (column_name == "INDEX") column_name = "INDX";

							if (column_name.Length > 24)
								column_name = column_name.Substring(0, 24).ToUpper();

							cur_num_of_char = 1;
							// Uniqueness is checked per table through the combined key, using the
							// same counter suffix as for table names.
							while (subtables.ContainsKey(table_name + "|" + column_name))
							{
								column_name = column_name.Substring(0, 23) + cur_num_of_char.ToString();
								++cur_num_of_char;
							}

							// Every property is recorded here under the feature class table,
							// including those whose column is placed in a REL_ table.
							subtables.Add(table_name + "|" + column_name, p.Name);

							// List cardinalities go into a separate REL_ table with a FID_PARENT
							// column pointing back to the owning class.
							if (p.Cardinality == braraVia.SelraTix.XPlanGML.Schema.CardinalityType.ArrayOfFeatures || p.Cardinality == braraVia.SelraTix.XPlanGML.Schema.CardinalityType.ListOfFeature)
							{
								// The name is REL_ plus the feature name from its fourth character
								// on, plus the property name, e.g. AB_Xyz with property pq gives
								// REL_XYZPQ. Longer names have both parts shrunk to at most 10
								// characters, giving at most 4+10+10 = 24 characters.
								string rel_table_name = "REL_" + p.Feature.Name.Substring(3).ToUpper() + p.Name.ToUpper();
								if (rel_table_name.Length > 24)
									rel_table_name = string.Concat("REL_", ShrinkRelationName(p.Feature.Name.Substring(3).ToUpper()), ShrinkRelationName(p.Name.ToUpper()));
								// The link back to the owner is recorded for every feature type
								// with this property, even when the relation table already exists.
								revisions.Add(table_name, "FID", rel_table_name, "FID_PARENT", "L");

								// The relation table and its value column are created only once
								// per property.
								if (!relationfields.Contains(p))
								{
									relationfields.Add(p);
									if (alter)
									{
										classes.Add(this.AddFeatureClass(StructureUpdateExceptionHandling.Throw, "REL", rel_table_name, p.Feature.Name + " " + p.Name, FeatureClassType.Table));
										base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, "FID_PARENT", 10, 0, "Objekt-ID", "Gehört zu " + f.Name, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
									}

									// Strings and URIs become 255-character text columns, and
									// Booleans become number(1,0) columns. Lengths, angles, areas
									// and volumes become number(20,8) columns with their units,
									// integers number(10,0), and doubles, measures and scalars
									// number(20,8). References become number(10,0), or (1,0) for a
									// Boolean domain.
									switch (p.Type)
									{
										case XFeatureAttributeType.String:
										case XFeatureAttributeType.Uri:
											if (alter)
												base.AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 255, p.Name, p.Description);
											break;
										case XFeatureAttributeType.Date:
											if (alter)
												base.AddFeatureClassAttributeDate(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, p.Name, p.Description);
											break;
										case XFeatureAttributeType.Boolean:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 1, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Length:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Meter);
											break;
										case XFeatureAttributeType.Angle:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Grad);
											break;
										case XFeatureAttributeType.Area:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.SquareMeter);
											break;
										case XFeatureAttributeType.Volume:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.CubicMeter);
											break;
										case XFeatureAttributeType.Integer:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 10, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Double:
										case XFeatureAttributeType.Measure:
										case XFeatureAttributeType.Scalar:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Association:
										case XFeatureAttributeType.Composition:
										case XFeatureAttributeType.ArrayOfFeatures:
											if (alter)
												base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, rel_table_name, column_name, boolean ? 1 : 10, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											// Associations point at a domain through ID, while
											// compositions and feature arrays point at the
											// referenced type's FID.
											if (p.Type == XFeatureAttributeType.Association)
												revisions.Add(p.Domain.Name.ToUpper(), "ID", rel_table_name, column_name, "N");
											else
												revisions.Add(p.ReferenceType.Name.ToUpper(), "FID", rel_table_name, column_name, "L");
											break;
										default:
											// Other types get no column, although their name stays
											// recorded in subtables.
											p.ToString();
											break;
									}
								}
							}
							else
							{
								// A failure on one column is caught, so the remaining properties
								// and classes are still processed.
								try
								{
									Autodesk.Map.IM.Data.Attribute attribute = null;
									switch (p.Type)
									{
										case XFeatureAttributeType.String:
										case XFeatureAttributeType.Uri:
											if (alter)
												attribute = base.AddFeatureClassAttributeVarchar2(StructureUpdateExceptionHandling.Throw, table_name, column_name, 255, p.Name, p.Description);
											break;
										case XFeatureAttributeType.Date:
											if (alter)
												attribute = base.AddFeatureClassAttributeDate(StructureUpdateExceptionHandling.Throw, table_name, column_name, p.Name, p.Description);
											break;
										case XFeatureAttributeType.Boolean:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 1, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Length:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Meter);
											break;
										case XFeatureAttributeType.Angle:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Grad);
											break;
										case XFeatureAttributeType.Area:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.SquareMeter);
											break;
										case XFeatureAttributeType.Volume:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.CubicMeter);
											break;
										case XFeatureAttributeType.Integer:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 10, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Double:
										case XFeatureAttributeType.Measure:
										case XFeatureAttributeType.Scalar:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, 20, 8, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											break;
										case XFeatureAttributeType.Association:
										case XFeatureAttributeType.Composition:
										case XFeatureAttributeType.ArrayOfFeatures:
											if (alter)
												attribute = base.AddFeatureClassAttributeNumber(StructureUpdateExceptionHandling.Throw, table_name, column_name, boolean ? 1 : 10, 0, p.Name, p.Description, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.None);
											// Same parent rules as in the relation table branch,
											// but here the relation type is always N.
											if (p.Type == XFeatureAttributeType.Association)
												revisions.Add(p.Domain.Name.ToUpper(), "ID", table_name, column_name, "N");
											else
												revisions.Add(p.ReferenceType.Name.ToUpper(), "FID", table_name, column_name, "N");
											break;
										default:
											p.ToString();
											break;
									}
									// Only when a column was created and the property has
									// OptionalVector cardinality is ModifyColumn called on it with
									// the flag false.
									if (attribute != null && p.Cardinality == braraVia.SelraTix.XPlanGML.Schema.CardinalityType.OptionalVector && alter)
										base.ModifyColumn(StructureUpdateExceptionHandling.Throw, table_name, column_name, false);
								}
								catch (Exception ex)
								{
									string error = ex.Message;
								}
							}
						}

					}

				}

				// Lets a parent given either as a generated table name or as an original schema
				// name be found, both compared in upper case.
				string[] toupper = masters.Keys.Select(c => c.ToUpper()).ToArray();
				string[] tables = masters.Values.Select(c => c.ToUpper()).ToArray();
				Array.Sort(toupper);
				Array.Sort(tables);

				foreach (AttributRelation rev in revisions)
				{
					try
					{
						// A parent that is not a table name but matches a schema name is replaced
						// by the first table mapped from that schema name.
						string ptable = rev.ParentClass.ToUpper();

						if (!toupper.Contains(ptable))
						{
							if (tables.Contains(ptable))
								ptable = masters.First(item => item.Value.ToUpper() == ptable).Key;
						}

						// A parent that is a feature class is linked through its FID column, and a
						// domain gets a domain relation on the child field.
						if (base.TBConnection.FeatureClasses.Contains(ptable))
						{
							if (alter)
								this.AddAttributeRelation(rev.ChildClass, rev.ChildField, ptable, "FID");
						}
						else if (base.TBConnection.Domains.Contains(ptable))
						{
							if (alter)
								this.AddRelationToDomain(StructureUpdateExceptionHandling.Throw, ptable, rev.ChildClass, rev.ChildField);
						}
						else
						{
							// A parent with no table, such as an abstract type, is resolved
							// through its schema feature type: the link is created to each child
							// type's table found in masters.
							braraVia.SelraTix.XPlanGML.Schema.FeatureType ftype = schema.FeatureTypes[ptable];

							if (ftype != null)
							{
								IEnumerable<braraVia.SelraTix.XPlanGML.Schema.FeatureType> childs = ftype.GetChilds(schema.FeatureTypes);

								foreach (braraVia.SelraTix.XPlanGML.Schema.FeatureType child in childs)
								{
									foreach (KeyValuePair<string, string> master in masters)
									{
										if (master.Value == child.Name)
										{
											// The first master entry for the child is used, then
											// the search stops.
											if (alter)
												this.AddAttributeRelation(StructureUpdateExceptionHandling.Throw, rev.ChildClass, rev.ChildField, master.Key, "FID", rev.Type);
											break;
										}
									}
								}
							}
							else rev.ToString();
						}
					}
					catch (Exception ex)
					{ ex.ToString(); }
				}

				if (alter)
				{
					// Missing columns are added and all old rows deleted, so a rerun replaces the
					// table mapping; IDs are numbered from 1 in the dictionary's enumeration
					// order.
					DBTable mastertable = base.AddDBTable(StructureUpdateExceptionHandling.Throw, "XP_TABLEMAPPING", "ID", DataType.Long);

					if (!mastertable.Attributes.Contains("TABLE_NAME"))
						mastertable.Attributes.Add("TABLE_NAME", DataType.String, 30, false);
					if (!mastertable.Attributes.Contains("CLASS_NAME"))
						mastertable.Attributes.Add("CLASS_NAME", DataType.String, 100, false);

					mastertable.DeleteRows("1=1", new List<DataParameter>());

					int ID = 1;
					foreach (KeyValuePair<string, string> master in masters)
					{
						Row row = mastertable.CreateRow();
						row.Attributes["ID"].Value = ID;
						row.Attributes["TABLE_NAME"].Value = master.Key;
						row.Attributes["CLASS_NAME"].Value = master.Value;
						mastertable.InsertRow(ref row);
						++ID;
					}

					// Same rebuild for column names; each key is split at '|' back into table and
					// field name.
					DBTable subtable = base.AddDBTable(StructureUpdateExceptionHandling.Throw, "XP_FIELDMAPPING", "ID", DataType.Long);

					if (!subtable.Attributes.Contains("TABLE_NAME"))
						subtable.Attributes.Add("TABLE_NAME", DataType.String, 30, false);
					if (!subtable.Attributes.Contains("FIELD_NAME"))
						subtable.Attributes.Add("FIELD_NAME", DataType.String, 30, false);
					if (!subtable.Attributes.Contains("ATT_NAME"))
						subtable.Attributes.Add("ATT_NAME", DataType.String, 100, false);

					subtable.DeleteRows("1=1", new List<DataParameter>());

					ID = 1;
					foreach (KeyValuePair<string, string> sub in subtables)
					{
						string[] names = sub.Key.Split('|');

						Row row = subtable.CreateRow();
						row.Attributes["ID"].Value = ID;
						row.Attributes["TABLE_NAME"].Value = names[0];
						row.Attributes["FIELD_NAME"].Value = names[1];
						row.Attributes["ATT_NAME"].Value = sub.Value;
						subtable.InsertRow(ref row);
						++ID;
					}
				}

				if (alter)
					base.TBConnection.TbSettings.Add(new Autodesk.Map.IM.Data.Doc.TbSetting("XPlanGML", "SchemaVersion", "ALL", null, schema.Version));

				domains.RemoveAll(e => e == null);
				classes.RemoveAll(e => e == null);

				// Dialogs are generated only for names that have none yet, so existing dialogs are
				// left untouched.
				foreach (Domain domain in domains) {
					System.Collections.Generic.ICollection<Dialog> toplevel = base.TBConnection.DialogList[domain.Name];
					if (toplevel == null || toplevel.Count == 0) {
						this.SendUpdateInfoMessage("Dialog: " + domain.Name);

						Dialog dialog = base.TBConnection.DialogList.AddNewDefaultDialog(domain.Name);

						dialog.Controls["DATE_OF_CREATION"].Remove();
						dialog.Controls["DESIGNER"].Remove();
						dialog.Controls["PRIORITY"].Remove();
						dialog.Controls["ACTIVE"].Remove();

						// Fields sit in rows 28 pixels apart starting at top 5: ID and short value
						// share the first row, value the second, and the description the third.
						TextBoxControl id = (TextBoxControl)dialog.Controls["ID"];
						id.Top = 5;
						id.Left = 160;
						id.Width = 49;
						id.ColWidth = 132;
						id.Caption = "ID";
						id.Update();

						TextBoxControl short_value = (TextBoxControl)dialog.Controls["SHORT_VALUE"];
						short_value.Top = 5;
						short_value.Left = 340;
						short_value.Width = 140;
						short_value.ColWidth = 132;
						short_value.Caption = "Kurzwert:";
						short_value.Update();

						TextBoxControl value = (TextBoxControl)dialog.Controls["VALUE"];
						value.Top = 33;
						value.Left = 160;
						value.Width = 320;
						value.ColWidth = 350;
						value.Caption = "Wert:";
						value.Update();

						TextBoxControl commentary = (TextBoxControl)dialog.Controls["COMMENTARY"];
						commentary.Top = 61;
						commentary.Left = 160;
						commentary.Width = 320;
						commentary.ColWidth = 350;
						commentary.Caption = "Beschreibung:";
						commentary.Height = 108;
						commentary.WordWrap = true;
						commentary.MultiLine = true;
						commentary.Update();

						// The buttons start at 173, which is the description's top of 61 plus its
						// height of 108 plus a gap of 4.
						AddReferenceButtons(dialog, 173);
					}
				}

				// Maps "CLASS|COLUMN" to a type name for FID_ tooltips; it is filled only when the
				// database type is not SQL Server, so otherwise those tooltips stay unset.
				Dictionary<string, string> dict = new Dictionary<string, string>();

				Autodesk.Map.IM.Data.Provider.Command cmd = TBConnection.CreateCommand();
				cmd.CommandText = Resources.GetDestClassesOracle;

				if (TBConnection.Identifier.DatabaseType != "SQL Server")
				using (DataReader reader = cmd.ExecuteReader()) {
					while (reader.Read()) {
						dict.Add(reader.GetString(0), reader.GetString(1));
					}
				}

				// Fixed columns get fixed captions. For any other column outside REL_ tables, the
				// original property is found through masters and subtables, and its name and
				// description (cut to 255 characters) become the caption and tooltip.
				foreach (FeatureClass fc in classes) {
					System.Collections.Generic.ICollection<Dialog> toplevel = base.TBConnection.DialogList[fc.Name];
					if (toplevel == null || toplevel.Count == 0) {
						this.SendUpdateInfoMessage("Dialog: " + fc.Name);

						Dialog dialog = base.TBConnection.DialogList.AddNewDefaultDialog(fc.Name);

						foreach (Autodesk.Map.IM.Data.Doc.Forms.Control control in dialog.Controls) {
							string att = fc.Name + "|" + control.ColumnName;

							if (control.ColumnName == "FID") {
								control.Caption = "Objekt-ID:";
								control.ToolTipText = "Fachschalenweit eindeutige ID";
								control.Update();
							} else if (control.ColumnName.StartsWith("FID_")) {
								control.Caption = "gehört zu Objekt-ID:";
								if (dict.ContainsKey(fc.Name + "|" + control.ColumnName))
									control.ToolTipText = "gehört zu einem Objekt vom Typ " + dict[fc.Name + "|" + control.ColumnName];
								control.Update();
							} else if (control.ColumnName == "ORIENTATION") {
								control.Caption = "Drehwinkel:";
								control.ToolTipText = "Drehwinkel für die graphische Darstellung";
								control.Update();
							} else if (control.ColumnName == "LENGTH") {
								control.Caption = "Länge (m):";
								control.ToolTipText = "Länge der lineraren Darstellung bzw. Festsetzung";
								control.Update();
							} else if (control.ColumnName == "AREA") {
								control.Caption = "Fläche (m²):";
								control.ToolTipText = "Flächeninhalt der flächenhaften Darstellung bzw. Festsetzung";
								control.Update();
							} else if (control.ColumnName == "GMLID") {
								control.Caption = "GML-ID:";
								control.ToolTipText = "Eindeutiger Identifikationsschlüssel";
								control.Update();
							} else if (!(fc.Name.StartsWith("REL_"))) {
								braraVia.SelraTix.XPlanGML.Schema.FeatureAttributes x_properties = schema.FeatureTypes[masters[fc.Name]].AllProperties;

								if (subtables.ContainsKey(att)) {
									string prop = subtables[att];
									braraVia.SelraTix.XPlanGML.Schema.FeatureAttribute x_prop = x_properties[prop];

									string desc = x_prop.Description;
									if (!string.IsNullOrEmpty(desc) && desc.Length > 255)
										desc = desc.Substring(0, 255);
									control.Caption = x_prop.Name + ":";
									control.ToolTipText = desc;
									control.Update();
								}
							}
						}

						// Without a top argument, the buttons are placed below the lowest existing
						// control.
						AddReferenceButtons(dialog);
					}
				}

				// Run once the dialogs exist; the date and numeric statements are picked by
				// database type.
				TBConnection.ExecuteNonQuery(Resources.SqlUpdateCheckboxTrue);
				TBConnection.ExecuteNonQuery(Resources.SqlUpdateCheckboxFalse);
				TBConnection.ExecuteNonQuery(TBConnection.Identifier.DatabaseType == "SQL Server" ? Resources.SqlUpdateDateControlSQLServer : Resources.SqlUpdateDateControlOracle);
				TBConnection.ExecuteNonQuery(TBConnection.Identifier.DatabaseType == "SQL Server" ? Resources.SqlUpdateNumericControlSQLServer : Resources.SqlUpdateNumericControlOracle);

			} else {
				// When the dialog is closed without a successful import, the data-model code entry is deleted and no
				// structure is built.
				DeleteDataModelCodeInformation(StructureUpdatePlugIn.XPlanGMLDMCode);
			}

		}

		/// <summary>
		/// Adds one reference button for each relation whose parent is the dialog's table, one row
		/// 28 pixels lower per relation. If the child table is also the child of another relation,
		/// a second control is placed beside it that opens that other parent's rows linked through
		/// the child table. With child REL_T, child column FID_PARENT, and another relation with
		/// parent column FID and child column FID_PQ, the filter reads FID in (select FID_PQ from
		/// REL_T where FID_PARENT = {M} ), where M is the first control's name.
		/// </summary>
		public void AddReferenceButtons(Autodesk.Map.IM.Data.Doc.Forms.Dialog dialog, int top = 0) {

			if (top == 0) top = int.Parse(dialog.Controls.Max(c => c.Top).ToString()) + 28;

			List<Relation> extrarelations = new List<Relation>();
			foreach (Relation rel in TBConnection.Relations.Where(r => r.ParentTableName == dialog.TableName).ToList()) {

				int x = 0; string ref_name = "$REF_" + rel.ChildTableName;
				// Control names are $REF_ plus the child table, with a counter appended while the
				// name is taken; the companion control uses the same name with $SQL.
				while (dialog.Controls[ref_name] != null) { x++; ref_name = "$REF_" + rel.ChildTableName + x; }
				string master_name = dialog.Controls[0].Name;

				Autodesk.Map.IM.Data.Doc.Forms.ReferenceControl r = new Autodesk.Map.IM.Data.Doc.Forms.ReferenceControl(dialog);
				r.AllowReference = true;
				r.BaseVisibility = true;
				r.Caption = "-> " + rel.ChildFeatureClass;
				r.DetailFieldName = rel.ChildColumnName;
				r.DetailTable = rel.ChildTableName;
				r.Height = 22;
				r.Left = 280;
				r.MasterFieldName = master_name;
				r.Name = ref_name;
				r.ProjectionButton = true;
				r.ReferenceButton = true;
				r.Top = top;
				r.Width = 200;
				dialog.Controls.Add(r);
				r.Update();

				List<Autodesk.Map.IM.Data.Relation> rels = TBConnection.Relations.Where(r2 => r2.ChildTableName == rel.ChildTableName).ToList();
				rels.Remove(rel);
				if (rels.Count > 0) {

					// Only the first other relation on the child table is used.
					Autodesk.Map.IM.Data.Relation rel2 = rels[0];

					Autodesk.Map.IM.Data.Doc.Forms.ComplexReferenceControl rs = new Autodesk.Map.IM.Data.Doc.Forms.ComplexReferenceControl(dialog);
					rs.AllowReference = true;
					rs.BaseVisibility = true;
					rs.Caption = ">";
					rs.ColWidth = 40;
					rs.DetailTable = rel2.ParentTableName;
					rs.Filter = rel2.ParentColumnName + " in (select " + rel2.ChildColumnName + " from " + rel.ChildTableName + " where " + rel.ChildColumnName + " = {" + master_name + "} )";
					rs.Height = 22;
					rs.Name = ref_name.Replace("$REF", "$SQL");
					rs.Left = 500;
					rs.Top = top;
					rs.Width = 40;
					dialog.Controls.Add(rs);
					rs.Update();
				} else {
					extrarelations.Add(rel);
				}

				top = top + 28;

			}
		}

		/// <summary>
		/// Removes upper-case vowels and keeps at most 10 characters, e.g. ABCDEFGHIJKLMNOP becomes
		/// BCDFGHJKLMNP and then BCDFGHJKLM; callers pass upper-case names.
		/// </summary>
		private string ShrinkRelationName(string name) {
			name = name.Replace("A", string.Empty).Replace("E", string.Empty).Replace("I", string.Empty).Replace("O", string.Empty).Replace("U", string.Empty);
			if (name.Length > 10) name = name.Substring(0, 10);
			return name;
		}
	}
}
