using Autodesk.Revit.DB;
using REX.Geometry;

namespace RevitApiDLL
{
    public static class PlaneExtension
    {
        /// <summary>
        /// Computes the intersection of plane1 with plane2.
        /// This method computes the intersection line between 2
        /// non parallel planes.
        /// For a parallel case it returns null.
        /// </summary>
        public static Plane IntersectWith(this Plane plane1, Plane plane2)
        {

            // Compute the intersection of 2 planes
            // (n1 matrix) * <x y z> = -d1
            // (n2 matrix) * <x y z> = -d2
            // To do so we need to find (n1)x(n2)
            // (n1)x(n2) = <v1 v2 v3> 

            XYZ normal1 = plane1.Normal;
            XYZ normal2 = plane2.Normal;
            XYZ origin1 = plane1.Origin;
            XYZ origin2 = plane2.Origin;

            // Check for parallel planes
            if (normal1.IsAlmostEqualTo(normal2) || normal1.IsAlmostEqualTo(normal2.Negate()))
                return null;

            Vector3 n1 = new Vector3() { x = normal1.X, y = normal1.Y, z = normal1.Z };
            Vector3 n2 = new Vector3() { x = normal2.X, y = normal2.Y, z = normal2.Z };

            // The cross product is the direction of the intersection line, and it becomes the
            // normal of the returned plane.
            Vector3 v = n1.Cross(n2);

            // Now compute the determinants
            double d1 = -(n1.x * origin1.X + n1.y * origin1.Y + n1.z * origin1.Z);
            double d2 = -(n2.x * origin2.X + n2.y * origin2.Y + n2.z * origin2.Z);

            // This is the square of the dot product of the two normals. The parallel check above
            // keeps 1 − value away from zero; for perpendicular normals the value is 0 and the
            // divisor is 1.
            double ScalarSquarePow = n1.ScalarX(n2);
            ScalarSquarePow *= ScalarSquarePow;
            Vector3 pt = n2.Multiply((d1 * n1.ScalarX(n2) - d2) / (1 - ScalarSquarePow));
            Vector3 pp = n1.Multiply((d2 * n1.ScalarX(n2) - d1) / (1 - ScalarSquarePow));
            pt.AddToMe(pp);

            // A point on the plane = s * plane normal + k * pt;
            pt.AddToMe(v);

            // The returned origin always has z = 0.
            return Plane.CreateByNormalAndOrigin(new XYZ(v.x, v.y, v.z), new XYZ(pt.x, pt.y, 0));
        }
    }
}
