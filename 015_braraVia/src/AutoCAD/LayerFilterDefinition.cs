/*
 * Holds one layer filter read from XML, with the filter expression as element text and the name
 * and type as attributes, and turns it into a platform layer filter.
 */
using System;
using System.Xml.Serialization;

using Teigha.BoundaryRepresentation;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using AsBreps = Teigha.BoundaryRepresentation;
using braraVia.AutoCAD;

namespace braraVia.AutoCAD
{
  [XmlRoot("ScLayerFilterColumn", IsNullable = false)]
  public class LayerFilterDefinition
  {
    [XmlText()]
    public string Filter { get; set; }
    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlAttribute("type")]
    public int Type { get; set; }

    public Teigha.LayerManager.LayerFilter CreateFilter()
    {
      Teigha.LayerManager.LayerFilter oFilter = new Teigha.LayerManager.LayerFilter();

      oFilter.Name = Name;
      // An expression the platform rejects is swallowed, so the filter is still returned with its
      // name but without an expression.
      try
      {
        oFilter.FilterExpression = Filter;
      }
      catch (Teigha.Runtime.Exception e) 
      { 
        string strMsg = e.Message; 
      }

      return oFilter;
    }

    public override string ToString()
    {
      return Name + ": " + Filter;
    }
  }
}
