// Stands in for REX's content generator (REX.ContentGeneratorLT.dll): the converter that reads a Revit family
// as a parametric section. It reads the shape from the Revit stand-in's family and the sizes from the family
// type's parameters b, h, d, tf, tw, t (in feet).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using REX.ContentGenerator.Families;

namespace REX.ContentGenerator.Converters
{
    public class RVTFamilyConverter
    {
        private const double FeetToMeters = 0.3048;

        /// <summary>The converter reads each element from its own document, so neither argument is kept.</summary>
        public RVTFamilyConverter(ExternalCommandData commandData, bool silent) { }

        public RVTFamilyConverter(Document document, bool silent) { }

        /// <summary>
        /// The family of a family instance: a parametric section where the family's shape is one the content
        /// generator knows, else a family with no section; null for other elements.
        /// </summary>
        public REXFamilyType GetFamily(Element element, ECategoryType category)
        {
            var symbol = (element as FamilyInstance)?.Symbol;
            var family = symbol?.Family;
            if (family == null) return null;
            ESectionType type;
            // Each shape gets the REX section type of its kind (IPE for parallel, HEB for wide flanges).
            switch (family.StructuralSectionShape)
            {
                case StructuralSectionShape.RectangleParameterized:
                case StructuralSectionShape.RectangularBar: type = ESectionType.ERectangular_Solid; break;
                case StructuralSectionShape.RoundBar: type = ESectionType.ECircular_Solid; break;
                case StructuralSectionShape.RectangleHSS: type = ESectionType.ERectangular_Hollow; break;
                case StructuralSectionShape.PipeStandard:
                case StructuralSectionShape.RoundHSS: type = ESectionType.ECircular_Hollow; break;
                case StructuralSectionShape.LAngle: type = ESectionType.EL; break;
                case StructuralSectionShape.IParallelFlange: type = ESectionType.EI_IPE; break;
                case StructuralSectionShape.IWideFlange: type = ESectionType.EI_HEB; break;
                case StructuralSectionShape.ISlopedFlange:
                case StructuralSectionShape.IWelded: type = ESectionType.EI_HEA; break;
                default: return new REXFamilyType();
            }
            double Dim(string name) => (symbol.LookupParameter(name)?.AsDouble() ?? 0) * FeetToMeters;
            var dims = new REXSectionParamDimensions { b = Dim("b"), d = Dim("d"), h = Dim("h"), tf = Dim("tf"), tw = Dim("tw"), t = Dim("t") };
            if (dims.b <= 0 && dims.d <= 0 && dims.h <= 0) return new REXFamilyType();   // a type without sizes: no parametric section
            // The content generator gives an I section's height between the flanges.
            if (type == ESectionType.EI_IPE || type == ESectionType.EI_HEA || type == ESectionType.EI_HEB)
                dims.h -= 2 * (dims.tf > 0 ? dims.tf : dims.t);
            return new REXFamilyType_ParamSection(new REXSectionParamDescription(type, dims));
        }
    }
}
