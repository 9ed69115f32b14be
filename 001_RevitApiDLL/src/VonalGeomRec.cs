using System.IO;
using Autodesk.Revit.DB;
using axData;

namespace RevitApiDLL
{
    /// <summary>
    /// Line geometry of the import file. R1 and R2 index the owner's vertex list; an arc also has
    /// its centre RKp (m), the normal RNormV of its plane and its swept angle RAlfa (rad).
    /// </summary>
    public class VonalGeomRec
    {
        internal ImportFromAxis FOwner;
        internal eVonalGeomTip RVonalGeomTip;
        internal int R1;
        internal int R2;
        internal XYZ RKp;
        internal XYZ RNormV;
        internal double RAlfa;

        public VonalGeomRec(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }

        public VonalGeomRec(SzerkelemAdat szerkelem) : this(szerkelem.FOwner)
        {
        }

        internal XYZ Point1 => FOwner.FVertices[R1];
        internal XYZ Direction => (FOwner.FVertices[R2] - Point1).Normalize();

        public static VonalGeomRec CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version)
        {
            var result = new VonalGeomRec(importobj);
            result.LoadFromStream(reader, prefix, version);
            return result;
        }

        internal void LoadFromStream(BinaryReader reader, int version) => LoadFromStream(reader, "", version);

        /// <summary>
        /// The layout is the same for every type: type byte, R1, R2 (Int32), RKp, RNormV (three
        /// doubles each), RAlfa.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RVonalGeomTip = (eVonalGeomTip)reader.ReadByte(prefix, "RVonalGeomTip");
            R1 = reader.ReadInt32(prefix, "R1");
            R2 = reader.ReadInt32(prefix, "R2");
            RKp = reader.ReadXYZ(prefix, "RKp");
            RNormV = reader.ReadXYZ(prefix, "RNormV");
            RAlfa = reader.ReadDouble(prefix, "RAlfa");
        }
    }

    /// <summary>
    /// Reference of a member's local axes: a point, vector, axis or plane given by RV, or the
    /// angle RBeta. Layout: type byte, RV (three doubles), RBeta.
    /// </summary>
    internal class ReferenciaRec
    {
        internal eReferenciaTipus RTipus = eReferenciaTipus.RefNincs;
        internal XYZ RV;
        internal double RBeta;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RTipus = (eReferenciaTipus)reader.ReadByte(prefix, "RTipus");
            RV = reader.ReadXYZ(prefix, "RV");
            RBeta = reader.ReadDouble(prefix, "RBeta");
        }
    }

    /// <summary>
    /// Edge hinge of the import file, read as ElmentiCsuklo reads it.
    /// </summary>
    internal class AxElmentiCsuklo : ElmentiCsuklo
    {
        private AxElmentiCsuklo(ImportFromAxis importobj) : base(importobj)
        {
        }

        internal static AxElmentiCsuklo CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version)
        {
            var result = new AxElmentiCsuklo(importobj);
            result.LoadFromStream(reader, version);
            return result;
        }
    }

    internal class AxElmentiCsukloList : DataList<AxElmentiCsuklo>
    {
    }
}
