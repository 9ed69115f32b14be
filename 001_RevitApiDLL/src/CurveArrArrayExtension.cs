/*
 * Rebuilds a CurveArrArray loop by loop, either flattened onto a horizontal plane or scaled about
 * the origin, and returns new arrays. Both methods share one dispatch. A curve that is not an Arc
 * becomes the straight line between its endpoints. An Arc is split into chords from its
 * tessellation, or, when TesselateIfArc is false, it can be rebuilt as an arc if its normal is +Z
 * or -Z. Output loops keep input order, so loop k of the result comes from loop k of the input.
 */
using Autodesk.Revit.DB;
using System.Linq;

namespace RevitApiDLL
{
  public static class CurveArrArrayExtension
  {
    /// <summary>
    /// Keeps one output loop per input loop and flattens every curve but a vertical line to
    /// z = Elevation. Points are built at Elevation before Mult is applied, so Elevation is scaled
    /// too: with Elevation 3 and Mult 2, z becomes 6.
    /// </summary>
    public static CurveArrArray ProjectOnXY(this CurveArrArray original, double Mult = 1.0, bool TesselateIfArc = true, double Elevation = 0.0)
    {
      CurveArrArray arrArr = new CurveArrArray();
      foreach (CurveArray crvArray in original)
      {
        CurveArray newArray = new CurveArray();
        // Each input curve may add zero, one or several curves to newArray, so an output loop can
        // hold a different number of curves than its input loop.
        foreach (Curve curve in crvArray)
        {
          XYZ p;
          XYZ q;
          XYZ pprim;
          XYZ qprim = null;
          Arc arc = curve as Arc;
          if (arc == null)
          {
            p = curve.GetEndPoint(0);
            q = curve.GetEndPoint(1);
            pprim = new XYZ(p.X, p.Y, Elevation).Multiply(Mult);
            qprim = new XYZ(q.X, q.Y, Elevation).Multiply(Mult);
            // A vertical line projects to a single point, which makes no line.
            if (pprim.IsAlmostEqualTo(qprim)) continue;
            Line line = Line.CreateBound(pprim, qprim);
            newArray.Append(line);
          }
          else
          {
            if (TesselateIfArc)
            {
              // N tessellation points give N-1 chords: 5 points yield 4 lines. Each chord starts
              // where the previous one ended, so the chain stays connected.
              var pointlist = arc.Tessellate();
              for (int i = 0; i < pointlist.Count - 1; i++)
              {
                p = pointlist[i];
                q = pointlist[i + 1];
                pprim = new XYZ(p.X, p.Y, Elevation).Multiply(Mult);
                qprim = new XYZ(q.X, q.Y, Elevation).Multiply(Mult);
                Line line = Line.CreateBound(pprim, qprim);
                newArray.Append(line);
              }
            }
            else
            {
              // An unbound arc is a full circle. With normal +Z or -Z it is rebuilt as a full
              // circle at the projected, scaled centre with the original X and Y directions. The
              // radius is multiplied by |Mult| so it stays positive: radius 4 with Mult -0.5 gives
              // 2.
              if (!curve.IsBound && (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                var centerpprim = new XYZ(arc.Center.X, arc.Center.Y, Elevation).Multiply(Mult);
                var newArc = Arc.Create(centerpprim, arc.Radius * System.Math.Abs(Mult), 0, 2 * System.Math.PI, arc.XDirection, arc.YDirection);
                newArray.Append(newArc);
              }
              else if (!curve.IsBound && (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || !arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                // Every unbound arc that the first branch rejects lands here, which means a tilted
                // full circle, and it is replaced by chords.
                var pointlist = arc.Tessellate();
                for (int i = 0; i < pointlist.Count - 1; i++)
                {
                  p = pointlist[i];
                  q = pointlist[i + 1];
                  pprim = new XYZ(p.X, p.Y, Elevation).Multiply(Mult);
                  qprim = new XYZ(q.X, q.Y, Elevation).Multiply(Mult);
                  Line line = Line.CreateBound(pprim, qprim);
                  newArray.Append(line);
                }
              }
              else if (curve.IsBound && (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                // A bound arc with normal +Z or -Z is rebuilt as a three-point arc. It passes
                // through the two projected endpoints and the projected point at normalized
                // parameter 0.5, so it keeps the original sweep and bulge side.
                p = curve.GetEndPoint(0);
                q = curve.GetEndPoint(1);
                pprim = new XYZ(p.X, p.Y, Elevation).Multiply(Mult);
                qprim = new XYZ(q.X, q.Y, Elevation).Multiply(Mult);
                var middlepoint = curve.Evaluate(0.5, true);
                middlepoint = new XYZ(middlepoint.X, middlepoint.Y, Elevation).Multiply(Mult);
                newArray.Append(Arc.Create(pprim, qprim, middlepoint));
              }
              else
              {
                // Only a bound arc whose normal is tilted away from Z reaches this case, and it is
                // split into chords like the other non-horizontal arcs.
                var pointlist = arc.Tessellate();
                for (int i = 0; i < pointlist.Count - 1; i++)
                {
                  p = pointlist[i];
                  q = pointlist[i + 1];
                  pprim = new XYZ(p.X, p.Y, Elevation).Multiply(Mult);
                  qprim = new XYZ(q.X, q.Y, Elevation).Multiply(Mult);
                  Line line = Line.CreateBound(pprim, qprim);
                  newArray.Append(line);
                }
              }
            }
          }
        }
        // The loop is appended even when every curve was skipped, so a loop made only of vertical
        // lines becomes an empty CurveArray rather than disappearing.
        arrArr.Append(newArray);
      }

      return arrArr;
    }
    /// <summary>
    /// Uses the same dispatch as ProjectOnXY but keeps z and scales each point about the origin, so
    /// Mult 2 sends (1, 2, 3) to (2, 4, 6). There is no Elevation, and no curve is skipped.
    /// </summary>
    public static CurveArrArray Multiply(this CurveArrArray original, double Mult = 1.0, bool TesselateIfArc = true)
    {
      CurveArrArray arrArr = new CurveArrArray();
      foreach (CurveArray crvArray in original)
      {
        CurveArray newArray = new CurveArray();
        foreach (Curve curve in crvArray)
        {
          XYZ p;
          XYZ q;
          XYZ pprim;
          XYZ qprim = null;
          Arc arc = curve as Arc;
          if (arc == null)
          {
            p = curve.GetEndPoint(0);
            q = curve.GetEndPoint(1);
            pprim = p.Multiply(Mult);
            qprim = q.Multiply(Mult);
            Line line = Line.CreateBound(pprim, qprim);
            newArray.Append(line);
          }
          else
          {
            if (TesselateIfArc)
            {
              var pointlist = arc.Tessellate();
              for (int i = 0; i < pointlist.Count - 1; i++)
              {
                p = pointlist[i];
                q = pointlist[i + 1];
                pprim = p.Multiply(Mult);
                qprim = q.Multiply(Mult);
                Line line = Line.CreateBound(pprim, qprim);
                newArray.Append(line);
              }
            }
            else
            {
              // A negative Mult moves the centre through the origin while the radius keeps its
              // sign: centre (1, 0, 0), radius 3 and Mult -2 give centre (-2, 0, 0) and radius 6.
              if (!curve.IsBound && (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                var centerpprim = arc.Center.Multiply(Mult);
                var newArc = Arc.Create(centerpprim, arc.Radius * System.Math.Abs(Mult), 0, 2 * System.Math.PI, arc.XDirection, arc.YDirection);
                newArray.Append(newArc);
              }
              else if (!curve.IsBound && (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || !arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                // Any other unbound arc is replaced by chords.
                var pointlist = arc.Tessellate();
                for (int i = 0; i < pointlist.Count - 1; i++)
                {
                  p = pointlist[i];
                  q = pointlist[i + 1];
                  pprim = p.Multiply(Mult);
                  qprim = q.Multiply(Mult);
                  Line line = Line.CreateBound(pprim, qprim);
                  newArray.Append(line);
                }
              }
              else if (curve.IsBound && (arc.Normal.IsAlmostEqualTo(XYZ.BasisZ) || arc.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate())))
              {
                p = curve.GetEndPoint(0);
                q = curve.GetEndPoint(1);
                pprim = p.Multiply(Mult);
                qprim = q.Multiply(Mult);
                // The midpoint is taken at normalized parameter 0.5 and scaled with the endpoints,
                // so the three-point arc bends the same way as the original.
                var middlepoint = curve.Evaluate(0.5, true);
                middlepoint = middlepoint.Multiply(Mult);
                newArray.Append(Arc.Create(pprim, qprim, middlepoint));
              }
              else
              {
                var pointlist = arc.Tessellate();
                for (int i = 0; i < pointlist.Count - 1; i++)
                {
                  p = pointlist[i];
                  q = pointlist[i + 1];
                  pprim = p.Multiply(Mult);
                  qprim = q.Multiply(Mult);
                  Line line = Line.CreateBound(pprim, qprim);
                  newArray.Append(line);
                }
              }
            }
          }
        }
        arrArr.Append(newArray);
      }

      return arrArr;
    }
  }
}
