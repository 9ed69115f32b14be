using Autodesk.Revit.DB;
using System;
using System.Text;
using System.IO;

namespace RevitApiDLL
{
  public static class LocationExtension
  {
    /// <summary>
    /// Writes an int tag first: 0 means three doubles of a point in meters follow, 1 means curve
    /// data follows, and 2 means nothing follows.
    /// </summary>
    public static void WriteToStream(this Location loc, MemoryStream ms, VersionRec FileVersion, Autodesk.Revit.DB.Document doc)
    {
      BinaryWriter writer = new BinaryWriter(ms, Encoding.Unicode);
      if (loc is LocationPoint)
      {
        writer.Write(0); // Placemark
        var val = Utils.GetProjectLocationTransform(doc).OfPoint(((LocationPoint)loc).Point);
        var x = val.X.AsMeter(); // Convert to meters;
        var y = val.Y.AsMeter(); // Convert to meters;
        var z = val.Z.AsMeter(); // Convert to meters;
        writer.Write(x);
        writer.Write(y);
        writer.Write(z);
        return;
      }
      else if (loc is LocationCurve)
      {
        writer.Write(1);
        var crv = (loc as LocationCurve).Curve;
        // Curves, like points, are moved into the project location before writing.
        var xForm = Utils.GetProjectLocationTransform(doc);
        var projectedCurve = crv.CreateTransformed(xForm);
        ExportData.CurvesToStream(projectedCurve, writer, ms);
        return;
      }
      else // Location is something else
      {
        writer.Write(2);
      }
    }
  }
}
