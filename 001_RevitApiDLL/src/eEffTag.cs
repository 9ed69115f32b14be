namespace RevitApiDLL
{
    /// <summary>
    /// Tags of the tree nodes that stand for no Revit category of their own. Load is the raw
    /// category of loads (-2005200) the export's GetElements collects loads by; Support is the raw
    /// category (-2009641) the import looks its node up by.
    /// </summary>
    public enum eEffTag
    {
        Load = -2005200,
        Support = -2009641
    }
}
