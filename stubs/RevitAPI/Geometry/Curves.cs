// Stands in for the Revit API (RevitAPI.dll): curves (lines and circular arcs), in internal units (feet).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A curve over the raw parameter range [GetEndParameter(0), GetEndParameter(1)].</summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Curves shorter than this cannot be made (1/256 ft).</summary>
        internal const double ShortCurveTolerance = 1.0 / 256.0;

        /// <summary>End points closer than this are one point.</summary>
        internal const double VertexTolerance = 0.0005;

        protected double startParameter, endParameter;

        public bool IsBound { get; protected set; } = true;

        public virtual bool IsClosed => false;

        /// <summary>
        /// Any index other than 0 is read as the end here, whereas Revit throws for an index that
        /// is not 0 or 1. GetEndPoint inherits this.
        /// </summary>
        public double GetEndParameter(int index) => index == 0 ? startParameter : endParameter;

        public XYZ GetEndPoint(int index) => PointAt(GetEndParameter(index));

        public XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? startParameter + parameter * (endParameter - startParameter) : parameter);

        public abstract double Length { get; }

        /// <summary>
        /// Every call returns a new Reference wrapping the curve itself, whereas in Revit a curve
        /// built in memory rather than taken from an element's geometry has a null Reference.
        /// </summary>
        public Reference Reference => new Reference(this);

        public abstract IList<XYZ> Tessellate();

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>Offsets by distance along tangent × referenceVector.</summary>
        public abstract Curve CreateOffset(double distance, XYZ referenceVector);

        /// <summary>The same curve run the other way.</summary>
        public abstract Curve CreateReversed();

        internal abstract XYZ PointAt(double parameter);
    }

    public class Line : Curve
    {
        Line(XYZ origin, XYZ direction, double length)
        {
            Origin = origin;
            Direction = direction;
            endParameter = length;
        }

        public XYZ Origin { get; }

        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small.");
            return new Line(endpoint1, (endpoint2 - endpoint1) / length, length);
        }

        public override double Length => endParameter;

        public override IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };

        public override Curve CreateTransformed(Transform transform) =>
            CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));

        public override Curve CreateOffset(double distance, XYZ referenceVector)
        {
            XYZ shift = Direction.CrossProduct(referenceVector).Normalize() * distance;
            return CreateBound(GetEndPoint(0) + shift, GetEndPoint(1) + shift);
        }

        public override Curve CreateReversed() => CreateBound(GetEndPoint(1), GetEndPoint(0));

        internal override XYZ PointAt(double parameter) => Origin + Direction * parameter;
    }

    /// <summary>
    /// A circular arc: Center + Radius·(cos t·XDirection + sin t·YDirection), t the raw parameter in radians;
    /// it runs counterclockwise about Normal = XDirection × YDirection. A sweep of 2π or more is a full,
    /// unbound circle.
    /// </summary>
    public class Arc : Curve
    {
        Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius < ShortCurveTolerance || endAngle <= startAngle)
                throw new ArgumentException("The arc is degenerate.");
            Center = center;
            Radius = radius;
            XDirection = xAxis.Normalize();
            YDirection = yAxis.Normalize();
            Normal = XDirection.CrossProduct(YDirection).Normalize();
            startParameter = startAngle;
            endParameter = endAngle;
            if (endAngle - startAngle >= 2 * Math.PI - 1.0e-9)
            {
                IsBound = false;
                startParameter = 0;
                endParameter = 2 * Math.PI;
            }
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal { get; }

        public override bool IsClosed => !IsBound;

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            new Arc(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        /// <summary>The arc from end0 through pointOnArc to end1.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc;
            XYZ axb = a.CrossProduct(b);
            double axbLength2 = axb.DotProduct(axb);
            if (axbLength2 < 1.0e-18 || end0.DistanceTo(end1) < ShortCurveTolerance)
                throw new ArgumentException("The points are collinear or coincide.");
            XYZ center = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(axb) / (2 * axbLength2);
            XYZ normal = (pointOnArc - end0).CrossProduct(end1 - pointOnArc).Normalize();
            XYZ xAxis = (end0 - center).Normalize();
            XYZ yAxis = normal.CrossProduct(xAxis);
            XYZ e = end1 - center;
            double endAngle = Math.Atan2(e.DotProduct(yAxis), e.DotProduct(xAxis));
            if (endAngle <= 0)
                endAngle += 2 * Math.PI;
            return new Arc(center, end0.DistanceTo(center), 0, endAngle, xAxis, yAxis);
        }

        public override double Length => Radius * (endParameter - startParameter);

        /// <summary>Points at most 10° apart, both ends included (a full circle repeats its first point).</summary>
        public override IList<XYZ> Tessellate()
        {
            double sweep = endParameter - startParameter;
            // The fixed 10° step is this stub's own. Revit picks tessellation points by its own
            // tolerance, so the number of points it returns for the same arc can differ.
            int count = Math.Max(2, (int)Math.Ceiling(sweep / (Math.PI / 18)));
            var points = new List<XYZ>(count + 1);
            for (int i = 0; i <= count; i++)
                points.Add(PointAt(startParameter + sweep * i / count));
            return points;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ xAxis = transform.OfVector(XDirection);
            return new Arc(transform.OfPoint(Center), Radius * xAxis.GetLength(), startParameter, endParameter,
                xAxis, transform.OfVector(YDirection));
        }

        public override Curve CreateOffset(double distance, XYZ referenceVector)
        {
            // tangent × Normal points away from the centre.
            double radius = Radius + (Normal.DotProduct(referenceVector) >= 0 ? distance : -distance);
            return new Arc(Center, radius, startParameter, endParameter, XDirection, YDirection);
        }

        public override Curve CreateReversed() =>
            new Arc(Center, Radius, -endParameter, -startParameter, XDirection, YDirection.Negate());

        internal override XYZ PointAt(double parameter) =>
            Center + (XDirection * Math.Cos(parameter) + YDirection * Math.Sin(parameter)) * Radius;
    }
}
