// Stand-in for the AutoCAD .NET API (AcMgd Internal): the colour theme values.
namespace Autodesk.AutoCAD.Internal
{
    public enum ColorThemeEnum { Unknown = -1, Dark = 0, Light = 1 }
}
