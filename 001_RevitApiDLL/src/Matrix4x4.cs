/*
 * Stores a coordinate frame as a 4x4 array of doubles and converts points between global
 * coordinates and that frame. Rows 0 to 2 hold the X, Y and Z axis vectors, and row 3 holds the
 * origin with 1.0 in its last cell; after either filling constructor, the fourth column of the
 * axis rows stays zero. GlobToLoc subtracts the origin and then multiplies by the matrix;
 * LocToGlob goes the other way, multiplying by the transpose and then adding the origin. dirX,
 * dirY and dirZ read the axis rows back, and LoadFromStream fills all sixteen cells from binary
 * data.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

#endregion

namespace RevitApiDLL
{
    public class Matrix4x4
    {
        /// <summary>
        /// Indexed as [row, column]. New arrays start at zero, so the parameterless constructor
        /// gives an all-zero matrix, not an identity.
        /// </summary>
        internal readonly double[,] fData = new double[4, 4];
        
        internal Matrix4x4()
        { }

        internal static Matrix4x4 Identity()
        {
            return new Matrix4x4(Matrix3x3.Identity(), XYZ.Zero);
        }

        internal Matrix4x4(XYZ _X, XYZ _Y, XYZ _Z, XYZ _Origin)
        {
            fData[0, 0] = _X.X; fData[0, 1] = _X.Y; fData[0, 2] = _X.Z;
            fData[1, 0] = _Y.X; fData[1, 1] = _Y.Y; fData[1, 2] = _Y.Z;
            fData[2, 0] = _Z.X; fData[2, 1] = _Z.Y; fData[2, 2] = _Z.Z;
            // The last column of the first three rows is left at zero; only the origin row gets
            // 1.0.
            fData[3, 0] = _Origin.X; fData[3, 1] = _Origin.Y; fData[3, 2] = _Origin.Z; fData[3, 3] = 1.0;
        }

        internal Matrix4x4(Matrix3x3 _M3, XYZ _Origin)
        {
            fData[0, 0] = _M3.fData[0, 0]; fData[0, 1] = _M3.fData[0, 1]; fData[0, 2] = _M3.fData[0, 2];
            fData[1, 0] = _M3.fData[1, 0]; fData[1, 1] = _M3.fData[1, 1]; fData[1, 2] = _M3.fData[1, 2];
            fData[2, 0] = _M3.fData[2, 0]; fData[2, 1] = _M3.fData[2, 1]; fData[2, 2] = _M3.fData[2, 2];
            fData[3, 0] = _Origin.X; fData[3, 1] = _Origin.Y; fData[3, 2] = _Origin.Z; fData[3, 3] = 1.0;
        }

        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < 4; i++)
            {
                str += "( " + fData[i, 0] + " ; " + fData[i, 1] + " ; " + fData[i, 2] + " ; " + fData[i, 3] + " )";
            }
            // base.ToString gives the type name, followed by the four rows in brackets.
            return (base.ToString() + "=(" + str + ")");
        }

        internal void GlobToLoc(ref IList<XYZ> _V)
        {
            // The negated origin is added to each point so the point is measured from the frame's
            // origin before being multiplied into the axes. Example: origin (10, 0, 0) and point
            // (12, 3, 0) give (2, 3, 0) before the multiplication.
            Vector3 rel = new Vector3() {x = -fData[3, 0], y = -fData[3, 1], z = -fData[3, 2] };
            for (int i = 0; i < _V.Count; i++)
            {
                Vector3 arg = new Vector3() {x = _V[i].X, y = _V[i].Y, z = _V[i].Z};
                arg.AddToMe(rel);
                arg = arg.Multiply(this);
                // Each element is replaced in the caller's list.
                _V[i] = new XYZ(arg.x, arg.y, arg.z);
            }

        }

        internal void GlobToLoc(ref XYZ _V)
        {
            Vector3 rel = new Vector3() { x = -fData[3, 0], y = -fData[3, 1], z = -fData[3, 2] };
            Vector3 arg = new Vector3() { x = _V.X, y = _V.Y, z = _V.Z };
            arg.AddToMe(rel);
            arg = arg.Multiply(this);
            _V = new XYZ(arg.x, arg.y, arg.z);
        }

        internal void LocToGlob(ref XYZ _V)
        {
            // Runs the steps of GlobToLoc in reverse order: first the multiplication by the
            // transpose, then the origin is added back.
            Matrix4x4 T = TransPose();
            Vector3 rel = new Vector3() { x = fData[3, 0], y = fData[3, 1], z = fData[3, 2] };
            Vector3 arg = new Vector3() { x = _V.X, y = _V.Y, z = _V.Z };
            arg = arg.Multiply(T);
            arg.AddToMe(rel);
            _V = new XYZ(arg.x, arg.y, arg.z);
        }

        internal Matrix4x4 TransPose()
        {
            Matrix4x4 res = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    res.fData[i, j] = fData[j, i];
                }
            }
            return res;
        }

        internal bool IsIdentity()
        {
            // All sixteen cells are checked against a tolerance of 0.00001, so the matrix counts
            // as identity only with unit axes along X, Y and Z, a zero origin and 1.0 in the last
            // cell. For example, 0.999995 on the diagonal still passes.
            return Math.Abs(1.0 - fData[0, 0]) < 0.00001
                   && Math.Abs(fData[0, 1]) < 0.00001
                   && Math.Abs(fData[0, 2]) < 0.00001
                   && Math.Abs(fData[0, 3]) < 0.00001
                   && Math.Abs(fData[1, 0]) < 0.00001
                   && Math.Abs(1.0 - fData[1, 1]) < 0.00001
                   && Math.Abs(fData[1, 2]) < 0.00001
                   && Math.Abs(fData[1, 3]) < 0.00001
                   && Math.Abs(fData[2, 0]) < 0.00001
                   && Math.Abs(fData[2, 1]) < 0.00001
                   && Math.Abs(1.0 - fData[2, 2]) < 0.00001
                   && Math.Abs(fData[2, 3]) < 0.00001
                   && Math.Abs(fData[3, 0]) < 0.00001
                   && Math.Abs(fData[3, 1]) < 0.00001
                   && Math.Abs(fData[3, 2]) < 0.00001
                   && Math.Abs(1.0 - fData[3, 3]) < 0.00001;
        }

        public Vector3 dirX()
        {
            return new Vector3() {x = fData[0, 0], y = fData[0, 1], z = fData[0, 2]};
        }

        public Vector3 dirY()
        {
            return new Vector3() {x = fData[1, 0], y = fData[1, 1], z = fData[1, 2]};
        }

        internal Vector3 dirZ()
        {
            return new Vector3() {x = fData[2, 0], y = fData[2, 1], z = fData[2, 2]};
        }

        public void LoadFromStream(BinaryReader Reader, int Version)
        {
            // Sixteen doubles, 128 bytes in all, are read row by row into the same [row, column]
            // layout; Version does not affect what is read.
            fData[0, 0] = Reader.ReadDouble();
            fData[0, 1] = Reader.ReadDouble();
            fData[0, 2] = Reader.ReadDouble();
            fData[0, 3] = Reader.ReadDouble();
            fData[1, 0] = Reader.ReadDouble();
            fData[1, 1] = Reader.ReadDouble();
            fData[1, 2] = Reader.ReadDouble();
            fData[1, 3] = Reader.ReadDouble();
            fData[2, 0] = Reader.ReadDouble();
            fData[2, 1] = Reader.ReadDouble();
            fData[2, 2] = Reader.ReadDouble();
            fData[2, 3] = Reader.ReadDouble();
            fData[3, 0] = Reader.ReadDouble();
            fData[3, 1] = Reader.ReadDouble();
            fData[3, 2] = Reader.ReadDouble();
            fData[3, 3] = Reader.ReadDouble();
        }
    }
}
