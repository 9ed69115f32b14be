/*
 * Reads structural import records from a binary stream: surface regions, line hinges and supports,
 * each read field by field in the order the stream stores them. Each record keeps a reference to
 * the shared ImportFromAxis owner, and `RegioAdat` converts its outline to project coordinates as
 * the last step of loading. Region queries such as lowest point and slope depend on those
 * converted contours. A point-like support can be turned into a new column element whose foot
 * vertex is appended to the owner's shared vertex list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.REX.Framework;
using Section = RevitApiDLL.AxSection;

namespace RevitApiDLL
{
    class RegioAdat : ImportAdat
    {
        internal bool FIsWall;
        internal Matrix3x3 FMatrix;
        internal XYZ FKp;
        internal double FzKoord;
        internal double FVastagsag;
        internal Section FKontur;
        /// <summary>
        /// Stays -1 when no record has been loaded, and is overwritten by `LoadFromStream`
        /// otherwise.
        /// </summary>
        internal int FAnyagIndex = -1;
        internal bool FKulpontos;
        internal bool FValtVast;
        internal bool FBordas;
        internal bool FUreges;
        internal bool FKompozit;
        /// <summary>
        /// The five optional records below are created only when their matching flag is true in the
        /// stream, so each stays null when its flag is false.
        /// </summary>
        internal TartomanyExcRec FExcRec;
        internal TartomanyVastagsagRec FVastRec;
        internal BordasRegioRec FBordaRec;
        internal UregesRegioRec FUregRec;
        internal KompozitBordasRegioRec FKompozitRec;
        internal int FSzintIndex;
        internal int FRegioId = -1;
        /// <summary>
        /// Filled by `TransformToGlobal` at the end of `LoadFromStream`; the lowest and highest
        /// point queries read only these contours.
        /// </summary>
        internal CurveArrArray FGlobContours;
        /// <summary>
        /// Stays empty unless the region is embedded, the stream version is above 5, and the stream
        /// holds a non-empty value.
        /// </summary>
        internal string TamaszGuid = "";
        internal bool FAgyazott = false;

        /// <summary>
        /// Returns false for non-walls. For walls it returns true when the normal lies exactly
        /// along X or Y (within 1e-10), or when it is more than 0.01 away from both axes. It
        /// returns false in the narrow band between those cases, and also for a vertical normal,
        /// where both dot products are 0.
        /// </summary>
        internal bool JoSzogbenAlloFal()
        {
            if (!FIsWall) return false;
            Vector3 v = FMatrix.dirZ();
            XYZ normal = new XYZ(v.x, v.y, v.z);
            double toleranceToZero = Math.Abs(XYZ.BasisX.DotProduct(normal));
            double toleranceToPiPer2 = Math.Abs(XYZ.BasisY.DotProduct(normal));
            if ((Math.Abs(toleranceToZero - 1) < 1e-10 && Math.Abs(toleranceToPiPer2) < 1e-10) ||
                (Math.Abs(toleranceToPiPer2 - 1) < 1e-10 && Math.Abs(toleranceToZero) < 1e-10))
                return true;
            else if (Math.Abs(toleranceToZero - 1) > 0.01 && Math.Abs(toleranceToPiPer2) > 0.01 &&
                     Math.Abs(toleranceToPiPer2 - 1) > 0.01 && Math.Abs(toleranceToZero) > 0.01)
                return true;
            else
                return false;
        }

        internal bool IsHorizontal()
        {
            // The X and Y parts of the local Z direction must be near zero within 1e-5.
            Vector3 test = FMatrix.dirZ();
            return Math.Abs(test.x) < 1e-5 && Math.Abs(test.y) < 1e-5 && Math.Abs(test.z) - 1 < 1e-5;
        }

        void TransformToGlobal()
        {
            // Only the basis vectors of the inverse transform are used, so the translation part of
            // the project location is dropped. That rotation is combined with the region's own
            // matrix before the section is expanded at height `FzKoord`.
            Transform tr = Utils.GetProjectLocationTransform(FOwner.FActiveDocument);
            Transform invTr = tr.Inverse;
            Matrix3x3 matrix = new Matrix3x3(invTr.BasisX, invTr.BasisY, invTr.BasisZ);
            matrix = FMatrix.MatMatX(matrix);
            FGlobContours = FKontur.ContoursFromSection(matrix, FzKoord, false, 1);
        }

        /// <summary>
        /// Only the start point of each bound curve is tested. On ties the first point found wins,
        /// and the result is null when the contours hold no bound curve.
        /// </summary>
        internal XYZ GetLowestPoint()
        {
            double lowestZ = double.PositiveInfinity;
            XYZ lowestPoint = null;
            foreach (object o in FGlobContours)
            {
                foreach (XYZ p in from Curve curve in (CurveArray)o where curve.IsBound select curve.GetEndPoint(0))
                {
                    if (p.Z < lowestZ)
                    {
                        lowestPoint = p;
                        lowestZ = p.Z;
                    }
                }
            }
            return lowestPoint;
        }

        /// <summary>
        /// Mirrors `GetLowestPoint`: only start points of bound curves are checked, and the result
        /// is null when there are none.
        /// </summary>
        internal XYZ GetHighestPoint()
        {
            double highestZ = double.NegativeInfinity;
            XYZ highestPoint = null;
            foreach (object o in FGlobContours)
            {
                foreach (XYZ p in from Curve curve in (CurveArray)o where curve.IsBound select curve.GetEndPoint(0))
                {
                    if (p.Z > highestZ)
                    {
                        highestPoint = p;
                        highestZ = p.Z;
                    }
                }
            }
            return highestPoint;
        }

        /// <summary>
        /// The normal comes from the eccentric record when `FKulpontos` is set, and otherwise from
        /// the third row of `FMatrix`. A region facing up or down returns early with a horizontal
        /// plane through `FKp` and slope 0. Any other region gets the plane returned by
        /// intersecting its own plane with a horizontal plane through the lowest point.
        /// </summary>
        internal void CalcSlopeAndAxis(ref Plane plane, ref double slope, ref XYZ lowestPoint)
        {
            Vector3 normalVector = FMatrix.dirZ();
            if (FKulpontos)
                normalVector = FExcRec.CalcNormal(FMatrix);
            // This is computed before the early returns, so `lowestPoint` is filled for horizontal
            // regions as well.
            lowestPoint = GetLowestPoint();
            XYZ normal = new XYZ(FMatrix.fData[2, 0], FMatrix.fData[2, 1], FMatrix.fData[2, 2]);
            if (!FKulpontos)
            {
                if (Math.Abs(normalVector.z - 1) < 1e-5)
                {
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, FKp);
                    slope = 0;
                    return;
                }
                else if (Math.Abs(normalVector.z + 1) < 1e-5)
                {
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), FKp);
                    slope = 0;
                    return;
                }
            }
            else
                normal = new XYZ(normalVector.x, normalVector.y, normalVector.z);
            Plane plane1 = Plane.CreateByNormalAndOrigin(normal, FKp);
            Plane plane2 = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, lowestPoint);
            plane = RevitPlaneExtension.IntersectWith(plane1, plane2);
            // A vertical normal would divide by zero below, so the slope is reported as infinity
            // instead.
            if (Math.Abs(normal.Z) < 1e-5)
            {
                slope = double.PositiveInfinity;
                return;
            }
            // Slope is the horizontal length of the normal over its Z part. For example, normal
            // (0.6, 0, 0.8) gives 0.6 / 0.8 = 0.75.
            slope = Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y) / normal.Z;
        }

        internal RegioAdat(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }
        /// <summary>
        /// Fields must be read in exactly this order, because each read advances the stream. A
        /// skipped or extra read shifts every later value.
        /// </summary>
        internal void LoadFromStream(System.IO.BinaryReader reader, int version)
        {
            FIsWall = reader.ReadBoolean();
            FMatrix = new Matrix3x3();
            FMatrix.LoadFromStream(reader, version);
            FzKoord = reader.ReadDouble();
            FKp = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            FVastagsag = reader.ReadDouble();
            FAnyagIndex = reader.ReadInt32();
            FSzintIndex = reader.ReadInt32();
            FRegioId = reader.ReadInt32();
            // The module identifier exists only from version 3 onward, and it replaces the
            // inherited value only when it is non-empty.
            if (version >= 3)
            {
                string moduleGuid = Utils.ReadStreamStr(reader);
                if (!string.IsNullOrEmpty(moduleGuid)) AxisRevitWorkFlowGuid = moduleGuid;
            }
            FKontur = new Section();
            FKontur.LoadFromStream(reader, "", version, false);

            FKulpontos = reader.ReadBoolean();
            FValtVast = reader.ReadBoolean();
            FBordas = reader.ReadBoolean();
            FUreges = reader.ReadBoolean();
            FKompozit = reader.ReadBoolean();
            if (FKulpontos)
            {
                FExcRec = new TartomanyExcRec();
                FExcRec.LoadFromStream(reader, "", version);
            }
            if (FValtVast)
            {
                FVastRec = new TartomanyVastagsagRec();
                FVastRec.LoadFromStream(reader, "", version);
            }
            if (FBordas)
            {
                FBordaRec = new BordasRegioRec();
                FBordaRec.LoadFromStream(reader, "", version);
            }
            if (FUreges)
            {
                FUregRec = new UregesRegioRec();
                FUregRec.LoadFromStream(reader, "", version);
            }
            if (FKompozit)
            {
                FKompozitRec = new KompozitBordasRegioRec();
                FKompozitRec.LoadFromStream(reader, "", version);
            }
            FAgyazott = reader.ReadBoolean();
            // The embedded flag is always present, but its identifier string follows only in
            // versions above 5, and then only when the flag is true.
            if (version > 5)
            {
                if (FAgyazott)
                {
                    string snapGuid = Utils.ReadStreamStr(reader);
                    if (!string.IsNullOrEmpty(snapGuid)) TamaszGuid = snapGuid;
                }
            }
            // This must run last, because it needs the matrix, the Z coordinate and the outline
            // read above, plus `FOwner` from the constructor.
            TransformToGlobal();
        }
    }

    class ElmentiCsuklo
    {
        internal ImportFromAxis FOwner;
        internal int RegioIndex;
        internal VonalGeomRec GeomRec;
        /// <summary>
        /// Six stiffness components, each with a type and a value at the same index.
        /// </summary>
        internal RacsTipus[] MerevsegTipus = new RacsTipus[6];
        internal double[] MerevsegErtekek = new double[6];

        public ElmentiCsuklo(ImportFromAxis importobj)
        {
            FOwner = importobj;
            GeomRec = new VonalGeomRec(FOwner);
        }
        internal void LoadFromStream(System.IO.BinaryReader reader, int version)
        {
            RegioIndex = reader.ReadInt32();
            GeomRec.LoadFromStream(reader, version);
            // The stream interleaves the pairs as type then value for each of the six components,
            // rather than storing all six types followed by all six values.
            for (int i = 0; i < 6; i++)
            {
                MerevsegTipus[i] = (RacsTipus)reader.ReadInt32();
                MerevsegErtekek[i] = reader.ReadDouble();
            }
        }
    }

    class TamaszAdat
    {
        internal ImportFromAxis FOwner;
        internal TamaszTipus Tipus;
        internal int VonalIndex;
        internal int FeluletIndex1;
        internal int FeluletIndex2;
        internal int RegioIndex1;
        internal int RegioIndex2;
        internal int RefIndex;
        internal int RefX;
        /// <summary>
        /// Stays -1 unless a trieder support is read from a version 6 or later stream.
        /// </summary>
        internal int RefZ = -1;
        internal TalajParam Alapozas;
        internal AsszocGeomRec AsszocGeom;
        internal string AxisRevitWorkFlowGuid;
        internal int CspIndex = -1;

        public TamaszAdat(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }
        /// <summary>
        /// `CspIndex` and the type byte always come first, and the type decides which index fields
        /// follow. Support types not listed in the switch read no extra fields here.
        /// </summary>
        internal void LoadFromStream(System.IO.BinaryReader reader, int version)
        {
            CspIndex = reader.ReadInt32();
            Tipus = (TamaszTipus)reader.ReadByte();
            switch (Tipus)
            {
                case TamaszTipus.CsptRudlok:
                case TamaszTipus.CsptElrelativ:
                case TamaszTipus.ElmentiGlob:
                case TamaszTipus.ElmentiLok:
                case TamaszTipus.ElmentiRef:
                    VonalIndex = reader.ReadInt32();
                    FeluletIndex1 = reader.ReadInt32();
                    FeluletIndex2 = reader.ReadInt32();
                    RegioIndex1 = reader.ReadInt32();
                    RegioIndex2 = reader.ReadInt32();
                    // Older streams carry no reference index for line supports, so `RefIndex`
                    // keeps its previous value.
                    if (version >= 6)
                    {
                        RefIndex = reader.ReadInt32();
                    }
                    break;
                case TamaszTipus.CsptReferencia:
                    RefIndex = reader.ReadInt32();
                    break;
                case TamaszTipus.CsptTrieder:
                    if (version >= 6)
                    {
                        RefX = reader.ReadInt32();
                        RefZ = reader.ReadInt32();
                    }
                    break;
                default:
                    break;
            }
            // From version 6, the listed point, line and isolator types store a module identifier;
            // other types do not have one in the stream.
            if (version >= 6)
            {
                if (new TamaszTipus[] { TamaszTipus.CsptGlob, TamaszTipus.CsptRudlok, 
                    TamaszTipus.CsptElrelativ, TamaszTipus.CsptReferencia, TamaszTipus.CsptTrieder, 
                    TamaszTipus.Izolator, TamaszTipus.ElmentiLok, TamaszTipus.ElmentiGlob, 
                    TamaszTipus.ElmentiRef }.Contains(Tipus))
                {
                    string moduleGuid = Utils.ReadStreamStr(reader);
                    if (!string.IsNullOrEmpty(moduleGuid)) AxisRevitWorkFlowGuid = moduleGuid;
                }
            }
            // The associated geometry and the foundation parameters are read for every support
            // type, after the type-specific fields.
            AsszocGeom = new AsszocGeomRec();
            AsszocGeom.LoadFromStream(reader, "", version);
            Alapozas = new TalajParam();
            Alapozas.LoadFromStream(reader, "", version);
        }

        /// <summary>
        /// True for the five point-like support types; line supports and isolators are excluded.
        /// </summary>
        internal bool PontSzeru() =>
            Tipus == TamaszTipus.CsptRudlok
            || Tipus == TamaszTipus.CsptGlob
            || Tipus == TamaszTipus.CsptReferencia
            || Tipus == TamaszTipus.CsptElrelativ
            || Tipus == TamaszTipus.CsptTrieder;

        /// <summary>
        /// Builds a straight column element hanging down from the support vertex by the lower
        /// geometry's height. For example, vertex (10, 5, 3) with height 1.2 gives a foot point at
        /// (10, 5, 1.8). The result is null unless the support is point-like, its associated
        /// geometry is defined, and `CspIndex` is above 0, which also rules out the default -1.
        /// </summary>
        internal SzerkelemAdat AtalakitasSzerkelemme()
        {
            if (PontSzeru() && AsszocGeom.RDef && CspIndex > 0)
            {
                // `pt1` is the support vertex, and `pt2` is the foot point that is appended to the
                // owner's shared list below.
                var pt1 = FOwner.FVertices[CspIndex];
                var scaleZ = AsszocGeom.RAlsoGeom.RMagassag;
                var pt2 = pt1.Add(new XYZ(0, 0, -scaleZ));

                // The list grows by exactly one item, so the new foot point is always the last
                // vertex and its index is Length - 1, which R2 picks up below.
                FOwner.FVertices.Add(pt2);
                FOwner.FVertices[FOwner.FVertices.Length - 1] = pt2;
                var vonalRec = new VonalGeomRec(FOwner);
                vonalRec.R1 = CspIndex;
                vonalRec.RVonalGeomTip = eVonalGeomTip.VgtEgyenes;
                vonalRec.R2 = FOwner.FVertices.Length - 1;

                var szerkel = new SzerkelemAdat(FOwner);
                szerkel.FAnyagSz = AsszocGeom.RAlsoGeom.RAnyagIndex;
                szerkel.FSzelv1 = AsszocGeom.RAlsoGeom.RSzelvenyIndex;
                szerkel.FSzelv2 = AsszocGeom.RAlsoGeom.RSzelvenyIndex;
                // The element uses an identity local matrix and is flagged as a column that needs
                // a support placed under it.
                szerkel.FLokX = 1;
                szerkel.FIsColumn = true;
                szerkel.FVonalGeomRec = vonalRec;
                szerkel.FMatrix = new Matrix3x3(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
                szerkel.FKellTamaszAla = true;
                return szerkel;
            }
            else
            {
                return null;
            }
        }
    }
}
