// Stand-in for the AutoCAD ActiveX type library (Autodesk.AutoCAD.Interop, .Common): the COM automation objects do not
// exist without AutoCAD (Application.AcadApplication is null); one interface each so that the namespaces resolve.
namespace Autodesk.AutoCAD.Interop
{
    public interface AcadApplication { }
}

namespace Autodesk.AutoCAD.Interop.Common
{
    public interface AcadEntity { }
}
