// Stands in for the Revit API (RevitAPI.dll): planes.
using System;

namespace Autodesk.Revit.DB
{
    public class Surface : APIObject { }

    /// <summary>A plane through Origin, spanned by the unit vectors XVec and YVec; Normal = XVec × YVec.</summary>
    public class Plane : Surface
    {
        Plane(XYZ origin, XYZ xVec, XYZ yVec)
        {
            Origin = origin;
            XVec = xVec.Normalize();
            YVec = yVec.Normalize();
            Normal = XVec.CrossProduct(YVec).Normalize();
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            // Any X direction in the plane will do; take the world axis least aligned with the normal.
            XYZ xVec = Math.Abs(n.Z) < 0.9
                ? XYZ.BasisZ.CrossProduct(n).Normalize()
                : (XYZ.BasisX - n * n.X).Normalize();
            return new Plane(origin, xVec, n.CrossProduct(xVec));
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ xVec = (point2 - point1).Normalize();
            XYZ normal = xVec.CrossProduct(point3 - point1);
            if (normal.IsZeroLength())
                throw new ArgumentException("The points are collinear.");
            return new Plane(point1, xVec, normal.Normalize().CrossProduct(xVec));
        }

        /// <summary>Projects the point onto the plane: uv are its plane coordinates, distance its distance.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ d = point - Origin;
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = Math.Abs(d.DotProduct(Normal));
        }
    }
}
