/*
 * Writes a Location to a binary stream as an Int32 type tag followed by its data. A point is moved
 * into project-location coordinates and converted to metres; a curve is moved with the same
 * transform and written by the curve's own WriteToStream. Any other location gets only the eltNone
 * tag, so a reader must branch on the tag to know what follows.
 */
using System.IO;
using Autodesk.Revit.DB;
namespace RevitApiDLL
{

    public static class RevitLocationExtension
    {
        
        public static Logger Log = Logger.GetChannel("RevitLocExt.", eLogLevel.Info);
        public static void WriteToStream(this Location loc, BinaryWriter writer,
            VersionRec FileVersion, Document doc, string prefix)
        {

            if (loc is LocationPoint)
            {
                writer.WriteInt32((int)LocationType.eltPoint, prefix, "LocationType.eltPoint");
                // Point locations are moved into project-location coordinates and written in meters.
                writer.WriteXYZ(Utils.GetProjectLocationTransform(doc).OfPoint((loc as LocationPoint).Point).AsMeter(), "Location.Point");
            }
            else
            if (loc is LocationCurve)
            {
                
                writer.WriteInt32((int)LocationType.eltCurve, prefix, "LocationType.eltCurve");

                Curve curve = (loc as LocationCurve).Curve;
                // Curves are moved into project-location coordinates before they are written.
                Transform tr = Utils.GetProjectLocationTransform(doc);
                // CreateTransformed returns a new curve, so the element's own location curve is
                // left unchanged.
                Curve newC = curve.CreateTransformed((tr));
                newC.WriteToStream(writer, prefix + ".newC");

            }
            else writer.WriteInt32((int)LocationType.eltNone, prefix, "LocationType.eltNone");
        }

    }
}
