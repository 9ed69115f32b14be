/*
 * Writes a Level to a binary stream as four fields in fixed order: unique id, element id as text,
 * name, and elevation converted from feet to metres. A reader must consume them in the same order.
 */
using System.IO;
using Autodesk.Revit.DB;
namespace RevitApiDLL
{

    public static class RevitLevelExtension
    {
        
        public static Logger Log = Logger.GetChannel("RevitLevelExt.", eLogLevel.Info);

        public static void WriteToStream(this Level level, 
            BinaryWriter writer,
            VersionRec FileVersion, string prefix)
        {
            // The Elevation of Level in meters
            double par_Elevation = ExportData.AsMeter(level.Elevation);

            // Unique Level ID
            string par_fid = level.UniqueId;

            // Level ID for Revit internal storage
            ElementId fElementId = level.Id;
            // The element id is stored in its string form, not as a number.
            string par_levelElementId = fElementId.ToString();

            // Level name
            string par_name = level.Name;

            writer.WriteString(par_fid, prefix,"fid");
            writer.WriteString(par_levelElementId, prefix,"fElementId");
            writer.WriteString(par_name, prefix,"name");
            
            writer.WriteDouble(par_Elevation, prefix, "elev");
            
        }
    }
}
