/*
 * Extension methods that turn Revit curves into point arrays, rescale them, wrap them as curve
 * loops, project them onto a plane, write them to a binary stream and log them. Lines and arcs are
 * the main cases; other curve types are either rejected or handled through tessellation. The
 * CurveArray, CurveLoop and single-curve overloads copy their input into a list and pass it to the
 * IList<Curve> version. That way, one routine defines the stream layout and one defines the log
 * format. The Test_ methods build sample geometry and require an open family document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using ErrorHandler;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.ApplicationServices;




namespace RevitApiDLL
{
    public static class RevitCurveExtension
    {
        /// <summary>
        /// Shared logging channel named "RevitCurveExt." at Info level; the LogCurve methods do not
        /// use it, because their own Log parameter hides it.
        /// </summary>
        public static Logger Log = Logger.GetChannel("RevitCurveExt.", eLogLevel.Info);

        /// <summary>
        /// Returns the tessellated points for an arc and the two endpoints for a line; any other
        /// curve type throws NotSupportedException.
        /// </summary>
        public static Vector3[] ToVector3A(this Curve curve)
        {
            List<Vector3> list = new List<Vector3>();

            /* Convert to list of points*/
            if (curve is Arc)
            {
                IList<XYZ> xyz_list = curve.Tessellate();
                // The loop runs to Count-2 and adds point i on each pass; on the final pass it
                // also adds point i+1. With 3 points, i=0 adds p0 and i=1 adds p1 and p2, so each
                // point appears once. Fewer than 2 points gives an empty array.
                for (int i=0; i< (xyz_list.Count - 1); i++)
                {
                    Vector3 v3_start = xyz_list[i].ToVector3();
                    list.Add(v3_start);

                    // Only the last pass continues past this check, so the closing point is added
                    // exactly once.
                    if (i != (xyz_list.Count - 2))
                        continue;

                    Vector3 v3_end = xyz_list[i + 1].ToVector3();
                    list.Add(v3_end);
                }
            }
            else if (curve is Line)
            {
                Line line = (Line)curve;

                Vector3 v3_start = line.GetEndPoint(0).ToVector3();
                Vector3 v3_end = line.GetEndPoint(1).ToVector3();
                list.Add(v3_start);
                list.Add(v3_end);
            }
            else
                throw new NotSupportedException(string.Format("Line and Arc are supported. curve:{0}", curve.GetType()));

            return list.ToArray();
        }

        /// <summary>
        /// Scales the three basis vectors by the meter-to-feet factor and leaves the origin at
        /// zero, so every point is scaled about the world origin. CreateTransformed returns a new
        /// curve and leaves the input unchanged.
        /// </summary>
        public static Curve Convert_MeterToFeet(this Curve curve)
        {
            Transform trafoMeterToFeet = Transform.Identity;
            trafoMeterToFeet.BasisX *= RevitExtensionClass.cMeterToFeet;
            trafoMeterToFeet.BasisY *= RevitExtensionClass.cMeterToFeet;
            trafoMeterToFeet.BasisZ *= RevitExtensionClass.cMeterToFeet;

            return curve.CreateTransformed(trafoMeterToFeet);
        }

        /// <summary>
        /// Appends the curves in array order, so the array must already be ordered end to start as
        /// a CurveLoop expects.
        /// </summary>
        public static CurveLoop ElroLia_AsCurveLoop(this CurveArray curveArray)
        {
            CurveLoop loop = new CurveLoop();
            foreach (Curve curve in curveArray)
            {
                loop.Append(curve);
            }

            return loop;
        }

        /// <summary>
        /// Builds one CurveLoop per inner CurveArray, keeping the outer order.
        /// </summary>
        public static IList<CurveLoop> ElroLia_AsCurveLoops(this CurveArrArray curveArrArray)
        {
            List<CurveLoop> curveLoops = new List<CurveLoop>();
            foreach (CurveArray curveArray in curveArrArray)
            {
                curveLoops.Add(ElroLia_AsCurveLoop(curveArray));
            }
            return curveLoops;
        }




        /// <summary>
        /// Projects a line or arc orthogonally onto the plane, then multiplies the projected
        /// coordinates by mult about the world origin, not about the plane origin.
        /// </summary>
        public static Curve ProjectToPlane(this Curve curve, Plane plane, double mult=1)
        {
            XYZ norm = plane.Normal;
            // This is the plane's offset along its normal. A point p projects to p - n*(n·p -
            // distance). For the plane z=2 with normal (0,0,1), the point (3,4,5) gives 5-2=3 and
            // projects to (3,4,2).
            double distance = norm.DotProduct(plane.Origin);

            if (curve is Line)
            {
                
                Line line = (Line)curve;
                
                XYZ pStart = line.GetEndPoint(0);
                XYZ pEnd = line.GetEndPoint(1);

                XYZ pStart_projected = pStart - (norm * (norm.DotProduct(pStart) - distance));
                XYZ pEnd_projected = pEnd - (norm * (norm.DotProduct(pEnd) - distance));

                return Line.CreateBound(pStart_projected.Multiply(mult), pEnd_projected.Multiply(mult));
            }
            else if(curve is Arc)
            {
                
                Arc arc = (Arc)curve;

                if (arc.IsBound)
                {
                    XYZ pStart = arc.GetEndPoint(0);
                    XYZ pStart_projected = pStart - (norm * (norm.DotProduct(pStart) - distance));

                    XYZ pEnd = arc.GetEndPoint(1);
                    XYZ pEnd_projected = pEnd - (norm * (norm.DotProduct(pEnd) - distance));

                    // Normalized parameter 0.5 gives the arc's midpoint. It serves as the third
                    // point that fixes the projected arc's side.
                    XYZ pMiddle = arc.Evaluate(0.5, true);
                    XYZ pMiddle_projected = pMiddle - (norm * (norm.DotProduct(pMiddle) - distance));

                    /*Check if it's full circle*/
                    if (pStart_projected.DistanceTo(pEnd_projected) < 0.001)
                    {
                        XYZ center = arc.Center;
                        XYZ center_projected = center - (norm * (norm.DotProduct(center) - distance));
                        double radius = pStart_projected.DistanceTo(center_projected) * mult;

                        // The full circle is built from angle 0 to 2π using the plane's own X and
                        // Y directions.
                        return Arc.Create(center_projected.Multiply(mult), radius, 0, 2.0 * Math.PI, plane.XVec, plane.YVec);
                    }
                    else
                        return Arc.Create(pStart_projected.Multiply(mult), pEnd_projected.Multiply(mult), pMiddle_projected.Multiply(mult));

                }
                else
                {
                    // An unbound arc has no endpoints, so only its center is projected; the
                    // original radius, times mult, is kept.
                    XYZ center = arc.Center;
                    XYZ center_projected = center - (norm * (norm.DotProduct(center) - distance));
                    double radius = (arc.Radius) * mult;
                    return Arc.Create(center_projected.Multiply(mult), radius, 0, 2.0 * Math.PI, plane.XVec, plane.YVec);
                }
            }
            // Reached for any curve that is neither a Line nor an Arc.
            throw new NotImplementedException("Only Line and Arc curve are handled!");

        }




        /// <summary>
        /// Stream layout: an Int32 curve count, then for each curve a LineType byte, an Int32 hash
        /// code, and type-specific geometry. Points and radii are converted to meters; the arc
        /// normal is written unconverted. A reader must consume fields in exactly this order.
        /// </summary>
        public static void WriteToStream(this IList<Curve> curves, BinaryWriter writer, string prefix)
        {

            int curvesCount = curves.Count();
            writer.WriteInt32(curvesCount, prefix,"curvesCount");
            /* Write Curves */
            int index = 0;
            foreach (var curve in curves)
            {
                /* Write Frame Content - SHAPEs */
                string prefixTmp = prefix + string.Format("{0}[{1}]", curve.GetType().Name, index);
                // Line payload: start point, then end point.
                if (curve is Line)
                {
                    /* Write FRAME_TYPE */
                    writer.WriteByte((byte)(LineType.Linear), prefixTmp, "LineType.Linear");
                    /* Write Line HashCode */
                    writer.WriteInt32(curve.GetHashCode(),prefixTmp,"HashCode");
                    /* Write Start */
                    curve.GetEndPoint(0).AsMeter().WriteXYZ(writer, prefixTmp,"Start");
                    /* Write End */
                    curve.GetEndPoint(1).AsMeter().WriteXYZ(writer, prefixTmp, "End");
                }
                else if (curve is Arc arc)
                {
                    /* Write FRAME_TYPE */
                    writer.WriteByte((byte)LineType.Circular, prefixTmp, "LineType.Circular");
                    /* Write Arc HashCode */
                    writer.WriteInt32(arc.GetHashCode(), prefixTmp, "HashCode");
                    /* Write Center */
                    arc.Center.AsMeter().WriteXYZ(writer, prefixTmp, "Center");

                    // Arc payload after the center: start, end, normal, radius.
                    if (arc.IsBound)
                    {
                        /* Write Start */
                        arc.GetEndPoint(0).AsMeter().WriteXYZ(writer, prefixTmp, "Start");
                        /* Write End */
                        arc.GetEndPoint(1).AsMeter().WriteXYZ(writer, prefixTmp, "End");
                    }
                    else
                    {
                        // Unbound arcs have no end parameters, so the first and last tessellated
                        // points stand in as start and end.
                        var xyz_list = arc.Tessellate();
                        /* Write Start */
                        xyz_list[0].AsMeter().WriteXYZ(writer, prefixTmp, "Start");
                        /* Write End */
                        xyz_list[xyz_list.Count -1].AsMeter().WriteXYZ(writer, prefixTmp, "End");
                    }
                    /* Write Normal */
                    arc.Normal.WriteXYZ(writer, prefixTmp, "Normal");
                    /* Write Radius */
                    writer.WriteDouble(arc.Radius.AsMeter(), prefixTmp, "Radius");


                }
                else
                {
                    /* Write FRAME_TYPE */
                    writer.WriteByte((byte)LineType.Other, prefixTmp, "LineType.Other");
                    /* Write HashCode */
                    writer.WriteInt32(curve.GetHashCode(), prefixTmp, "HashCode");

                    // Other curves write a point count followed by every tessellated point,
                    // labelled P[0], P[1] and so on.
                    var xyz_list = curve.Tessellate();
                    int PointsCount = xyz_list.Count();
                    writer.WriteInt32(PointsCount, prefixTmp, "tessellateCount");

                    for (int i = 0; PointsCount > i; i++)
                        {
                            xyz_list[i].AsMeter().WriteXYZ(writer, prefixTmp, string.Format("P[{0}]",i));
                    }


                }

                index++;


            }
        }

        /// <summary>
        /// Copies the array into a list so that it produces the same layout as the list overload.
        /// </summary>
        [Obsolete("KFG use: curves.ToList().WriteToStream(writer, prefix);")]
        public static void WriteToStream(this CurveArray curves, System.IO.BinaryWriter writer, string prefix)
        {
            List<Curve> curveList = new List<Curve>();
            foreach (Curve curve in curves)
            {
                 curveList.Add(curve);
            }
            curveList.WriteToStream(writer, prefix);
        }

        /// <summary>
        /// A single curve is still written as a list, so the stream starts with a count of 1.
        /// </summary>
        public static void WriteToStream(this Curve curve, System.IO.BinaryWriter writer, string prefix)
        {
            List<Curve> curveList = new List<Curve>();
            curveList.Add(curve);
            curveList.WriteToStream(writer, prefix);
        }





        /// <summary>
        /// Builds a closed 10x10 square in the XY plane from four lines: origin, (10,0,0),
        /// (10,10,0), (0,10,0), back to origin. It extrudes the square as a solid to depth 10 on
        /// the given sketch plane, then moves the result 16 units along negative X.
        /// </summary>
        public static Extrusion Test_CreateExtrusion(this  Document document, SketchPlane sketchPlane)
        {
            Extrusion originalProfile = null;
            if (document.IsFamilyDocument)
            {
                CurveArrArray curveArrArray = new CurveArrArray();
                CurveArray curveArray = new CurveArray();
                XYZ origin = XYZ.Zero;
                // Despite their names, xvec and yvec are corner points of the square, not
                // direction vectors.
                XYZ xvec = new XYZ(10, 0, 0);
                XYZ yvec = new XYZ(10, 10, 0);
                XYZ xyz3 = new XYZ(0, 10, 0);
                Line line = Line.CreateBound(origin, xvec);
                Line line2 = Line.CreateBound(xvec, yvec);
                Line line3 = Line.CreateBound(yvec, xyz3);
                Line line4 = Line.CreateBound(xyz3, origin);
                curveArray.Append(line);
                curveArray.Append(line2);
                curveArray.Append(line3);
                curveArray.Append(line4);
                curveArrArray.Append(curveArray);
                
                // A null result is turned into an exception below, so callers always receive a
                // created extrusion or an exception.
                originalProfile = document.FamilyCreate.NewExtrusion(true, curveArrArray, sketchPlane, 10);
                if (null != originalProfile)
                {
                    XYZ translation = new XYZ(-16, 0, 0);
                    ElementTransformUtils.MoveElement(document, originalProfile.Id, translation);
                }
                else
                {
                    throw new System.Exception("Create new Extrusion failed.");
                }
            }
            else
            {
                // FamilyCreate is only usable in a family document, which is why a project
                // document is rejected here.
                throw new System.Exception("Please open a Family document before invoking this command.");
            }

            return originalProfile;
        }



        /// <summary>
        /// Sweeps a circular profile of radius 1 centered at (1,0,0) along a straight path, then
        /// moves the sweep 11 units along X. It throws when the document is not a family document
        /// or when creation returns null.
        /// </summary>
        public static Sweep Test_CreateSweep(this  Document document, SketchPlane sketchPlane)
        {
            Sweep sweep = null;
            if (document.IsFamilyDocument)
            {
                // Create a new loop for the sweep profile in the family doc.
                CurveArrArray curveArrArray1 = new CurveArrArray();
                CurveArray curveArray = new CurveArray();
                XYZ startPoint = new XYZ(0, 0, 0);
                XYZ endPoint = new XYZ(2, 0, 0);
                XYZ midPoint = new XYZ(1, 1, 0);
                // Arc.Create takes angles in radians here. This lower half circle runs from
                // startPoint to endPoint and closes the loop with the upper arc through midPoint.
                curveArray.Append(Arc.Create(new XYZ(1, 0, 0), 1, Math.PI, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY));
                curveArray.Append(Arc.Create(startPoint, endPoint, midPoint));
                curveArrArray1.Append(curveArray);

                // Wraps the two-arc loop as a sweep profile; only the first loop is used, selected
                // by index 0 in NewSweep.
                SweepProfile sourceProfile = document.Application.Create.NewCurveLoopsProfile(curveArrArray1);

                //Create profile path
                XYZ xvec = new XYZ(10, 0, 0);
                XYZ yvec = new XYZ(0, 10, 0);
                // The path is a single line from (10,0,0) to (0,10,0). ProfilePlaneLocation.Start
                // places the profile at the start of this line.
                Curve sweepPath = (Curve)Line.CreateBound(xvec, yvec);
                CurveArray sweepPathLoop = new CurveArray();
                sweepPathLoop.Append(sweepPath);

                sweep = document.FamilyCreate.NewSweep(true, sweepPathLoop, sketchPlane, sourceProfile, 0, ProfilePlaneLocation.Start);
                if (null != sweep)
                {
                    //设置位移便于查看，在同一位置创建会导致多个图形重复重合在一起
                    XYZ translation = new XYZ(11, 0, 0);
                    ElementTransformUtils.MoveElement(document, sweep.Id, translation);
                }
                else
                {
                    throw new System.Exception("Failed to create a new Sweep.");
                }
            }
            else
            {
                throw new System.Exception("Please open a Family document before invoking this command.");
            }
            return sweep;
        }



        /// <summary>
        /// Creates a subcategory "NewSubCat" under the owning family's category and gives it a new
        /// material "Wood Material". It then assigns the subcategory to the form. OwnerFamily ties
        /// this method to family documents.
        /// </summary>
        public static void Test_AssignSubCategory(this  Document document, GenericForm extrusion)
        {
            Category myCat = document.OwnerFamily.FamilyCategory;
            Category mySubCat = document.Settings.Categories.NewSubcategory(myCat, "NewSubCat");

            ElementId matId = Material.Create(document, "Wood Material");
            mySubCat.Material = document.GetElement(matId) as Material;

            extrusion.Subcategory = mySubCat;
        }



        /// <summary>
        /// Copies the array by index into a list and delegates, so all three overloads share one
        /// output format.
        /// </summary>
        public static void LogCurve(this Logger Log, CurveArray curveArray, string prefix=null)
        {
            List<Curve> curveList = new List<Curve>();
            for (int i = 0; i < curveArray.Size; i++)
            {
                curveList.Add(curveArray[i]);
            }
            LogCurve(Log, curveList, prefix);
        }



        public static void LogCurve(this Logger Log, CurveLoop curves, string prefix = null)
        {
            // Enumerates the loop in its own order into a list before delegating.
            LogCurve(Log, curves.ToList(), prefix);
        }


        public static void LogCurve(this Logger Log, IList<Curve> curves, string prefix=null)
        {

            // A null or blank prefix becomes empty; otherwise it is trimmed and gets a dot, so "
            // Wall " yields "Wall.Line(...)".
            if (prefix == null || prefix.Trim().Length == 0)
            {
                prefix = "";
            }
            else
                prefix = prefix.Trim() + ".";

            Curve curve;
            for (int i = 0; i < curves.Count; i++)
            {
                curve = curves[i];
                // Each curve produces one Debug line: lines show their endpoints, bound arcs show
                // center, normal, radius and endpoints, and unbound arcs omit endpoints.
                if (curve is Line)
                    {
                        Line line = curve as Line;
                        Log.Debug(string.Format("{0}{1}({2} -> {3})", prefix, curve.GetType().Name, line.GetEndPoint(0), line.GetEndPoint(1)));
                    }
                    else if (curve is Arc arc)
                    {
                        if (arc.IsBound)
                        {
                            Log.Debug(string.Format("{0}{1}(Center:{2} Normal:{3}, R={4}) ({5} -> {6})", 
                                prefix, curve.GetType().Name, arc.Center, arc.Normal, arc.Radius, arc.GetEndPoint(0), arc.GetEndPoint(1)));
                        }
                        else
                        {
                            Log.Debug(string.Format("{0}{1}(Center:{2} Normal:{3}, R={4})",
                                prefix, curve.GetType().Name, arc.Center, arc.Normal, arc.Radius));
                        }
                    }
                    else
                        Log.Debug(prefix + curve.GetType().Name + (curve.IsBound ? string.Format("({0} -> {1})", curve.GetEndPoint(0), curve.GetEndPoint(1)) : ""));
            }
        }
    }
}
