namespace SCCADManager.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("SCCADManager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// SelraTix-Symbol des Wurzelknotens (16x16).
        /// </summary>
        internal static global::System.Drawing.Bitmap sc18_16x16
        {
            get { return (global::System.Drawing.Bitmap) ResourceManager.GetObject("sc18_16x16"); }
        }

        /// <summary>
        /// Symbol des Autodesk-Knotens (16x16).
        /// </summary>
        internal static global::System.Drawing.Bitmap autodesk_16x16
        {
            get { return (global::System.Drawing.Bitmap) ResourceManager.GetObject("autodesk_16x16"); }
        }

        /// <summary>
        /// Symbol des Bricsys-Knotens (16x16).
        /// </summary>
        internal static global::System.Drawing.Bitmap bricsys_16x16
        {
            get { return (global::System.Drawing.Bitmap) ResourceManager.GetObject("bricsys_16x16"); }
        }

        /// <summary>
        /// SelraTix-Bild, wenn keine CAD-Plattform gewählt ist (48x48).
        /// </summary>
        internal static global::System.Drawing.Bitmap sc18_48x48
        {
            get { return (global::System.Drawing.Bitmap) ResourceManager.GetObject("sc18_48x48"); }
        }
    }
}
