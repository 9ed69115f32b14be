namespace RevitApiDLL
{
  public partial class SzerkelemSzotar
  {
    public partial struct RKey
    {
      /// <summary>
      /// The key as a log label, e.g. "SzerkelemSzotar.RKey(Beam, 3, 3)".
      /// </summary>
      public string ToString(string prefix) => $"{prefix}.RKey({StructType}, {Sect1}, {Sect2})";
    }
  }
}
