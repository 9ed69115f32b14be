/*
 * Turns a Revit curve into REX Vector3 points without unit conversion. An Arc gives its
 * tessellation points in order, each once, and any other curve gives its two endpoints.
 */
using Autodesk.Revit.DB;
using REX.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL
{
  public static class CurveExtension
  {
    public static Vector3[] ToVector3A(this Curve curve)
    {
      List<Vector3> list = new List<Vector3>();
      Arc arc = curve as Arc;
      if (arc != null)
      {
        var pointlist = arc.Tessellate();
        for (int i = 0; i < pointlist.Count - 1; i++)
        {
          var p0 = pointlist[i].ToVector3();
          list.Add(p0);
          // The final point is added only on the last pass, so 4 tessellation points give 4
          // entries, not 3.
          if (i == pointlist.Count - 2)
          {
            var p1 = pointlist[i + 1].ToVector3();
            list.Add(p1);
          }
        }
      }
      else
      {
        Vector3 p = curve.GetEndPoint(0).ToVector3();
        Vector3 q = curve.GetEndPoint(1).ToVector3();
        list.Add(p);
        list.Add(q);
      }
      return list.ToArray();
    }
  }
}
