/*
 * Writes a level to a memory stream as UniqueId, element id and name strings via
 * Utils.WriteStreamStr, followed by the elevation in meters as an 8-byte double. A reader must
 * consume the fields in this order.
 */
using Autodesk.Revit.DB;
using System.IO;
using System.Text;
using REX.Geometry;
using System;

namespace RevitApiDLL
{
  public static class LevelExtension
  {
    public static void WriteToStream(this Level level, MemoryStream ms, VersionRec FileVersion)
    {
      double Elevation = level.Elevation.AsMeter(); // Convert to meters;
      string uniqeId = level.UniqueId;
      var id = level.Id;
      BinaryWriter writer = new BinaryWriter(ms, Encoding.Unicode);
      var name = level.Name;
      Utils.WriteStreamStr(uniqeId, ms);
      Utils.WriteStreamStr(id.ToString(), ms);
      Utils.WriteStreamStr(name, ms);
      writer.Write(Elevation);
    }
  }

}
