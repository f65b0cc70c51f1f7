namespace SCManagerResources.Properties
{
  /// <summary>
  /// Stark typisierte Ressourcenklasse für Resources.resx (Icons der SCManager-Dialoge).
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public class Resources
  {
    private static global::System.Resources.ResourceManager resourceMan;

    public static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          resourceMan = new global::System.Resources.ResourceManager("SCManagerResources.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    public static global::System.Drawing.Bitmap flaechenbilanz_16x16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("flaechenbilanz_16x16");
    public static global::System.Drawing.Bitmap flaechen_16x16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("flaechen_16x16");
    public static global::System.Drawing.Bitmap flaeche_16x16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("flaeche_16x16");
  }
}
