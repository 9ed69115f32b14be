// Stands in for REX's content generator (REX.ContentGeneratorLT.dll): the contour of a parametric section.
using System.Collections.Generic;
using System.Linq;

namespace REX.ContentGenerator.Geometry
{
    public class ContourPoint
    {
        public ContourPoint(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public double x { get; }
        public double y { get; }
        public double z { get; }
        public static ContourPoint operator *(ContourPoint p, double f) => new ContourPoint(p.x * f, p.y * f, p.z * f);
    }

    /// <summary>One closed loop of a section contour.</summary>
    public class ContourCont
    {
        internal List<ContourPoint> Points = new List<ContourPoint>();

        /// <summary>The loop's points; closed repeats the first point at the end.</summary>
        public List<ContourPoint> GetPointList(bool closed)
        {
            var res = new List<ContourPoint>(Points);
            if (closed && res.Count > 0) res.Add(res[0]);
            return res;
        }
    }

    public class Contour_Section
    {
        private double _dx, _dy;

        internal Contour_Section(List<ContourCont> shape, double dx, double dy)
        {
            Shape = shape;
            _dx = dx;
            _dy = dy;
        }

        public List<ContourCont> Shape { get; }

        /// <summary>
        /// Insertion point, rotation, offset of the section's centre from the contour's origin, skew and scale;
        /// the contour is only ever placed and moved, so rotation and skew stay 0 and the scales 1.
        /// </summary>
        public void GetGeometryParams(out double x0, out double y0, out double rot, out double dx, out double dy,
            out double skewX, out double skewY, out double scaleX, out double scaleY)
        {
            x0 = y0 = rot = skewX = skewY = 0;
            dx = _dx;
            dy = _dy;
            scaleX = scaleY = 1;
        }

        /// <summary>Moves every loop, and the centre with it.</summary>
        public void Translate(double dx, double dy)
        {
            foreach (var c in Shape)
                c.Points = c.Points.Select(p => new ContourPoint(p.x + dx, p.y + dy, p.z)).ToList();
            _dx += dx;
            _dy += dy;
        }
    }
}
