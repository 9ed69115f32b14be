/*
 * Decodes reinforcement data from a binary stream: per-direction mesh descriptors, rebar shapes
 * and reinforcement items that refer to those shapes. TReinforcementShape.CreateFromStream reads
 * the common header (id, diameter, length, profile type) and returns a TStirrup or a TAnyRebar.
 * The caller must then call LoadFromStream on it to read the shape-specific rest, after which
 * Curves gives the Revit curves. TReinforcementItem reads its own fields, then a list of mapped
 * entries. Each entry is either an inline stirrup handed to Reinforcement or the id of an existing
 * shape, paired with an operator vector. Every read is sequential, so the order of calls must
 * match the stream exactly.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using static RevitApiDLL.REXWriter_Extension;


namespace RevitApiDLL
{
    /// <summary>
    /// Az új csak vasaslat adatokra vonatkozó megjelenítés vízszintes sort jelent
    /// 
    /// </summary>
    public struct TRegioRebarDescriptorSingleDirection
    {
        public MeshMainDir Direction;
        public bool isButtom;
        public double Diameter;
        public double Space;
        public eRebarType RebarType;

        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // Direction and RebarType are stored as single bytes and cast straight to their enums;
            // the cast does not check the value.
            Direction = (MeshMainDir)reader.ReadByte(prefix, "Direction");
            isButtom = reader.ReadBoolean(prefix, "isButtom");
            Diameter = reader.ReadDouble(prefix, "Diameter");
            Space = reader.ReadDouble(prefix, "Space");
            RebarType = (eRebarType)reader.ReadByte(prefix, "RebarType");
        }
    }
    /// <summary>
    /// Vasaltatási Tartomány rekord
    /// </summary>
    public class TRegioRebarDescriptor
    {
        /// <summary>
        /// Idegen kulcs = a Tartomány ID-e
        /// </summary>
        public int RebarDescriptorID;

        /// <summary>
        /// Igaz ha extra rúd
        /// </summary>
        public bool ExtraReinforcement;


        /// <summary>
        /// Irányonkénti vasalatot helye
        /// Kulcs a direction enun szöveges értéke
        /// </summary>
        public readonly Dictionary<string, TRegioRebarDescriptorSingleDirection>  RebarDescriptorDirections = new Dictionary<string, TRegioRebarDescriptorSingleDirection>();

        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // Reads the id and the extra flag before the direction dictionary, which must come
            // last.
            RebarDescriptorID = reader.ReadInt32(prefix, "RebarDescriptorID");
            ExtraReinforcement = reader.ReadBoolean(prefix, "ExtraReinforcement");
            // ReadDictionary is given a reader for each value and a key builder. Each entry is
            // keyed by "BOTTOM" or "TOP" followed by the direction's enum name, so one key exists
            // per surface and direction pair.
            reader.ReadDictionary(RebarDescriptorDirections, (BinaryReader _reader, string _prefix, int _version) => {
                TRegioRebarDescriptorSingleDirection result = new TRegioRebarDescriptorSingleDirection();
                result.LoadFromStream(reader, prefix, version);
                return result;
            }, D =>
            {
                return (D.isButtom ? "BOTTOM" : "TOP") + D.Direction.ToString();
            }, "RebarDescriptorDirectionList", version);
        }

    }


    public class TContourPoint
    {
        public TContourPoint()
        {

        }
        public TContourPoint(Vector3 P, TChamfer C)
        { 
            // Goes through SetPoint, which only assigns Point, so both constructors leave the same
            // state.
            SetPoint(P); 
            Chamfer = C; 
        }

        /// <summary>
        /// Contour point's coordinates. Only X and Y coordinates are valid.
        /// </summary>
        public Vector3 Point { get; set; }
        /// <summary>
        /// Chamfer type on the contour point.
        /// </summary>
        public TChamfer Chamfer { get; set; }
        
        
        /// <summary>
        /// Beállítja a pointert
        /// </summary>
        /// <param name="p">Beállítandó koordináták.</param>
        public void SetPoint(Vector3 p)
        {
            Point = p;
        }
        
    }

    /// <summary>
    /// Base for rebar shapes. Only the header fields are set here, and each subclass reads its own
    /// geometry in LoadFromStream and builds Curves from it.
    /// </summary>
    public abstract class TReinforcementShape : ImportAdat
    {
        public int ID;
        public double Diameter;
        public double Length;
        public eRebarProfilType RebarProfileType;
        
        public readonly List<TContourPoint> ContourPoints = new List<TContourPoint>();

        /// <summary>
        /// Filled by TStirrup.LoadFromStream as a normalized vector; nothing shown sets it for
        /// TAnyRebar.
        /// </summary>
        public  XYZ normal;
        
        protected TReinforcementShape(eRebarProfilType rebarProfileType)
        {
            this.RebarProfileType = rebarProfileType;
        }

        protected TReinforcementShape(eRebarProfilType rebarProfileType, double diameter, double length) : this(rebarProfileType)
        {
            this.Diameter = diameter;
            this.Length = length;
        }

        public static TReinforcementShape CreateFromStream(BinaryReader reader, string prefix, int version)
        {
            // The header is always read in this order: id, diameter, length, then one byte for the
            // profile type.
            int id = reader.ReadInt32(prefix, "id");
            double diameter = reader.ReadDouble(prefix, "diameter");
            double length = reader.ReadDouble(prefix, "length");
            eRebarProfilType rebarProfileType = (eRebarProfilType)reader.ReadByte(prefix, "rebarProfileType");
            // Only the Stirrup profile yields a TStirrup; every other byte value, including
            // unknown ones, yields a TAnyRebar. The geometry is not read here, so the caller must
            // call LoadFromStream next.
            if (rebarProfileType == eRebarProfilType.Stirrup)
            {
                return new TStirrup()
                {
                    RebarProfileType = rebarProfileType,
                    ID = id,
                    Diameter = diameter,
                    Length = length,
                };
            }
            else
            {
                return new TAnyRebar()
                {
                    RebarProfileType = rebarProfileType,
                    ID = id,
                    Diameter = diameter,
                    Length = length,
                };
            }

        }

        public abstract IList<Curve> Curves { get; }
        public abstract void LoadFromStream(BinaryReader reader, string prefix, int version);


    }

    public class TStirrup : TReinforcementShape
    {
        public double RoundingRadius;
        public double StirrupDiameter;
        public double stirrupLength;
        public double legLength;
        public bool doubleLoop;
        public readonly List<XYZ> Points = new List<XYZ>();
        public readonly List<XYZ> PlanPoints = new List<XYZ>();
        public readonly List<XYZ> TeklaPoints = new List<XYZ>();

        public TStirrup() : base(eRebarProfilType.Stirrup)
        {
        }

        public override void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // Each point is prefixed by a count. The Tekla points that follow carry a rounding
            // value each, but only the point is kept.
            int count = reader.ReadInt32(prefix, "pointsCount");
            for (int i = 0; i < count; i++)
            {
                Points.Add(reader.ReadXYZ(prefix, "Point[" + i.ToString() + "]"));
            }
            int teklaCount = reader.ReadInt32(prefix, "teklaPointsCount");
            for (int i = 0; i < teklaCount; i++)
            {
                XYZ p = reader.ReadXYZ(prefix, "p[" + i.ToString() + "]");
                double v = reader.ReadDouble(prefix, "rounding[" + i.ToString() + "]");
                TeklaPoints.Add(p);
            }

            // The normal is normalized on read, so later offsets along it move by whole units.
            normal = reader.ReadXYZ(prefix, "normal").Normalize();
            stirrupLength = reader.ReadDouble(prefix, "stirrupLength");
            StirrupDiameter = reader.ReadDouble(prefix, "StirrupDiameter");
            RoundingRadius = reader.ReadDouble(prefix, "RoundingRadius");
            legLength = reader.ReadDouble(prefix, "legLength");
            doubleLoop = reader.ReadBoolean(prefix, "doubleLoop");



            // The check runs only after every field has been read, so the stream has already moved
            // past the stirrup when this throws. Counts of zero or one are rejected.
            if (count < 2)
                throw new Exception("Stirrup must contains at least 2 points.");

            Vector3 p0 = (Vector3)Points[0], p1 = (Vector3)Points[1];

            Vector3 perpendicular = (Vector3)normal;

            // A local frame is built from the first two points and a third point one unit along
            // the normal from p0. p0's local z then gives the height of the stirrup plane.
            Matrix3x3 matrix = Matrix3x3.CreateTrMatrix(p0, p1, (Vector3)((XYZ)p0 + normal));
            matrix.GlobToLoc(ref p0);           // p0 in local coordinates of this normal
            double planZ = p0.z;

            // Each point keeps its in-plane local coordinates, but its local z is replaced by
            // planZ before mapping back. For example, a point 0.02 off the plane is moved onto it.
            // This makes PlanPoints coplanar even when Points are not.
            for (int i = 0; i < count; ++i)
            {
                Vector3 pp = (Vector3)Points[i];
                matrix.GlobToLoc(ref pp);    // point in local coordinates of this normal
                pp.z = planZ;
                matrix.LocToGlob(ref pp);    // planar point in global coordinates
                PlanPoints.Add((XYZ)pp);
            }
        }

        public override IList<Curve> Curves
        {
            get
            {
                List<Curve> list = new List<Curve>();

                bool lineMode = true;
                Curve currentCurve = null;
                int pointCountAfterCurve = 0;
                for (int i = 1; i < PlanPoints.Count; ++i)
                {
                    pointCountAfterCurve++;
                    if (lineMode)
                    {
                        // Each pair of neighbouring plan points becomes one bounded line, so n
                        // points give n-1 lines. Two coincident neighbours make Line.CreateBound
                        // throw.
                        currentCurve = Line.CreateBound(PlanPoints[i - 1], PlanPoints[i]);
                    }
                    else if (pointCountAfterCurve >= 2)
                    {
                        XYZ pM2 = PlanPoints[i - 2];
                        XYZ pM1 = PlanPoints[i - 1];
                        XYZ pM0 = PlanPoints[i];

                        XYZ v1 = pM2 - pM1;
                        XYZ v2 = pM0 - pM1;
                        double l1 = v1.GetLength();

                        XYZ middle = pM1 + (v1 + v2).Normalize() * l1;

                        currentCurve = Arc.Create(pM2, pM0, middle);
                    }
                    else
                    {
                        continue;   // e.g. first point of a curved line
                    }

                    list.Add( currentCurve );
                    pointCountAfterCurve = 0;
                }

                if (pointCountAfterCurve > 0)
                {
                    throw new FormatException("Wrong number of stirrup points in the curve.");
                }

                return list;
            }
        }
    }

    public class TAnyRebar : TReinforcementShape
    {
        public override IList<Curve> Curves 
        {
            // Returns the same list that LoadFromStream fills, so callers receive the live
            // collection, not a copy.
            get => _Curves;
        }
        
        private IList<Curve>  _Curves = new List<Curve>();

        public TAnyRebar() : base(eRebarProfilType.AnyRebar)
        {
        }

        protected TAnyRebar(eRebarProfilType rebarProfilType) : base(rebarProfilType)
        {
        }

        public override void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            int guidelineCount = reader.ReadInt32(prefix, "guidelineCount");
            for (int i = 0; i < guidelineCount; ++i)
            {
                // Guidelines are appended through the Curves getter. Because that getter returns
                // the backing list, the list keeps growing if LoadFromStream is called again.
                Curves.Add(this.ReadGuideline(reader, prefix + "Curves[" + i.ToString() + "]"));
            }


            int teklaCount = reader.ReadInt32(prefix, "teklaPointsCount");
            for (int i = 0; i < teklaCount; i++)
            {
                Vector3 p = reader.ReadVector3(prefix, "p[" + i.ToString() + "]");
                double v = reader.ReadDouble(prefix, "rounding");
            }

        }

        protected Curve ReadGuideline(BinaryReader reader, string prefix)
        {
            // Every guideline starts with its start point, end point and a type byte. Arcs and
            // ellipses then carry a centre, a normal and an angle.
            XYZ startPoint = reader.ReadXYZ(prefix, "startPoint");
            XYZ endPoint = reader.ReadXYZ(prefix, "endPoint");
            eCurveType curveType = (eCurveType)reader.ReadByte(prefix, "lineType");
            if (curveType == eCurveType.Line)
            {
                // A line uses only the two end points and needs nothing more from the stream.
                return Line.CreateBound(startPoint, endPoint);
            }
            else if ((curveType == eCurveType.Arc) || (curveType == eCurveType.Ellipse))
            {
                XYZ centralPoint = reader.ReadXYZ(prefix, "centerPoint");
                XYZ normal = reader.ReadXYZ(prefix, "normal").Normalize();
                double alpha = reader.ReadDouble(prefix, "alpha");
                // The radius is the distance from the start point to the centre. An ellipse is
                // read the same way and built as a circular arc.
                double radius = startPoint.Subtract(centralPoint).GetLength();

                XYZ delta = startPoint.Subtract(endPoint);

                // Start and end points within 0.01 of each other on every axis mean a closed
                // circle. It is built as a full arc from 0 to 2π in the plane through the centre
                // with the given normal.
                if ((Math.Abs(delta.X) < 0.01 && Math.Abs(delta.Y) < 0.01 && Math.Abs(delta.Z) < 0.01))
                {
                    return Arc.Create(Plane.CreateByNormalAndOrigin(normal, centralPoint), radius, 0, 2 * Math.PI);
                }


                XYZ v1 = startPoint.Subtract(centralPoint);
                XYZ v2 = endPoint.Subtract(centralPoint);
                // alpha above pi means the arc is longer than a half circle, so the midpoint is
                // put on the opposite side of the chord bisector. A half circle's radii cancel, so
                // its midpoint lies a quarter turn on about the normal.
                double vSgn = (alpha <= Math.PI) ? radius : -radius;
                // For example, with centre at the origin, start (1,0,0), end (0,1,0) and alpha
                // π/2, v is (0.707,0.707,0), so the point on the arc is (0.707,0.707,0). With
                // alpha 3π/2 it becomes (-0.707,-0.707,0), which selects the long way round.
                XYZ v = v1.Add(v2);
                v = (v.IsZeroLength() ? normal.CrossProduct(v1) : v).Normalize();
                XYZ pointOnArc = v.Multiply(vSgn).Add(centralPoint);

                try
                {
                    // The failure is rethrown as ArgumentException. Its message holds the three
                    // points, and the original exception is kept as the inner one.
                    return Arc.Create(startPoint, endPoint, pointOnArc);
                }
                catch (Exception ex)
                {
                    string formattedError = $"ReadGuideline Arc.Create(startPoint:{startPoint}, endPoint:{endPoint}, pointOnArc:{pointOnArc})";
                    throw new ArgumentException(formattedError, ex);
                }
            }
            else if (curveType == eCurveType.Bezier)
            {
                Vector3 intermediatePoint1 = reader.ReadVector3(prefix, "intermediatePoint1");
                Vector3 intermediatePoint2 = reader.ReadVector3(prefix, "intermediatePoint2");
                throw new ArgumentException();
            }
            // Any type byte other than line, arc, ellipse or Bezier ends in ArgumentException.
            throw new ArgumentException();
        }

        internal static bool CloseEnough(double value1, double value2, double acceptableDifference = 0.01)
        {
            // The bound is inclusive, with a default of 0.01. For example, 2.0 and 2.005 count as
            // close.
            return Math.Abs(value1 - value2) <= acceptableDifference;
        }
        internal static bool CloseEnough(Vector3 p1, Vector3 p2, double acceptableDifference = 0.01)
        {
            // Each axis is tested on its own, so this is a box test, not a distance test. For
            // example, (0,0,0) and (0.01,0.01,0.01) pass even though they are about 0.0173 apart.
            return 
                CloseEnough(p1.x, p2.x, acceptableDifference) && 
                CloseEnough(p1.y, p2.y, acceptableDifference) && 
                CloseEnough(p1.z, p2.z, acceptableDifference);
        }

    }

    public class TReinforcementItem
    {
        public int ID;
        /// <summary>
        /// Must be set before LoadFromStream whenever the stream holds an inline stirrup, because
        /// Add_Shape is called on it.
        /// </summary>
        public AxVasalasReteg Reinforcement { get; set; }
        public double Diameter { get; set; }
        public double Lenght { get; set; }
        public string MaterialQuality { get; set; }
        public int MaterialIndex { get; set; }
        public int ContourId { get; set; }
        public double crossSectionArea { get; set; }
        public eRebarRole rebarRole { get; set; }
        public eRebarSurface rebarSurface { get; set; }
        public bool IsXDirection { get; set; }
        public double position { get; set; }
        public eRebarType rebarType { get; set; }

        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // The fields are read in this fixed order, ending with the count of mapped entries.
            ID = reader.ReadInt32(prefix, "ID");
            MaterialQuality = reader.ReadString(prefix, "MaterialQuality");
            MaterialIndex = reader.ReadInt32(prefix, "MaterialIndex");
            ContourId = reader.ReadInt32(prefix, "ContourId");
            Diameter = reader.ReadDouble(prefix, "Diameter");
            crossSectionArea = reader.ReadDouble(prefix, "crossSectionArea");
            Lenght = reader.ReadDouble(prefix, "length");
            rebarRole = (eRebarRole)reader.ReadByte(prefix, "rebarRole");
            rebarSurface = (eRebarSurface)reader.ReadByte(prefix, "rebarSurface");
            IsXDirection = reader.ReadBoolean(prefix, "IsXDirection");
            position = reader.ReadDouble(prefix, "position");
            rebarType = (eRebarType)reader.ReadByte(prefix, "rebarType");
            int mappedCount = reader.ReadInt32(prefix, "mappedCount");
            for (int i = 0; i < mappedCount; ++i)
            {
                string item_prefix = $"{prefix}.mapped[{i}]";
                // The flag chooses between a stirrup stored inline and the id of a shape defined
                // elsewhere.
                bool isRecord = reader.ReadBoolean(item_prefix, "isRecord");
                int shapeId;
                if (isRecord)
                {
                    // The inline stirrup takes this item's diameter and length, starts with ID 0
                    // and then reads its own geometry from the stream.
                    TStirrup shape = new TStirrup()
                    {
                        ID = 0,
                        Diameter = Diameter,
                        Length = Lenght,
                    };
                    shape.LoadFromStream(reader, item_prefix, version);
                    Reinforcement.Add_Shape(shape);
                    // The id is read back from the shape after Add_Shape, so whatever ID the shape
                    // holds at that point is the one recorded.
                    shapeId = shape.ID;
                    reader.LogDebug($"{item_prefix}.rebarShapeId=>{shapeId} (auto generated)");
                }
                else
                {
                    shapeId = reader.ReadInt32(item_prefix, "rebarShapeId");
                }
                // Every mapped entry, inline or referenced, ends with an operator vector, which is
                // logged and stored with the shape id.
                XYZ operatorVector = reader.ReadXYZ(item_prefix, "OperatorVector");
                reader.LogDebug($"{item_prefix}.OperatorVector=>{operatorVector}");
                MappedItemList.Add((shapeId, operatorVector));
            }
        }

        /// <summary>
        /// Created with the object and never cleared, so calling LoadFromStream twice appends a
        /// second set of entries.
        /// </summary>
        public List<(int, XYZ)> MappedItemList = new List<(int, XYZ)>();

        public TReinforcementItem()
        {
        }

    }
}
