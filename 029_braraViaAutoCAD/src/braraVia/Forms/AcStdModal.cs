namespace braraVia.Forms
{
    /// <summary>
    /// <see cref="StdModal"/> der Dialoge, die innerhalb von AutoCAD gezeigt werden.
    /// </summary>
    public class AcStdModal : StdModal
    {
    }
}
