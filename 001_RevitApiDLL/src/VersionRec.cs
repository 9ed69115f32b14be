using System;
using System.ComponentModel;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// Version of the target program's file format. As an int it reads MajorVersion * 100 +
    /// MinorVersion, the form of the VersionEnum values: 15.1 is 1501.
    /// </summary>
    public class VersionRec
    {
        public int MajorVersion;
        public int MinorVersion;

        public int ToInt() => MajorVersion * 100 + MinorVersion;

        public void FromInt(int version)
        {
            MajorVersion = version / 100;
            MinorVersion = version % 100;
        }

        /// <summary>
        /// Major then minor version, each an Int32.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, string prefix)
        {
            writer.WriteInt32(MajorVersion, prefix, nameof(MajorVersion));
            writer.WriteInt32(MinorVersion, prefix, nameof(MinorVersion));
        }

        /// <summary>
        /// The Description attribute of the enum value, or its name when it has none.
        /// </summary>
        public static string ToStringEnums(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description == null ? value.ToString() : description.Description;
        }
    }
}
