// Stand-in for the AutoCAD .NET API (AcDbMgd, Colors): AutoCAD colours (ACI / true colour / ByLayer / ByBlock) and transparency.
using System;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 0xC0, ByBlock = 0xC1, ByColor = 0xC2, ByAci = 0xC3, ByPen = 0xC4, Foreground = 0xC5, LayerOff = 0xC6, LayerFrozen = 0xC7, None = 0xC8 }

    public enum TransparencyMethod { ByLayer = 0, ByBlock = 1, ByAlpha = 2, ErrorValue = 3 }

    public struct Transparency
    {
        public Transparency(byte alpha) { Alpha = alpha; Method = TransparencyMethod.ByAlpha; }
        public Transparency(TransparencyMethod method) { Alpha = method == TransparencyMethod.ByAlpha ? (byte)255 : (byte)0; Method = method; }
        public byte Alpha { get; }
        public TransparencyMethod Method { get; }
        public bool IsByAlpha => Method == TransparencyMethod.ByAlpha;
        public bool IsByBlock => Method == TransparencyMethod.ByBlock;
        public bool IsByLayer => Method == TransparencyMethod.ByLayer;
        public static bool operator ==(Transparency a, Transparency b) => a.Method == b.Method && a.Alpha == b.Alpha;
        public static bool operator !=(Transparency a, Transparency b) => !(a == b);
        public override bool Equals(object o) => o is Transparency t && this == t;
        public override int GetHashCode() => ((int)Method << 8) | Alpha;
        public override string ToString() => IsByAlpha ? "(" + Alpha + ")" : Method.ToString();
    }

    public struct EntityColor
    {
        public EntityColor(ColorMethod method, short index) { ColorMethod = method; ColorIndex = index; Red = Green = Blue = 0; }
        public EntityColor(byte red, byte green, byte blue) { ColorMethod = ColorMethod.ByColor; ColorIndex = 0; Red = red; Green = green; Blue = blue; }
        public EntityColor(short index) : this(index == 0 ? ColorMethod.ByBlock : index == 256 ? ColorMethod.ByLayer : ColorMethod.ByAci, index) { }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public sealed class Color
    {
        Color(ColorMethod method, short index, byte r, byte g, byte b) { ColorMethod = method; ColorIndex = index; Red = r; Green = g; Blue = b; }

        public static Color FromColorIndex(ColorMethod method, short index)
        {
            if (method == ColorMethod.ByLayer) index = 256;
            else if (method == ColorMethod.ByBlock) index = 0;
            else if (method == ColorMethod.Foreground) index = 7;
            else if (method == ColorMethod.ByAci && index == 0) method = ColorMethod.ByBlock;
            else if (method == ColorMethod.ByAci && index == 256) method = ColorMethod.ByLayer;
            var c = AciToRgb(index);
            return new Color(method, index, c.R, c.G, c.B);
        }
        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, (short)RgbToAci(red, green, blue), red, green, blue);

        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);
        public EntityColor EntityColor => IsByColor ? new EntityColor(Red, Green, Blue) : new EntityColor(ColorMethod, ColorIndex);
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;
        public string Description => ToString();

        static readonly string[] names = { "red", "yellow", "green", "cyan", "blue", "magenta", "white" };
        public override string ToString()
        {
            switch (ColorMethod)
            {
                case ColorMethod.ByLayer: return "BYLAYER";
                case ColorMethod.ByBlock: return "BYBLOCK";
                case ColorMethod.ByColor: return Red + "," + Green + "," + Blue;
                case ColorMethod.None: return "None";
                default: return ColorIndex >= 1 && ColorIndex <= 7 ? names[ColorIndex - 1] : ColorIndex.ToString();
            }
        }
        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => ((int)ColorMethod << 24) ^ (Red << 16) ^ (Green << 8) ^ Blue ^ ColorIndex;
        public static bool operator ==(Color a, Color b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        public static bool operator !=(Color a, Color b) => !(a == b);

        // AutoCAD Color Index palette: 1-9 fixed, 10-249 hue rings (24 hues x 5 shades x full/pale), 250-255 greys.
        static readonly int[] fixedRgb = { 0x000000, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
        static readonly double[] shade = { 1.0, 0.8, 0.6, 0.5, 0.3 };
        internal static System.Drawing.Color AciToRgb(int i)
        {
            if (i <= 0 || i > 255) i = 7;
            if (i < 10) { int v = fixedRgb[i]; return System.Drawing.Color.FromArgb(v >> 16, (v >> 8) & 255, v & 255); }
            if (i >= 250) { int g = 51 + (int)Math.Round((i - 250) * 40.8); return System.Drawing.Color.FromArgb(g, g, g); }
            double h = (i / 10 - 1) * 15.0, val = shade[(i % 10) / 2], sat = i % 2 == 0 ? 1.0 : 0.5;
            double c = val * sat, x = c * (1 - Math.Abs(h / 60 % 2 - 1)), m = val - c, r = 0, gg = 0, b = 0;
            if (h < 60) { r = c; gg = x; } else if (h < 120) { r = x; gg = c; } else if (h < 180) { gg = c; b = x; }
            else if (h < 240) { gg = x; b = c; } else if (h < 300) { r = x; b = c; } else { r = c; b = x; }
            return System.Drawing.Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((gg + m) * 255), (int)Math.Round((b + m) * 255));
        }
        internal static int RgbToAci(byte r, byte g, byte b)
        {
            int best = 1; double bd = double.MaxValue;
            for (int i = 1; i < 256; i++)
            {
                var c = AciToRgb(i);
                double d = (c.R - r) * (c.R - r) + (c.G - g) * (c.G - g) + (c.B - b) * (c.B - b);
                if (d < bd) { bd = d; best = i; }
            }
            return best;
        }
    }
}
