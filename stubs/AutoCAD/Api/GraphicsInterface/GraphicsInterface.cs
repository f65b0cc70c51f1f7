// Stand-in for the AutoCAD .NET API (AcGi): transient graphics (accepted, nothing is drawn) and the material
// description types (mapper, maps, colours, components), for running the plug-ins without AutoCAD.
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum TransientDrawingMode { DirectShortTerm = 0, DirectTopmost = 1, Highlight = 2, Main = 3, Sprite = 4, Contrast = 5, MaxTransientDrawingMode = 6 }

    // Keeps the transients that are shown; there is no screen to draw them on.
    public class TransientManager
    {
        readonly List<Drawable> shown = new List<Drawable>();
        public static TransientManager CurrentTransientManager { get; } = new TransientManager();
        /// <summary>
        /// The mode, sub-mode and viewport numbers are ignored here, and adding a drawable only
        /// records it; in AutoCAD they choose how and in which viewports the transient is drawn.
        /// </summary>
        public bool AddTransient(Drawable drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            if (drawable == null || shown.Contains(drawable)) return false;
            shown.Add(drawable);
            return true;
        }
        public bool EraseTransient(Drawable drawable, IntegerCollection viewportNumbers) => shown.Remove(drawable);
        /// <summary>
        /// Does nothing in this stub; in AutoCAD it redraws the transient after its drawable has
        /// changed.
        /// </summary>
        public void UpdateTransient(Drawable drawable, IntegerCollection viewportNumbers) { }
    }

    public enum Projection { InheritProjection = 0, Planar = 1, Box = 2, Cylinder = 3, Sphere = 4 }
    public enum Tiling { InheritTiling = 0, Tile = 1, Crop = 2, Clamp = 3, Mirror = 4 }
    public enum AutoTransform { InheritAutoTransform = 0, None = 1, Object = 2, Model = 4 }
    public enum Source { Scene = 0, File = 1, Procedural = 2 }
    public enum Method { Inherit = 0, Override = 1 }
    public enum Mode { Realistic = 0, Advanced = 1 }
    public enum IlluminationModel { BlinnShader = 0, MetalShader = 1 }
    public enum ChannelFlags { None = 0, UseDiffuse = 1, UseSpecular = 2, UseReflection = 4, UseOpacity = 8, UseBump = 16, UseRefraction = 32, UseNormalMap = 64, UseAll = 127 }

    public class Mapper
    {
        public Mapper() : this(Projection.Planar, Tiling.Tile, Tiling.Tile, AutoTransform.None, Matrix3d.Identity) { }
        public Mapper(Projection projection, Tiling uTiling, Tiling vTiling, AutoTransform autoTransform, Matrix3d transform)
        {
            Projection = projection; UTiling = uTiling; VTiling = vTiling; AutoTransform = autoTransform; Transform = transform;
        }
        public Projection Projection { get; set; }
        public Tiling UTiling { get; set; }
        public Tiling VTiling { get; set; }
        public AutoTransform AutoTransform { get; set; }
        public Matrix3d Transform { get; set; }
    }

    public abstract class MaterialTexture { }

    public class MaterialMap
    {
        public MaterialMap() : this(Source.Scene, null, 1.0, new Mapper()) { }
        public MaterialMap(Source source, MaterialTexture texture, double blendFactor, Mapper mapper)
        {
            Source = source; Texture = texture; BlendFactor = blendFactor; Mapper = mapper;
        }
        public Source Source { get; }
        public MaterialTexture Texture { get; }
        public double BlendFactor { get; }
        public Mapper Mapper { get; }
    }

    public class MaterialColor
    {
        public MaterialColor() : this(Method.Inherit, 1.0, new Autodesk.AutoCAD.Colors.EntityColor(0, 0, 0)) { }
        public MaterialColor(Method method, double factor, Autodesk.AutoCAD.Colors.EntityColor color) { Method = method; Factor = factor; Color = color; }
        public Method Method { get; }
        public double Factor { get; }
        public Autodesk.AutoCAD.Colors.EntityColor Color { get; }
    }

    public class MaterialDiffuseComponent
    {
        public MaterialDiffuseComponent(MaterialColor color, MaterialMap map) { Color = color; Map = map; }
        public MaterialColor Color { get; }
        public MaterialMap Map { get; }
    }

    public class MaterialRefractionComponent
    {
        public MaterialRefractionComponent(double index, MaterialMap map) { Index = index; Map = map; }
        public double Index { get; }
        public MaterialMap Map { get; }
    }
}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    // The graphics system has no devices here.
    public sealed class Manager
    {
        Manager() { }
    }
}
