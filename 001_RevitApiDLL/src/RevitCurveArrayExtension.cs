/*
 * Projects a loop of lines and arcs onto a given plane, scaling by mult through the per-curve
 * ProjectToPlane extension.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace RevitApiDLL
{
    public static class RevitCurveArrayExtension
    {
        public static Logger Log = Logger.GetChannel("RevitCurveArrExt.", eLogLevel.Info);
        /// <summary>
        /// Lines go straight to the per-curve projection. An arc is projected whole when its normal
        /// is within about 8° of the plane normal in either direction (|dot| ≥ 0.99). A more tilted
        /// arc is split into chords, and each chord is projected on its own. Any other curve type
        /// throws NotSupportedException.
        /// </summary>
        public static CurveArray ProjectToPlane(this CurveArray curveArray, Plane plane , double mult = 1.0)
        {
            var ret = new CurveArray();
            foreach (Curve curve in curveArray)
            {
                if (curve is Line)
                {
                    ret.Append(curve.ProjectToPlane(plane, mult));
                }else
                {
                    var arc = curve as Arc;
                    if(arc != null)
                    {
                        if(Math.Abs(arc.Normal.DotProduct(plane.Normal)) < 0.99)
                        {
                            // Starts as null, so the first tessellated point only sets up the
                            // first chord.
                            XYZ previous = null;
                            foreach (var p in curve.Tessellate())
                            {
                                if (previous != null)
                                {
                                    ret.Append(Autodesk.Revit.DB.Line.CreateBound(previous, p).ProjectToPlane(plane, mult));
                                }
                                previous = p;
                            }
                        }
                        else
                        {
                            ret.Append(curve.ProjectToPlane(plane, mult));
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("ProjectToPlane Curve:" + curve.GetType().FullName);
                    }
                }
            }
            return ret;
        }
    }
}
