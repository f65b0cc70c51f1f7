namespace braraVia.Properties
{
    /// <summary>
    /// Hersteller, Produktname und Hauptversion; sie bilden die Registry- und Programmpfade
    /// (Company\Name\Name+MainRelease, z.B. braraVia\SelraTix\SelraTix18) und die Fenstertitel.
    /// </summary>
    public static class Version
    {
        public const string Company = "braraVia";
        public const string Name = "SelraTix";
        public const string MainRelease = "18";
    }
}
