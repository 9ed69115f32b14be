using Autodesk.Revit.DB;

namespace RevitApiDLL
{
  /// <summary>
  /// Holds only a rounding radius.
  /// </summary>
  public struct TChamfer { public double RoundingRadius; };

  /// <summary>
  /// What version of elements are to be imported
  /// </summary>
  public enum TaskAtAmbiguousCase { ImportNew, KeepOld };

  /// <summary>
  /// Integer triple with public mutable fields; as a struct, it is copied on assignment.
  /// </summary>
  public struct Vector3I
  {
    public int x;
    public int y;
    public int z;
  }
}
