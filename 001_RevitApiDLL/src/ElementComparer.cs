/*
 * An abstract base holds the document, a WorkFlow, an ImportFromAxis object and the pair of
 * elements that a subclass compares in Compare. Its shared helper EqualCurveArrays decides whether
 * two sets of curve loops enclose the same region. It converts both sets to integer Clipper
 * polygons in the local frame of a matrix and checks that their normals are parallel. It then
 * requires both Boolean differences to have almost no area compared with the smaller region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ClipperLib;
using Autodesk.Revit.DB.Structure;
using static RevitApiDLL.MathUtils;
using static RevitApiDLL.RevitUtils;

namespace RevitApiDLL {
    public abstract class ElementComparer {
        protected WorkFlow WorkFlowObj;
        protected ImportFromAxis ImportObj;
        protected Document Document;

        protected readonly Element Elem1;
        protected readonly ImportAdat Elem2;
        /// <summary>
        /// Coordinates are multiplied by 1e6 before rounding to Clipper integers, keeping six
        /// decimal places. scalefactorback undoes this, and scalefactor2 converts integer areas
        /// back, e.g. a 2 by 3 rectangle gives 6e12, which divides back to 6.
        /// </summary>
        protected const double scalefactor = 1000000.0;
        protected const double scalefactorback = 0.000001;
        protected const double scalefactor2 = scalefactor * scalefactor;
        public AmbiguityReason AmbiguityReason;


        public abstract CompareResult Compare();

        protected ElementComparer(Element elem1, ImportAdat elem2, ImportFromAxis importObj, Document document, WorkFlow workFlowObj) {
            ImportObj = importObj;
            Document = document;
            WorkFlowObj = workFlowObj;
            Elem1 = elem1;
            Elem2 = elem2;
        }
        /// <summary>
        /// Each curve loop becomes one integer polygon. Lines contribute only their start point,
        /// since the next curve supplies the end; arcs are tessellated and their last point dropped
        /// for the same reason. Points are moved into m's local frame and only X and Y are kept.
        /// </summary>
        private static List<List<IntPoint>> ToClipperPaths(CurveArrArray ca, Matrix4x4 m, double smooth = 0.0) {
            //Get Clipper polygons
            List<List<IntPoint>> clipperPolys = new List<List<IntPoint>>();

            for (var j = 0; j < ca.Size; j++) {
                //Polyon
                var currentPoly = ca[j];

                //Create polygon
                var poly = new List<IntPoint>();
                var isPoly = true;

                //Loop contour
                for (var i = 0; i < currentPoly.Size; i++) {
                    var c = currentPoly[i];
                    //Check if arc
                    if (c is Arc arc) {
                        // With smooth near zero an arc gets a fixed 10 steps; otherwise SmoothToN
                        // derives the count from the arc's angle and smooth.
                        var steps = Math.Abs(smooth) < 1E-5 ? 10 : SmoothToN(arc.ArcDeltaAlpha(), smooth);
                        var pts = TesselateArc(arc, steps);

                        //Add points (make CCW polygon)
                        var index = 0;
                        foreach (var pt in pts) {
                            var p = new XYZ(pt.x, pt.y, pt.z);
                            
                            m.GlobToLoc(ref p);
                            if (index++ == pts.Length - 1) //remove last element
                                break;
                            poly.Add(new IntPoint(p.X * scalefactor, p.Y * scalefactor));
                        }

                        //If unbound, add the next line as well
                        if (!arc.IsBound) {
                            clipperPolys.Add(poly);
                            poly = new List<IntPoint>();
                            isPoly = false;
                        }
                    }
                    else {
                        //Linear, add the start point
                        var p = c.GetEndPoint(0) * 1.0;
                       m.GlobToLoc(ref p);
                        poly.Add(new IntPoint(p.X * scalefactor, p.Y * scalefactor));
                    }
                }

                if (isPoly)
                    clipperPolys.Add(poly);
            }

            //Output clipper polys
            return clipperPolys;
        }

        /// <summary>
        /// Reverses the conversion above: scales integer points back by 1e-6 and sets z to 0, one
        /// array per path.
        /// </summary>
        private static Vector3[][] FromClipperPaths(IReadOnlyCollection<List<IntPoint>> paths)
        {
            var pts = new Vector3[paths.Count][];
            var poly = 0U;

            foreach (var clipperPoly in paths)
            {
                var index = 0U;
                pts[poly] = new Vector3[clipperPoly.Count];
                foreach (var p in clipperPoly)
                {
                    var pt = new Vector3 { x = p.X * scalefactorback, y = p.Y * scalefactorback, z = 0 };
                    pts[poly][index] = pt;
                    index++;
                }
                poly++;
            }



            return pts;
        }
        
        /// <summary>
        /// Returns false on a null input, non-parallel normals, a failed Clipper run, or a
        /// difference area above 1e-5 of the smaller region. Example: a 10 by 10 square against a
        /// copy shifted by 0.001 leaves a difference of 0.01, a ratio of 1e-4, so the result is
        /// false.
        /// </summary>
        protected static bool EqualCurveArrays(CurveArrArray a, CurveArrArray b, Matrix4x4 m) {
            if (a == null || b == null)
                return false;

            //Compare curves to get polygons
            var apoly = OptPoly(a);
            var bpoly = OptPoly(b);


            var apolyg = ToClipperPaths(apoly, m, 10);
            var bpolyg = ToClipperPaths(bpoly, m, 10);


            //Save areas
            var aArea = Clipper.Area(apolyg);
            var bArea = Clipper.Area(bpolyg);
            var minArea = Math.Min(Math.Abs(aArea / scalefactor2), Math.Abs(bArea / scalefactor2));



            //Compare Normals
            var aNormv = PolyNormV(apoly[0]);
            var bNormv = PolyNormV(bpoly[0]);
            var dot = aNormv.ScalarX(bNormv);
            // Regions whose normals are not parallel are different.
            if (1 - Math.Abs(dot) > 0.001) return false;

            //Check if different
            if (dot < 0) {
                //Reverse diff polygon
                foreach (var poly in apolyg) {
                    poly.Reverse();
                }
            }

            var c = new Clipper();
            c.AddPaths(apolyg, PolyType.ptSubject, true);
            c.AddPaths(bpolyg, PolyType.ptClip, true);
            var solution = new List<List<IntPoint>>();

            var succeeded = c.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd);

            //If failed then try other way around
            if (!succeeded) {
                c.Clear();
                c.AddPaths(apolyg, PolyType.ptClip, true);
                c.AddPaths(bpolyg, PolyType.ptSubject, true);

                succeeded = c.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd);

                if (!succeeded) {
                    return false; //FAIL!
                }
                return (Math.Abs((Clipper.Area(solution) / scalefactor2)) / minArea) < 0.00001;
            }



            //If difference area is to big, then the polygons differ
            if (Math.Abs((Clipper.Area(solution) / scalefactor2)) / minArea > 0.00001) {
                return false;
            }

            //Check the other way around as well
            c.Clear();
            c.AddPaths(apolyg, PolyType.ptClip, true);
            c.AddPaths(bpolyg, PolyType.ptSubject, true);

            succeeded = c.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd);

            if (!succeeded) {
                return false; //FAIL!
            }

            return (Math.Abs((Clipper.Area(solution) / scalefactor2)) / minArea) < 0.00001;
        }



    }
}
