/*
 * Carries the outcome of one section analysis: start and end parameters, the taper flag, the
 * section shape and the Axis type, sub type and name. All values are set once through the
 * constructor, whose defaults describe an empty result with type -1.
 */
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL.SectionAnalysis.Data
{
    public class SectionAnalysisResult
    {
        public SectionParameters StartSectionParameters { get; private set; }
        public SectionParameters EndSectionParameters { get; private set; }

        public bool IsTapered { get; private set; }

        public StructuralSectionShape SectionShape { get; private set; }

        public bool IsImportedFromAxis { get; private set; }
        public bool IsUserSelection { get; private set; }

        public int AxisMainType { get; private set; }
        public string AxisSubType { get; private set; }

        public string AxisName { get; private set; }

        public SectionAnalysisResult(SectionParameters startSectionParameters = null,
            SectionParameters endSectionParameters = null,
            bool isTapered = false, StructuralSectionShape sectionShape = default(StructuralSectionShape),
            bool isImportedFromAxis = false,
            bool isUserSelection = false,
            int axisMainType = -1, string axisSubType = "", string axisName = "")
        {
            StartSectionParameters = startSectionParameters;
            EndSectionParameters = endSectionParameters;
            IsTapered = isTapered;
            SectionShape = sectionShape;
            IsImportedFromAxis = isImportedFromAxis;
            IsUserSelection = isUserSelection;
            AxisMainType = axisMainType;
            // A null sub type or name is stored as an empty string, so readers can compare with ""
            // without checking for null.
            AxisSubType = axisSubType == null ? "" : axisSubType;
            AxisName = axisName == null ? "" : axisName;
        }
    }
}
