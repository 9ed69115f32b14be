/*
 * TContour holds one contour's reinforcement settings and a list of points. LoadFromStream fills
 * them from a binary stream in a fixed field order that must match how the data was written.
 */
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL {
    public class TContour {
        public int ID;
        public MeshMainDir isXDirection { get; set; }
        public double Spacing { get; set; }
        public double Diameter { get; set; }
        public bool IsContourReinforcement { get; set; }
        public int RebarDescriptorID { get; set; }
        public readonly List<Vector3> Points = new List<Vector3>();

        public void LoadFromStream(BinaryReader reader, string prefix,  int version) {
            ID = reader.ReadInt32(prefix,"ID");
            // Stored as a single byte and cast to MeshMainDir.
            isXDirection = (MeshMainDir)reader.ReadByte(prefix,"isXDirection");
            Spacing = reader.ReadDouble(prefix,"Spacing");
            Diameter = reader.ReadDouble(prefix,"Diameter");
            IsContourReinforcement = reader.ReadBoolean(prefix,"IsContourReinforcement");
            RebarDescriptorID = reader.ReadInt32(prefix,"RebarDescriptorID");
            // Points are appended without clearing first, so loading twice into one object
            // accumulates them; a count of 0 leaves the list unchanged.
            var pointCount = reader.ReadInt32(prefix,"pointCount");
            for (var i = 0; i < pointCount; i++) {
                Points.Add(reader.ReadVector3(prefix,"point["+i+"]"));
            }

        }
    }
}
