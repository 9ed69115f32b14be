/*
 * Wraps a StructuralSectionShape in Value and gives it a display Name taken from the localized
 * strings resource. Name is recomputed on every read from the current Value, so it never holds a
 * separate copy.
 */
using Autodesk.Revit.DB.Structure.StructuralSections;
using Newtonsoft.Json;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Geometry;

namespace RevitApiDLL.SectionAnalysis.Utilities
{
    public class SectionShapeRec
    {
        public string Name
        {
            get
            {
                // Each listed shape maps to its own resource entry; for example, RectangularBar
                // maps to strings.RectBar. Any shape not listed, such as ConcreteRound or
                // FabricatedBar, gives an empty string.
                switch (_Shape)
                {
                    case StructuralSectionShape.CParFlane:
                        return strings.CParFlane;

                    case StructuralSectionShape.CSlopedFlange:
                        return strings.CSlopedFlange;

                    case StructuralSectionShape.IParFlange:
                        return strings.IParFlange;

                    case StructuralSectionShape.ISlopeFlange:
                        return strings.ISLopeFlange;

                    case StructuralSectionShape.ISplitParFlange:
                        return strings.ISplitParFlange;

                    case StructuralSectionShape.ISplitSlopeFlange:
                        return strings.ISplitSlopeFlange;

                    case StructuralSectionShape.IWelded:
                        return strings.IWelded;

                    case StructuralSectionShape.IWideFlange:
                        return strings.IWideFlange;

                    case StructuralSectionShape.LAngle:
                        return strings.LAngle;

                    case StructuralSectionShape.PipeStandard:
                        return strings.PipeStandard;

                    case StructuralSectionShape.RectHSS:
                        return strings.RectHSS;

                    case StructuralSectionShape.RectPar:
                        return strings.RectPar;

                    case StructuralSectionShape.RectangularBar:
                        return strings.RectBar;

                    case StructuralSectionShape.RoundBar:
                        return strings.RoundBar;

                    case StructuralSectionShape.RoundHSS:
                        return strings.RoundHSS;

                    case StructuralSectionShape.StructuralTees:
                        return strings.StructuralTees;

                    default:
                        return "";
                }
            }
        }

        private StructuralSectionShape _Shape;
        /// <summary>
        /// Value reads and writes _Shape directly with no checks, so Name always follows the latest
        /// assignment.
        /// </summary>
        public StructuralSectionShape Value { get => _Shape; set => _Shape = value; }
    }
}
