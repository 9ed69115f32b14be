// Stands in for the Revit API (RevitAPI.dll): affine transforms, frames and bounding boxes.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>p' = Origin + p.X·BasisX + p.Y·BasisY + p.Z·BasisZ.</summary>
    public class Transform : APIObject
    {
        Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) =>
            new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>Right-handed rotation by angle (radians) about the axis through point.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ point)
        {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            // Rodrigues: v' = v·c + (k×v)·s + k(k·v)(1 − c)
            Func<XYZ, XYZ> rotate = v => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            var rotation = new Transform(XYZ.Zero, rotate(XYZ.BasisX), rotate(XYZ.BasisY), rotate(XYZ.BasisZ));
            rotation.Origin = point - rotation.OfVector(point);
            return rotation;
        }

        public XYZ OfVector(XYZ vector) => BasisX * vector.X + BasisY * vector.Y + BasisZ * vector.Z;

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

        /// <summary>this ∘ right: applies right first, then this.</summary>
        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < 1.0e-12)
                    throw new InvalidOperationException("The transform is not invertible.");
                // The rows of the inverse of the matrix with columns X, Y, Z are (Y×Z, Z×X, X×Y) / det.
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det;
                XYZ r1 = BasisZ.CrossProduct(BasisX) / det;
                XYZ r2 = BasisX.CrossProduct(BasisY) / det;
                var inverse = new Transform(XYZ.Zero, new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z));
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }
    }

    public class Frame
    {
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
    }

    /// <summary>An axis-aligned box in the coordinates of Transform.</summary>
    public class BoundingBoxXYZ : APIObject
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
    }
}
