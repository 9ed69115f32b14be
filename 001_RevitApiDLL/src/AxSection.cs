using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using axData;

namespace RevitApiDLL
{
    /// <summary>
    /// Section of the import file: the name and the section record (entries of the section list
    /// only), then the contour polygons in the section plane, in metres. A region outline is the
    /// same record without the head.
    /// </summary>
    public class AxSection
    {
        internal string Name = "";
        internal RSzelvenyRec Szelvenyrec;
        internal readonly List<Polygon> Kontur = new List<Polygon>();

        public static AxSection CreateFromStream(BinaryReader reader, string prefix, int version, bool szelveny)
        {
            var result = new AxSection();
            result.LoadFromStream(reader, prefix, version, szelveny);
            return result;
        }

        /// <summary>
        /// Layout: name and section record when szelveny, then an Int32 polygon count and the
        /// polygons.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version, bool szelveny)
        {
            if (szelveny)
            {
                Name = reader.ReadString(prefix, "Name");
                Szelvenyrec.LoadFromStream(reader, prefix + ".Szelvenyrec", version);
            }
            int count = reader.ReadInt32(prefix, "PolygonCount");
            for (int i = 0; i < count; i++)
            {
                var polygon = new Polygon();
                polygon.LoadFromStream(reader, $"{prefix}.Polygon[{i}]", version);
                Kontur.Add(polygon);
            }
        }

        /// <summary>
        /// One CurveArray per polygon. A local point (x, y, z) goes to the global frame through
        /// matrix (null: it stays local) and is then multiplied by scale. Circle arcs stay arcs (a
        /// closed one as two halves) unless tesselateIfArc; elliptic edges become chords.
        /// </summary>
        internal CurveArrArray ContoursFromSection(Matrix3x3 matrix, double z, bool tesselateIfArc, double scale)
        {
            XYZ Glob(double x, double y)
            {
                var p = new XYZ(x, y, z);
                matrix?.LocToGlob(ref p);
                return p * scale;
            }

            var result = new CurveArrArray();
            foreach (Polygon polygon in Kontur)
            {
                var loop = new CurveArray();
                foreach (PolygonEdge edge in polygon.Edges)
                {
                    EdgeInfo info = edge.Info;
                    if (info.EdgeType == eEdgeType.EtLine)
                    {
                        loop.Append(Line.CreateBound(Glob(edge.X1, edge.Y1), Glob(edge.X2, edge.Y2)));
                        continue;
                    }
                    // Point at parameter t: centre + a*cos(t)*u + b*sin(t)*v, u towards the major
                    // axis end (for a circle the start point), v = u turned by +90 degrees.
                    bool circle = info.EdgeType == eEdgeType.EtCircleArc;
                    double cx = info.Cpx, cy = info.Cpy;
                    double ux = (circle ? edge.X1 : info.MajorEndX) - cx, uy = (circle ? edge.Y1 : info.MajorEndY) - cy;
                    double a = Math.Sqrt(ux * ux + uy * uy), b = circle ? a : a * info.AspectRatio;
                    ux /= a;
                    uy /= a;
                    double T(double x, double y) => Math.Atan2(((y - cy) * ux - (x - cx) * uy) / b, ((x - cx) * ux + (y - cy) * uy) / a);
                    XYZ P(double t) => Glob(cx + a * Math.Cos(t) * ux - b * Math.Sin(t) * uy, cy + a * Math.Cos(t) * uy + b * Math.Sin(t) * ux);

                    double t1 = T(edge.X1, edge.Y1), sweep = T(edge.X2, edge.Y2) - t1;
                    if (info.PositiveAngle)
                        while (sweep <= 1e-9) sweep += 2 * Math.PI;
                    else
                        while (sweep >= -1e-9) sweep -= 2 * Math.PI;

                    bool asArc = circle && !tesselateIfArc;
                    int n = asArc ? (Math.Abs(sweep) > 1.999 * Math.PI ? 2 : 1) : (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 12));
                    for (int k = 0; k < n; k++)
                    {
                        double s = t1 + sweep * k / n, e = t1 + sweep * (k + 1) / n;
                        loop.Append(asArc ? (Curve)Arc.Create(P(s), P(e), P((s + e) / 2)) : Line.CreateBound(P(s), P(e)));
                    }
                }
                result.Append(loop);
            }
            return result;
        }

        /// <summary>
        /// Dimension names and values (m, into geoms) of the section; null for a shape without a
        /// dimension list.
        /// </summary>
        internal string[] SectionParams(ref double[] geoms) => Parameterek(Szelvenyrec, out geoms);

        /// <summary>
        /// The names are those the export's section recognition reads back (H, B, tf, tw, r, …):
        /// Rh height, Rb width, Rt flange or wall thickness, Rv web thickness, Rr1/Rr2 radii.
        /// </summary>
        internal static string[] Parameterek(RSzelvenyRec r, out double[] values)
        {
            switch (r.RTipus)
            {
                case eSzelvenyAlak.SzAlakTeglalap:
                    values = new[] { r.Rh, r.Rb };
                    return new[] { "H", "B" };
                case eSzelvenyAlak.SzAlakI:
                case eSzelvenyAlak.SzAlakU:
                case eSzelvenyAlak.SzAlakC:
                    values = new[] { r.Rh, r.Rb, r.Rt, r.Rv, r.Rr1 };
                    return new[] { "H", "B", "tf", "tw", "r" };
                case eSzelvenyAlak.SzAlakL:
                case eSzelvenyAlak.SzAlakT:
                    values = new[] { r.Rh, r.Rb, r.Rt, r.Rv, r.Rr1, r.Rr2 };
                    return new[] { "H", "B", "tf", "tw", "r1", "r2" };
                case eSzelvenyAlak.SzAlakZart:
                    values = new[] { r.Rh, r.Rb, r.Rt, r.Rr1, r.Rr2 };
                    return new[] { "H", "B", "t", "r1", "r2" };
                case eSzelvenyAlak.SzAlakKor:
                    values = new[] { r.Rh };
                    return new[] { "D" };
                case eSzelvenyAlak.SzAlakGyuru:
                    values = new[] { r.Rh, r.Rt };
                    return new[] { "D", "t" };
                default:
                    values = new double[0];
                    return null;
            }
        }
    }

    public class AxSectionList : DataList<AxSection>
    {
    }

    /// <summary>
    /// Type parameters of a prototype family from a member's start and end sections: plain names
    /// when both are equal, else the start values with "_1" and the end values with "_2", as the
    /// families built by FamilyInstanceCreator name them. Columns take the same names as beams.
    /// </summary>
    internal class SzelvenyPrototipusbol
    {
        private readonly RSzelvenyRec FSzelv1;
        private readonly RSzelvenyRec FSzelv2;

        internal SzelvenyPrototipusbol(RSzelvenyRec szelv1, RSzelvenyRec szelv2, bool oszlop)
        {
            FSzelv1 = szelv1;
            FSzelv2 = szelv2;
        }

        internal List<Tuple<string, double>> SzelvenyParameterek()
        {
            bool tapered = !FSzelv1.Equals(FSzelv2);
            var names = AxSection.Parameterek(FSzelv1, out double[] values);
            if (names == null) return null;
            var result = names.Select((name, i) => Tuple.Create(tapered ? name + "_1" : name, values[i])).ToList();
            if (tapered && AxSection.Parameterek(FSzelv2, out values) is string[] names2)
                result.AddRange(names2.Select((name, i) => Tuple.Create(name + "_2", values[i])));
            return result;
        }
    }
}
