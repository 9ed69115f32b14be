namespace RevitApiDLL
{
  /// <summary>
  /// A triangle given by three vertex arrays; the struct copies only the array references, so
  /// copies share the vertex data.
  /// </summary>
  internal struct Triang
  {
    internal double[] Rp1;
    internal double[] Rp2;
    internal double[] Rp3;
  }

  /// <summary>
  /// For pre-command restore, denotes which version of the element is retained
  /// </summary>
  public enum WorkFlowType { Unchanged = 1, New = 2, Modify = 4, Delete = 8 }

  /// <summary>
  /// Selects whether elements are compared on geometry alone or on geometry and material.
  /// </summary>
  public enum WorkFlowCompareType { Geometry, GeometryAndMaterial }
}
