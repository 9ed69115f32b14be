/*
 * Holds one imported planar region, either a wall or another plane, read from a binary stream, and
 * turns its 2D contour into global Revit curves. CreateFromStream builds the object and calls
 * LoadFromStream. That method reads the fixed header fields and the contour, then reads each
 * optional record only when the flag read just before it is set, so the order of reads and the
 * version checks must match the stream exactly. As its last step, LoadFromStream fills
 * FGlobContours, which GetLowestPoint, GetHighestPoint and CalcSlopeAndAxis then scan. The plane's
 * orientation comes from FMatrix, or from FExcRec's transform when FKulpontos is set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Microsoft.VisualBasic;
using System;
using static RevitApiDLL.REXWriter_Extension;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// Axis vasalat adatok IMPORT esetén TAxisFelulet ligább verziója, mert itt nem csak falak lesznek
    /// 
    /// </summary>
    public class AxRegioAdat : ImportAdat
    {
        internal bool FIsWall;                                                  // igaz ha falhoz tartozik
        public Matrix3x3 FMatrix;                                           // síkhoz tart.transzformáció matrixa
        internal XYZ FKp;                                                 // főkötegpont
        internal double FzKoord;                                               // Síkmagasság m
        internal double FVastagsag;                                            // vastagság m
        internal AxSection FKontur;                                             // 2D kontúr
        internal bool FKulpontos;                                               // nincs olyan vasaltatási tartomány ahol ne ez lennel a kiindulási érték
        internal bool FValtVast;                                                // van vasaltatási tartomány ahol eltérő vastagságot kell figyelembe venni
        internal bool FBordas;                                                  // borda kell egyetlen síkra is, csak ezt a síkot kell legyártani, bordákkal
        internal bool FUreges;                                                  // van vasaltatási tartomány ahol ürges lemez van (pl szellőző csatlakozó)
        internal bool FKompozit;                                               // van vasaltatási tartomány amin belül kompozit borda található (lyukakat közrefogva)
        internal bool FAgyazott;                                               // a sík kiindulási pontja egy másik ami alapján illesztem, (pl gerinc illesztése) ha igaz akkor itt nincs illesztés
        internal TartomanyExcRec FExcRec;                                       // extra igény tartományok helye vasalásra   
        internal TartomanyVastagsagRec FVastRec;                                // vastagaág tartományok helye
        internal BordasRegioRec FBordaRec;                                      // egyszerű borda rekord összes közös adata
        internal UregesRegioRec FUregRec;                                       // ürges lemez rekord összes közös adata
        internal KompozitBordasRegioRec FKompozitRec;                           // kompozit borda lemez rekord adata
        internal int FSzintIndex;                                               // a sík a hozzá tartozó szint indexe
        /// <summary>
        /// Stays -1 unless LoadFromStream runs; a loaded object always holds the value read from
        /// the stream.
        /// </summary>
        internal int FAnyagIndex = -1;                                         // a sík a hozzá tartozó tervezési anyagminőségének az indexe
        internal int FRegioId = -1;                                            // a sík ID

        /// <summary>
        /// Stays empty unless the stream version is 6 or above, FAgyazott was read as true and the
        /// guid read after it is not empty.
        /// </summary>
        internal string TamaszGuid = "";
        // on project base line., Global not project relat.

        internal CurveArrArray FGlobContours;

        public AnalyticalPanel AnalyticalRepresentation { get; set; }

        [Obsolete("QRS")]
        public Transform GetTransForm()
        {
            // Each row of FMatrix becomes one basis vector: row 0 is the local X axis, row 1 the
            // local Y axis and row 2 the plane normal. The origin keeps Identity's zero, so the
            // result carries no translation.
            Transform result = Transform.Identity;
            result.BasisX = new XYZ(FMatrix.fData[0, 0], FMatrix.fData[0, 1], FMatrix.fData[0, 2]);
            result.BasisY = new XYZ(FMatrix.fData[1, 0], FMatrix.fData[1, 1], FMatrix.fData[1, 2]);
            result.BasisZ = new XYZ(FMatrix.fData[2, 0], FMatrix.fData[2, 1], FMatrix.fData[2, 2]);
            return result;
        }

        [Obsolete("QRS nem látom semmi értelmét, nincs is használva!")]
        internal bool JoSzogbenAlloFal()
        {
            // A region not marked as a wall is never treated as a right-angled wall.
            if (!FIsWall)
                return false;

            Vector3 normal = FMatrix.dirZ();
            XYZ normalXYZ = new XYZ(normal.x, normal.y, normal.z);
            // Dotting with the global X and Y axes gives the absolute X and Y components of the
            // normal, despite the sine and cosine names.
            double absSinoX = Math.Abs(XYZ.BasisX.DotProduct(normalXYZ));
            double absCoseY = Math.Abs(XYZ.BasisY.DotProduct(normalXYZ));
            // A normal exactly along X or along Y, within 1e-10, returns true. Otherwise the
            // result is true only when the normal is more than 0.01 away from both axes. For
            // example, the normal (0.995, 0.0999, 0) gives |x-1| = 0.005, so it returns false.
            if (Math.Abs(absSinoX - 1.0) < 0.0000000001 && Math.Abs(absCoseY) < 0.0000000001)
                return true;
            else if (Math.Abs(absCoseY - 1.0) < 0.0000000001 && Math.Abs(absSinoX) < 0.0000000001)
                return true;
            else
                return (Math.Abs(absSinoX - 1.0) > 0.01 && Math.Abs(absCoseY) > 0.01 && Math.Abs(absCoseY - 1.0) > 0.01 && Math.Abs(absSinoX) > 0.01);
        }

        internal bool IsHorizontal()
        {
            var normal = FMatrix.dirZ();
            // The X and Y components decide the result. For a unit normal, the Z test also holds,
            // so a downward normal (0,0,-1) counts as horizontal too.
            return (Math.Abs(normal.x) < 0.00001 && Math.Abs(normal.y) < 0.00001 && Math.Abs(normal.z) - 1.0 < 0.00001);
        }

        /// <summary>
        /// Elkészíti a globális koordinátákat a síkkontúrból, ameket a Revit-ben a 3-as síknak neveznek.
        /// </summary>
        private void TransformToGlobal()
        {
            /* 
             * Global változóba számolom ki hogy nem kell folyamatosan újra számolgatni. !!!
             */

            Transform toGlobal = Utils.GetProjectLocationTransform(FOwner.FActiveDocument).Inverse;

            // Combines the plane matrix with the basis of the inverted project location transform.
            // This places contours in Revit's global frame instead of the project frame. The
            // combined matrix holds only the three basis vectors.
            Matrix3x3 transformToUse = FMatrix.MatMatX(new Matrix3x3(toGlobal.BasisX, toGlobal.BasisY, toGlobal.BasisZ));
            // Builds the global curve loops from the 2D contour at height FzKoord. The result is
            // kept in FGlobContours so later point queries do not recompute it.
            FGlobContours = FKontur.ContoursFromSection(transformToUse, FzKoord, false, 1.0);
        }

        internal XYZ GetNormal()
        {
            // The third row of CalcTransform is the normal, so it follows FExcRec's orientation
            // whenever FKulpontos is set.
            return (XYZ)CalcTransform().dirZ();
        }

        /// <summary>
        /// Returns transform of this area based on if it exctreemepontos or not.
        /// </summary>
        /// <returns></returns>
        internal Matrix3x3 CalcTransform()
        {
            // Relies on FExcRec being present when FKulpontos is true. LoadFromStream creates
            // FExcRec only in that case, so the flag and the record stay in step.
            return FKulpontos ? FExcRec.CalcTransform(FMatrix) : FMatrix;
        }

        internal XYZ GetLowestPoint()
        {
            // Every curve of every loop is tessellated and the point with the smallest Z is kept.
            // Among equal heights the first one found wins. If there are no loops or points, the
            // method returns null.
            double lowestPointDistance = double.PositiveInfinity;
            XYZ lowestPoint = null;
            foreach (CurveArray c in FGlobContours)
            {
                foreach (Curve cc in c)
                {
                    foreach (XYZ point in cc.Tessellate())
                    {
                        // The null check makes the first tessellated point the starting candidate
                        // even before any comparison succeeds.
                        if (point.Z < lowestPointDistance || lowestPoint == null)
                        {
                            lowestPoint = point;
                            lowestPointDistance = point.Z;
                        }
                    }
                }
            }

            return lowestPoint;
        }

        internal XYZ GetHighestPoint()
        {
            // Mirrors GetLowestPoint: it keeps the tessellated point with the largest Z, the first
            // found on ties, and returns null when there are no points.
            double highestPointDistance = double.NegativeInfinity;
            XYZ highestPoint = null;
            foreach (CurveArray c in FGlobContours)
            {
                foreach (Curve cc in c)
                {
                    foreach (XYZ point in cc.Tessellate())
                    {
                        if (point.Z > highestPointDistance || highestPoint == null)
                        {
                            highestPoint = point;
                            highestPointDistance = point.Z;
                        }
                    }
                }
            }

            return highestPoint;
        }


        [Obsolete("QRS eleve miért a viszinteshez képest számol????, mert csak ezt tudja a revit Floor esetén.")]
        internal void CalcSlopeAndAxis(ref Plane plane, ref double slope, ref XYZ lowestPoint)
        {
            // Starts from FMatrix's normal and switches to FExcRec's normal when FKulpontos is
            // set.
            Vector3 normal = FMatrix.dirZ();

            if (FKulpontos)
            {
                normal = FExcRec.CalcTransform(FMatrix).dirZ();
            }

            // Needs FGlobContours already filled; the lowest point anchors the horizontal plane
            // used below.
            lowestPoint = GetLowestPoint();

            // For a region without FKulpontos, this is the same vector as normal, taken directly
            // from row 2 of FMatrix.
            XYZ normalXYZ = new XYZ(FMatrix.fData[2, 0], FMatrix.fData[2, 1], FMatrix.fData[2, 2]);

            if (!FKulpontos)
            {
                // not slanted
                if (Math.Abs(normal.z - 1.0) < 0.00001)
                {

                    // A region facing straight up, with normal z within 1e-5 of 1, gets a flat
                    // plane through FKp and slope 0.
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, FKp);
                    slope = 0.0;
                    return;
                }
                else if (Math.Abs(normal.z + 1.0) < 0.00001)
                {
                    // A region facing straight down gets the downward plane through FKp, also with
                    // slope 0.
                    plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), FKp);
                    slope = 0.0;
                    return;
                }
            }
            else
            {
                // With FKulpontos set, the flat-plane shortcuts are skipped, and the FExcRec
                // normal is used even when it is vertical.
                normalXYZ = new XYZ(normal.x, normal.y, normal.z);
            }

            Plane planeInSlopeDirection = Plane.CreateByNormalAndOrigin(normalXYZ, FKp);
            Plane planeHorizontal = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, lowestPoint);

            // The sloped plane through FKp and the horizontal plane through the lowest point are
            // both passed to IntersectWith. Its result is returned as plane.
            plane = RevitPlaneExtension.IntersectWith(planeInSlopeDirection, planeHorizontal);

            // A normal with no vertical part means a vertical plane. The slope is then reported as
            // positive infinity instead of dividing by zero.
            if (Math.Abs(normalXYZ.Z) < 0.00001)
            {
                slope = double.PositiveInfinity;
                return;
            }

            // The slope is the horizontal length of the normal divided by its Z part, which is the
            // tangent of the tilt. For example, the normal (0.6, 0, 0.8) gives 0.6 / 0.8 = 0.75. A
            // downward-tilted normal gives a negative slope.
            slope = Math.Sqrt(normalXYZ.X * normalXYZ.X + normalXYZ.Y * normalXYZ.Y) / normalXYZ.Z;
        }

        internal AxRegioAdat(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }

        /// <summary>
        /// The only caller shown of LoadFromStream. The object is fully loaded, including its
        /// global contours, before it is returned.
        /// </summary>
        public static AxRegioAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version, int _importIndex)
        {
            AxRegioAdat result = new AxRegioAdat(importobj);
            result.LoadFromStream(reader, prefix, version, _importIndex);
            return result;
        }



        internal void LoadFromStream(BinaryReader reader, string prefix, int version, int _importIndex)
        {
            // Stores the position of this region within the import, as passed in by the caller.
            IndexInImport = _importIndex;
            FIsWall = reader.ReadBoolean(prefix, "FIsWall");
            FMatrix = reader.ReadMatrix3x3(prefix, "FMatrix", 0);
            FzKoord = reader.ReadDouble(prefix, "FzKoord");
            FKp = reader.ReadXYZ(prefix, "FKp");
            FVastagsag = reader.ReadDouble(prefix, "FVastagsag");
            FAnyagIndex = reader.ReadInt32(prefix, "FAnyagIndex");
            FSzintIndex = reader.ReadInt32(prefix, "FSzintIndex");
            FRegioId = reader.ReadInt32(prefix, "FRegioId");

            // The guid exists only in version 3 and later streams, and an empty value leaves
            // AxisRevitWorkFlowGuid unchanged.
            if (version >= 3)
            {
                string guid = reader.ReadString(prefix, "guid");

                if (!String.IsNullOrEmpty(guid))
                {
                    AxisRevitWorkFlowGuid = guid;
                }
            }
            
            FKontur = new AxSection();
            // The contour is read with its own dotted prefix, and it must come right after the
            // header fields.
            FKontur.LoadFromStream(reader, prefix + ".FKontur", version, false);

            // extrák
            FKulpontos = reader.ReadBoolean(prefix, "FKulpontos");
            // All five flags are read together before any record. The records then follow in the
            // fixed order FExcRec, FVastRec, FBordaRec, FUregRec, FKompozitRec, each present only
            // when its flag is true.
            FValtVast = reader.ReadBoolean(prefix, "FValtVast");
            FBordas = reader.ReadBoolean(prefix, "FBordas");
            FUreges = reader.ReadBoolean(prefix, "FUreges");
            FKompozit = reader.ReadBoolean(prefix, "FKompozit");

            if (FKulpontos)
            {
                FExcRec = new TartomanyExcRec();
                FExcRec.LoadFromStream(reader, prefix + ".FExcRec", version);
            }

            if (FValtVast)
            {
                FVastRec = new TartomanyVastagsagRec();
                FVastRec.LoadFromStream(reader, prefix + ".FVastRec", version);
            }

            if (FBordas)
            {
                FBordaRec = new BordasRegioRec();
                FBordaRec.LoadFromStream(reader, prefix + ".FBordaRec", version);
            }

            if (FUreges)
            {
                FUregRec = new UregesRegioRec();
                FUregRec.LoadFromStream(reader, prefix + ".FUregRec", version);
            }

            if (FKompozit)
            {
                FKompozitRec = new KompozitBordasRegioRec();
                FKompozitRec.LoadFromStream(reader, prefix + ".FUregRec", version);

            }

            FAgyazott = reader.ReadBoolean(prefix, "FAgyazott");
            // Versions before 6 read only the FAgyazott flag. From version 6 on, a guid follows
            // only when FAgyazott is true, and it is copied only when not empty.
            if (version >= 6)
            {
                if (FAgyazott)
                {
                    string _guid = reader.ReadString(prefix, "guid");

                    if (!String.IsNullOrEmpty(_guid))
                    {
                        TamaszGuid = _guid;
                    }
                }

            }

            Utils.Trafo = null;
            // líadás végén áttranszformálom a kontúrt!
            TransformToGlobal();
        }
    }
}
