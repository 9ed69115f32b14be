/*
 * Reads polygon outlines from a binary stream and computes their bounding box.
 * Polygon.LoadFromStream reads an edge count, checks it against the bytes left, then builds each
 * PolygonEdge, which reads its two endpoints and passes on to EdgeInfo for the curve data that
 * follows. EdgeInfo's fields depend on a leading type byte, so a line edge keeps the defaults set
 * by Init. MinMax scans the endpoints of the loaded edges into an RMinMax, whose Clone and Offset
 * return new boxes and leave the source box as it was.
 */
#region

using System;
using System.IO;

#endregion

namespace RevitApiDLL
{
    public struct EdgeInfo
    {
        internal eEdgeType EdgeType;
        internal double Cpx;
        internal double Cpy;
        internal bool PositiveAngle;
        internal double MajorEndX;
        internal double MajorEndY;
        internal double AspectRatio;

        internal void Init()
        {
            EdgeType = eEdgeType.EtLine;
            Cpx = 0.0;
            Cpy = 0.0;
            PositiveAngle = true;
            MajorEndX = 0.0;
            MajorEndY = 0.0;
            AspectRatio = 1.0;
        }

        /// <summary>
        /// The type byte decides how much follows. A line reads nothing more. A circle arc reads
        /// two doubles and a Boolean. An ellipse reads those plus three more doubles. Any field a
        /// case does not read keeps its earlier value. A byte that matches none of the three throws
        /// after it has been logged, which leaves the stream part-way through the edge.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            EdgeType = (eEdgeType)reader.ReadByte();
            reader.LogDebug($"{prefix}.EdgeType={EdgeType}");
            switch (EdgeType)
            {
                case eEdgeType.EtCircleArc:
                    Cpx = reader.ReadDouble(prefix, "Cpx");
                    Cpy = reader.ReadDouble(prefix, "Cpy");
                    PositiveAngle = reader.ReadBoolean(prefix, "PositiveAngle");
                    break;
                case eEdgeType.EtEllipse:
                    Cpx = reader.ReadDouble(prefix, "Cpx");
                    Cpy = reader.ReadDouble(prefix, "Cpy");
                    PositiveAngle = reader.ReadBoolean(prefix, "PositiveAngle");
                    MajorEndX = reader.ReadDouble(prefix, "MajorEndX");
                    MajorEndY = reader.ReadDouble(prefix, "MajorEndY");
                    AspectRatio = reader.ReadDouble(prefix, "AspectRatio");
                    break;
                case eEdgeType.EtLine:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public class PolygonEdge
    {
        internal double X1;
        internal double X2;
        internal double Y1;
        internal double Y2;
        internal EdgeInfo Info;

        /// <summary>
        /// Info is a struct field, so Info.Init() resets it in place. This is what gives line
        /// edges, which read no curve data, their default values.
        /// </summary>
        internal PolygonEdge()
        {
            Info.Init();
            X1 = 0.0;
            Y1 = 0.0;
            X2 = 0.0;
            Y2 = 0.0;
        }

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // Endpoints are stored in the order X1, Y1, X2, Y2, which is not the field declaration
            // order.
            X1 = reader.ReadDouble();
            Y1 = reader.ReadDouble();
            X2 = reader.ReadDouble();
            Y2 = reader.ReadDouble();
            reader.LogDebug($"{prefix}.Line[ {X1} ; {Y1} ] - [ {X2} ; {Y2} ]");
            Info.LoadFromStream(reader, prefix + ".Info", version);
        }
    }

    public struct RMinMax
    {
        internal Vector3 RMin;
        internal Vector3 RMax;

        /// <summary>
        /// Min starts at positive infinity and max at negative infinity, so the first compared
        /// value replaces both.
        /// </summary>
        internal void Init()
        {
            RMin.x = double.PositiveInfinity;
            RMin.y = double.PositiveInfinity;
            RMin.z = double.PositiveInfinity;
            RMax.x = double.NegativeInfinity;
            RMax.y = double.NegativeInfinity;
            RMax.z = double.NegativeInfinity;
        }

        internal void Zero()
        {
            RMin.x = 0;
            RMin.y = 0;
            RMin.z = 0;
            RMax.x = 0;
            RMax.y = 0;
            RMax.z = 0;
        }

        internal RMinMax Clone()
        {
            RMinMax result = new RMinMax
            {
                RMin = RMin,
                RMax = RMax
            };
            return result;
        }

        /// <summary>
        /// Works on a clone, so the box it is called on is left unchanged. Both corners get a zero
        /// z offset.
        /// </summary>
        internal RMinMax Offset(double delta)
        {
            RMinMax result = Clone();
            result.RMin.Move(-delta, -delta, 0);
            result.RMax.Move(delta, delta, 0);
            return result;
        }

        internal double Atmero()
        {
            return Vector3.Distance(RMin, RMax);
        }
    }

    public class Polygon
    {
        internal PolygonEdge[] Edges;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            int edgecount = reader.ReadInt32(prefix, "edgecount");
            // A line edge is the smallest: four doubles plus its type byte, 33 bytes. The count is
            // capped at the remaining bytes divided by 33. With 330 bytes left, up to 10 edges
            // pass and 11 throws, before any array is allocated. Reading Length and Position needs
            // a seekable stream.
            const int minEdgeSize = 4 * sizeof(double) + sizeof(byte);
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            if (edgecount < 0 || edgecount > remaining / minEdgeSize)
                throw new InvalidDataException($"{prefix}.edgecount={edgecount} is out of range.");
            Edges = new PolygonEdge[edgecount];
            for (int i = 0; i < edgecount; i++)
            {
                Edges[i] = new PolygonEdge();
                Edges[i].LoadFromStream(reader, prefix + ".Edges[" + i + "]", version);
            }
        }

        /// <summary>
        /// Edges must be loaded first, because a null Edges throws in the foreach. With zero edges,
        /// x and y stay at the infinities set by Init. Example: edges (0,0)-(4,2) and (4,2)-(1,5)
        /// give min (0,0) and max (4,5), and z is fixed at 0.
        /// </summary>
        internal RMinMax MinMax()
        {
            RMinMax result = new RMinMax();
            result.Init();
            result.RMin.z = 0;
            result.RMax.z = 0;
            foreach (PolygonEdge edge in Edges)
            {
                if (result.RMin.x > edge.X1)
                    result.RMin.x = edge.X1;
                if (result.RMin.x > edge.X2)
                    result.RMin.x = edge.X2;
                if (result.RMin.y > edge.Y1)
                    result.RMin.y = edge.Y1;
                if (result.RMin.y > edge.Y2)
                    result.RMin.y = edge.Y2;

                if (result.RMax.x < edge.X1)
                    result.RMax.x = edge.X1;
                if (result.RMax.x < edge.X2)
                    result.RMax.x = edge.X2;
                if (result.RMax.y < edge.Y1)
                    result.RMax.y = edge.Y1;
                if (result.RMax.y < edge.Y2)
                    result.RMax.y = edge.Y2;
            }
            return result;
        }
    }
}
