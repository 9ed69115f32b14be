/*
 * Holds the section data the analysis produces and the cache of definition files it uses.
 * SectionParameters is an ordered list of SectionParameter entries, with the section name first
 * and then named dimensions. It is built either from one line of a definition file, whose header
 * FileHeader parses, or directly by the analyzer. SectionDataFile keeps one file's records and
 * finds them by section name, and SectionDataBase keeps loaded files by path.
 * SectionRecognitionResult records one recognition, and its WriteData, like those of the types it
 * contains, writes a binary form whose fields depend on the recognition type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using REX.ContentGenerator.Families;
using System;
using REX.Common;
using REX.Common.Versions;

namespace RevitApiDLL
{
    [DataContract]
    public class SectionRecognitionResult : IWriterReader
    {
        [DataMember]
        public string RevitSectionName = "";

        [DataMember]
        public SectionAnalysisResultType RecognitionType = SectionAnalysisResultType.esrFailure;

        [DataMember]
        public int AxisType = -1;

        [DataMember]
        public string AxisSubType = "";

        [DataMember]
        public string AxisSectionNameStart = "";

        [DataMember]
        public string AxisSectionNameEnd = "";

        [DataMember]
        public int SectionType = -1;

        [DataMember]
        public bool Tapered;

        [DataMember]
        public SectionParameters FileAnalysisResultStart;

        [DataMember]
        public SectionParameters FileAnalysisResultEnd;

        [DataMember]
        public List<ParamNameOrderRec> ParamNamesOrdered;

        /// <summary>
        /// Adat írása
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="fileVersion"></param>
        /// <param name="prefix"></param>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // The type and name come first so a reader can pick the branch. Rex and File then
            // write SectionType, Tapered and the start parameters, plus the end parameters only
            // when tapered, and File adds the ParamNamesOrdered records. UserSelect writes Tapered
            // and the four Axis fields, and Failure writes nothing more.
            writer.WriteInt32((int)this.RecognitionType, prefix, "RecognitionType");
            writer.WriteString(this.RevitSectionName, prefix, "RevitSectionName");
            switch (this.RecognitionType)
            {
                case SectionAnalysisResultType.esrRex:
                    writer.WriteInt32(this.SectionType, prefix, "SectionType");
                    writer.WriteBoolean(this.Tapered, prefix, "Tapered");
                    this.FileAnalysisResultStart.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultStart");
                    // When Tapered is true, FileAnalysisResultEnd must be non-null.
                    if (this.Tapered) this.FileAnalysisResultEnd.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultEnd");
                    break;
                case SectionAnalysisResultType.esrUserSelect:
                    writer.WriteBoolean(this.Tapered, prefix, "Tapered");
                    writer.WriteInt32(this.AxisType, prefix, "AxisType");
                    writer.WriteString(this.AxisSubType, prefix, "AxisSubType");
                    writer.WriteString(this.AxisSectionNameStart, prefix, "AxisSectionNameStart");
                    writer.WriteString(this.AxisSectionNameEnd, prefix, "AxisSectionNameEnd");
                    break;
                case SectionAnalysisResultType.esrFile:
                    writer.WriteInt32(this.SectionType, prefix, "SectionType");
                    writer.WriteBoolean(this.Tapered, prefix, "Tapered");
                    this.FileAnalysisResultStart.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultStart");
                    if (this.Tapered) this.FileAnalysisResultEnd.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultEnd");
                    writer.WriteInt32(this.ParamNamesOrdered.Count, prefix, "ParamNamesOrdered.Count");
                    int cnt = 0;
                    foreach (ParamNameOrderRec paramNameOrderRec in this.ParamNamesOrdered) {
                      // Nested prefixes get no separator here: prefix "R" gives "ROrderBy[0]",
                      // "ROrderBy[1]" and so on.
                      paramNameOrderRec.WriteData(writer, fileVersion, prefix + string.Format("OrderBy[{0}]", cnt));
                      cnt++;
                    }
                    break;
                case SectionAnalysisResultType.esrFailure:
                default:
                    break;
            }
            writer.Flush();
        }

        /// <summary>
        /// Reports whether the identifying data for the recognition type is missing. Rex and File
        /// need a SectionType other than -1. UserSelect needs AxisType, AxisSubType and the start
        /// name, plus the end name when tapered. Failure and any other value count as unset.
        /// </summary>
        public bool Unset()
        {
            switch (this.RecognitionType)
            {
                case SectionAnalysisResultType.esrRex:
                case SectionAnalysisResultType.esrFile:
                    return this.SectionType == -1;
                case SectionAnalysisResultType.esrUserSelect:
                    bool result = this.AxisType == -1 || this.AxisSubType == "" || this.AxisSectionNameStart == "";
                    if (this.Tapered) result = result || this.AxisSectionNameEnd == "";
                    return result;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// This is a value type, so Create changes only the copy it is called on, and a list element
    /// must be replaced rather than changed in place.
    /// </summary>
    [DataContract]
    public struct SectionParameter
    {
        [DataMember]
        public string Name;

        [DataMember]
        public double Value;

        [DataMember]
        public bool Valid;

        [DataMember]
        public bool IsSectionName;

        public void Create(string name, double value, bool valid, bool isSectionName)
        {
            this.Name = name;
            this.Value = value;
            this.Valid = valid;
            this.IsSectionName = isSectionName;
        }

        /// <summary>
        /// Adat írása
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="fileVersion"></param>
        /// <param name="prefix"></param>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteString(this.Name, prefix, "Name");
            writer.WriteDouble(this.Value, prefix, "Value");
            writer.WriteBoolean(this.Valid, prefix, "Valid");
            writer.WriteBoolean(this.IsSectionName, prefix, "IsSectionName");
        }
    }

    [DataContract]
    public class SectionParameters
    {
        [DataMember]
        public List<SectionParameter> Parameters;

        public SectionParameters()
        {
            this.Parameters = new List<SectionParameter>();
        }

        /// <summary>
        /// Parses one definition-file line: comma-separated, section name first, then one value per
        /// kept header field. If the field count is not exactly validParams.Count + 1, the
        /// constructor returns at once and Parameters stays null. With headers H and B,
        /// "HE100,96,100" gives a name entry "HE100" with value 0, then H = 96 and B = 100, each
        /// marked Valid as the header says.
        /// </summary>
        public SectionParameters(IReadOnlyList<bool> validParams, IReadOnlyList<string> headerData, string data)
        {
            char[] chars = { ',' };
            string[] sectionData = data.Split(chars);
            if (sectionData.Length != validParams.Count + 1) return;

            this.Parameters = new List<SectionParameter>();
            int i = 0;
            foreach (var item in sectionData.Select((b) => new SectionParameter()))
            {
                var v = item;
                if (i == 0)
                {
                    v.Create(sectionData[i], 0, true, true);
                }
                else
                {
                    double val;
                    // double.TryParse uses the current culture, and a field that fails to parse
                    // becomes 0.
                    if (double.TryParse(sectionData[i].Trim(), out val))
                    {
                        val = val;
                    }
                    else
                    {
                        val = 0;
                    }
                    v.Create(headerData[i - 1], val, validParams[i - 1], false);
                }

                i++;
                Parameters.Add(v);
            }
        }

        /// <summary>
        /// Depends on entry 0 being the section name, and throws when the list is empty or null.
        /// </summary>
        public string SectionName { get { return this.Parameters[0].Name; } }

        public int DimensionCount { get { return this.Parameters.Count(p => p.Valid && (p.IsSectionName == false)); } }

        /// <summary>
        /// Adat írása
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="fileVersion"></param>
        /// <param name="prefix"></param>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // The count is written before the entries so a reader knows how many follow. Entry
            // prefixes follow prefix + "Param[0]", prefix + "Param[1]" and so on.
            writer.WriteInt32(this.Parameters.Count, prefix, "Parameters.Count");
            int cnt = 0;
            foreach (var sectionParameter in this.Parameters) {
              sectionParameter.WriteData(writer, fileVersion, prefix + string.Format("Param[{0}]", cnt));
              cnt++;
            }
        }
    }

    /// <summary>
    /// Each comma-separated header field has the form name##kind##extra, and fields that do not
    /// split into exactly three parts are skipped. A parameter is marked needed only when kind is
    /// exactly "length": "H##length##x" adds H as needed, while "r##angle##x" adds r as not needed.
    /// </summary>
    public class FileHeader
    {
        public List<bool> NeededParams;
        public List<string> ParamNames;

        public FileHeader(IEnumerable<string> data)
        {
            string[] splits = {"##"};
            this.NeededParams = new List<bool>();
            this.ParamNames = new List<string>();

            foreach (string dataLine in data)
            {
                List<string> splitted = new List<string>(dataLine.Split(splits, StringSplitOptions.None));
                if (splitted.Count != 3) continue;
                this.NeededParams.Add(splitted[1] == "length");
                this.ParamNames.Add(splitted[0]);
            }
        }
    }

    /// <summary>
    /// Records is created on the first AddSection. So with a header but no records it stays null,
    /// RecCount gives 0 and the name indexer throws.
    /// </summary>
    public class SectionDataFile
    {
        public string Filename;
        public FileHeader Header;
        public List<SectionParameters> Records;

        public SectionDataFile(string fileName, FileHeader header)
        {
            this.Filename = fileName;
            this.Header = header;
        }

        /// <summary>
        /// Returns the index at which the record was stored.
        /// </summary>
        public int AddSection(SectionParameters section)
        {
            if (this.Records == null)
            {
                this.Records = new List<SectionParameters>();
            }
            this.Records.Add(section);
            return this.Records.Count - 1;
        }

        public int RecCount { get { return this.Records?.Count ?? 0; } }

        /// <summary>
        /// Uses an exact, case-sensitive match on SectionName. The first matching record wins, and
        /// null means there was none.
        /// </summary>
        public SectionParameters this[string name] { get { return this.Records.FirstOrDefault(par => par.SectionName == name); } }
    }

    /// <summary>
    /// Keys are file paths compared case-sensitively. Add keeps the first file stored under a path
    /// and ignores later ones.
    /// </summary>
    public class SectionDataBase
    {
        private readonly Dictionary<string, SectionDataFile> _db = new Dictionary<string, SectionDataFile>();

        public void Add(SectionDataFile data)
        {
            if (!_db.ContainsKey(data.Filename)) _db.Add(data.Filename, data);
        }

        public bool HasItem(string fileName, out SectionDataFile data)
        {
            return _db.TryGetValue(fileName, out data);
        }
    }
}
