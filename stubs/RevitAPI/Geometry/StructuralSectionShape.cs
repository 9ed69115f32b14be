// Stands in for the Revit API (RevitAPI.dll): the shape kinds of structural sections.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    /// <summary>
    /// The numbers are those the add-in casts to (-1 none, 2 rectangle, 5 pipe, 6 I, 10 sloped C, 11 angle, 13 round,
    /// 14 rectangular tube, 15 round tube, 19 tee, 20 C, 25 Z); the short names are the same shapes under
    /// the names the section settings use.
    /// </summary>
    public enum StructuralSectionShape
    {
        NotDefined = -1,
        RectangleParameterized = 2,
        Rect = RectangleParameterized,
        PipeStandard = 5,
        Pipe = PipeStandard,
        IParallelFlange = 6,
        IParallel = IParallelFlange,
        ISlopedFlange = 7,
        ISloped = ISlopedFlange,
        IWideFlange = 8,
        IWide = IWideFlange,
        CSlopedFlange = 10,
        CSloped = CSlopedFlange,
        LAngle = 11,
        RectangularBar = 12,
        Rectangular = RectangularBar,
        RoundBar = 13,
        Round = RoundBar,
        RectangleHSS = 14,
        RectHSS = RectangleHSS,
        RoundHSS = 15,
        IWelded = 16,
        ISplitParallelFlange = 17,
        SplitParFlange = ISplitParallelFlange,
        ISplitSlopedFlange = 18,
        SplitSlopedFlange = ISplitSlopedFlange,
        StructuralTees = 19,
        CParallelFlange = 20,
        CParallel = CParallelFlange,
        ZProfile = 25,
    }
}
