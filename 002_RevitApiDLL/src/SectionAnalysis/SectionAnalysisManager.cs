/*
 * Finds the section data for one Revit element in two stages and records where the data came from.
 * RunAnalysis tries the native analyzer first. If that returns null, it falls back to the
 * file-based analyzer, which is built from the exporter and the family instance. The winning
 * result's fields are copied into the read-only properties. Those properties keep their defaults
 * (AxisMainType -1, empty strings, nulls) until RunAnalysis succeeds, so callers must run it
 * before reading them.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using RevitApiDLL.SectionAnalysis.Analyzers;
using RevitApiDLL.SectionAnalysis.Data;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis {
    public class SectionAnalysisManager {
        private readonly ISectionAnalyzer _analyzer;
        /// <summary>
        /// Consulted only when the native analyzer returns null, so it never overrides a native
        /// result.
        /// </summary>
        private readonly ISectionAnalyzer _fileBasedSectionAnalyzer;
        private Element _element;
        private readonly FamilyInstance _familyInstance;
        private readonly ExportToAxis _axisExporter;
        private readonly ExternalCommandData _commandData;

        public SectionParameters StartSectionParameters { get; private set; }

        public SectionParameters EndSectionParameters { get; private set; }

        public bool IsTapered { get; private set; }

        public StructuralSectionShape SectionShape { get; private set; }

        public Enums.SectionAnalysisResultType AnalysisResult { get; private set; }

        public bool IsImportedFromAxis { get; private set; }

        public bool IsUserSelection { get; private set; }

        public int AxisMainType { get; private set; } = -1;

        public string AxisSubType { get; private set; } = string.Empty;

        public string AxisName { get; private set; } = string.Empty;

        public SectionAnalysisManager(Element element, ExportToAxis axisExporter, ExternalCommandData commandData, FamilyInstance familyInstance) {
            _element = element;
            _familyInstance = familyInstance;
            _axisExporter = axisExporter;
            _commandData = commandData;
            _fileBasedSectionAnalyzer = new FileBasedSectionAnalyzer(_axisExporter, _familyInstance);
            _analyzer = new NativeSectionAnalyzer();
        }

        /// <summary>
        /// The order decides the outcome: a non-null native result wins and is labelled esrRex even
        /// if the file could also supply one. When both analyzers return null, it throws and leaves
        /// every property as it was.
        /// </summary>
        public void RunAnalysis() {
            SectionAnalysisResult result = _analyzer.Analyze(_element);
            if (result != null) {
                SetPropertiesFromResult(result);
                AnalysisResult = Enums.SectionAnalysisResultType.esrRex;
                return;
            }

            result = _fileBasedSectionAnalyzer.Analyze(_element);
            if (result != null) {
                SetPropertiesFromResult(result);
                // A user selection that carries no start parameters is labelled esrUserSelect. A
                // user selection that did carry start parameters falls through and is labelled
                // esrFile, like any other file result.
                if (result.IsUserSelection && result.StartSectionParameters == null) {
                    AnalysisResult = Enums.SectionAnalysisResultType.esrUserSelect;
                    return;
                }
                AnalysisResult = Enums.SectionAnalysisResultType.esrFile;
                return;
            }

            throw new InvalidOperationException("No suitable section analyzer found for the element.");
        }

        /// <summary>
        /// Copies every field, nulls included, so a later successful run fully replaces the values
        /// of an earlier one.
        /// </summary>
        private void SetPropertiesFromResult(SectionAnalysisResult result) {
            StartSectionParameters = result.StartSectionParameters;
            EndSectionParameters = result.EndSectionParameters;
            IsTapered = result.IsTapered;
            SectionShape = result.SectionShape;
            IsImportedFromAxis = result.IsImportedFromAxis;
            IsUserSelection = result.IsUserSelection;
            AxisMainType = result.AxisMainType;
            AxisSubType = result.AxisSubType;
            AxisName = result.AxisName;
        }
    }
}
