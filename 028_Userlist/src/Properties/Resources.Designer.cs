namespace Userlist.Properties
{
  /// <summary>
  /// Stark typisierte Ressourcenklasse für Resources.resx.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class Resources
  {
    private static global::System.Resources.ResourceManager resourceMan;

    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          resourceMan = new global::System.Resources.ResourceManager("Userlist.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    /// <summary>
    /// Produktname, Teil des Registry-Schlüssels und des Fenstertitels.
    /// </summary>
    internal static string Name
    {
      get { return ResourceManager.GetString("Name"); }
    }

    /// <summary>
    /// Produktversion, Teil des Registry-Schlüssels und des Fenstertitels.
    /// </summary>
    internal static string Version
    {
      get { return ResourceManager.GetString("Version"); }
    }
  }
}
