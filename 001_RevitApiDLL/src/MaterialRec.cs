/*
 * Holds one material in the form the export stream needs, built either from a catalogue entry
 * (name, standard and type only) or from the structural asset of a Revit material. The Revit
 * constructor fills the shared mechanical values and then one class-specific block. WriteToStream
 * writes a presence flag and, when it is set, either the full property block or the standard and
 * type codes. Fields left at their defaults are still written, so the record layout depends only
 * on the two flags.
 */
using System.IO;
using System.Xml.Serialization;
using RevitApiDLL;

namespace RevitApiDLL;

public class MaterialRec
{
    /// <summary>
    /// HasMaterialData gates everything after its own flag in WriteToStream, and IsAxisMaterial
    /// chooses which of the two layouts follows the name.
    /// </summary>
    public bool HasMaterialData = false;
    public bool IsAxisMaterial = false;
    public AxisStandard AxisMaterialStandard = AxisStandard.easEC;
    public AxisMaterialType AxisMatType = AxisMaterialType.amtMisc;

    /// <summary>
    /// Stays Undefined unless an isotropic asset is read; it is written as its int value.
    /// </summary>
    private Autodesk.Revit.DB.StructuralAssetClass materialclass = Autodesk.Revit.DB.StructuralAssetClass.Undefined;
    public string Name = "";
    private double PoissonRatio = 0, YoungModulus = 0, ThermalExpansionCoefficient = 0, Density = 0, ShearModulus = 0,
        DampingRatio = 0;

    private double ConcreteCompression = 0, ConcreteShearReduction = 0;

    private double MetalReductionFactor = 0, MetalResistanceCalculationStrength = 0, MinimumTensileStrength = 0,
        MinimumYieldStress = 0;

    private double WoodBendingStrength = 0;
    private string WoodGrade = "";
    private double WoodParallelCompressionStrength = 0, WoodParallelShearStrength = 0;
    private double WoodPerpendicularCompressionStrength = 0, WoodPerpendicularShearStrength = 0;
    private string WoodSpecies = "";

    /// <summary>
    /// Catalogue materials are always marked as carrying data, so their name, standard and type are
    /// always written.
    /// </summary>
    public MaterialRec(string AxisName, AxisStandard Standard, AxisMaterialType MatType)
    {
        Name = AxisName;
        AxisMaterialStandard = Standard;
        AxisMatType = MatType;
        HasMaterialData = true;
        IsAxisMaterial = true;
    }

    public MaterialRec(Autodesk.Revit.DB.Material material, Autodesk.Revit.DB.Document document)
    {
        Autodesk.Revit.DB.ElementId propId = material.StructuralAssetId;
        IsAxisMaterial = false;
        // An invalid asset id, an element that is not a PropertySetElement, or a non-isotropic
        // asset leaves HasMaterialData false and Name empty, so only the flag is written.
        if (propId != Autodesk.Revit.DB.ElementId.InvalidElementId)
        {
            if (document.GetElement(propId) is Autodesk.Revit.DB.PropertySetElement pe )
            {
                Autodesk.Revit.DB.StructuralAsset asset = pe.GetStructuralAsset();
                if (asset.Behavior == Autodesk.Revit.DB.StructuralBehavior.Isotropic)
                {
                    materialclass = asset.StructuralAssetClass;
                    Name = asset.Name;
                    // For isotropic behavior, the X component of each vector property is taken as
                    // the single value.
                    PoissonRatio = asset.PoissonRatio.X;
                    YoungModulus = asset.YoungModulus.X;
                    ThermalExpansionCoefficient = asset.ThermalExpansionCoefficient.X;
                    Density = asset.Density;
                    ShearModulus = asset.ShearModulus.X;
                    // A Generic or Undefined asset class is recovered from the material's class
                    // text by exact, case-sensitive match: "Steel" maps to Metal, "Wood" and
                    // "Concrete" map to their own classes, and any other text leaves the class as
                    // it was.
                    if (materialclass == Autodesk.Revit.DB.StructuralAssetClass.Generic ||
                        materialclass == Autodesk.Revit.DB.StructuralAssetClass.Undefined)
                    {
                        if (material.MaterialClass == "Wood") materialclass = Autodesk.Revit.DB.StructuralAssetClass.Wood;
                        if (material.MaterialClass == "Steel")
                            materialclass = Autodesk.Revit.DB.StructuralAssetClass.Metal;
                        if (material.MaterialClass == "Concrete")
                            materialclass = Autodesk.Revit.DB.StructuralAssetClass.Concrete;
                    }

                    // Only Concrete, Metal and Wood set HasMaterialData. For example, a Generic
                    // asset on a material whose class text is "Steel" reads the four metal values
                    // and is fully written, while a Generic asset with any other unmatched text
                    // writes nothing beyond the flag.
                    switch (materialclass)
                    {
                        case Autodesk.Revit.DB.StructuralAssetClass.Concrete:
                            ConcreteCompression = asset.ConcreteCompression;
                            ConcreteShearReduction = asset.ConcreteShearStrengthReduction;
                            HasMaterialData = true;
                            break;
                        case Autodesk.Revit.DB.StructuralAssetClass.Metal:
                            MetalReductionFactor = asset.MetalReductionFactor;
                            MetalResistanceCalculationStrength = asset.MetalResistanceCalculationStrength;
                            MinimumTensileStrength = asset.MinimumTensileStrength;
                            MinimumYieldStress = asset.MinimumYieldStress;
                            HasMaterialData = true;
                            break;
                        case Autodesk.Revit.DB.StructuralAssetClass.Wood:
                            WoodBendingStrength = asset.WoodBendingStrength;
                            WoodGrade = asset.WoodGrade;
                            WoodParallelCompressionStrength = asset.WoodParallelCompressionStrength;
                            WoodParallelShearStrength = asset.WoodParallelShearStrength;
                            WoodPerpendicularCompressionStrength = asset.WoodPerpendicularCompressionStrength;
                            WoodPerpendicularShearStrength = asset.WoodPerpendicularShearStrength;
                            WoodSpecies = asset.WoodSpecies;
                            HasMaterialData = true;
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Non-catalogue layout: one int, seventeen doubles and two strings, always in this order
    /// whatever the class; the other classes' fields are left at 0 or empty, and a reader must
    /// still consume all of them.
    /// </summary>
    public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
    {
        writer.WriteBoolean(HasMaterialData, prefix, "HasMaterialData");
        if (HasMaterialData) 
        {
            writer.WriteString(Name, prefix, "Name");
            writer.WriteBoolean(IsAxisMaterial, prefix, "IsAxisMaterial");
            if (!IsAxisMaterial)
            {
                writer.WriteInt32((int)materialclass, prefix, "materialclass");
                writer.WriteDouble(PoissonRatio, prefix, "PoissonRatio");
                // Moduli and strengths go through ExportData.FromMeter and density goes through
                // FromCubicMeter, while the ratios, the thermal coefficient and the shear
                // reduction are written as stored.
                writer.WriteDouble(ExportData.FromMeter(YoungModulus), prefix, "YoungModulus");
                writer.WriteDouble(ThermalExpansionCoefficient, prefix, "ThermalExpansionCoefficient");
                writer.WriteDouble(ExportData.FromCubicMeter(Density), prefix, "Density");
                writer.WriteDouble(ExportData.FromMeter(ShearModulus), prefix, "ShearModulus");
                writer.WriteDouble(DampingRatio, prefix, "DampingRatio");
                writer.WriteDouble(ExportData.FromMeter(ConcreteCompression), prefix, "ConcreteCompression");
                writer.WriteDouble(ConcreteShearReduction, prefix, "ConcreteShearReduction");
                writer.WriteDouble(MetalReductionFactor, prefix, "MetalReductionFactor");
                writer.WriteDouble(ExportData.FromMeter(MetalResistanceCalculationStrength), prefix, "MetalResistanceCalculationStrength");
                writer.WriteDouble(ExportData.FromMeter(MinimumTensileStrength), prefix, "MinimumTensileStrength");
                writer.WriteDouble(ExportData.FromMeter(MinimumYieldStress), prefix, "MinimumYieldStress");
                writer.WriteDouble(ExportData.FromMeter(WoodBendingStrength), prefix, "WoodBendingStrength");
                writer.WriteString(WoodGrade, prefix, "WoodGrade");
                writer.WriteDouble(ExportData.FromMeter(WoodParallelCompressionStrength), prefix, "WoodParallelCompressionStrength");
                writer.WriteDouble(ExportData.FromMeter(WoodParallelShearStrength), prefix, "WoodParallelShearStrength");
                writer.WriteDouble(ExportData.FromMeter(WoodPerpendicularCompressionStrength), prefix, "WoodPerpendicularCompressionStrength");
                writer.WriteDouble(ExportData.FromMeter(WoodPerpendicularShearStrength), prefix, "WoodPerpendicularShearStrength");
                writer.WriteString(WoodSpecies, prefix, "WoodSpecies");
            }
            else
            {
                // Catalogue layout: the standard and type enums are written as their int values
                // after the name.
                writer.WriteInt32((int)AxisMaterialStandard, prefix, "AxisMaterialStandard");
                writer.WriteInt32((int)AxisMatType, prefix, "AxisMatType");
            }
        }
    }
}
