/*
 * Reads a Revit element's cross-section through the REX Content Generator family converter and
 * turns it into a SectionAnalysisResult of named dimension values. Analyze creates one
 * RVTFamilyConverter on first use, asks it for the element's family type, and goes on only when
 * that type is a parametric section and the element is a FamilyInstance. The REX section type is
 * mapped to a Revit StructuralSectionShape. CreateSectionParameters then builds a list whose first
 * entry holds the instance name and whose other entries hold shape-specific dimensions, each
 * scaled by 1000. Tapered sections get a second list built from the end dimensions with the same
 * shape, and every rejection or exception ends in a null result.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using REX.ContentGenerator.Converters;
using REX.ContentGenerator.Families;
using RevitApiDLL.SectionAnalysis.Data;

namespace RevitApiDLL.SectionAnalysis.Analyzers
{
    /// <summary>
    /// Section analyzer using Autodesk REX Content Generator library
    /// </summary>
    public class RexSectionAnalyzer : ISectionAnalyzer
    {
        /// <summary>
        /// Kept only so the converter can be built on the first Analyze call; the constructor
        /// rejects null, so EnsureRexConverter can rely on it.
        /// </summary>
        private readonly Autodesk.Revit.UI.ExternalCommandData _commandData;
        /// <summary>
        /// Stays null until the first Analyze call, then is reused by every later call on this
        /// analyzer instance.
        /// </summary>
        private RVTFamilyConverter _rexConverter;

        public RexSectionAnalyzer(Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            _commandData = commandData ?? throw new ArgumentNullException(nameof(commandData));
        }

        /// <summary>
        /// Analyzes an element using REX library
        /// </summary>
        /// <param name="element">Element to analyze</param>
        /// <returns>Section analysis result or null if not a section</returns>
        public SectionAnalysisResult? Analyze(Element element)
        {
            // A null element returns before the converter is created, so no REX work happens for
            // it.
            if (element == null)
                return null;

            // Everything from converter creation to building the result is inside this try, so a
            // failure anywhere gives null rather than an exception.
            try
            {
                // Initialize converter on first use
                EnsureRexConverter();

                // Get family type using REX
                REXFamilyType rexFamilyType = _rexConverter.GetFamily(element, ECategoryType.StructuralFraming);
                // The structural framing category is passed for every element, whatever the
                // element's own category is. A null family type means REX recognised no section.
                if (rexFamilyType == null)
                    return null;

                // Check if it's a parametric section
                REXFamilyType_ParamSection paramSection = rexFamilyType as REXFamilyType_ParamSection;
                // The as-cast and the null-conditional together turn a family type that is not a
                // parametric section into a null here, so one check handles both cases.
                REXSectionParamDescription rexParams = paramSection?.Parameters;
                if (rexParams == null)
                    return null;

                // Get element as FamilyInstance
                FamilyInstance familyInstance = element as FamilyInstance;
                // The REX lookup runs before this cast, so a non-FamilyInstance still costs one
                // GetFamily call before it is rejected. The instance name is used later as the
                // section name.
                if (familyInstance == null)
                    return null;

                // Convert REX section type to Revit shape
                var sectionShape = ConvertSectionType(rexParams.SectionType);

                // Check if tapered
                bool isTapered = rexParams.Tapered;

                // Create start section parameters
                var startParams = CreateSectionParameters(rexParams.Dimensions, sectionShape, familyInstance.Name);
                // Null here means the mapped shape has no branch in CreateSectionParameters. That
                // includes Unknown and ChannelAmerican, so such elements give no result at all.
                if (startParams == null)
                    return null;

                // Create end section parameters if tapered
                SectionParameters endParams = null;
                // Non-tapered sections leave endParams null. A tapered section whose end
                // dimensions cannot be built rejects the whole element, not just the end. The
                // result is then built from these values plus fixed literals for its remaining
                // arguments.
                if (isTapered)
                {
                    endParams = CreateSectionParameters(rexParams.DimensionsEnd, sectionShape, familyInstance.Name);
                    if (endParams == null)
                        return null;
                }

                // Create result
                return new SectionAnalysisResult(
                    startParams,
                    endParams,
                    isTapered,
                    sectionShape,
                    false, false, -1, "", ""
                );
            }
            catch
            {
                // The bare catch also covers exceptions from the REX converter's constructor. A
                // caller therefore cannot tell a failure from an element that is simply not a
                // parametric section.
                return null;
            }
        }

        /// <summary>
        /// Ensures REX converter is initialized
        /// </summary>
        private void EnsureRexConverter()
        {
            // This is a lazy, one-time creation with no locking. Calls on one instance are
            // expected to run one at a time.
            if (_rexConverter == null)
            {
                _rexConverter = new RVTFamilyConverter(_commandData, true);
            }
        }

        /// <summary>
        /// Converts REX ESectionType to Revit StructuralSectionShape
        /// </summary>
        /// <param name="rexType">REX section type</param>
        /// <returns>Revit structural section shape</returns>
        private StructuralSectionShape ConvertSectionType(ESectionType rexType)
        {
            // Any REX type not listed here becomes Unknown. CreateSectionParameters then returns
            // null for it, and so does Analyze.
            switch (rexType)
            {
                case ESectionType.I: return StructuralSectionShape.WideFlange;
                case ESectionType.L: return StructuralSectionShape.Angle;
                case ESectionType.Pipe: return StructuralSectionShape.Pipe;
                case ESectionType.Rectangular: return StructuralSectionShape.Rectangular;
                case ESectionType.Round: return StructuralSectionShape.Round;
                case ESectionType.Box: return StructuralSectionShape.Tube;
                case ESectionType.Channel: return StructuralSectionShape.Channel;
                case ESectionType.Channel2: return StructuralSectionShape.TaperedFlangeChannel;
                // ChannelAmerican has no branch in CreateSectionParameters, so Channel1 sections
                // end with a null result.
                case ESectionType.Channel1: return StructuralSectionShape.ChannelAmerican;
                // This kind is reported as Channel, so its parameters are built by the Channel
                // branch.
                case ESectionType.ColdFormedChannel1: return StructuralSectionShape.Channel;
                default: return StructuralSectionShape.Unknown;
            }
        }

        /// <summary>
        /// Creates section parameters from REX dimensions
        /// </summary>
        /// <param name="rexParamDimensions">REX parameter dimensions</param>
        /// <param name="sectionShape">Revit section shape</param>
        /// <param name="sectionName">Section name</param>
        /// <returns>Section parameters or null if creation fails</returns>
        private SectionParameters CreateSectionParameters(REXSectionParamDimensions rexParamDimensions, StructuralSectionShape sectionShape, string sectionName)
        {
            // Start and end lists are built as separate objects, even when they share one shape.
            var sectionParams = new SectionParameters();

            // Add section name
            sectionParams.Parameters.Add(new SectionParameter
            {
                IsSectionName = true,
                Name = sectionName,
                Valid = true,
                Value = 0.0
            });

            // Create parameters based on section shape
            switch (sectionShape)
            {
                // A round solid has only the diameter. For example, d = 0.2 gives D = 200.
                case StructuralSectionShape.Round:
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "D",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.d
                    });
                    break;

                // Only height and width are copied; no thickness is read for this shape.
                case StructuralSectionShape.Rectangular:
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    break;

                // An angle gets a single thickness, written as tw. REX tw is used when it is
                // positive, otherwise REX t, and tf is never read.
                case StructuralSectionShape.Angle:
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    // Example: tw = 0 and t = 0.008 give tw = 8. If both are zero the value is 0,
                    // and it is still marked Valid.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tw",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tw > 0 ? rexParamDimensions.tw : rexParamDimensions.t)
                    });
                    // r1 and r2 are always written as 0.0 and never taken from the REX dimensions.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r1",
                        Valid = true,
                        Value = 0.0
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r2",
                        Valid = true,
                        Value = 0.0
                    });
                    break;

                // Pipe uses the same D as Round, plus a wall thickness.
                case StructuralSectionShape.Pipe:
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "D",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.d
                    });
                    // The fallback chain is t, then the larger of tw and tf. For example, t = 0,
                    // tw = 0.004 and tf = 0.006 give t = 6.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "t",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.t > 0 ? rexParamDimensions.t : Math.Max(rexParamDimensions.tw, rexParamDimensions.tf))
                    });
                    break;

                // The web and flange thicknesses each fall back to REX t when their own value is
                // not positive. This lets a section that reports only t still fill both.
                case StructuralSectionShape.WideFlange:
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tw",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tw > 0 ? rexParamDimensions.tw : rexParamDimensions.t)
                    });
                    // Example: tf = 0 and t = 0.01 give tf = 10.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tf",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r1",
                        Valid = true,
                        Value = 0.0
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r2",
                        Valid = true,
                        Value = 0.0
                    });
                    break;

                // The REX Box type arrives here as Tube. Its H is not the raw REX h.
                case StructuralSectionShape.Tube:
                    // H adds two flange thicknesses to the scaled h. For example, h = 0.18 and tf
                    // = 0.01 give 180 + 20 = 200. tw and tf below use the same fallback to t as
                    // the wide-flange branch.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h + 2000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tw",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tw > 0 ? rexParamDimensions.tw : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tf",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r",
                        Valid = true,
                        Value = 0.0
                    });
                    break;

                // Channel and ColdFormedChannel1 both arrive here, so both get identical
                // parameters.
                case StructuralSectionShape.Channel:
                    // As with Tube, H is h plus two flange thicknesses. For example, h = 0.3 and t
                    // = 0.0095 with tf = 0 give 300 + 19 = 319.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h + 2000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tw",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tw > 0 ? rexParamDimensions.tw : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tf",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r",
                        Valid = true,
                        Value = 0.0
                    });
                    break;

                // Reached only from REX Channel2. It writes the same five parameters as Channel,
                // but computes H differently.
                case StructuralSectionShape.TaperedFlangeChannel:
                    // Only one flange thickness is added here. For example, h = 0.18 and tf = 0.01
                    // give 180 + 10 = 190, where the Channel branch would give 200.
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "H",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.h + 1000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "B",
                        Valid = true,
                        Value = 1000.0 * rexParamDimensions.b
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tw",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tw > 0 ? rexParamDimensions.tw : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "tf",
                        Valid = true,
                        Value = 1000.0 * (rexParamDimensions.tf > 0 ? rexParamDimensions.tf : rexParamDimensions.t)
                    });
                    sectionParams.Parameters.Add(new SectionParameter
                    {
                        IsSectionName = false,
                        Name = "r",
                        Valid = true,
                        Value = 0.0
                    });
                    break;

                // Returning null here rather than a list with only the name entry makes Analyze
                // reject the element. This happens for both the start and the end dimensions.
                default:
                    return null; // Unsupported section type
            }

            // On success, the list's first entry is always the name entry, followed by the shape's
            // dimensions in the order added above.
            return sectionParams;
        }
    }
}
