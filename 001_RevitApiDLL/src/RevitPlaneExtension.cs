/*
 * Computes where two planes meet and returns that line as a Revit Plane whose normal is the line's
 * direction.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    public static class RevitPlaneExtension
    {
        public static Logger Log = Logger.GetChannel("RevitPlaneExt.", eLogLevel.Info);

        /// <summary>
        /// Returns null when the normals are parallel or opposite, because such planes have no
        /// single line of intersection.
        /// </summary>
        public static Plane IntersectWith(this Plane plane1, Plane plane2)
        {
            XYZ normal1 = plane1.Normal;
            XYZ normal2 = plane2.Normal;
            XYZ origin1 = plane1.Origin;
            XYZ origin2 = plane2.Origin;

            if (normal1.IsAlmostEqualTo(normal2) || normal1.IsAlmostEqualTo(normal2.Negate())) return null;

            Vector3 n1 = new Vector3() { x = normal1.X, y = normal1.Y, z = normal1.Z };
            Vector3 n2 = new Vector3() { x = normal2.X, y = normal2.Y, z = normal2.Z };
            Vector3 lineDirection = n1.Cross(n2);
            // d1 and d2 are the constants of each plane written as n·p + d = 0, computed from the
            // plane's normal and origin.
            double d1 = -(n1.x * origin1.X + n1.y * origin1.Y + n1.z * origin1.Z) ;
            double d2 = -(n2.x * origin2.X + n2.y * origin2.Y + n2.z * origin2.Z);

            double n1n2 = n1.ScalarX(n2);
            double denom = 1 - n1n2 * n1n2;
            var top1 = n2.Multiply((d1 * n1n2 - d2) / denom);
            var top2 = n1.Multiply((d2 * n1n2 - d1) / denom);
            // top1 ends as the sum of both weighted normals plus lineDirection. The returned
            // origin keeps its X and Y and sets Z to 0.
            top1.AddToMe(top2);
            top1.AddToMe(lineDirection);
            
            return Plane.CreateByNormalAndOrigin(new XYZ(lineDirection.x, lineDirection.y, lineDirection.z), new XYZ(top1.x, top1.y, 0));
        }
    }
}
