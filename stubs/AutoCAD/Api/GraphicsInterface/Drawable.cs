// Stand-in for the AutoCAD .NET API (AcGi): base of everything that can be drawn; nothing is drawn here.
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable : RXObject
    {
    }
}
