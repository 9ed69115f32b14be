/*
 * Records how one Revit section was recognised, and is persisted both as JSON through its data
 * members and as a binary record through WriteData. RecognitionType decides which fields matter:
 * esrRex and esrFile use SectionType and the parameter sets, while esrUserSelect uses the Axis
 * type, sub type and section names. Unset judges completeness by the same split. A new instance
 * starts as esrFailure with type -1 and empty strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionAnalysis.Utilities.Enums;

namespace RevitApiDLL.SectionAnalysis.Data
{
    [DataContract]
    public class SectionRecognitionResult
    {
        [DataMember] public string RevitSectionName = "";

        [DataMember] public SectionAnalysisResultType RecognitionType = SectionAnalysisResultType.esrFailure;

        [DataMember] public int AxisType = -1;

        [DataMember] public string AxisSubType = "";
        [DataMember] public string AxisSectionNameStart = "";
        [DataMember] public string AxisSectionNameEnd = "";

        [DataMember] public int SectionType = -1;
        [DataMember] public bool Tapered;
        [DataMember] public SectionParameters FileAnalysisResultStart;
        [DataMember] public SectionParameters FileAnalysisResultEnd;

        [DataMember] public List<ParamNameOrderRec> ParamNamesOrdered;

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // Every record starts with the type and the Revit name; any other type, such as
            // esrFailure, writes nothing more.
            writer.WriteInt32((int) RecognitionType, prefix, "RecognitionType");
            writer.WriteString(RevitSectionName, prefix, "RevitSectionName");
            switch ((SectionAnalysisResultType) RecognitionType)
            {
                case SectionAnalysisResultType.esrRex:
                    writer.WriteInt32(SectionType, prefix, "SectionType");
                    writer.WriteBoolean(Tapered, prefix, "Tapered");
                    // FileAnalysisResultStart must be set for esrRex and esrFile, and
                    // FileAnalysisResultEnd too when Tapered is true, because WriteData is called
                    // on them directly.
                    FileAnalysisResultStart.WriteData(writer, fileVersion,
                        prefix + ".FileAnalysisResultStart");
                    if (Tapered)
                        FileAnalysisResultEnd.WriteData(writer, fileVersion,
                            prefix + ".FileAnalysisResultEnd");
                    break;

                case SectionAnalysisResultType.esrUserSelect:
                    writer.WriteBoolean(Tapered, prefix, "Tapered");

                    //note: Type values normally contained in AxisType converted
                    // to constants are written as integers - not names.
                    // this helps backwards compatibility.
                    //
                    writer.WriteInt32(AxisType, prefix, "AxisType");
                    writer.WriteString(AxisSubType, prefix, "AxisSubType");
                    // Both section names are written even when Tapered is false, unlike the end
                    // parameter set in the other cases.
                    writer.WriteString(AxisSectionNameStart, prefix,
                        "AxisSectionNameStart");
                    writer.WriteString(AxisSectionNameEnd, prefix,
                        "AxisSectionNameEnd");
                    break;

                case SectionAnalysisResultType.esrFile:
                    writer.WriteInt32(SectionType, prefix, "SectionType");
                    writer.WriteBoolean(Tapered, prefix, "Tapered");
                    FileAnalysisResultStart.WriteData(writer, fileVersion,
                        prefix + ".FileAnalysisResultStart");
                    if (Tapered)
                        FileAnalysisResultEnd.WriteData(writer, fileVersion,
                            prefix + ".FileAnalysisResultEnd");

                    // esrFile then writes the ordered parameter names, count first, so
                    // ParamNamesOrdered must be set.
                    writer.WriteInt32(ParamNamesOrdered.Count, prefix,
                        "ParamNamesOrdered.Count");

                    var counter = 0;
                    foreach (var pno in ParamNamesOrdered)
                    {
                        pno.WriteData(writer, fileVersion,
                            prefix + $"OrderBy[{counter++}]");
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns true when the fields the recognition type needs are missing: SectionType -1 for
        /// esrRex and esrFile; for esrUserSelect, type -1 or an empty sub type or start name, plus
        /// an empty end name when Tapered. For example, a tapered user selection with type 3, a sub
        /// type and a start name but an empty end name is unset. Any other type counts as unset.
        /// </summary>
        public bool Unset()
        {
            switch ((SectionAnalysisResultType) RecognitionType)
            {
                case SectionAnalysisResultType.esrRex:
                case SectionAnalysisResultType.esrFile:
                    return SectionType == -1;
                case SectionAnalysisResultType.esrUserSelect:
                    var result = AxisType == -1 || AxisSubType == "" ||
                                 AxisSectionNameStart == "";

                    if (Tapered)
                        result = result || AxisSectionNameEnd == "";

                    return result;
            }

            return true;
        }
    }
}
