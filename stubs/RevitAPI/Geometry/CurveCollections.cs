// Stands in for the Revit API (RevitAPI.dll): curve arrays and curve loops.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only Append and the indexer are offered, while Revit's CurveArray also has Insert and Clear.
    /// </summary>
    public class CurveArray : APIObject, IEnumerable
    {
        internal readonly List<Curve> Items = new List<Curve>();

        public int Size => Items.Count;
        public bool IsEmpty => Items.Count == 0;

        public Curve this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }

        public void Append(Curve item) => Items.Add(item);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class CurveArrArray : APIObject, IEnumerable
    {
        internal readonly List<CurveArray> Items = new List<CurveArray>();

        public int Size => Items.Count;
        public bool IsEmpty => Items.Count == 0;

        public CurveArray this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }

        public void Append(CurveArray item) => Items.Add(item);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>Curves joined end to end; closed when the last ends where the first starts.</summary>
    public class CurveLoop : IEnumerable<Curve>
    {
        /// <summary>
        /// No curve count is exposed. Revit's CurveLoop offers NumberOfCurves(), Flip() and
        /// IsCounterclockwise(), and none of these exist in this stub.
        /// </summary>
        readonly List<Curve> curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve curve in curves)
                loop.Append(curve);
            return loop;
        }

        public static CurveLoop CreateViaCopy(CurveLoop original) => Create(original.curves);

        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform)
        {
            CurveLoop copy = CreateViaCopy(loop);
            copy.Transform(transform);
            return copy;
        }

        public void Append(Curve curve)
        {
            if (curves.Count > 0 && !curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), Curve.VertexTolerance))
                throw new ArgumentException("The curve does not start where the loop ends.");
            curves.Add(curve);
        }

        public bool IsOpen() => curves.Count == 0 || (curves[0].IsBound
            && !curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curves[0].GetEndPoint(0), Curve.VertexTolerance));

        /// <summary>Transforms the curves in place.</summary>
        public void Transform(Transform transform)
        {
            for (int i = 0; i < curves.Count; i++)
                curves[i] = curves[i].CreateTransformed(transform);
        }

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);

        public IEnumerator<Curve> GetEnumerator() => GetCurveLoopIterator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The tessellated loop, each shared end point once.</summary>
        internal List<XYZ> Points()
        {
            var points = new List<XYZ>();
            foreach (Curve curve in curves)
            {
                IList<XYZ> tessellated = curve.Tessellate();
                points.AddRange(tessellated.Take(tessellated.Count - 1));
            }
            return points;
        }

        /// <summary>
        /// Newell's vector: its direction is the loop's normal (counterclockwise), its length twice the area.
        /// Each arc adds its segment beyond the chord, r²(θ − sin θ), along its own normal.
        /// </summary>
        internal XYZ AreaVector()
        {
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < curves.Count; i++)
            {
                sum += curves[i].GetEndPoint(0).CrossProduct(curves[(i + 1) % curves.Count].GetEndPoint(0));
                if (curves[i] is Arc arc)
                {
                    double sweep = arc.GetEndParameter(1) - arc.GetEndParameter(0);
                    sum += arc.Normal * (arc.Radius * arc.Radius * (sweep - Math.Sin(sweep)));
                }
            }
            return sum;
        }

        public bool HasPlane()
        {
            if (IsOpen())
                return false;
            XYZ normal = AreaVector();
            if (normal.IsZeroLength())
                return false;
            normal = normal.Normalize();
            XYZ origin = curves[0].GetEndPoint(0);
            return Points().All(p => Math.Abs((p - origin).DotProduct(normal)) < 1.0e-6);
        }

        /// <summary>The loop's plane: origin at the loop's start, normal such that the loop runs counterclockwise.</summary>
        public Plane GetPlane()
        {
            if (!HasPlane())
                throw new InvalidOperationException("The curve loop is not planar.");
            return Plane.CreateByNormalAndOrigin(AreaVector().Normalize(), curves[0].GetEndPoint(0));
        }
    }

    public class CurveLoopIterator : IEnumerator<Curve>
    {
        readonly IList<Curve> curves;
        int index = -1;

        internal CurveLoopIterator(IList<Curve> curves)
        {
            this.curves = curves;
        }

        public Curve Current => curves[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < curves.Count;

        public void Reset() => index = -1;

        public void Dispose() { }
    }
}
