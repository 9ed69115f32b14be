// Stands in for the Revit API (RevitAPI.dll): points and vectors in internal units (feet).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Points and vectors are immutable: each operation returns a new XYZ, and a length under 1e-9
    /// counts as zero, so Normalize gives such a vector back unchanged.
    /// </summary>
    public class XYZ
    {
        const double Tolerance = 1.0e-9;

        public XYZ() { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double this[int index] => index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new ArgumentOutOfRangeException(nameof(index));

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
        public XYZ Divide(double value) => new XYZ(X / value, Y / value, Z / value);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < Tolerance ? new XYZ(X, Y, Z) : Divide(length);
        }

        public bool IsZeroLength() => GetLength() < Tolerance;

        /// <summary>Angle between the two vectors, 0..π.</summary>
        public double AngleTo(XYZ source) => Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));

        /// <summary>Angle from this vector to right, both projected to the plane of normal, counter-clockwise about normal, 0..2π.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, Tolerance);

        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
    }

    public class UV
    {
        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }
    }
}
