/*
 * Holds one edge of a section outline. The edge is either a straight line from SP to EP or a
 * circular arc around CP, with StartAngle and SweepAngle in degrees. SectionData builds lists of
 * these edges, and DrawPolygon turns each list into a GraphicsPath.
 */
using System;
using System.Drawing;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class DrawLineGeomRec
    {
        public PointF SP;
        public PointF EP;
        public PointF CP;
        public double StartAngle;
        public double SweepAngle;
        public LineType Type;

        public DrawLineGeomRec(PointF _SP, PointF _EP, PointF _CP, double _Start, double _Sweep)
        {
            SP.X = _SP.X;
            SP.Y = _SP.Y;
            EP.X = _EP.X;
            EP.Y = _EP.Y;
            CP.X = _CP.X;
            CP.Y = _CP.Y;
            StartAngle = _Start;
            SweepAngle = _Sweep;
            Type = LineType.Circular;
        }

        public DrawLineGeomRec(PointF _SP, PointF _EP)
        {
            SP.X = _SP.X;
            SP.Y = _SP.Y;
            EP.X = _EP.X;
            EP.Y = _EP.Y;
            Type = LineType.Linear;
        }

        /// <summary>
        /// The radius is measured from CP to SP only, so EP must lie on the same circle. Linear
        /// segments report 0.
        /// </summary>
        public float Radius()
        {
            if (Type == LineType.Circular)
            {
                float f1 = SP.X - CP.X;
                float f2 = SP.Y - CP.Y;
                return (float)Math.Sqrt(f1 * f1 + f2 * f2);
            }
            return 0;
        }
    }
}
