using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// One boundary loop of a region or one face loop of a solid, with the kind of surface it
    /// bounds. Radii are in metres; Axis and Origin stay in feet and Origin is converted on
    /// writing.
    /// </summary>
    public class LoopRec
    {
        public CurveLoop Loop;
        public bool IsPlanar;
        public bool IsConic;
        public bool IsCylindrical;
        public bool IsTranslational;
        public bool IsUnknown;
        public bool IsHole;
        public double Radius_Con1;
        public double Radius_Con2;
        public double HalfAngle;
        public double Radius_Cyl;
        public XYZ Axis;
        public XYZ Origin;
        public Curve Curve_Rul1;
        public Curve Curve_Rul2;

        /// <summary>
        /// A planar loop; callers change the surface flags where the loop is curved.
        /// </summary>
        public static LoopRec Create(CurveLoop loop, bool isHole)
        {
            return new LoopRec { Loop = loop, IsHole = isHole, IsPlanar = true };
        }

        /// <summary>
        /// The points of the loop's curves in metres (see ElementData.GetCurvePoints); each curve
        /// leaves out its end, which is the next curve's start.
        /// </summary>
        public List<XYZ> GetPoints()
        {
            return Loop.SelectMany(curve => ElementData.GetCurvePoints(curve, false)).ToList();
        }

        /// <summary>
        /// Layout: the hole flag and the five surface flags, then the cone data (two radii, half
        /// angle, axis, origin), the cylinder data (radius, axis, origin) or the two ruling curves
        /// as their flags say, then the loop's curves.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
        {
            writer.WriteBoolean(IsHole, prefix, nameof(IsHole));
            writer.WriteBoolean(IsPlanar, prefix, nameof(IsPlanar));
            writer.WriteBoolean(IsConic, prefix, nameof(IsConic));
            writer.WriteBoolean(IsCylindrical, prefix, nameof(IsCylindrical));
            writer.WriteBoolean(IsTranslational, prefix, nameof(IsTranslational));
            writer.WriteBoolean(IsUnknown, prefix, nameof(IsUnknown));
            if (IsConic)
            {
                writer.WriteDouble(Radius_Con1, prefix, nameof(Radius_Con1));
                writer.WriteDouble(Radius_Con2, prefix, nameof(Radius_Con2));
                writer.WriteDouble(HalfAngle, prefix, nameof(HalfAngle));
            }
            if (IsCylindrical)
                writer.WriteDouble(Radius_Cyl, prefix, nameof(Radius_Cyl));
            if (IsConic || IsCylindrical)
            {
                writer.WriteXYZ(Axis, prefix, nameof(Axis));
                writer.WriteXYZ(Origin.AsMeter(), prefix, "Origin[m]");
            }
            if (IsTranslational)
            {
                Curve_Rul1.WriteToStream(writer, prefix + ".Curve_Rul1");
                Curve_Rul2.WriteToStream(writer, prefix + ".Curve_Rul2");
            }
            Loop.ToList().WriteToStream(writer, prefix + ".Loop");
        }
    }
}
