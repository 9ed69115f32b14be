namespace RevitApiDLL
{
    /// <summary>
    /// Names the recognition kinds of a saved section by what the user sees: Automatic is the
    /// REX recognition made during export.
    /// </summary>
    internal static class SectionRecognitionType
    {
        internal const SectionAnalysisResultType Automatic = SectionAnalysisResultType.esrRex;
    }
}
