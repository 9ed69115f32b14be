/*
 * Collects the Revit materials of one element for lookup by id, falling back to the element's
 * structural material parameter when it reports none; StructuralLayerMaterial then wraps a match
 * as a MaterialRec.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL;

public class MaterialData
{
    private readonly ElementData fowner;
    public Material[] fMaterials;

    public MaterialData(ElementData owner)
    {
        fowner = owner;
        // Passing false asks for the element's non-paint materials.
        var arr1 = fowner.FElem.GetMaterialIds(false);
        var doc = fowner.FElem.Document;
        
        if (arr1.Count == 0)
        {
            // a default material lehet
            var param = fowner.FElem.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_ID);
            // Without the parameter or its element, fMaterials stays null, so every lookup returns
            // null.
            if (param == null) return;
            var material = doc.GetElement(param.AsElementId());
            if (material == null) return;
            Array.Resize(ref fMaterials, 1);
            fMaterials[0] = material as Material;
        }
        else
        {
            Array.Resize(ref fMaterials, arr1.Count());
            var i = 0;
            foreach (var material in arr1.Select(elemid => doc.GetElement(elemid) as Material))
                fMaterials[i++] = material;
        }
    }

    /// <summary>
    /// name is set only on a match, so when the result is null the caller's value is left
    /// unchanged.
    /// </summary>
    public MaterialRec StructuralLayerMaterial(ElementId layerid, ref string name)
    {
        if (fMaterials == null) return null;
        var material = fMaterials.FirstOrDefault(t => t.Id == layerid);
        if (material == null) return null;
        name = material.Name;
        return new MaterialRec(material, fowner.FElem.Document);
    }
}
