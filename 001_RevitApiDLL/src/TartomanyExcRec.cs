/*
 * Holds a record read from a binary stream: an eccentricity kind, a triangle of three points,
 * per-corner offsets, a group number and reserved values. CalcTransform lifts each corner along
 * the region frame's Z and returns an orthonormal frame whose Z is the lifted triangle's normal.
 * CalcNormal keeps only that Z axis.
 */
using Autodesk.Revit.DB;
using System.IO;

namespace RevitApiDLL
{
    struct TartomanyExcRec     //BAZMUSRunitSetup.sas-ban               //runit  BeforInit:ESRec
    {
        internal eTartomanyExcentricitas RExc;       //:BYTE;
        internal Triang Rp;          //:Triang;
        internal XYZ Rv;            //:TVectorX;
        internal int RCsoport;   //:LongInt;
        internal byte RDummyByte;  //:Byte;
        internal int[] RDummy; //:Longint


        /// <summary>
        /// Fields are read in fixed stream order, and each one is consumed whatever its value.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RExc = (eTartomanyExcentricitas)reader.ReadByte(prefix, "RExc");
            reader.LogDebug($"{prefix}.RExc:{RExc}");
            Rp.Rp1 = new[] { reader.ReadDouble(prefix, "Rp.Rp1[0]"), reader.ReadDouble(prefix, "Rp.Rp1[1]"), reader.ReadDouble(prefix, "Rp.Rp1[2]") };
            Rp.Rp2 = new[] { reader.ReadDouble(prefix, "Rp.Rp2[0]"), reader.ReadDouble(prefix, "Rp.Rp2[1]"), reader.ReadDouble(prefix, "Rp.Rp2[2]") };
            Rp.Rp3 = new[] { reader.ReadDouble(prefix, "Rp.Rp3[0]"), reader.ReadDouble(prefix, "Rp.Rp3[1]"), reader.ReadDouble(prefix, "Rp.Rp3[2]") };
            Rv = reader.ReadXYZ(prefix, "Rv");
            RCsoport = reader.ReadInt32(prefix, "RCsoport");
            RDummyByte = reader.ReadByte(prefix, "RDummyByte");
            RDummy = new[] { reader.ReadInt32(prefix, "RDummy0"), reader.ReadInt32(prefix, "RDumm1"), reader.ReadInt32(prefix, "RDummy2"), reader.ReadInt32(prefix, "RDummy3") };
        }

        internal Matrix3x3 CalcTransform(Matrix3x3 regioMatrix)
        {

            var regionormal = regioMatrix.dirZ();
            var rp1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            var rp2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            var rp3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            // Rv gives one offset per corner, X for Rp1, Y for Rp2 and Z for Rp3; Rv (0, 0, 1)
            // lifts only the third corner, tilting the plane.
            rp1 = rp1.Add(regionormal.Multiply(Rv.X));
            rp2 = rp2.Add(regionormal.Multiply(Rv.Y));
            rp3 = rp3.Add(regionormal.Multiply(Rv.Z));

            Vector3 x = rp2.Subtract(rp1);
            Vector3 y = rp3.Subtract(rp1);
            x.Normalize();
            y.Normalize();
            regionormal = x.Cross(y);
            regionormal.Normalize();
            // Y is perpendicular to both the region Z and the new normal, along the line where the
            // planes meet; X completes the frame.
            y = regioMatrix.dirZ().Cross(regionormal);
            x = y.Cross(regionormal);
            x.Normalize();
            y.Normalize();
            return (new Matrix3x3(x, y, regionormal));
        }

        /// <summary>
        /// Normal of the offset plane, the Z axis of CalcTransform.
        /// </summary>
        internal Vector3 CalcNormal(Matrix3x3 regioMatrix) => CalcTransform(regioMatrix).dirZ();

    }

}
