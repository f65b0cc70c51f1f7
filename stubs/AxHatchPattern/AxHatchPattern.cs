// Stand-in for the ActiveX hatch pattern preview (AxHATCHPATTERNLib.AxHatchPattern, COM control):
// only the members that the project calls. It reads the named pattern from an AutoCAD .pat file
// ("path(name)") and draws its line families (angle, origin, offset, dashes) over the control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace AxHATCHPATTERNLib
{
    public class AxHatchPattern : Control
    {
        private string m_Pattern = "";
        private List<double[]> m_Lines = new List<double[]>();

        public AxHatchPattern() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true); }

        // 1 draws a single border line, 0 none.
        public int BorderStyle { get; set; }
        // Metric (acadiso.pat) or imperial units; the preview scales to fit either way.
        public bool Metric { get; set; }
        // How many repeats of the pattern fit across the smaller side of the control.
        public int AutoZoom { get; set; } = 1;

        // "file.pat(NAME)"; an empty string clears the preview.
        public string Pattern
        {
            get { return m_Pattern; }
            set { m_Pattern = value ?? ""; m_Lines = ReadPattern(m_Pattern); Invalidate(); }
        }

        private static List<double[]> ReadPattern(string pattern)
        {
            List<double[]> rt = new List<double[]>();
            int open = pattern.LastIndexOf('(');
            if (open < 0 || !pattern.EndsWith(")")) return rt;
            string file = pattern.Substring(0, open), name = pattern.Substring(open + 1, pattern.Length - open - 2).Trim();
            if (!File.Exists(file)) return rt;
            bool inside = false;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Split(';')[0].Trim();
                if (line.StartsWith("*"))
                {
                    if (inside) break;
                    inside = string.Equals(line.Substring(1).Split(',')[0].Trim(), name, StringComparison.OrdinalIgnoreCase);
                }
                else if (inside && line.Length > 0)
                {
                    string[] parts = line.Split(',');
                    double[] v = new double[parts.Length];
                    for (int i = 0; i < parts.Length; i++) double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                    if (v.Length >= 5) rt.Add(v);
                }
            }
            return rt;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            if (BorderStyle == 1) g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            if (m_Lines.Count == 0 || Width < 2 || Height < 2) return;
            // Repeat size: the largest line spacing or dash sequence of all families.
            double repeat = 0;
            foreach (double[] v in m_Lines)
            {
                double dash = 0;
                for (int i = 5; i < v.Length; i++) dash += Math.Abs(v[i]);
                repeat = Math.Max(repeat, Math.Max(Math.Abs(v[4]), dash));
            }
            if (repeat <= 0) repeat = 1;
            double scale = Math.Min(Width, Height) / (Math.Max(1, AutoZoom) * repeat);
            double w = Width / scale, h = Height / scale;
            g.SetClip(new Rectangle(1, 1, Width - 2, Height - 2));
            using (Pen pen = new Pen(ForeColor))
            {
                foreach (double[] v in m_Lines) DrawFamily(g, pen, v, scale, w, h);
            }
        }

        // One family: lines through origin + k * (dx along, dy across the direction), dashed by v[5..].
        private void DrawFamily(Graphics g, Pen pen, double[] v, double scale, double w, double h)
        {
            double a = v[0] * Math.PI / 180, ux = Math.Cos(a), uy = Math.Sin(a), nx = -uy, ny = ux;
            double ox = v[1], oy = v[2], dx = v[3], dy = v[4];
            double[,] corners = { { 0, 0 }, { w, 0 }, { 0, h }, { w, h } };
            double tmin = double.MaxValue, tmax = double.MinValue, smin = double.MaxValue, smax = double.MinValue;
            for (int c = 0; c < 4; c++)
            {
                double px = corners[c, 0] - ox, py = corners[c, 1] - oy;
                tmin = Math.Min(tmin, px * ux + py * uy); tmax = Math.Max(tmax, px * ux + py * uy);
                smin = Math.Min(smin, px * nx + py * ny); smax = Math.Max(smax, px * nx + py * ny);
            }
            int kmin = 0, kmax = 0;
            if (Math.Abs(dy) > 1e-9)
            {
                kmin = (int)Math.Floor(Math.Min(smin / dy, smax / dy)); kmax = (int)Math.Ceiling(Math.Max(smin / dy, smax / dy));
                if (kmax - kmin > 2000) return;
            }
            double len = 0;
            for (int i = 5; i < v.Length; i++) len += Math.Abs(v[i]);
            for (int k = kmin; k <= kmax; k++)
            {
                double bx = ox + k * (dx * ux + dy * nx), by = oy + k * (dx * uy + dy * ny);
                double tlo = tmin - k * dx, thi = tmax - k * dx; // visible part of the line, measured from its base point
                if (len <= 0) { Segment(g, pen, bx, by, ux, uy, tlo, thi, scale, h); continue; }
                double t = Math.Floor(tlo / len) * len;
                int n = 0;
                while (t < thi && n++ < 10000)
                {
                    for (int i = 5; i < v.Length; i++)
                    {
                        double d = Math.Abs(v[i]);
                        if (v[i] >= 0) Segment(g, pen, bx, by, ux, uy, t, t + Math.Max(d, 1 / scale), scale, h);
                        t += d;
                    }
                }
            }
        }

        private static void Segment(Graphics g, Pen pen, double bx, double by, double ux, double uy, double t0, double t1, double scale, double h)
        {
            g.DrawLine(pen, (float)((bx + t0 * ux) * scale), (float)((h - (by + t0 * uy)) * scale),
                (float)((bx + t1 * ux) * scale), (float)((h - (by + t1 * uy)) * scale));
        }
    }
}
