/*
 * Reads one element's reinforcement record from a binary stream into an object graph.
 * TReinforcementFull reads the header and an optional parameter block, then one or more
 * TReinforcement layers. Each layer reads its contours, one stirrup or hairpin representation and
 * its rebars. Representations are kept in the layer's dictionary by ID; each TRebar either refers
 * to one by ID or registers an inline stirrup there under an unused random ID. Every read follows
 * the writer's field order, so no step can be skipped or reordered. LevelsData collects the
 * document's levels and writes them out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace RevitApiDLL
{
    /// <summary>
    /// One reinforcement layer. Every representation goes into ReinforcementRepresentations by ID,
    /// but only those added with local set are also listed in ReinforcementRepresentationIDs.
    /// Rebar-owned stirrups are therefore in the dictionary but not in the list.
    /// </summary>
    public class TReinforcement
    {
        public bool isBottomReinforcement { get; set; }
        public bool isColumn => isBottomReinforcement;
        public readonly Dictionary<int, TReinforcementRepesentation> ReinforcementRepresentations = new Dictionary<int, TReinforcementRepesentation>();
        public readonly List<int> ReinforcementRepresentationIDs = new List<int>();
        public readonly List<TRebar> Rebars = new List<TRebar>();
        public readonly List<TContour> Contours = new List<TContour>();
        public eElementType ElementType { get; protected set; }
        public TReinforcement(eElementType elemType)
        {
            ElementType = elemType;
        }
        /// <summary>
        /// Rejects null and any ID of zero or below, both with ArgumentNullException. A duplicate
        /// ID makes Dictionary.Add throw before the ID list is touched, so the two collections stay
        /// consistent.
        /// </summary>
        public void AddRepresentation(TReinforcementRepesentation representation, bool local = true)
        {
            if (representation == null)
                throw new ArgumentNullException();
            if (representation.ID <= 0)
                throw new ArgumentNullException("nem lehet 0");
            ReinforcementRepresentations.Add(representation.ID, representation);
            if (local)
                ReinforcementRepresentationIDs.Add(representation.ID);
        }

        #region helper methods
        internal int GetRepresentationsCout()
            => ReinforcementRepresentations.Count;

        static private readonly Random r = new();
        /// <summary>
        /// Draws from one static Random shared by all layers and retries until the value is not
        /// already a key. Each retry scans every entry with Any.
        /// </summary>
        internal int GetRandomId()
        {
            int randomId;
            do
            {
                randomId = r.Next(int.MaxValue);
            } while (ReinforcementRepresentations.Any((x) => x.Key == randomId));
            return randomId;
        }
        #endregion

        public void LoadFromStream(BinaryReader reader, int version)
        {
            // The leading Int64 is consumed only to move past it. When layers end is decided by
            // the record length in TReinforcementFull.LoadFromStream.
            long nextpos = reader.ReadInt64();
            isBottomReinforcement = reader.ReadBoolean();
            // Only region layers carry a contour block, so other element types must not
            // attempt to read it.
            if (ElementType == eElementType.Region)
            {
                int Contours_count = reader.ReadInt32();
                for (int i = 0; i < Contours_count; i++)
                {
                    TContour Contour = new TContour();
                    Contour.LoadFromStream(reader, "", version);
                }
            }
            ;
            // Representations are read before rebars because rebars refer to representation IDs.
            // GetRandomId can only avoid IDs already in the dictionary.
            Load_Representations(reader, version);

            int rebarlist_count = reader.ReadInt32();
            // Each rebar gets this layer as Reinforcement before loading, because its
            // LoadFromStream calls GetRandomId and AddRepresentation on it.
            for (int i = 0; i < rebarlist_count; i++)
            {
                (new TRebar()
                {
                    Reinforcement = this
                }).LoadFromStream(reader, version);
            }
        }
        /// <summary>
        /// Reads exactly one representation: an ID, diameter and length, then a flag that picks the
        /// body (true for a stirrup, false for a hairpin). The header values are set before the
        /// body is read, and the result is added as local.
        /// </summary>
        protected void Load_Representations(BinaryReader reader, int version)
        {
            int id = reader.ReadInt32();
            double diameter = reader.ReadDouble();
            double length = reader.ReadDouble();
            if (reader.ReadBoolean())
            {
                TStirrupRepresentation stirrup = new()
                {
                    ID = id,
                    Diameter = diameter,
                    length = length
                };
                stirrup.LoadFromStream(reader, version);
                AddRepresentation(stirrup);
            }
            else
            {
                THairpin hairpin = new THairpin()
                {
                    ID = id,
                    Diameter = diameter,
                    length = length
                };
                hairpin.LoadFromStream(reader, version);
                AddRepresentation(hairpin);
            }
        }
    }
    /// <summary>
    /// Index 0 of ReinforcementLayers is exposed as TopReinforcement and index 1 as
    /// BottomReinforcement. Each is null when the list is too short.
    /// </summary>
    public class TReinforcementFull : ImportAdat
    {
        public int ElementID;
        public eElementType ElemType { get; internal set; }
        public readonly List<TReinforcement> ReinforcementLayers = new List<TReinforcement>();
        public TReinforcement TopReinforcement
        {
            get
            {
                if (ReinforcementLayers.Count < 1)
                    return null;
                return ReinforcementLayers[0];
            }
        }
        public TReinforcement BottomReinforcement
        {
            get
            {
                if (ReinforcementLayers.Count < 2)
                    return null;
                return ReinforcementLayers[1];
            }
        }
        public readonly List<int> ContourReinforcementIds = new List<int>();
        public readonly List<int> ExtraReinforcementIds = new List<int>();

        //RParams
        public Matrix3x3 FMatrix;

        public double rRegioVastagsag;
        public bool rKellSzeges,
            rKellLyukerosites,
            rToldHosszSzabvSzerinti,
            rLehorgHosszSzabvSzerinti;

        public double rLyukerositoAtmero, rLH1, rLH2;

        public eLeszegesTipus rLeszegesPreferencia;
        public eNemEgyertelmuViselkedes rNemEgyertelmuViselkedes;
        public bool rKellZartKengyelHaRovid;
        public double rRovidArany;

        public readonly List<RLeszegesRec> rLeszegesek = new List<RLeszegesRec>();
        public eBeagyRegioKezeles rBeagyRegio_KNB,
            rBeagyRegio_BNK;
        public bool rFal;
        public eKengyelKialakitas rKengyelTipus;
        public bool rKengyelMindenkepp;
        public bool rKellTerbeliveTetel;
        public TReinforcementFull(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }
        public void LoadFromStream(BinaryReader reader, int version)
        {
            // startpos is taken before the Int64 length is read, so the record ends at startpos +
            // nextpos. For example, a record starting at 1000 with nextpos 400 ends at 1400.
            long startpos = reader.BaseStream.Position;
            long nextpos = reader.ReadInt64();
            int ObjVersion = reader.ReadInt32();
            // A stored 1 gives ElementID 0.
            ElementID = reader.ReadInt32() - 1;
            ElemType = (eElementType)reader.ReadByte();
            // Below ObjVersion 3 there is no parameter block, and those fields keep their
            // defaults.
            if (ObjVersion >= 3)
            {
                LoadReinforcementParams(reader, version);
            }
            // One layer is always read. Further layers follow while the position is before the
            // end, so in the example above they keep loading until the reader reaches 1400 or
            // beyond.
            TReinforcement TReinforcement = new TReinforcement(ElemType);
            TReinforcement.LoadFromStream(reader, version);
            ReinforcementLayers.Add(TReinforcement);
            while (reader.BaseStream.Position < startpos + nextpos)
            {
                TReinforcement = new TReinforcement(ElemType);
                TReinforcement.LoadFromStream(reader, version);
                ReinforcementLayers.Add(TReinforcement);
            }
        }

        private void LoadReinforcementParams(BinaryReader reader, int version)
        {
            // The order must match the writer byte for byte; adding, removing or reordering a read
            // shifts every later field.
            FMatrix = reader.ReadMatrix3x3();
            rRegioVastagsag = reader.ReadDouble();
            reader.ReadList(ContourReinforcementIds, (_reader, _prefix, _version) => _reader.ReadInt32(), "", version);
            reader.ReadList(ExtraReinforcementIds, (_reader, _prefix, _version) => _reader.ReadInt32(), "", version);

            rKellSzeges = reader.ReadBoolean();
            rKellLyukerosites = reader.ReadBoolean();
            rToldHosszSzabvSzerinti = reader.ReadBoolean();
            rLehorgHosszSzabvSzerinti = reader.ReadBoolean();

            rLyukerositoAtmero = reader.ReadDouble();
            rLH1 = reader.ReadDouble();
            rLH2 = reader.ReadDouble();

            rLeszegesPreferencia = (eLeszegesTipus)reader.ReadByte();
            rNemEgyertelmuViselkedes = (eNemEgyertelmuViselkedes)reader.ReadByte();
            rKellZartKengyelHaRovid = reader.ReadBoolean();
            rRovidArany = reader.ReadDouble();
            rBeagyRegio_KNB = (eBeagyRegioKezeles)reader.ReadByte();
            rBeagyRegio_BNK = (eBeagyRegioKezeles)reader.ReadByte();

            // Object initializer assignments run in textual order, so the member order below is
            // the stream order of each entry.
            reader.ReadList(rLeszegesek, (_reader, _prefix, _version) => new RLeszegesRec()
            {
                rVonalIndex = _reader.ReadInt32(),
                rKulsoPerem = _reader.ReadBoolean(),
                rEgyertelmu = _reader.ReadBoolean(),
                rKoriv = _reader.ReadBoolean(),
                rSP = _reader.ReadXYZ(),
                rEP = _reader.ReadXYZ(),
                rKP = _reader.ReadXYZ(),
                rNormV = _reader.ReadXYZ(),
                rRegioIndex = _reader.ReadInt32(),
                rTipus = (eLeszegesTipus)_reader.ReadByte(),
                rMasikVastagsaga = _reader.ReadDouble(),
                rMasikNorm = _reader.ReadXYZ(),
                rAnyagIrany = _reader.ReadXYZ(),
            }, "", version);
            rFal = reader.ReadBoolean();
            rKengyelTipus = (eKengyelKialakitas)reader.ReadByte();
            rKengyelMindenkepp = reader.ReadBoolean();
            rKellTerbeliveTetel = reader.ReadBoolean();
        }

        public void AddToLinear()
        {

        }


        /// <summary>
        /// Offsets p_1 by x along x_dir and y along y_dir, then adds z straight to Z rather than
        /// along a third direction. For example, p_1 (0,0,0) with x 2 along (1,0,0), y 3 along
        /// (0,1,0) and z 1 gives (2,3,1).
        /// </summary>
        private XYZ new_point(XYZ p_1, double x, double y, double z, XYZ x_dir, XYZ y_dir)
        {
            var help = p_1 + x * x_dir + y * y_dir;
            return new XYZ(help.X, help.Y, help.Z + z);
        }
        public void GenerateRC(Document Document)
        {

        }
    }
    public enum eRebareProfilType
    {
        Hairpin,
        Stirrup
    }
    public abstract class TReinforcementRepesentation : ImportAdat
    {
        public int ID;
        public double Diameter;
        public double length;
        public readonly List<TContourPoint> ContourPoints = new List<TContourPoint>();

        protected TReinforcementRepesentation()
        {
        }

        protected TReinforcementRepesentation(double diameter, double length) : this()
        {
            Diameter = diameter;
            this.length = length;
        }

        /// <summary>
        /// Does not fill this instance. It reads a whole representation (header, flag and body) and
        /// adds a new stirrup or hairpin to _reinforcement, using the same layout as
        /// TReinforcement.Load_Representations.
        /// </summary>
        public virtual void LoadFromStream(BinaryReader reader, int version, TReinforcement _reinforcement)
        {
            int id = reader.ReadInt32();
            double diameter = reader.ReadDouble();
            double length = reader.ReadDouble();
            if (reader.ReadBoolean())
            {
                var stirrup = new TStirrupRepresentation()
                {
                    ID = id,
                    Diameter = diameter,
                    length = length
                };
                stirrup.LoadFromStream(reader, version);
                _reinforcement.AddRepresentation(stirrup);
            }
            else
            {
                THairpin hairpin = new THairpin()
                {
                    ID = id,
                    Diameter = diameter,
                    length = length
                };
                hairpin.LoadFromStream(reader, version);
                _reinforcement.AddRepresentation(hairpin);
            }
        }
    }
    /// <summary>
    /// Stirrup representation of this layer model; the stirrup itself is read as TStirrup reads it.
    /// </summary>
    public class TStirrupRepresentation : TReinforcementRepesentation
    {
        public readonly TStirrup Stirrup = new TStirrup();

        /// <summary>
        /// Reads only the TStirrup body, so the caller must already have consumed the ID, diameter,
        /// length and flag. This overload is separate from the virtual three-argument one.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, int version) => Stirrup.LoadFromStream(reader, "", version);
    }

    public class THairpin : TReinforcementRepesentation
    {
        private enum eCurveType
        {
            Line, Arc, Ellipse, Bezier, Invalid
        }

        public List<Curve> Curves { get; private set; } = new List<Curve>();

        /// <summary>
        /// Guide curves come first, then contour points. Each point is three doubles plus an angle;
        /// the points are kept in ContourPoints, the angle is read only to keep the stream aligned.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, int version)
        {
            int guidelines_count = reader.ReadInt32();
            for (int i = 0; i < guidelines_count; i++)
            {
                Curves.Add(ReadGuideline(reader));
            }

            int contourpoints_count = reader.ReadInt32();
            for (int i = 0; i < contourpoints_count; i++)
            {
                Vector3 point = new(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                double angle = reader.ReadDouble();
                ContourPoints.Add(new TContourPoint(point, new TChamfer()));
            }
        }

        /// <summary>
        /// Each curve starts with two end points and a type byte counted in eCurveType order. Arc
        /// and Ellipse then read a centre, a normal and an angle, and both produce a Revit Arc.
        /// </summary>
        protected Curve ReadGuideline(BinaryReader reader)
        {
            XYZ p1 = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            XYZ p2 = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());

            eCurveType curveType = (eCurveType)reader.ReadByte();
            switch (curveType)
            {
                case eCurveType.Line:
                    return Line.CreateBound(p1, p2);
                case eCurveType.Arc:
                case eCurveType.Ellipse:
                    XYZ p = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                    XYZ normal = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                    normal.Normalize();
                    double angle = reader.ReadDouble();

                    // The radius is the distance from p1 to the centre p; p2's distance is not
                    // used.
                    double p1_side = p1.Subtract(p).GetLength();
                    XYZ v1 = p1.Subtract(p2);
                    // End points within 0.01 on every axis mean a closed curve, built as a full
                    // circle in the plane through p with the given normal.
                    if (Math.Abs(v1.X) < 0.01 &&
                        Math.Abs(v1.Y) < 0.01 &&
                        Math.Abs(v1.Z) < 0.01)
                    {
                        return Arc.Create(
                            Plane.CreateByNormalAndOrigin(normal, p),
                            p1_side, 0.0, 2.0 * Math.PI);
                    }
                    XYZ v2 = p1.Subtract(p);
                    XYZ v3 = p2.Subtract(p);

                    // The midpoint lies on the bisector of the end vectors at radius distance, and
                    // flips to the far side when the angle exceeds π. With p at the origin, p1
                    // (1,0,0) and p2 (0,1,0), an angle of π/2 gives (0.707,0.707,0), while 3π/2
                    // gives (-0.707,-0.707,0).
                    double dist = (angle <= Math.PI) ? p1_side : -p1_side;
                    // Opposite end vectors add up to zero for a half circle, whose midpoint then
                    // lies a quarter turn on about the normal.
                    var tmp = v2.Add(v3); tmp = (tmp.IsZeroLength() ? normal.CrossProduct(v2) : tmp).Normalize();
                    XYZ midpoints = tmp.Multiply(dist).Add(p);
                    Curve curve;
                    // If Arc.Create throws, an arc through the three unit axis points is returned
                    // instead of the exception.
                    try
                    {
                        curve = Arc.Create(p1, p2, midpoints);
                    }
                    catch (Exception)
                    {
                        curve = Arc.Create(new XYZ(1.0, 0.0, 0.0), new XYZ(0.0, 1.0, 0.0), new XYZ(0.0, 0.0, 1.0));
                    }
                    return curve;
                case eCurveType.Bezier:
                    // Bezier reads its two control points and then throws ArgumentException, as
                    // does any other type byte, including Invalid.
                    XYZ controllPoint1 = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                    XYZ controllPoint2 = new XYZ(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Values 0.004 apart match under the default tolerance; values 0.02 apart do not.
        /// </summary>
        internal static bool CloseEnough(double value1, double value2, double acceptableDifference = 0.01) => Math.Abs(value1 - value2) <= acceptableDifference;
        /// <summary>
        /// Each axis is compared on its own, so this is a box test: (0,0,0) and (0.008,0.008,0.008)
        /// match although they are about 0.014 apart.
        /// </summary>
        internal static bool CloseEnough(Vector3 p1, Vector3 p2, double acceptableDifference = 0.01)
            => CloseEnough(p1.x, p2.x, acceptableDifference) && CloseEnough(p1.y, p2.y, acceptableDifference) && CloseEnough(p1.z, p2.z, acceptableDifference);
    }
    /// <summary>
    /// Snapshot of every Level in the active document, taken once in the constructor.
    /// </summary>
    internal class LevelsData
    {
        private UIDocument fActiveDocument;
        public Level[] Levels;
        public LevelsData(UIDocument document)
        {
            fActiveDocument = document;
            FilteredElementCollector levels = new FilteredElementCollector(fActiveDocument.Document);
            ICollection<Element> levcoll = levels.OfClass(typeof(Level)).ToElements();
            Array.Resize(ref Levels, levcoll.Count());
            int levIndex = 0;
            foreach (Element element in levcoll)
            {
                Levels[levIndex] = element as Level;
                levIndex++;
            }
        }
        /// <summary>
        /// Writes an Int32 count, then each level through WriteToStream on ms. BinaryWriter passes
        /// the count straight to the stream, so it comes first. Disposing the writer would also
        /// close ms.
        /// </summary>
        public void WriteData(MemoryStream ms, VersionRec FileVersion)
        {
            var writer = new BinaryWriter(ms, System.Text.Encoding.Unicode);
            int count = Levels.Count();
            writer.Write(count);
            foreach (var item in Levels)
            {
                item.WriteToStream(ms, FileVersion);
            }
        }
    }
    struct RValue
    {
        internal string FileName;
        internal bool PreFabricated;
        internal string SymbolBaseName;
        internal StructuralType Type;
    }
    /// <summary>
    /// Equality compares all three fields.
    /// </summary>
    struct RKey
    {
        internal readonly int Sect1;
        internal readonly int Sect2;
        internal readonly StructuralType StructType;

        public RKey(StructuralType sType, int s1, int s2)
        {
            Sect1 = s1;
            Sect2 = s2;
            StructType = sType;
        }

        public override bool Equals(object obj)
        {
            // The is check also rejects null.
            if (!(obj is RKey))
                return false;

            RKey key = (RKey)obj;

            return Sect1 == key.Sect1 && Sect2 == key.Sect2 && StructType == key.StructType;
        }
    }
}
