using System;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// A point or direction of three doubles. It is a class, so copies share the data; Clone gives
    /// an independent copy. Methods named ...ToMe, Normalize, Negate and Move change this vector,
    /// the others return a new one.
    /// </summary>
    public class Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3()
        { }

        public Vector3(double _x, double _y, double _z)
        {
            x = _x; y = _y; z = _z;
        }

        public static Vector3 NullVector() => new Vector3();

        public void Create(double _x, double _y, double _z)
        {
            x = _x; y = _y; z = _z;
        }

        public Vector3 Clone() => new Vector3(x, y, z);

        /// <summary>
        /// 0 gives x, 1 gives y, anything else z.
        /// </summary>
        public double GetItem(int i) => i == 0 ? x : i == 1 ? y : z;

        public Vector3 Add(Vector3 v) => new Vector3(x + v.x, y + v.y, z + v.z);

        public void AddToMe(Vector3 v)
        {
            x += v.x; y += v.y; z += v.z;
        }

        public Vector3 Subtract(Vector3 v) => new Vector3(x - v.x, y - v.y, z - v.z);

        public void Move(double dx, double dy, double dz)
        {
            x += dx; y += dy; z += dz;
        }

        public Vector3 Multiply(double s) => new Vector3(x * s, y * s, z * s);

        /// <summary>
        /// Each component of the result is a row of the upper 3x3 block dotted with this vector,
        /// so with the axes in the rows it gives the components along the axes (see Matrix4x4).
        /// </summary>
        public Vector3 Multiply(Matrix4x4 m)
        {
            double[,] d = m.fData;
            return new Vector3(d[0, 0] * x + d[0, 1] * y + d[0, 2] * z,
                               d[1, 0] * x + d[1, 1] * y + d[1, 2] * z,
                               d[2, 0] * x + d[2, 1] * y + d[2, 2] * z);
        }

        public void Negate()
        {
            x = -x; y = -y; z = -z;
        }

        /// <summary>
        /// Scalar (dot) product; Product is the same.
        /// </summary>
        public double ScalarX(Vector3 v) => x * v.x + y * v.y + z * v.z;

        public double Product(Vector3 v) => ScalarX(v);

        /// <summary>
        /// Right-handed cross product: X.Cross(Y) is Z.
        /// </summary>
        public Vector3 Cross(Vector3 v) => new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);

        public double Length() => Math.Sqrt(x * x + y * y + z * z);

        public static double Distance(Vector3 a, Vector3 b) => a.Subtract(b).Length();

        /// <summary>
        /// Scales to unit length; a zero vector stays zero.
        /// </summary>
        public void Normalize()
        {
            double l = Length();
            if (l > 0) { x /= l; y /= l; z /= l; }
        }

        /// <summary>
        /// A normalised copy; this vector is left as it is.
        /// </summary>
        public Vector3 Normal
        {
            get
            {
                Vector3 result = Clone();
                result.Normalize();
                return result;
            }
        }

        /// <summary>
        /// This vector less its part along the plane normal n, e.g. (0,0,1) on the plane of normal
        /// (1,0,1) gives (-0.5,0,0.5). n need not be a unit vector.
        /// </summary>
        public Vector3 ProjectToPlaneN(Vector3 n) => Subtract(n.Multiply(ScalarX(n) / n.ScalarX(n)));

        public static explicit operator XYZ(Vector3 v) => new XYZ(v.x, v.y, v.z);

        public static explicit operator Vector3(XYZ p) => new Vector3(p.X, p.Y, p.Z);
    }
}
