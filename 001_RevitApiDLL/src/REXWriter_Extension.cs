namespace RevitApiDLL
{
    /// <summary>
    /// Imported with using static by the import-side readers; every member they call stands in
    /// the other extension classes.
    /// </summary>
    public static class REXWriter_Extension
    {
    }
}
