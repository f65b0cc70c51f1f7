namespace braraVia.Analyse {
  /// <summary>
  /// Block row in the statistic; adds block names to the common geometry data.
  /// </summary>
  public class ScStatBlock : ScStatGeometry {

    /// <summary>
    /// gets Name or EffektName (*) for DynamicBlocks
    /// </summary>
    public string DisplayName {
      // Dynamic blocks show the effective name with the name in brackets.
      get { return IsDynamic ? EffectiveName + "(" + Name + ")" : Name; }
    }

    /// <summary>
    /// gets or sets Name or EffektName for DynamicBlocks
    /// </summary>
    public string EffectiveName { get; set; }

    /// <summary>
    /// gets or sets Dynamic-Block
    /// </summary>
    public bool IsDynamic { get; set; }

    /// <summary>
    /// gets or sets name
    /// </summary>
    public string Name { get; set; }

    public ScStatBlock(Autodesk.AutoCAD.DatabaseServices.Entity oEnt) :
      base(oEnt) {
      _Type = SelraTix.GeometryType.Block;
      // The cast throws if the entity is not a BlockReference, so only block references may be
      // passed here.
      Autodesk.AutoCAD.DatabaseServices.BlockReference oBlock = (Autodesk.AutoCAD.DatabaseServices.BlockReference)oEnt;
      this.Name = oBlock.Name;
      this.IsDynamic = oBlock.IsDynamicBlock;
      this.EffectiveName = !IsDynamic ? Name : braraVia.AutoCAD.Blocks.GetEffectiveBlockName(oBlock);
    }
  }

}
