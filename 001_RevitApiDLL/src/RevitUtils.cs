namespace RevitApiDLL
{
    /// <summary>
    /// Imported with using static by ElementComparer; every member it calls stands in Utils and
    /// MathUtils.
    /// </summary>
    public static class RevitUtils
    {
    }
}
