namespace RevitApiDLL.SectionAnalysis.Analyzers
{
}
