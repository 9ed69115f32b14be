/*
 * Rebuilds Revit curve loops as new curve collections, either flattened onto a horizontal plane at
 * a given elevation or scaled about the origin by a factor. ProjectOnXY and the CurveArray
 * Multiply go through each curve and choose, by type and orientation, whether to keep an arc as an
 * arc, rebuild a line from its end points, or break the curve into straight chords from
 * Tessellate. The CurveArrArray Multiply applies the CurveArray version loop by loop. The IList
 * helpers apply a Revit Transform to each curve. The input collections are only read, and results
 * are built from new curves.
 */
using Autodesk.Revit.DB;
using RevitApiDLL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL
{
    public static class RevitCurveArrArrayExtension
    {
        /// <summary>
        /// Shared logging channel for the methods here: ProjectOnXY warns through it, and the
        /// CurveArray Multiply logs failed arc rebuilds.
        /// </summary>
        public static Logger Log = Logger.GetChannel("RevitCurveArrArrExt.", eLogLevel.Debug);
        /// <summary>
        /// Returns one new CurveArray per input loop, in the same order, even when a loop ends up
        /// empty. Each point keeps its X and Y, has its Z replaced by Elevation, and only then is
        /// multiplied by Mult, so the elevation is scaled too. For example, with Elevation 3 and
        /// Mult 2 the point (1, 2, 5) becomes (2, 4, 6).
        /// </summary>
        public static CurveArrArray ProjectOnXY(this CurveArrArray original, double Mult = 1.0d, bool TesselateIfArc = true, double Elevation = 0.0d)
        {
            var newCurveArrArray = new CurveArrArray();
            foreach (CurveArray curveArr in original)
            {
                var newCurves = new CurveArray();
                foreach (Curve curve in curveArr)
                {
                    XYZ firstPoint, secondPoint, scaledStart;
                    XYZ scaledEnd = null;
                    var arc = curve as Arc;
                    if (arc != null)
                    {
                        if (TesselateIfArc)
                        {
                            // Tessellate gives an ordered point list, and n points yield n − 1
                            // chords, each joining a point to the next one.
                            var points = arc.Tessellate();
                            for (int i = 0; i < points.Count - 1; i++)
                            {
                                firstPoint = points[i];
                                secondPoint = points[i + 1];
                                scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                                scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                                Line hlpline = Line.CreateBound(scaledStart, scaledEnd);
                                newCurves.Append(hlpline);
                            }
                        }
                        else if (arc.IsClosed)
                        {
                            // Only a circle lying flat, with its normal along +Z or −Z, can stay a
                            // circle after flattening. A tilted circle would project to an
                            // ellipse, so it falls to tessellation below.
                            if (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                            {
                                // The centre and radius are scaled by Mult, as in every other branch.
                                var center = new XYZ(arc.Center.X, arc.Center.Y, Elevation).Multiply(Mult);
                                // With one segment the loop runs once: d = 0 and d2 = 2π, then d
                                // reaches 2π and the loop stops, so a single full arc is created
                                // around the flattened centre.
                                int numsegment = 1;
                                var dDelta = 2 * Math.PI / numsegment;
                                for (double d = 0; d < 2 * Math.PI; d += dDelta)
                                {
                                    double d2 = d + dDelta;
                                    // Clamps the end angle of the last segment at 2π in case the
                                    // step overshoots through rounding.
                                    if (d2 > 2 * Math.PI) d2 = 2 * Math.PI;
                                    // Reuses the source arc's X and Y directions, so angle 0 of
                                    // the rebuilt circle points the same way as on the source.
                                    Arc hlpLine = Arc.Create(center, arc.Radius * Mult, d, d2, arc.XDirection, arc.YDirection);
                                    newCurves.Append(hlpLine);
                                }
                            }
                            else
                            {
                                var points = arc.Tessellate();
                                for (int i = 0; i < points.Count - 1; i++)
                                {
                                    firstPoint = points[i];
                                    secondPoint = points[i + 1];
                                    scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                                    scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                                    Line hlpline = Line.CreateBound(scaledStart, scaledEnd);
                                    newCurves.Append(hlpline);
                                }
                            }
                        }
                        else if (arc.IsBound && (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
                        {
                            firstPoint = arc.GetEndPoint(0);
                            secondPoint = arc.GetEndPoint(1);
                            scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                            scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                            // With the true flag, 0.5 is a normalized parameter, so this is the
                            // point halfway along the arc.
                            XYZ mid = arc.Evaluate(0.5, true);
                            mid = new XYZ(mid.X, mid.Y, Elevation).Multiply(Mult);
                            newCurves.Append(Arc.Create(scaledStart, scaledEnd, mid));
                        }
                        else
                        {
                            // Tilted open arcs, and arcs that are neither closed nor bound, become
                            // chords.
                            var points = arc.Tessellate();
                            for (int i = 0; i < points.Count - 1; i++)
                            {
                                firstPoint = points[i];
                                secondPoint = points[i + 1];
                                scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                                scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                                Line hlpline = Line.CreateBound(scaledStart, scaledEnd);
                                newCurves.Append(hlpline);
                            }
                        }
                    }
                    else if (curve is Line line)
                    {
                        firstPoint = line.GetEndPoint(0);
                        secondPoint = line.GetEndPoint(1);
                        scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                        scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                        // A vertical line projects to a single point, which makes no line.
                        if (scaledStart.IsAlmostEqualTo(scaledEnd)) continue;
                        Line hlpline = Line.CreateBound(scaledStart, scaledEnd);
                        newCurves.Append(hlpline);
                    }
                    else
                    {
                        // Other curve types are tessellated into chords. If tessellation or
                        // building a chord throws, the curve is logged and skipped, but any chords
                        // already appended for it stay in the loop.
                        try
                        {
                            IList<XYZ> points = curve.Tessellate();
                            for (int i = 0; i < points.Count - 1; i++)
                            {
                                firstPoint = points[i];
                                secondPoint = points[i + 1];
                                scaledStart = new XYZ(firstPoint.X, firstPoint.Y, Elevation).Multiply(Mult);
                                scaledEnd = new XYZ(secondPoint.X, secondPoint.Y, Elevation).Multiply(Mult);
                                Line hlpline = Line.CreateBound(scaledStart, scaledEnd);
                                newCurves.Append(hlpline);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Warning(String.Format("Not supported curve type:{0} Exception:{1}", curve.GetType(), ex));
                        }
                    }
                }
                newCurveArrArray.Append(newCurves);
            }
            return newCurveArrArray;
        }

        /// <summary>
        /// Scales every curve about the origin by Mult in full 3D, without flattening. An arc stays
        /// an arc only when TesselateIfArc is false, the arc is closed or bound, and its normal is
        /// parallel or opposite to the normal of the first arc met in this loop. All other arcs
        /// become chords. A curve that is neither a line nor an arc throws NotSupportedException,
        /// and no result is returned.
        /// </summary>
        public static CurveArray Multiply(this CurveArray original, double Mult = 1.0d, bool TesselateIfArc = true)
        {
            var newCurves = new CurveArray();
            XYZ firstPoint3, secondPoint3, scaledStart3;
            XYZ scaledEnd = null;
            // Holds the normal of the first arc in the loop, and each later arc is compared with
            // it. It stays null while only lines have been seen.
            XYZ plane = null;

            foreach (Curve curve in original)
            {
                var arc = curve as Arc;
                if (arc != null)
                {
                    if (plane == null) plane = arc.Normal;
                    // Example: if the first arc lies in XY and a later one in XZ, the later one
                    // fails the parallel test and is tessellated even when TesselateIfArc is
                    // false.
                    if (TesselateIfArc || !(arc.Normal.IsAlmostEqualTo(plane) || arc.Normal.IsAlmostEqualTo(plane.Negate())) || (!arc.IsClosed && !arc.IsBound))
                    {
                        var points = arc.Tessellate();
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            firstPoint3 = points[i];
                            secondPoint3 = points[i + 1];
                            scaledStart3 = firstPoint3.Multiply(Mult);
                            scaledEnd = secondPoint3.Multiply(Mult);
                            Line hlpline = Line.CreateBound(scaledStart3, scaledEnd);
                            newCurves.Append(hlpline);
                        }
                    }
                    else
                    {

                        if (arc.IsClosed)
                        {
                            // The centre and radius are scaled by Mult, as in every other branch.
                            var center = arc.Center.Multiply(Mult);
                            int numsegment = 1;
                            var dDelta = 2 * Math.PI / numsegment;
                            // Runs once, creating one full arc from angle 0 to 2π around the
                            // scaled centre.
                            for (double d = 0; d < 2 * Math.PI; d += dDelta)
                            {
                                double d2 = d + dDelta;
                                if (d2 > 2 * Math.PI) d2 = 2 * Math.PI;
                                Arc newArc = Arc.Create(center, arc.Radius * Mult, d, d2, arc.XDirection, arc.YDirection);
                                newCurves.Append(newArc);
                            }
                        }
                        else if (arc.IsBound)
                        {
                            firstPoint3 = arc.GetEndPoint(0);
                            secondPoint3 = arc.GetEndPoint(1);
                            scaledStart3 = firstPoint3.Multiply(Mult);
                            scaledEnd = secondPoint3.Multiply(Mult);
                            XYZ mid = arc.Evaluate(0.5, true);
                            mid = mid.Multiply(Mult);
                            // If the three scaled points cannot define an arc, the error is logged
                            // and that arc is left out of the result, and the loop goes on.
                            try
                            {
                                newCurves.Append(Arc.Create(scaledStart3, scaledEnd, mid));
                            }
                            catch (Exception ex)
                            {
                                Log.Exception(String.Format("Problem create arc by three points: {0}, {1}, {2}",
                                    scaledStart3, scaledEnd, mid), ex);
                                continue;
                            }
                        }
                    }
                }
                else if (curve is Line line)
                {
                    firstPoint3 = line.GetEndPoint(0);
                    secondPoint3 = line.GetEndPoint(1);
                    scaledStart3 = firstPoint3.Multiply(Mult);
                    scaledEnd = secondPoint3.Multiply(Mult);
                    Line hlpline = Line.CreateBound(scaledStart3, scaledEnd);
                    newCurves.Append(hlpline);
                }
                else
                {
                    throw new NotSupportedException(
                        string.Format("Line and Arc curve are supported only. Curve:{0}", curve.GetType()));
                }
            }
            return newCurves;
        }

        /// <summary>
        /// Applies the CurveArray Multiply to each loop, so each loop picks its own reference
        /// normal from its first arc. A NotSupportedException from any loop ends the whole call.
        /// </summary>
        public static CurveArrArray Multiply(this CurveArrArray original, double Mult = 1, bool TesselateIfArc = true)
        {
            var newCurveArrArray = new CurveArrArray();
            foreach (CurveArray curveArr in original)
            {
                newCurveArrArray.Append(curveArr.Multiply(Mult, TesselateIfArc));
            }
            return newCurveArrArray;
        }

        public static IList<Curve> Convert_MeterToFeet(this IList<Curve> curves)
        {
            // Starts from the identity transform, applies the Transform extension
            // Convert_MeterToFeet to it, and then maps every curve through the result.
            var trf = Transform.Identity.Convert_MeterToFeet();
            return curves.CreateTransformed(trf);
        }

        /// <summary>
        /// Returns a new list with one transformed copy per curve, in the same order, and leaves
        /// the input list unchanged. An empty input gives an empty list.
        /// </summary>
        public static IList<Curve> CreateTransformed(this IList<Curve> curves, Transform transform)
        {
            var retCurves = new List<Curve>();
            foreach (var curve in curves)
            {
                retCurves.Add(curve.CreateTransformed(transform));
            }
            return retCurves;
        }
    }
}
