/*
 * Holds a thickness-variation record read from a binary stream: a variation kind, a triangle of
 * three points and per-corner offsets. CalcTransform builds the offset triangle's frame relative
 * to a region frame. GetSlope measures how far offsetting the corners tilts the triangle's plane.
 */
using Autodesk.Revit.DB;
using System;
using System.IO;

namespace RevitApiDLL
{
    struct TartomanyVastagsagRec      //ReTRec
    {
        internal eTartomanyVastagsagValtozas RValtozas;  //:BYTE;
        internal Triang Rp;             //:Triang;
        internal XYZ Rv;                //:TVectorX;
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RValtozas = (eTartomanyVastagsagValtozas)reader.ReadByte(prefix, "RValtozas");
            reader.LogDebug($"{prefix}.RValtozas:{RValtozas}");
            Rp.Rp1 = new[] { reader.ReadDouble(prefix, "Rp.Rp1[0]"), reader.ReadDouble(prefix, "Rp.Rp1[1]"), reader.ReadDouble(prefix, "Rp.Rp1[2]") };
            Rp.Rp2 = new[] { reader.ReadDouble(prefix, "Rp.Rp2[0]"), reader.ReadDouble(prefix, "Rp.Rp2[1]"), reader.ReadDouble(prefix, "Rp.Rp2[2]") };
            Rp.Rp3 = new[] { reader.ReadDouble(prefix, "Rp.Rp3[0]"), reader.ReadDouble(prefix, "Rp.Rp3[1]"), reader.ReadDouble(prefix, "Rp.Rp3[2]") };
            Rv = reader.ReadXYZ(prefix, "Rv");
        }

        internal Matrix3x3 CalcTransform(Matrix3x3 regioMatrix)
        {

            var regionormal = regioMatrix.dirZ();
            var rp1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            var rp2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            var rp3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            rp1 = rp1.Add(regionormal.Multiply(Rv.X));
            rp2 = rp2.Add(regionormal.Multiply(Rv.Y));
            rp3 = rp3.Add(regionormal.Multiply(Rv.Z));

            Vector3 dirX = rp2.Subtract(rp1);
            Vector3 dirY = rp3.Subtract(rp1);

            // The edge vectors are not normalized first; scaling them leaves the cross product's
            // direction unchanged, and the result is normalized after.
            regionormal = dirX.Cross(dirY);
            regionormal.Normalize();
            dirY = regioMatrix.dirZ().Cross(regionormal);
            dirX = dirY.Cross(regionormal);
            dirX.Normalize();
            dirY.Normalize();
            return (new Matrix3x3(dirX, dirY, regionormal));
        }

        /// <summary>
        ///0.p.Rp1 - 2.p.Rp1[2];
        ///0.p.Rp2 - 2.p.Rp2[2];
        ///0.p.Rp3 - 2.p.Rp3[2];
        ///0.p.Rp1 - 2.p.Rp1[2] + v;
        ///0.p.Rp2 - 2.p.Rp2[2] + v;
        ///0.p.Rp3 - 2.p.Rp3[2] + v;
        ///Módosult vastagság =
        /// ((Rp3 - Rp1 + v) x (Rp2 - Rp1 + v))/|(Rp3-Rp1 + v)| - ((Rp3 - Rp1) x (Rp2 - Rp1))/|(Rp3-Rp1)|
        /// Módosult vastagság = - ((Rp3 - Rp1) x (Rp2 - Rp1))/|(Rp3-Rp1)|
        /// </summary>
        public double GetSlope()
        {
            var rp1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            var rp2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            var rp3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            var prp21 = rp2.Subtract(rp1);
            var prp31 = rp3.Subtract(rp1);
            // Unlike CalcTransform, the corners are offset along the triangle's own normal rather
            // than a region axis.
            var normal = prp21.Cross(prp31).Normal;

            rp1 = rp1.Add(normal.Multiply(Rv.X));
            rp2 = rp2.Add(normal.Multiply(Rv.Y));
            rp3 = rp3.Add(normal.Multiply(Rv.Z));

            prp21 = rp2.Subtract(rp1);
            prp31 = rp3.Subtract(rp1);

            var normal2 = prp21.Cross(prp31).Normal;
            // |n × n2| over n·n2 is the tangent of the angle between the original and offset
            // planes, whatever the vector lengths. A near-perpendicular pair returns 0, and
            // opposite-facing normals give a negative result. Example: corners (0,0,0), (1,0,0),
            // (0,1,0) with Rv (0,1,0) lift the second corner by 1, so n2 lies along (-1,0,1) and
            // the slope is 1.
            var dotTest = normal2.Product(normal);
            if (Math.Abs(dotTest) < 0.001) return 0.0;
            return normal.Cross(normal2).Length() / dotTest;

        }
    }
}
