/*
 * Declares the option enums for polygon clipping and offsetting. The public ones select the
 * Boolean operation, the input role, the fill rule, how paths end and how they join.
 */
namespace ClipperLib
{
    #region Clipper
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
    public enum PolyType { ptSubject, ptClip };
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };
    /// <summary>
    /// Internal, so only code inside this assembly can name it.
    /// </summary>
    enum Direction { dRightToLeft, dLeftToRight };
    enum EdgeSide { esLeft, esRight };
    #endregion
    #region ClipperOffset
    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };
    public enum JoinType { jtSquare, jtRound, jtMiter };
    #endregion
}
