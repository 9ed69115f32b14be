/*
 * Converts lengths, areas and volumes between Revit's feet and metric units, and supplies plane
 * geometry for boundary loops. PolyNormV finds a loop's normal, and IranySzog and DeltaAlpha give
 * direction and counterclockwise sweep angles, which ArcDeltaAlpha applies in a frame built on an
 * arc. CalcMaxSmooth turns arc sweeps into a smoothness value; SmoothToN turns that into a segment
 * count for TesselateArc. OptPoly merges runs of same-direction lines and of concentric
 * equal-radius arcs in each loop, drops loops it cannot handle and realigns full circles through
 * FixCircles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using REX.Common.Revit.Geometry;

namespace RevitApiDLL
{
    internal static class MathUtils
    {
        /// <summary>
        /// c_MmToFoot is 1/304.8 and c_MToFoot is 1000 times that, the inverses of c_FeetToMm and
        /// c_FeetToM.
        /// </summary>
        public const double c_MmToFoot = 0.0032808398950131233;
        public const double c_MToFoot = 3.280839895013123;
        public const double c_FeetToM = 0.3048;
        public const double c_FeetToMm = 304.8;
        public const double c_KetPi = 2 * Math.PI;
        public const double c_FelPi = Math.PI / 2;
        /// <summary>
        /// Tolerance below which a coordinate difference counts as zero in IranySzog and a sweep
        /// counts as zero in CalcMaxSmooth.
        /// </summary>
        public const double c_Zero = 1.0E-14;
        private const double c_MaxSmooth = 1000;

        internal static double ConvMmToFoot(this double lengthInMm) { return c_MmToFoot * lengthInMm; }
        internal static double ConvMToFoot(this double lengthInMm) { return c_MToFoot * lengthInMm; }
        internal static XYZ ConvMmToFootPoint(XYZ p) { return p == null ? null : p.Multiply(c_MmToFoot); }
        internal static XYZ ConvMToFootPoint(XYZ p) { return p == null ? null : p.Multiply(c_MToFoot); }
        internal static XYZ Clone(this XYZ p) { return new XYZ(p.X, p.Y, p.Z); }

        //************************* FEET - METRE *********************************
        // konvertál feet -ben megadott méretet métre -be
        internal static double ConvFeetToMetres(this double lengthInFeet) { return lengthInFeet * c_FeetToM; }

        // feet3 -ben megadott köbméret konvertálása  métre3-ba
        internal static double ConvCubicFeetToCubicMetres(double VolumeInCubicFeet) { return VolumeInCubicFeet * c_FeetToM * c_FeetToM * c_FeetToM; }

        // konvertálja a m3-ben megadott köbméretet feetekbe 
        internal static double ConvCubicMetresToCubicFeet(double VolumenInM3) { return VolumenInM3 / 0.028316846592000004; }

        internal static double ConvsquareFeetTosquareMetres(this double areainsqfeet) { return areainsqfeet * c_FeetToM * c_FeetToM; }

        internal static bool IsEqualVector(Vector3 a, Vector3 b, double eps)
        {
            return Math.Abs(a.x - b.x) < eps && Math.Abs(a.y - b.y) < eps && Math.Abs(a.z - b.z) < eps;
        }

        /// <summary>
        /// Twice the signed area of the point list projected onto the coordinate plane normal to
        /// the given component, summed edge by edge as (x1 - x2)(y1 + y2); the three components
        /// together give Newell's normal. The list must already repeat its first point at the end.
        /// Example for component 2 with items (0,0),(1,0),(1,1),(0,1),(0,0): the edge terms are 0,
        /// 0, 2, 0, giving 2.
        /// </summary>
        private static double ProjArea(IReadOnlyList<Vector3> pontok, int component)
        {
            int n = 0; int m = 0;
            // Any component other than 0, 1 or 2 leaves n and m at 0, and the terms then cancel to
            // zero.
            switch (component)
            {
                case 0: n = 1; m = 2; break;
                case 1: n = 2; m = 0; break;
                case 2: n = 0; m = 1; break;
            }
            double result = 0;
            for (var i = 0; i < pontok.Count - 1; i++)
            {
                var x1 = pontok[i].GetItem(n);
                var x2 = i < pontok.Count - 2 ? pontok[(i + 1)].GetItem(n) : pontok[0].GetItem(n);
                var y1 = pontok[i].GetItem(m);
                var y2 = i < pontok.Count - 2 ? pontok[(i + 1)].GetItem(m) : pontok[0].GetItem(m);
                result += ((x1 - x2) * (y1 + y2));
            }
            return result;
        }

        /// <summary>
        /// A loop containing an arc takes the first arc's normal as is; otherwise only line start
        /// points are used. A loop with no lines leaves the list empty, so First() throws.
        /// </summary>
        internal static Vector3 PolyNormV(CurveArray poly)
        {
            var arcNormVector = poly.OfType<Autodesk.Revit.DB.Arc>().Select(curve => curve.Normal).FirstOrDefault();
            if (arcNormVector != null) return arcNormVector.ToVector3();

            var pontok = (from object curve in poly select new {curve, line = curve as Autodesk.Revit.DB.Line} into a where a.line != null select a.line.GetEndPoint(0).ToVector3()).ToList();

            // Closes the list for ProjArea unless the last point already matches the first within
            // 1e-5 per component.
            if (!IsEqualVector(pontok.First(), pontok.Last(), 0.00001)) pontok.Add(pontok.First());

            var norm = new Vector3();
            norm.Create(ProjArea(pontok, 0), ProjArea(pontok, 1), ProjArea(pontok, 2));
            norm.Normalize();
            return norm;
        }

        /// <summary>
        /// Angle of the vector from (x1,y1) to (x2,y2), counterclockwise from +x, in 0 to 2π. The
        /// reference angle atan(|dy/dx|), or π/2 when dx is near zero, is placed by quadrant.
        /// Coincident points return 0. Example: (0,0) to (-1,-1) gives π + π/4.
        /// </summary>
        internal static double IranySzog(double x1, double y1, double x2, double y2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            if (Math.Abs(dx) < c_Zero && Math.Abs(dy) < c_Zero) return 0.0;
            double kszog;
            if (Math.Abs(dx) > c_Zero) kszog = Math.Atan(Math.Abs(dy / dx));
            else kszog = c_FelPi;
            if (dx >= 0.0)
            {
                if (dy < 0.0) return c_KetPi - kszog;
                return kszog;
            }
            if (dy >= 0.0) return Math.PI - kszog;
            return Math.PI + kszog;
        }


        /// <summary>
        /// Counterclockwise sweep about (cx,cy) from the direction of point 1 to that of point 2,
        /// in 0 to 2π. Example: from 3π/2 to π/2, alpha2 wraps to 5π/2, giving π.
        /// </summary>
        internal static double DeltaAlpha(double cx, double cy, double x1, double y1, double x2, double y2)
        {
            var alpha1 = IranySzog(cx, cy, x1, y1);
            var alpha2 = IranySzog(cx, cy, x2, y2);
            if (alpha1 > alpha2) alpha2 += c_KetPi;
            return alpha2 - alpha1;
        }

        internal static double VectorDeltaAlpha(Vector3 v1, Vector3 v2)
        {
            Matrix3x3 mx = Matrix3x3.CreateTrMatrix(Vector3.NullVector(), v1, v1.Cross(v2));
            Vector3 center = Vector3.NullVector();
            mx.GlobToLoc(ref center);
            mx.GlobToLoc(ref v1);
            mx.GlobToLoc(ref v2);
            return DeltaAlpha(center.x, center.y, v1.x, v1.y, v2.x, v2.y);
        }

        /// <summary>
        /// 2π for an unbound arc, 0 when the start lies within 1e-10 of the center, otherwise the
        /// sweep from start to end about Normal.
        /// </summary>
        internal static double ArcDeltaAlpha(this Autodesk.Revit.DB.Arc arc)
        {
            var center = arc.Center;
            var normal = arc.Normal;
            XYZ startp;
            XYZ endp;
            if (arc.IsBound)
            {
                startp = arc.GetEndPoint(0);
                endp = arc.GetEndPoint(1);
            }
            else
            {
                return c_KetPi;
            }
            return startp.DistanceTo(center) > 0.0000000001
                ? ArcDeltaAlpha(center.ToVector3(), startp.ToVector3(), endp.ToVector3(), normal.ToVector3(), 1)
                : 0.0;
        }

        /// <summary>
        /// The frame sits at cp with local X toward sp and Z along norm, so the start has angle 0
        /// and DeltaAlpha gives the counterclockwise angle of ep. A negative szogirany returns the
        /// opposite-way sweep as a negative value: π/2 becomes -(2π - π/2) = -3π/2.
        /// </summary>
        internal static double ArcDeltaAlpha(Vector3 cp, Vector3 sp, Vector3 ep, Vector3 norm, int szogirany)
        {
            double radAlfa;
            Matrix3x3 mx = Matrix3x3.CreateTrMatrix(cp, sp, cp.Add(norm));
            Vector3 center = cp.Clone();
            Vector3 startp = sp.Clone();
            Vector3 endp = ep.Clone();
            mx.GlobToLoc(ref center);
            mx.GlobToLoc(ref startp);
            mx.GlobToLoc(ref endp);
            radAlfa = DeltaAlpha(center.x, center.y, startp.x, startp.y, endp.x, endp.y);
            if (szogirany < 0) return -(c_KetPi - radAlfa);
            return radAlfa;
        }

        /// <summary>
        /// 1 / (1 - cos(alfa/2)) on the absolute sweep capped at 2π; it falls as the sweep grows. π
        /// gives 1, 2π/3 gives 2 and 2π gives 0.5.
        /// </summary>
        private static double AlfaRadToSmooth(double alfa)
        {
            alfa = Math.Abs(alfa);
            if (alfa > c_KetPi) alfa = c_KetPi;
            try
            {
                return 1 / (1 - Math.Cos(alfa * 0.5));
            }
            catch (Exception)
            {
                return c_MaxSmooth;
            }
        }

        /// <summary>
        /// Inverse of AlfaRadToSmooth. Raising smooth to at least 1 keeps the angle at most π;
        /// smooth 2 gives 2·acos(0.5) = 2π/3.
        /// </summary>
        private static double SmoothToAlfaRad(double smooth)
        {
            if (smooth < 1) smooth = 1;
            return 2 * Math.Acos((1 - 1 / smooth));
        }
        /// <summary>
        /// Keeps the largest smoothness over every arc in both collections, which belongs to the
        /// arc with the smallest absolute sweep. Returns true when any arc has a nonzero sweep;
        /// with no arcs, smooth is 0 and the result false.
        /// </summary>
        internal static bool CalcMaxSmooth(CurveArrArray a, CurveArrArray b, out double smooth)
        {
            var result = false;
            double runSmooth = 0;
            foreach (CurveArray ca in a)
            {
                foreach (double alfa in ca.OfType<Autodesk.Revit.DB.Arc>()
                            .Where(arc => arc != null)
                            .Select(arc => ArcDeltaAlpha(arc)))
                {
                    result = result || (Math.Abs(alfa) > c_Zero);
                    runSmooth = Math.Max(runSmooth, AlfaRadToSmooth(alfa));
                }
            }
            foreach (CurveArray cl in b)
            {
                foreach (double alfa in cl.OfType<Autodesk.Revit.DB.Arc>()
                            .Where(arc => arc != null)
                            .Select(arc => ArcDeltaAlpha(arc)))
                {
                    result = result || (Math.Abs(alfa) > c_Zero);
                    runSmooth = Math.Max(runSmooth, AlfaRadToSmooth(alfa));
                }
            }
            smooth = runSmooth;
            return result;
        }

        /// <summary>
        /// Divides the sweep by the largest step SmoothToAlfaRad allows and rounds up, dropping
        /// fractions under 0.01, with a floor of 2, or 3 beyond π. Example: radAlfa 3π/2 and smooth
        /// 2 give a step of 2π/3 and a ratio of 2.25, which becomes 3.
        /// </summary>
        internal static int SmoothToN(double radAlfa, double smooth)
        {
            double alfa = SmoothToAlfaRad(smooth);
            int minN = radAlfa > Math.PI ? 3 : 2;
            int n = (int)(Math.Truncate(Math.Abs(radAlfa / alfa) + 0.99));
            return Math.Max(minN, n);
        }

        /// <summary>
        /// Returns n + 1 points from start to end, bounding n segments.
        /// </summary>
        internal static Vector3[] TesselateArc(Autodesk.Revit.DB.Arc arc, int n)
        {
            if (n < 1) n = 1;
            var result = new Vector3[n + 1];
            var radius = arc.Radius;
            var center = arc.Center;
            var normal = arc.Normal;
            Autodesk.Revit.DB.XYZ startp;
            Autodesk.Revit.DB.XYZ endp;
            if (arc.IsBound)
            {
                startp = arc.GetEndPoint(0);
                endp = arc.GetEndPoint(1);
            }
            else
            {
                // A full circle starts and ends at center + XDirection·radius, which makes the
                // step 2π/n below.
                startp = center.Add(arc.XDirection.Multiply(radius));
                endp = startp.Clone();
            }
            if (startp.DistanceTo(center) > 0.0000000001)
            {
                // Each point is placed at angle i·s on the circle in the local plane, then mapped
                // back with LocToGlob.
                Matrix3x3 mx = Matrix3x3.CreateTrMatrix(center.ToVector3(), startp.ToVector3(), center.Add(normal).ToVector3());
                double s;
                // The parameter span is split into n equal steps; a quarter arc with n = 2 gives
                // local angles 0, π/4 and π/2.
                if (!startp.IsAlmostEqualTo(endp)) s = (arc.GetEndParameter(1) - arc.GetEndParameter(0)) / n;
                else s = c_KetPi / n;
                center = mx.GlobToLoc(center);
                for (int i = 0; i <= n; i++)
                {
                    double alfa = i * s;
                    result[i] = new Vector3 { x = center.X + radius * Math.Cos(alfa), y = center.Y + radius * Math.Sin(alfa), z = 0 };
                    mx.LocToGlob(ref result[i]);
                }
            }
            else
            {
                // A zero-radius arc collapses to n + 1 copies of its center.
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = new Vector3 { x = center.X, y = center.Y, z = center.Z };
                }
            }
            return result;
        }


        /// <summary>
        /// Returns a lone unbound circle unchanged. Returns null for an empty array, a lone bound
        /// curve, a curve that is neither line nor arc, or an inner loop passing 1000 steps.
        /// Example: lines (0,0)-(1,0), (1,0)-(2,0), (2,0)-(0,0) become (0,0)-(2,0) and (2,0)-(0,0).
        /// </summary>
        internal static CurveArray OptPoly(CurveArray polygons)
        {
            bool circle = polygons.Size == 1 && !polygons[0].IsBound && polygons[0] is Autodesk.Revit.DB.Arc;
            var side = polygons.Size > 1;
            if (!(circle | side)) return null;
            if (circle) return polygons;
            CurveArray result = new CurveArray();
            CurveArray pol = new CurveArray();
            foreach (Curve polygon in polygons) pol.Append(polygon);
            // pol repeats the first curve at index caSize, so the look-ahead pol[j] may reach j =
            // caSize.
            pol.Append(polygons[0]);
            int caSize = polygons.Size;
            for (int i = 0; i < caSize;)
            {
                Curve curve0 = null;
                var line0 = pol[i] as Autodesk.Revit.DB.Line;
                var arc0 = pol[i] as Autodesk.Revit.DB.Arc;
                if (line0 != null) { curve0 = line0; }
                else
                {
                    if (arc0 != null) { curve0 = arc0; }
                }
                if (curve0 == null) return null;
                var ps0 = curve0.GetEndPoint(0);
                var pe0 = curve0.GetEndPoint(1);
                double r0 = arc0 != null ? arc0.Radius : 0.0;
                var c0 = arc0 != null ? arc0.Center : null;
                // ps0 stays fixed while pe0 moves to the end of each absorbed curve; only the
                // inner loop advances i.
                for (int j = i + 1, rn = 0; ;)
                {
                    var line1 = pol[j] as Autodesk.Revit.DB.Line;
                    var arc1 = pol[j] as Autodesk.Revit.DB.Arc;
                    Curve curve1 = null;
                    if (line1 != null) { curve1 = line1; }
                    else
                    {
                        if (arc1 != null) { curve1 = arc1; }
                    }
                    if (curve1 == null) return null;
                    // A change between line and arc ends the current run and emits the curve
                    // merged so far.
                    if ((line0 != null && arc1 != null) || (arc0 != null && line1 != null))
                    {
                        result.Append(MergedCurve(ps0, pe0, arc0, c0));
                        i = j;
                        break;
                    }
                    j++;
                    // A turn emits the run as one line and sets i to curve1 (j - 1 after the
                    // increment), which starts the next run.
                    if (line0 != null && line1 != null)
                    {
                        XYZ dir0 = line0.Direction;
                        XYZ dir1 = line1.Direction;
                        if (dir0.IsAlmostEqualTo(dir1))
                        {
                            pe0 = curve1.GetEndPoint(1);
                        }
                        else
                        {
                            Autodesk.Revit.DB.Line nl = Autodesk.Revit.DB.Line.CreateBound(ps0, pe0);
                            result.Append(nl);
                            i = j - 1;
                            break;
                        }
                    }
                    if (arc0 != null && arc1 != null)
                    {
                        XYZ c1 = arc1.Center;
                        double r1 = arc1.Radius;
                        // If the extended run returns to ps0, it is emitted as a full circle with
                        // X toward ps0 and Y as Normal × X, and curve1 is consumed.
                        if (c0.IsAlmostEqualTo(c1) && Math.Abs(r1 - r0) < 0.00001)
                        {
                            pe0 = curve1.GetEndPoint(1);
                            if (ps0.IsAlmostEqualTo(pe0))
                            {
                                var xd = ps0.Subtract(c0).Normalize();
                                var yd = arc0.Normal.CrossProduct(xd);
                                result.Append(Autodesk.Revit.DB.Arc.Create(c0, r0, 0, c_KetPi, xd, yd));
                                i = j;
                                break;
                            }
                        }
                        else
                        {
                            result.Append(MergedCurve(ps0, pe0, arc0, c0));
                            i = j - 1;
                            break;
                        }
                    }
                    // The last run ends at the final curve's end point, so no run continues into
                    // the first curve.
                    if (j >= caSize)
                    {
                        result.Append(MergedCurve(ps0, pol[caSize - 1].GetEndPoint(1), arc0, c0));
                        i = j;
                        break;
                    }
                    if (rn++ > 1000) return null; //a végtelenbe fut.
                }
            }
            return result;
        }

        /// <summary>
        /// The line, or the arc about c0, from ps0 to pe0. The arc's midpoint is the start rotated
        /// about the normal by half the sweep, so it lies on the arc for any sweep.
        /// </summary>
        private static Curve MergedCurve(XYZ ps0, XYZ pe0, Autodesk.Revit.DB.Arc arc0, XYZ c0)
        {
            if (arc0 == null) return Autodesk.Revit.DB.Line.CreateBound(ps0, pe0);
            var sweep = ArcDeltaAlpha(c0.ToVector3(), ps0.ToVector3(), pe0.ToVector3(), arc0.Normal.ToVector3(), 1);
            var mp = Transform.CreateRotationAtPoint(arc0.Normal, sweep / 2, c0).OfPoint(ps0);
            return Autodesk.Revit.DB.Arc.Create(ps0, pe0, mp);
        }

        /// <summary>
        /// Rotates a full circle about its center and normal so XDirection turns onto global X as
        /// seen in its plane. The same points are covered; only where the parameterization starts
        /// moves.
        /// </summary>
        private static Autodesk.Revit.DB.Arc TransformArcToGlobalLocSystem(Autodesk.Revit.DB.Arc arc)
        {
            var xdirection = arc.XDirection;
            var ydirection = arc.YDirection;
            if (xdirection.IsAlmostEqualTo(XYZ.BasisX) && ydirection.IsAlmostEqualTo(XYZ.BasisY)) return arc;
            var angle = xdirection.AngleOnPlaneTo(XYZ.BasisX, arc.Normal);
            if (Math.Abs(angle) < 0.00001) return arc;

            Transform t = Transform.CreateRotationAtPoint(arc.Normal, angle, arc.Center);
            return arc.CreateTransformed(t) as Autodesk.Revit.DB.Arc;
        }

        private static CurveArray FixCircles(IEnumerable polygons)
        {
            var tempCircurveArray = new CurveArray();
            foreach (var item in polygons)
            {
                if (item is Autodesk.Revit.DB.Arc && !((Curve)item).IsBound)
                {
                    Autodesk.Revit.DB.Arc arc = TransformArcToGlobalLocSystem(item as Autodesk.Revit.DB.Arc);
                    tempCircurveArray.Append(arc);
                }
                else tempCircurveArray.Append((Curve)item);
            }
            return tempCircurveArray;
        }

        /// <summary>
        /// Egészíti ki a ciklusokat, hogy a végpontoknak  van kapcsolata egymáshoz
        /// </summary>
        /// <param name="polygons">ciklusok gyűjteménye</param>
        internal static CurveArrArray OptPoly(CurveArrArray polygons)
        {
            CurveArrArray curveArrArray = new CurveArrArray();
            // Loops for which OptPoly returns null are dropped, so the result can hold fewer loops
            // than the input.
            foreach (var tmp in from CurveArray polygon in polygons select OptPoly(polygon) into tmp where tmp != null select FixCircles(tmp))
            {
                curveArrArray.Append(tmp);
            }
            return curveArrArray;
        }
    }
}
