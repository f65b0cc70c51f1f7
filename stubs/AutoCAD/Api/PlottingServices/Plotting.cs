// Stand-in for the AutoCAD .NET API (AcMgd PlottingServices, Publishing): plotting is not available; the plot state is
// always "not plotting".
namespace Autodesk.AutoCAD.PlottingServices
{
    public enum ProcessPlotState { NotPlotting = 0, ForegroundPlotting = 1, BackgroundPlotting = 2 }

    public static class PlotFactory
    {
        public static ProcessPlotState ProcessPlotState => ProcessPlotState.NotPlotting;
    }
}

namespace Autodesk.AutoCAD.Publishing
{
    public enum SheetType { SingleDwf = 0, MultiDwf = 1, OriginalDevice = 2, SingleDwfx = 3, MultiDwfx = 4, SinglePdf = 5, MultiPdf = 6 }
}
