/*
 * Describes one drawing segment as either a straight line from SP to EP or a circular arc that
 * also has a centre CP, a start angle and a sweep. The constructor that runs sets Type, and Radius
 * derives the arc radius from the stored points.
 */
using System;
using System.Drawing;

namespace RevitApiDLL
{
    public class DrawLineGeomRec
    {
        public PointF SP = new PointF();
        public PointF EP = new PointF();
        public PointF CP = new PointF();
        public double StartAngle = 0.0;
        public double SweepAngle = 0.0;
        public LineType Type = LineType.Linear;
        public DrawLineGeomRec(PointF _SP, PointF _EP, PointF _CP, double _Start, double _Sweep)
        {
            SP.X = _SP.X; SP.Y = _SP.Y;
            EP.X = _EP.X; EP.Y = _EP.Y;
            CP.X = _CP.X; CP.Y = _CP.Y;
            StartAngle = _Start;
            SweepAngle = _Sweep;
            Type = LineType.Circular;
        }
        public DrawLineGeomRec(PointF _SP, PointF _EP)
        {
            SP.X = _SP.X; SP.Y = _SP.Y;
            EP.X = _EP.X; EP.Y = _EP.Y;
            Type = LineType.Linear;
        }
        /// <summary>
        /// Measures the distance from SP to CP, so SP (3,4) with CP (0,0) gives 5. Straight
        /// segments return 0.
        /// </summary>
        public float Radius()
        {
            if (Type == LineType.Circular)
            {
                float a = (SP.X - CP.X);
                float b = (SP.Y - CP.Y);
                return (float)Math.Sqrt(a * a + b * b);
            }
            return 0;
        }
    }
}
