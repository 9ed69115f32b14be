/*
 * Reads project metadata and an optional embedded screenshot from a binary stream, with some
 * fields gated by the format version: Date and AxisVerzio only above version 1, and
 * WorkFlowCompatible only from version 3.
 */
#region

using System;
using System.Drawing;
using System.IO;

#endregion

namespace RevitApiDLL
{
    public class ProjectInfoImport
    {
        internal double Date;
        internal string Project = "";
        internal string Engineer = "";

        internal Bitmap ScreenShot;
        internal string Annotation = "";

        internal string AxisVerzio = "";
        internal bool WorkFlowCompatible;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            if (version > 1)
            {
                Date = reader.ReadDouble(prefix, "Date");
                AxisVerzio = reader.ReadString(prefix, "AxisVerzio");
            }
            Project = reader.ReadString(prefix, "Project");
            Engineer = reader.ReadString(prefix, "Engineer");
            Annotation = reader.ReadString(prefix, "Annotation");

            bool wHasPic = reader.ReadBoolean(prefix, "wHasPic");
            // Returning here, or on a size that is not positive, also skips WorkFlowCompatible,
            // which is stored after the image.
            if (!wHasPic)
                return;

            int wSize = reader.ReadInt32(prefix, "wSize");
            if (!(wSize > 0))
                return;
            if (wSize > reader.BaseStream.Length - reader.BaseStream.Position)
                throw new InvalidDataException($"{prefix}.wSize={wSize} is out of range.");

            var screenShotStream = new MemoryStream();
            long oldPosition = reader.BaseStream.Position;
            // Stream.CopyTo's second argument is a buffer size, not a byte count, so this copies
            // everything to the end of the stream. Setting the position to just past the wSize
            // image bytes keeps the following reads aligned.
            reader.BaseStream.CopyTo(screenShotStream, wSize);
            reader.BaseStream.Position = oldPosition + wSize;

            // Bitmap decodes from the stream's current position, so the copy is rewound first.
            screenShotStream.Position = 0;
            ScreenShot = new Bitmap(screenShotStream);
            if (version >= 3)
            {
                WorkFlowCompatible = reader.ReadBoolean(prefix, "WorkFlowCompatible");
            }
        }
    }
}
