/*
 * Turns the built-in structural section of a Revit family instance into a named list of dimensions
 * in millimetres. Analyze first narrows the element to a FamilyInstance that has a symbol and a
 * structural section. It then passes that section and its shape enum to CreateSectionParameters,
 * which picks a branch by shape and casts the section to the matching Revit subclass. Each branch
 * appends entries with short keys such as H, B, tf and tw after a leading name entry. A failed
 * check, an unmatched shape or a failed cast returns null all the way up, so a caller gets either
 * a complete result or none.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Data;

namespace RevitApiDLL.SectionAnalysis.Analyzers;

/// <summary>
/// Standard Revit elements
/// </summary>
public class NativeSectionAnalyzer : ISectionAnalyzer
{

    /// <inheritdoc />
    public SectionAnalysisResult Analyze(Element element)
    {
        // Only a FamilyInstance exposes a type symbol that can carry a structural section. Any
        // other element kind, and a null element, fails this pattern match and returns null,
        // meaning this analyzer produces no result for it.
        if (element is not FamilyInstance familyInstance)
            return null;

        // Get the structural section from the family symbol
        var familySymbol = familyInstance.Symbol;
        // The symbol is read once and checked before use, so the GetStructuralSection call below
        // never runs on a missing symbol.
        if (familySymbol == null)
            return null;

        // A family type with no structural section assigned yields null here. The analysis then
        // stops without building any parameters.
        var structuralSection = familySymbol.GetStructuralSection();
        if (structuralSection == null)
            return null;

        // The shape enum selects the branch in CreateSectionParameters. The section object must
        // also be the subclass that branch expects, so both values travel together.
        var sectionShape = structuralSection.StructuralSectionShape;
        // The element's own Name, not the symbol's, becomes the leading name entry. A null return
        // here covers unsupported shapes and shape/subclass mismatches alike; the two cases are
        // not told apart.
        var sectionParameters = CreateSectionParameters(structuralSection, sectionShape, element.Name);

        // This guard forwards the null from CreateSectionParameters, so no result is built with an
        // empty or partial parameter list.
        if (sectionParameters == null)
            return null;

        // These are fixed values for every native element. The adaptive flag is always false, and
        // no separate rebar parameter set is produced.
        bool isAdaptive = false;
        // The constructor call below passes the remaining arguments as fixed literals: two false
        // flags, -1 and two empty strings. Two results from this analyzer therefore differ only in
        // their parameters and in the section shape they carry.
        SectionParameters rebarSectionParameters = null;

        // Return parameters
        return new SectionAnalysisResult(
            sectionParameters,
            rebarSectionParameters,
            isAdaptive,
            sectionShape,
            false,
            false,
            -1,
            "",
            "");

    }



    /// <summary>
    /// Creates the appropriate SectionParameters object based on the structural section type.
    /// </summary>
    /// <param name="structuralSection">The structural section object.</param>
    /// <param name="sectionShape">The structural section shape enum value.</param>
    /// <param name="sectionName">The section name.</param>
    /// <returns>The created SectionParameters object or null if the type is not supported.</returns>
    private SectionParameters CreateSectionParameters(StructuralSection structuralSection, StructuralSectionShape sectionShape, string sectionName)
    {
        // A fresh list is built on each call, and nothing is shared between calls or elements. If
        // a branch fails, the whole object is discarded by returning null, even after entries have
        // been added.
        var sectionParameters = new SectionParameters();


        // The name entry is always added first, so it sits at index 0 ahead of every dimension. It
        // is flagged IsSectionName with Value 0. For example, an element named "Beam A" gives
        // {IsSectionName true, Name "Beam A", Value 0, Valid true}.
        sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = true, Name = sectionName, Valid = true, Value = 0 });
        // Each case tests the section with a type pattern before reading any property. A shape
        // enum whose object is not the expected subclass returns null instead of throwing an
        // invalid cast exception.
        switch (sectionShape)
        {
            // Solid circular and round HSS shapes share one branch. Both are expected to arrive as
            // StructuralSectionRound, and only the diameter is recorded.
            case StructuralSectionShape.Circular:
            case StructuralSectionShape.HSSRound:
                if (structuralSection is StructuralSectionRound roundSection)
                {
                    // Revit stores lengths internally in decimal feet, so every dimension is
                    // converted to millimetres. For example, an internal diameter of 0.5 becomes
                    // 152.4 mm.
                    var diameter = UnitUtils.ConvertFromInternalUnits(roundSection.Diameter, UnitTypeId.Millimeters);
                    // Circular shapes produce exactly one dimension entry, so the list holds two
                    // entries in total.
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "D", Value = diameter, Valid = true });
                }
                else
                    return null;
                // The break skips the remaining cases and falls through to the final return of the
                // filled list.
                break;

            // Four rectangular variants collapse into one branch. Any fillet geometry these shapes
            // carry is not read, so a plain and a filleted rectangle give the same keys.
            case StructuralSectionShape.Rectangular:
            case StructuralSectionShape.Rectangular_w_Fillet:
            case StructuralSectionShape.Rectangular_w_SharpFillet:
            case StructuralSectionShape.Tapered_w_Fillet_Rectangular:
                if (structuralSection is StructuralSectionRectangular rectSection)
                {
                    // Height maps to H and Width maps to B, and they are added in that order. For
                    // example, internal values of 1.0 and 0.5 give H = 304.8 and B = 152.4.
                    var height = UnitUtils.ConvertFromInternalUnits(rectSection.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(rectSection.Width, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = height, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                }
                else
                    return null;
                // Exactly two dimension entries were added for every rectangular variant.
                break;
            // The general H shape records its wall design thickness under tw. Its inner fillet
            // goes to r1 and its outer fillet to r2.
            case StructuralSectionShape.GeneralHSection:
                if (structuralSection is StructuralSectionGeneralH hSection)
                {
                    var height = UnitUtils.ConvertFromInternalUnits(hSection.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(hSection.Width, UnitTypeId.Millimeters);
                    var thickness = UnitUtils.ConvertFromInternalUnits(hSection.WallDesignThickness, UnitTypeId.Millimeters);
                    var innerFillet = UnitUtils.ConvertFromInternalUnits(hSection.InnerFillet, UnitTypeId.Millimeters);
                    var outerFillet = UnitUtils.ConvertFromInternalUnits(hSection.OuterFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = height, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = thickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = innerFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = outerFillet, Valid = true });
                }
                else
                    return null;
                break;

            // The standard pipe gives its outer diameter as D and its wall design thickness as t.
            case StructuralSectionShape.Pipe:
                if (structuralSection is StructuralSectionPipeStandard pipeSection)
                {
                    var diameter = UnitUtils.ConvertFromInternalUnits(pipeSection.Diameter, UnitTypeId.Millimeters);
                    var thickness = UnitUtils.ConvertFromInternalUnits(pipeSection.WallDesignThickness, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "D", Value = diameter, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "t", Value = thickness, Valid = true });
                }
                else
                    return null;
                // Pipe results have the same two keys as conical HSS results. Only the shape
                // stored in the analysis result tells them apart.
                break;

            // The conical HSS shape is read through StructuralSectionRoundHSS. It uses the same D
            // and t keys as the standard pipe.
            case StructuralSectionShape.HSSPipe_Conical:
                if (structuralSection is StructuralSectionRoundHSS roundHssSection)
                {
                    var diameter = UnitUtils.ConvertFromInternalUnits(roundHssSection.Diameter, UnitTypeId.Millimeters);
                    var thickness = UnitUtils.ConvertFromInternalUnits(roundHssSection.WallDesignThickness, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "D", Value = diameter, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "t", Value = thickness, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_ISection_Parallel:
                if (structuralSection is StructuralSectionIParallelFlange parallelISection)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(parallelISection.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(parallelISection.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(parallelISection.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(parallelISection.WebThickness, UnitTypeId.Millimeters);
                    // Only WebFillet is read for this shape. The key r, not r1, marks that there
                    // is one radius.
                    var fillet = UnitUtils.ConvertFromInternalUnits(parallelISection.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r", Value = fillet, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_ISection_Slope:
                if (structuralSection is StructuralSectionISlopedFlange sectionISlopedFlange)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.WebThickness, UnitTypeId.Millimeters);
                    var flangeFillet = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                    var webFillet = UnitUtils.ConvertFromInternalUnits(sectionISlopedFlange.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    // The web fillet is added before the flange fillet. The r1/r2 order therefore
                    // does not follow the order in which the values were read above.
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = webFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = flangeFillet, Valid = true });
                }
                else
                    return null;
                break;
            case StructuralSectionShape.AISC_ISectionWide:
                if (structuralSection is StructuralSectionIWideFlange sectionIWideFlange)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionIWideFlange.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionIWideFlange.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionIWideFlange.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionIWideFlange.WebThickness, UnitTypeId.Millimeters);
                    var fillet = UnitUtils.ConvertFromInternalUnits(sectionIWideFlange.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r", Value = fillet, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_ISectionWelded:
                if (structuralSection is StructuralSectionIWelded sectionIWelded)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionIWelded.Height, UnitTypeId.Millimeters);
                    var topWidth = UnitUtils.ConvertFromInternalUnits(sectionIWelded.TopFlangeWidth, UnitTypeId.Millimeters);
                    var bottomWidth = UnitUtils.ConvertFromInternalUnits(sectionIWelded.BottomFlangeWidth, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionIWelded.WebThickness, UnitTypeId.Millimeters);
                    var topThickness = UnitUtils.ConvertFromInternalUnits(sectionIWelded.TopFlangeThickness, UnitTypeId.Millimeters);
                    var bottomThickness = UnitUtils.ConvertFromInternalUnits(sectionIWelded.BottomFlangeThickness, UnitTypeId.Millimeters);
                    // Here the key order is H, B1, B2, tw, tf1, tf2. The widths come before the
                    // thicknesses, and the web thickness sits between them.
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B1", Value = topWidth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B2", Value = bottomWidth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf1", Value = topThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf2", Value = bottomThickness, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_Tee:
                if (structuralSection is StructuralSectionStructuralTees sectionStructuralTees)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.WebThickness, UnitTypeId.Millimeters);
                    var flangeFillet = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.FlangeFillet, UnitTypeId.Millimeters);
                    var webFillet = UnitUtils.ConvertFromInternalUnits(sectionStructuralTees.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    // The flange fillet goes first here, unlike the sloped branches, where the web
                    // fillet goes first.
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                }
                else
                    return null;
                break;

            // The channel-and-miscellaneous shape is read through StructuralSectionGeneralW. It
            // uses the tee's mapping: r1 is the flange fillet and r2 is the web fillet.
            case StructuralSectionShape.AISC_ChannelAndMiscellaneous:
                if (structuralSection is StructuralSectionGeneralW sectionGeneralW)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.WebThickness, UnitTypeId.Millimeters);
                    var flangeFillet = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.FlangeFillet, UnitTypeId.Millimeters);
                    var webFillet = UnitUtils.ConvertFromInternalUnits(sectionGeneralW.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                }
                else
                    return null;
                break;

            // The parallel-flange channel gives the same five keys as the parallel-flange I, with
            // the web fillet under r.
            case StructuralSectionShape.AISC_CSection_Parallel:
                if (structuralSection is StructuralSectionCParallelFlange channelParallelSection)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(channelParallelSection.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(channelParallelSection.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(channelParallelSection.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(channelParallelSection.WebThickness, UnitTypeId.Millimeters);
                    var fillet = UnitUtils.ConvertFromInternalUnits(channelParallelSection.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r", Value = fillet, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_CSection_Slope:
                if (structuralSection is StructuralSectionCSlopedFlange sectionCSlopedFlange)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.WebThickness, UnitTypeId.Millimeters);
                    var flangeFillet = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                    var webFillet = UnitUtils.ConvertFromInternalUnits(sectionCSlopedFlange.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = webFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = flangeFillet, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_ISplitBeam_Parallel:
                if (structuralSection is StructuralSectionISplitParallelFlange sectionISplitParallelFlange)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionISplitParallelFlange.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionISplitParallelFlange.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionISplitParallelFlange.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionISplitParallelFlange.WebThickness, UnitTypeId.Millimeters);
                    var fillet = UnitUtils.ConvertFromInternalUnits(sectionISplitParallelFlange.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r", Value = fillet, Valid = true });
                }
                else
                    return null;
                break;

            case StructuralSectionShape.AISC_ISplitBeam_Slope:
                if (structuralSection is StructuralSectionISplitSlopedFlange sectionISplitSlopedFlange)
                {
                    var depth = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.Height, UnitTypeId.Millimeters);
                    var width = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.Width, UnitTypeId.Millimeters);
                    var flangeThickness = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                    var webThickness = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.WebThickness, UnitTypeId.Millimeters);
                    var flangeFillet = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                    var webFillet = UnitUtils.ConvertFromInternalUnits(sectionISplitSlopedFlange.WebFillet, UnitTypeId.Millimeters);
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r1", Value = webFillet, Valid = true });
                    sectionParameters.Parameters.Add(new SectionParameter() { IsSectionName = false, Name = "r2", Value = flangeFillet, Valid = true });
                }
                else
                    return null;
                break;

            // Any shape value not listed above returns null, even though the name entry was
            // already added. The whole element is then treated as unsupported rather than returned
            // with a name only.
            default:
                // Unsupported section type
                return null;

        }

        // This line is reached only through a matched branch whose cast succeeded. The list holds
        // the name entry plus one to six dimensions, all in millimetres and all marked Valid.
        return sectionParameters;
    }


}
