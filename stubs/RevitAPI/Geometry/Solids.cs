// Stands in for the Revit API (RevitAPI.dll): geometry objects, solids and their faces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Geometry here is plain data passed to internal constructors: a Solid keeps the faces and
    /// volume it is given, face areas come from the stored loops or curves, and a ConicalFace's
    /// area is taken as given, whereas Revit derives all of these from the geometry itself.
    /// </summary>
    public class GeometryObject : APIObject { }

    public class Point : GeometryObject
    {
        internal Point(XYZ coord)
        {
            Coord = coord;
        }

        public XYZ Coord { get; }
    }

    public class Options : APIObject
    {
        public bool ComputeReferences { get; set; }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A family symbol's geometry placed by Transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        readonly GeometryElement symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            this.symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => symbolGeometry;
    }

    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces, double volume)
        {
            Faces = new FaceArray(faces);
            // Volume is kept as passed and never checked against Faces.
            Volume = volume;
        }

        public FaceArray Faces { get; }

        public double Volume { get; }

        public double SurfaceArea => Faces.Items.Sum(f => f.Area);
    }

    public class FaceArray : APIObject, IEnumerable
    {
        internal readonly List<Face> Items;

        internal FaceArray(IEnumerable<Face> faces)
        {
            Items = faces.ToList();
        }

        public int Size => Items.Count;
        public bool IsEmpty => Items.Count == 0;
        public Face this[int index] => Items[index];

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A face bounded by its edge loops.</summary>
    public abstract class Face : GeometryObject
    {
        internal readonly List<CurveLoop> Loops;

        protected Face(IEnumerable<CurveLoop> loops)
        {
            Loops = loops.ToList();
        }

        public abstract double Area { get; }

        public IList<CurveLoop> GetEdgesAsCurveLoops() => Loops.Select(CurveLoop.CreateViaCopy).ToList();
    }

    public class PlanarFace : Face
    {
        internal PlanarFace(IEnumerable<CurveLoop> loops, XYZ origin, XYZ faceNormal) : base(loops)
        {
            Origin = origin;
            FaceNormal = faceNormal;
        }

        public XYZ Origin { get; }

        /// <summary>Unit normal pointing out of the solid.</summary>
        public XYZ FaceNormal { get; }

        /// <summary>The outer loop's area less the holes'.</summary>
        public override double Area
        {
            get
            {
                List<double> areas = Loops.Select(l => Math.Abs(l.AreaVector().DotProduct(FaceNormal)) / 2).ToList();
                return 2 * areas.Max() - areas.Sum();
            }
        }
    }

    public class CylindricalFace : Face
    {
        readonly XYZ[] radius;
        readonly double height, sweep;

        /// <summary>The face swept by an arc (centre origin, radius vectors r0, r1) moved height along axis.</summary>
        internal CylindricalFace(IEnumerable<CurveLoop> loops, XYZ origin, XYZ axis, XYZ r0, XYZ r1, double sweep, double height) : base(loops)
        {
            Origin = origin;
            Axis = axis;
            radius = new[] { r0, r1 };
            this.sweep = sweep;
            this.height = height;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }

        public XYZ get_Radius(int index) => radius[index];

        public override double Area => radius[0].GetLength() * sweep * height;
    }

    public class ConicalFace : Face
    {
        readonly XYZ[] radius;

        internal ConicalFace(IEnumerable<CurveLoop> loops, XYZ origin, XYZ axis, XYZ r0, XYZ r1, double halfAngle, double area) : base(loops)
        {
            Origin = origin;
            Axis = axis;
            radius = new[] { r0, r1 };
            HalfAngle = halfAngle;
            Area = area;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }
        public double HalfAngle { get; }
        public override double Area { get; }

        public XYZ get_Radius(int index) => radius[index];
    }

    /// <summary>The face of straight lines joining two curves.</summary>
    public class RuledFace : Face
    {
        readonly Curve[] curves;

        internal RuledFace(IEnumerable<CurveLoop> loops, Curve curve0, Curve curve1) : base(loops)
        {
            curves = new[] { curve0, curve1 };
        }

        public Curve get_Curve(int index) => curves[index];

        /// <summary>Sum of the quadrilaterals between the two curves' tessellations.</summary>
        public override double Area
        {
            get
            {
                IList<XYZ> a = curves[0].Tessellate(), b = curves[1].Tessellate();
                // Unlike Revit's exact area, this sums two triangles per pair of tessellation
                // segments and gives 0 when the two curves tessellate to different point counts.
                if (a.Count != b.Count)
                    return 0;
                double area = 0;
                for (int i = 0; i + 1 < a.Count; i++)
                    area += ((a[i + 1] - a[i]).CrossProduct(b[i] - a[i]).GetLength()
                        + (b[i + 1] - b[i]).CrossProduct(a[i + 1] - b[i + 1]).GetLength()) / 2;
                return area;
            }
        }
    }
}
