/*
 * Contract: analyze one Revit element, returning a SectionAnalysisResult.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Data;

namespace RevitApiDLL.SectionAnalysis.Analyzers
{
  public interface ISectionAnalyzer
  {
    SectionAnalysisResult Analyze(Element element);
  }
}
