namespace RevitApiDLL.MaterialAndSectionRepository
{
  /// <summary>
  /// enum class for material and section source type options
  /// </summary>
  public enum AxisDataSourceType
  {
    /// <summary>
    /// Members keep their declaration order, so their integer values are 0 and 1; reordering
    /// changes any stored or compared value.
    /// </summary>
    OldXmlFormat,
    NewJsonFormat
  }
}
