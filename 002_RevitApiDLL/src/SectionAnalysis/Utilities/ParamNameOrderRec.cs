/*
 * Holds a name and an integer index, marked for data-contract serialization, and writes both
 * fields to a binary stream through BinaryWriterExtension using the given prefix and field labels.
 */
using System.IO;
using System.Runtime.Serialization;

namespace RevitApiDLL.SectionAnalysis.Utilities {
    [DataContract]
    public class ParamNameOrderRec {
        [DataMember]
        public string Name = "";

        [DataMember]
        public int Index = -1;

        public ParamNameOrderRec() {
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix) {
            BinaryWriterExtension.WriteString(writer, Name, prefix, "Name");
            BinaryWriterExtension.WriteInt32(writer, Index, prefix, "Index");
        }
    }
}
