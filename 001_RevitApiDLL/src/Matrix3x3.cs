using System;
using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// Rows 0–2 hold the local X, Y and Z axes, as in Matrix4x4 but without an origin. GlobToLoc
    /// dots a vector with each row; LocToGlob uses the transpose, which undoes it for orthonormal
    /// axes.
    /// </summary>
    public class Matrix3x3
    {
        internal readonly double[,] fData = new double[3, 3];

        internal Matrix3x3()
        { }

        internal Matrix3x3(Vector3 _X, Vector3 _Y, Vector3 _Z)
        {
            fData[0, 0] = _X.x; fData[0, 1] = _X.y; fData[0, 2] = _X.z;
            fData[1, 0] = _Y.x; fData[1, 1] = _Y.y; fData[1, 2] = _Y.z;
            fData[2, 0] = _Z.x; fData[2, 1] = _Z.y; fData[2, 2] = _Z.z;
        }

        internal Matrix3x3(XYZ _X, XYZ _Y, XYZ _Z) : this((Vector3)_X, (Vector3)_Y, (Vector3)_Z)
        { }

        internal static Matrix3x3 Identity()
        {
            return new Matrix3x3(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1));
        }

        /// <summary>
        /// The frame of three points: X runs from p0 toward p1, Z toward p2 made square to X, and
        /// Y = Z × X, so the axes are right-handed and orthonormal. The origin p0 is not kept.
        /// </summary>
        internal static Matrix3x3 CreateTrMatrix(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            Vector3 dx = p1.Subtract(p0);
            dx.Normalize();
            Vector3 dy = p2.Subtract(p0).Cross(dx);
            dy.Normalize();
            return new Matrix3x3(dx, dy, dx.Cross(dy));
        }

        /// <summary>
        /// Makes this the rotation by alfa radians about the axis, positive counter-clockwise
        /// when looking against the axis (right-hand rule): Z by π/2 turns X into Y.
        /// </summary>
        internal void CreateAsRotMat(Vector3 axis, double alfa)
        {
            Vector3 u = axis.Normal;
            double c = Math.Cos(alfa), s = Math.Sin(alfa), t = 1 - c;
            fData[0, 0] = c + u.x * u.x * t; fData[0, 1] = u.x * u.y * t - u.z * s; fData[0, 2] = u.x * u.z * t + u.y * s;
            fData[1, 0] = u.y * u.x * t + u.z * s; fData[1, 1] = c + u.y * u.y * t; fData[1, 2] = u.y * u.z * t - u.x * s;
            fData[2, 0] = u.z * u.x * t - u.y * s; fData[2, 1] = u.z * u.y * t + u.x * s; fData[2, 2] = c + u.z * u.z * t;
        }

        /// <summary>
        /// P turned about O by this rotation (see CreateAsRotMat).
        /// </summary>
        internal XYZ Rotate(XYZ O, XYZ P)
        {
            Vector3 v = (Vector3)(P - O);
            GlobToLoc(ref v);
            return O + (XYZ)v;
        }

        /// <summary>
        /// The matrix product this · m. Its LocToGlob first applies this one's LocToGlob and then
        /// m's.
        /// </summary>
        internal Matrix3x3 MatMatX(Matrix3x3 m)
        {
            Matrix3x3 res = new Matrix3x3();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    res.fData[i, j] = fData[i, 0] * m.fData[0, j] + fData[i, 1] * m.fData[1, j] + fData[i, 2] * m.fData[2, j];
            return res;
        }

        internal void GlobToLoc(ref Vector3 v)
        {
            v = new Vector3(fData[0, 0] * v.x + fData[0, 1] * v.y + fData[0, 2] * v.z,
                            fData[1, 0] * v.x + fData[1, 1] * v.y + fData[1, 2] * v.z,
                            fData[2, 0] * v.x + fData[2, 1] * v.y + fData[2, 2] * v.z);
        }

        internal void GlobToLoc(ref XYZ p)
        {
            p = GlobToLoc(p);
        }

        internal XYZ GlobToLoc(XYZ p)
        {
            Vector3 v = (Vector3)p;
            GlobToLoc(ref v);
            return (XYZ)v;
        }

        internal void LocToGlob(ref Vector3 v)
        {
            v = new Vector3(fData[0, 0] * v.x + fData[1, 0] * v.y + fData[2, 0] * v.z,
                            fData[0, 1] * v.x + fData[1, 1] * v.y + fData[2, 1] * v.z,
                            fData[0, 2] * v.x + fData[1, 2] * v.y + fData[2, 2] * v.z);
        }

        internal void LocToGlob(ref XYZ p)
        {
            Vector3 v = (Vector3)p;
            LocToGlob(ref v);
            p = (XYZ)v;
        }

        /// <summary>
        /// Checks each element against the identity to within 1e-5.
        /// </summary>
        internal bool IsIdentity()
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    if (Math.Abs((i == j ? 1.0 : 0.0) - fData[i, j]) >= 0.00001)
                        return false;
            return true;
        }

        public Vector3 dirX()
        {
            return new Vector3() { x = fData[0, 0], y = fData[0, 1], z = fData[0, 2] };
        }

        public Vector3 dirY()
        {
            return new Vector3() { x = fData[1, 0], y = fData[1, 1], z = fData[1, 2] };
        }

        public Vector3 dirZ()
        {
            return new Vector3() { x = fData[2, 0], y = fData[2, 1], z = fData[2, 2] };
        }

        /// <summary>
        /// Reads 9 doubles in row-major order, the order of fData. Version is not used here.
        /// </summary>
        public void LoadFromStream(BinaryReader Reader, int Version)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    fData[i, j] = Reader.ReadDouble();
        }

        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < 3; i++)
            {
                str += "( " + fData[i, 0] + " ; " + fData[i, 1] + " ; " + fData[i, 2] + " )";
            }
            return (base.ToString() + "=(" + str + ")");
        }
    }
}
