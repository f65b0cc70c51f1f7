/*
 * Base for writing one shape file per geometry type. The constructor fixes the output path; Open
 * creates the ShapeFile, opens it and lets the subclass declare its attribute fields. Each
 * AddObject call fills the fields for one record and then calls CreateShape, which records it
 * together with the vertices added before. Subclasses therefore add vertices first, through
 * AddVertex, AddVertices or AddPart, and call the base AddObject last. Close ends writing, and
 * Dispose, which the finalizer also runs, closes the file once and drops the ShapeFile.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using braraVia.EsriShape;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.SelraTix.DalroNia
{
	internal abstract class CommonExporter : IDisposable
	{
		#region Properties (6) 

		public Document Document { get; private set; }
		public string Filename { get; private set; }
		public bool IsOpen { get; private set; }
		public bool IsDisposed { get; private set; }
		public ShapeType Type { get; private set; }

		#endregion Properties 

		#region Constructors (1) 

		public CommonExporter(Document doc, ShapeType type, string filename = null)
		{
			Document = doc;
			Type = type;
			// When the document name has no directory part, the DWGPREFIX system variable supplies
			// the folder.
			string path = Path.GetDirectoryName(doc.Name);
			if (string.IsNullOrEmpty(path))
				path = Application.GetSystemVariable("DWGPREFIX").ToString();

			if (string.IsNullOrEmpty(filename))
			{
				string filetype = "shape";
				switch (type)
				{
					case ShapeType.shpPoint:
						filetype = "punkte";
						break;

					case ShapeType.shpPolyLine:
						filetype = "linien";
						break;

					case ShapeType.shpPolygon:
						filetype = "flaechen";
						break;
				}

				// For a drawing plan.dwg exported as polygons this gives
				// <folder>\plan_flaechen.shp; a type not listed in the switch gets the suffix
				// _shape.
				Filename = Path.Combine(path, Path.GetFileNameWithoutExtension(doc.Name) + "_" + filetype + ".shp");
			}
			else
				Filename = filename;
		}
		#endregion Constructors 

		#region Destructors (1) 

		~CommonExporter()
		{ Dispose(); }

		#endregion Destructors 

		#region Configuration (1) 

		private ShapeFile shpfile = null;

		#endregion Configuration 

		#region Methods (15)

		// Public Methods (9)

		public void Close()
		{
			if (IsOpen)
			{
				if (shpfile != null)
					shpfile.Close();

				IsOpen = false;
			}
		}

		public void Dispose()
		{
			if (IsDisposed == false)
			{
				Close();
				shpfile = null;
				IsDisposed = true;
			}
		}

		/// <summary>
		/// AddFields runs each time the file goes from closed to open, right after shpfile.Open; a
		/// call while already open does nothing.
		/// </summary>
		public void Open()
		{
			if (shpfile == null)
				shpfile = new ShapeFile();
			if (IsOpen == false)
			{
				shpfile.Open(this.Filename, Type);
				AddFields();
				IsOpen = true;
			}
		}

		// Protected Methods (6)

		protected virtual void AddFields()
		{
			if (IsDisposed == false)
			{
				// PointExporter, PolylineExporter and PolygonExporter build on this set, while
				// UrbanMeasureExporter replaces it with its own fields.
				AddTextField("OBJID", 20);
				AddTextField("SC_NUMMER", 250);
				AddTextField("SCHLUESSEL", 10);
				AddTextField("PROF_ID", 20);
				AddTextField("PROF_NAME", 250);
				AddTextField("CODE_SC7", 30);
				AddTextField("TYPUS", 250);
				AddTextField("LEG1", 250);
				AddTextField("LEG2", 250);
				AddNumericField("WERT1", 10, 2);
				AddNumericField("WERT2", 10, 2);
				AddNumericField("WERT3", 10, 2);
			}
		}

		private string CheckField(string name)
		{
			// Names longer than ShapeField.MaxNameLength are cut, e.g. INSEL_LISTE becomes
			// INSEL_LIST; SetValue applies the same cut, so its lookups match the declared name.
			if (name.Length > ShapeField.MaxNameLength)
				name = name.Substring(0, ShapeField.MaxNameLength);
			return name;
		}

		protected void WriteFields()
		{
			if (IsDisposed == false)
			{
				shpfile.WriteFieldDefs();
			}
		}

		protected void AddTextField(string name, short size)
		{
			if (IsDisposed == false)
			{
				shpfile.Fields.Add(CheckField(name), ShapeFieldType.shpText, size);
			}
		}

		protected void AddIntegerField(string name, short size, short dec)
		{
			if (IsDisposed == false)
			{
				shpfile.Fields.Add(CheckField(name), ShapeFieldType.shpInteger, size);
			}
		}

		protected void AddNumericField(string name, short size, short dec)
		{
			if (IsDisposed == false)
			{
				shpfile.Fields.Add(CheckField(name), ShapeFieldType.shpDouble, size, dec);
			}
		}

		protected void SetValue(string field, string value)
		{
			if (string.IsNullOrEmpty(field))
				throw new ArgumentNullException("field", "Feldname muss angegeben werden");

			field = CheckField(field);

			// Null or empty text is written as an empty string.
			if (string.IsNullOrEmpty(value))
				value = string.Empty;

			// The indexer lookup uses the cut name; any failure is rethrown with the value and
			// field name, keeping the original exception as the inner one.
			try { shpfile.Fields[field].Value = value; }
			catch (Exception ex)
			{ throw new Exception("Kann nicht den Wert \"" + value + "\" in das Feld \"" + field + "\" schreiben!", ex); }
		}

		protected void SetValue(string field, int value)
		{
			if (string.IsNullOrEmpty(field))
				throw new ArgumentNullException("field", "Feldname muss angegeben werden");

			field = CheckField(field);

			try { shpfile.Fields[field].Value = value; }
			catch (Exception ex)
			{ throw new Exception("Kann nicht den Wert \"" + value.ToString() + "\" in das Feld \"" + field + "\" schreiben!", ex); }
		}

		protected void SetValue(string field, double value)
		{
			if (string.IsNullOrEmpty(field))
				throw new ArgumentNullException("field", "Feldname muss angegeben werden");

			field = CheckField(field);

			try { shpfile.Fields[field].Value = value; }
			catch (Exception ex)
			{ throw new Exception("Kann nicht den Wert \"" + value.ToString() + "\" in das Feld \"" + field + "\" schreiben!", ex); }
		}

		public virtual void AddObject(QuantityReportGeometry oObj)
		{
			// Each value is set by field name before CreateShape writes the record; numbers are
			// rounded to two decimals to match the 10,2 field definitions.
			SetValue("OBJID", oObj.ScObj.Handle);
			SetValue("SC_NUMMER", oObj.ScObj.Number);
			SetValue("SCHLUESSEL", ((ScObjData)oObj.ScObj).ScData.Code);
			SetValue("PROF_ID", ((ScObjData)oObj.ScObj).ScData.Prof);
			SetValue("PROF_NAME", ((ScObjData)oObj.ScObj).ScData.ProfName);
			SetValue("CODE_SC7", ((ScObjData)oObj.ScObj).ScData.Comb);
			SetValue("TYPUS", ((ScObjData)oObj.ScObj).Name);
			SetValue("LEG1", ((ScObjData)oObj.ScObj).Legend1);
			SetValue("LEG2", ((ScObjData)oObj.ScObj).Legend2);
			SetValue("WERT1", Math.Round(((ScObjData)oObj.ScObj).Value1, 2));
			SetValue("WERT2", Math.Round(((ScObjData)oObj.ScObj).Value2, 2));
			SetValue("WERT3", Math.Round(((ScObjData)oObj.ScObj).Value3, 2));

			shpfile.CreateShape();
		}

		public virtual void AddObject(DataRecord data)
		{
			foreach (KeyValuePair<string, object> kvp in data)
			{
				// Only values whose runtime type is exactly int, double or string are written; any
				// other type leaves that field unset for this record.
				if (kvp.Value.GetType() == typeof(int))
					SetValue(kvp.Key, (int)kvp.Value);
				else if (kvp.Value.GetType() == typeof(double))
					SetValue(kvp.Key, (double)kvp.Value);
				else if (kvp.Value.GetType() == typeof(string))
					SetValue(kvp.Key, kvp.Value.ToString());
			}

			shpfile.CreateShape();
		}

		protected void AddPart()
		{
			// A new part is started only while the file is open; PolygonExporter calls this before
			// each island.
			if (IsOpen)
				shpfile.Vertices.NewPart();
		}

		protected void AddVertex(Point3d ptPoint)
		{
			shpfile.Vertices.Add(ptPoint.X, ptPoint.Y);
		}

		protected void AddVertices(Point3dCollection lstPoints)
		{
			if (IsDisposed == false)
			{
				// Opens the file on demand, so vertices can be added before an explicit Open.
				if (IsOpen == false)
					Open();

				foreach (Point3d pt in lstPoints)
					shpfile.Vertices.Add(pt.X, pt.Y);
			}
		}

		#endregion Methods 
	}
}
