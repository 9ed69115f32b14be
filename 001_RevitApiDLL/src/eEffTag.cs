namespace RevitApiDLL
{
    /// <summary>
    /// Tags of the export tree nodes that stand for no Revit category; cast to BuiltInCategory
    /// they stay apart from the real ones, which are all negative.
    /// </summary>
    public enum eEffTag
    {
        Load = 1,
        Support = 2
    }
}
