// Stands in for the Revit API (RevitAPI.dll): building solids from profiles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// Sweeps closed planar profile loops (one outer loop, holes inside it) along direction by distance.
        /// Faces: the bottom and top planar faces, and one side face per profile curve (planar for a line,
        /// cylindrical for an arc about the direction, ruled otherwise); every face's loops run
        /// counterclockwise about its outward normal.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            XYZ dir = extrusionDir.Normalize();
            if (profileLoops.Count == 0 || extrusionDist <= 0 || dir.IsZeroLength())
                throw new ArgumentException("Empty profile or zero extrusion.");
            Plane plane = profileLoops[0].GetPlane();
            if (Math.Abs(plane.Normal.DotProduct(dir)) < 1.0e-9)
                throw new ArgumentException("The extrusion direction lies in the profile's plane.");

            // Orient the outer loop (largest area) counterclockwise about dir and the holes clockwise:
            // then the solid lies left of every curve and tangent × dir points out of it.
            List<double> areas = profileLoops.Select(l => l.AreaVector().DotProduct(dir)).ToList();
            int outer = areas.Select(Math.Abs).ToList().IndexOf(areas.Select(Math.Abs).Max());
            var loops = new List<CurveLoop>();
            for (int i = 0; i < profileLoops.Count; i++)
                loops.Add((areas[i] > 0) == (i == outer) ? CurveLoop.CreateViaCopy(profileLoops[i]) : Reversed(profileLoops[i]));

            XYZ h = dir * extrusionDist;
            Transform up = Transform.CreateTranslation(h);
            XYZ topNormal = plane.Normal.DotProduct(dir) > 0 ? plane.Normal : plane.Normal.Negate();
            var faces = new List<Face>
            {
                new PlanarFace(loops.Select(Reversed), plane.Origin, topNormal.Negate()),
                new PlanarFace(loops.Select(l => CurveLoop.CreateViaTransform(l, up)), plane.Origin + h, topNormal),
            };
            foreach (Curve curve in loops.SelectMany(l => l))
                faces.Add(SideFace(curve, h, dir));

            double profileArea = 2 * Math.Abs(areas[outer]) - areas.Sum(Math.Abs);
            return new Solid(faces, profileArea / 2 * extrusionDist);
        }

        static Face SideFace(Curve curve, XYZ h, XYZ dir)
        {
            Curve top = curve.CreateTransformed(Transform.CreateTranslation(h));
            CurveLoop[] loops;
            if (curve.IsBound)
            {
                XYZ a = curve.GetEndPoint(0), b = curve.GetEndPoint(1);
                loops = new[] { CurveLoop.Create(new[] { curve, Line.CreateBound(b, b + h), top.CreateReversed(), Line.CreateBound(a + h, a) }) };
            }
            else
                loops = new[] { CurveLoop.Create(new[] { curve }), CurveLoop.Create(new[] { top.CreateReversed() }) };

            if (curve is Line line)
                return new PlanarFace(loops, line.GetEndPoint(0), line.Direction.CrossProduct(dir).Normalize());
            if (curve is Arc arc && arc.Normal.CrossProduct(dir).IsZeroLength())
                return new CylindricalFace(loops, arc.Center, dir, arc.XDirection * arc.Radius, arc.YDirection * arc.Radius,
                    arc.GetEndParameter(1) - arc.GetEndParameter(0), h.GetLength());
            return new RuledFace(loops, curve, top);
        }

        static CurveLoop Reversed(CurveLoop loop) =>
            CurveLoop.Create(loop.Reverse().Select(c => c.CreateReversed()).ToList());

        /// <summary>
        /// Revolves closed loops lying in the frame's XZ half-plane about its Z axis from startAngle to endAngle.
        /// Only volume and surface are kept (Pappus); the faces are not built.
        /// </summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle)
        {
            double sweep = Math.Min(endAngle - startAngle, 2 * Math.PI);
            if (sweep <= 0)
                throw new ArgumentException("The angles are inconsistent.");
            XYZ axis = coordinateFrame.BasisZ.Normalize();
            double moment = 0;
            foreach (CurveLoop loop in profileLoops)
            {
                List<XYZ> points = loop.Points();
                for (int i = 0; i < points.Count; i++)
                {
                    // (r, z): distance from the axis and height along it; ∫∫ r dA = ∮ r²/2 dz.
                    XYZ p = points[i] - coordinateFrame.Origin, q = points[(i + 1) % points.Count] - coordinateFrame.Origin;
                    double zp = p.DotProduct(axis), zq = q.DotProduct(axis);
                    double rp = (p - axis * zp).GetLength(), rq = (q - axis * zq).GetLength();
                    moment += (zq - zp) * (rp * rp + rp * rq + rq * rq) / 6;
                }
            }
            return new Solid(new Face[0], Math.Abs(moment) * sweep);
        }
    }
}
