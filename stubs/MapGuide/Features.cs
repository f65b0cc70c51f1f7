// Stand-in for AutoCAD Map 3D's feature entities and feature selection (Autodesk.Gis.Map.Platform: the MAPPOLYGON /
// MAPLINESTRING entities that show GIS features in the drawing, AcMapFeatureEntityService; OSGeo.MapGuide: MgSelectionBase,
// MgLayerBase, MgFeatureReader). Called members only.
// A feature entity holds its Map layer name and its geometry as FGF text (see Geometry.cs). DXF out/in keep both (group 1
// the layer, group 300 the geometry; the class is listed in the CLASSES section), so a drawing holds its features:
//   new MapPolygon("Parcels", "POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0))") appended to model space, saved as DXF.
// Selections of feature entities give their features, grouped by Map layer in the order first picked.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform
{
    public abstract class MapFeatureEntity : Entity
    {
        string gisLayer = "", fgf = "";
        protected MapFeatureEntity() { }
        protected MapFeatureEntity(string layer, string geometry) { gisLayer = layer; fgf = geometry; Fgf.Parse(geometry); }
        public string GisLayer => gisLayer;
        public string Geometry => fgf;

        public override Extents3d GeometricExtents
        {
            get
            {
                var c = Fgf.Parse(fgf).All.ToList();
                if (c.Count == 0) return base.GeometricExtents;
                return new Extents3d(new Point3d(c.Min(p => p.X), c.Min(p => p.Y), 0), new Point3d(c.Max(p => p.X), c.Max(p => p.Y), 0));
            }
        }

        public override void DxfOutFields(DxfFiler filer)
        {
            filer.WriteString((DxfCode)1, gisLayer);
            filer.WriteString((DxfCode)300, fgf);
        }

        public override void DxfInFields(DxfFiler filer)
        {
            for (ResultBuffer rb; (rb = filer.ReadResBuf()) != null;)
            {
                var v = rb.AsArray()[0];
                if (v.TypeCode == 1) gisLayer = (string)v.Value;
                else if (v.TypeCode == 300) fgf = (string)v.Value;
            }
        }
    }

    // Polygon features (POLYGON, CURVEPOLYGON and their MULTI forms).
    public sealed class MapPolygon : MapFeatureEntity
    {
        public MapPolygon() { }
        public MapPolygon(string layer, string geometry) : base(layer, geometry) { }
    }

    // Line features (LINESTRING, CURVESTRING and their MULTI forms).
    public sealed class MapLineString : MapFeatureEntity
    {
        public MapLineString() { }
        public MapLineString(string layer, string geometry) : base(layer, geometry) { }
    }
}

namespace Autodesk.Gis.Map.Platform.Interop
{
    public static class AcMapFeatureEntityService
    {
        // The features of the feature entities in the set (other entities are left out).
        public static MgSelectionBase GetSelection(SelectionSet selection)
        {
            var sel = new MgSelectionBase();
            if (selection == null) return sel;
            foreach (var id in selection.GetObjectIds())
                using (var t = id.Database.TransactionManager.StartOpenCloseTransaction())
                    if (t.GetObject(id, OpenMode.ForRead) is Autodesk.Gis.Map.Platform.MapFeatureEntity f)
                    {
                        var layer = sel.Layers.FirstOrDefault(l => l.Name == f.GisLayer);
                        if (layer == null) sel.Layers.Add(layer = new MgLayerBase(f.GisLayer));
                        layer.Features.Add(f.Geometry);
                    }
            return sel;
        }
    }
}

namespace OSGeo.MapGuide
{
    public class MgLayerBase
    {
        internal readonly List<string> Features = new List<string>();
        internal MgLayerBase(string name) { Name = name; }
        public string Name { get; }
        public string FeatureClassName => "Default:" + Name;
        public string GetFeatureGeometryName() => "Geometry";
    }

    public class MgReadOnlyLayerCollection : IEnumerable<MgLayerBase>
    {
        readonly List<MgLayerBase> list;
        internal MgReadOnlyLayerCollection(List<MgLayerBase> l) { list = l; }
        public int Count => list.Count;
        public IEnumerator<MgLayerBase> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class MgSelectionBase
    {
        internal readonly List<MgLayerBase> Layers = new List<MgLayerBase>();
        // null when the selection holds no features, as in Map.
        public MgReadOnlyLayerCollection GetLayers() => Layers.Count == 0 ? null : new MgReadOnlyLayerCollection(Layers);
        public MgFeatureReader GetSelectedFeatures(MgLayerBase layer, string className, bool mappedOnly)
        {
            if (className != layer.FeatureClassName) throw new System.ArgumentException("Feature class " + className + " is not the class of layer " + layer.Name);
            return new MgFeatureReader(layer.Features);
        }
    }

    public class MgFeatureReader
    {
        readonly List<string> features; int i = -1; bool closed;
        internal MgFeatureReader(List<string> f) { features = f; }
        public bool ReadNext() => !closed && ++i < features.Count;
        public MgByteReader GetGeometry(string propertyName)
        {
            if (propertyName != "Geometry") throw new System.ArgumentException("No geometry property " + propertyName);
            return new MgByteReader(Encoding.UTF8.GetBytes(features[i]));
        }
        public void Close() => closed = true;
    }
}
