using System;
using System.IO;
using System.Linq;

namespace RevitApiDLL
{
    /// <summary>
    /// Project data of the export, filled from Revit's project information. A struct, so the
    /// export's field needs no construction. Written in the layout ProjectInfoImport reads.
    /// </summary>
    internal struct ProjectInfo
    {
        public string Address;
        public string Author;
        public string BuildingName;
        public string ClientName;
        public string IssueDate;
        public string Number;
        public string OrganizationDescription;
        public string OrganizationName;
        public string Status;
        /// <summary>
        /// PNG preview of the model; empty when none could be made.
        /// </summary>
        public string PreviewPath;
        /// <summary>
        /// Millimetres in one display length unit, e.g. 304.8 for feet.
        /// </summary>
        public double LengthScale;
        public bool WorkFlowCompatible;

        /// <summary>
        /// Layout: date (OLE automation date of the export), target version text, project (number
        /// and building name), engineer (author), annotation (the other texts, one a line),
        /// picture flag, then with a picture its size, its bytes and the workflow flag.
        /// LengthScale has no place in it and is not written.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
        {
            writer.WriteDouble(DateTime.Now.ToOADate(), prefix, "Date");
            writer.WriteString($"{Version.MajorVersion}.{Version.MinorVersion}", prefix, "AxisVerzio");
            writer.WriteString(Lines(" ", Number, BuildingName), prefix, "Project");
            writer.WriteString(Author, prefix, "Engineer");
            writer.WriteString(Lines(Environment.NewLine, ClientName, Address, OrganizationName, OrganizationDescription, IssueDate, Status), prefix, "Annotation");
            byte[] picture = string.IsNullOrEmpty(PreviewPath) || !File.Exists(PreviewPath) ? new byte[0] : File.ReadAllBytes(PreviewPath);
            writer.WriteBoolean(picture.Length > 0, prefix, "wHasPic");
            if (picture.Length == 0)
                return;
            writer.WriteInt32(picture.Length, prefix, "wSize");
            writer.Write(picture);
            writer.WriteBoolean(WorkFlowCompatible, prefix, "WorkFlowCompatible");
        }

        private static string Lines(string separator, params string[] texts) =>
            string.Join(separator, texts.Where(text => !string.IsNullOrEmpty(text)));
    }
}
