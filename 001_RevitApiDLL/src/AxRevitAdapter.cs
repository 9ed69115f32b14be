/*
 * Keeps a name-keyed cache of the Revit materials in one document, and returns an existing
 * material or creates a new one from an AxMaterial description. The constructor only stores the
 * document, so Materials stays null until LoadMaterials runs. That happens either directly or
 * through the ActiveDocument setter when a different document is assigned. FindOrCreateMaterial
 * looks in the cache first and needs it loaded. A new material gets its comment and physical
 * parameters in one creation step, and it is added to the cache only after that step succeeds.
 */
using Autodesk.Revit.DB;
using axData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL
{
    [Obsolete("ABC Még nem használt!")]
    public class AxRevitAdapter
    {
        public readonly Logger
            Log = Logger.GetChannel(nameof(AxRevitAdapter), eLogLevel.Debug);
        Document FActiveDocument = null;
        /// <summary>
        /// Keyed by Material.Name; null until LoadMaterials is called.
        /// </summary>
        public Dictionary<string, Autodesk.Revit.DB.Material> Materials { get; private set; } = null;
        public Document ActiveDocument
        {
            get => FActiveDocument;
            // Reloads the cache only when the new document differs by reference, so assigning the
            // same document again keeps the cache, including materials added by
            // FindOrCreateMaterial since then.
            private set
            {
                if (FActiveDocument != value)
                {
                    FActiveDocument = value;
                    LoadMaterials();
                }
            }
        }

        internal AxRevitAdapter(Document doc)
        {
            FActiveDocument = doc;
        }

        internal void LoadMaterials()
        {
            // Rebuilds the dictionary from every Material element in the document. ToDictionary
            // throws ArgumentException if two of them share a name, and in that case the previous
            // cache stays in place because the assignment never happens.
            Materials = new FilteredElementCollector(FActiveDocument)
                            .OfClass(typeof(Autodesk.Revit.DB.Material))
                            .Cast<Autodesk.Revit.DB.Material>()
                .ToDictionary((e) => e.Name);
        }

        internal Autodesk.Revit.DB.Material FindOrCreateMaterial(AxMaterial mat)
        {
            var wDoc = FActiveDocument;
            Autodesk.Revit.DB.Material wMat = null;

            // Falls back to materialStr followed by the index when RNev is null or empty. For
            // example, FIndex 7 with an empty RNev gives materialStr + "7".
            string wName = !string.IsNullOrEmpty(mat.RNev) ? mat.RNev : StringConst.materialStr + mat.FIndex;
            if (Materials.TryGetValue(wName, out wMat))
                return wMat;
            else
            {
                String typekod = mat.TipKodStr();
                try
                {
                    // wMat is captured by the lambda, so the element created here is what gets
                    // cached and returned after the call.
                    Action<Transaction> create = (trans) =>
                    {
                        // Material.Create returns an ElementId, which GetElement turns back into
                        // the Material so its parameters can be set.
                        wMat = FActiveDocument.GetElement(Autodesk.Revit.DB.Material.Create(wDoc, wName)) as Autodesk.Revit.DB.Material;
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, StringConst.matCreatedBasedOnAxis);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, StringConst.matCreatedBasedOnAxis);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_BEHAVIOR, StringConst.isoTropic);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD1, mat._rE1);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD2, mat._rE2);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD3, mat._rE3);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD1, mat._rPo1);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD2, mat._rPo2);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD3, mat._rPo3);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD1, mat._rG1);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD2, mat._rG2);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD3, mat._rG3);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF1, mat._rHe1);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF2, mat._rHe2);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF3, mat._rHe3);
                        wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_UNIT_WEIGHT, mat._rFs);
                        // Only steel, concrete and wood get strength values on top of the common
                        // elastic, thermal and weight parameters; any other type code keeps just
                        // those.
                        switch (mat.RTipKod)
                        {
                            case AxisMaterialType.amtSteel:
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS, mat.FolyFesz);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH, mat.TorFesz);
                                break;
                            case AxisMaterialType.amtConcrete:
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION, mat.NyomoFesz);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_LIGHT_WEIGHT, StringConst.falseStr);
                                break;
                            case AxisMaterialType.amtWood:
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_PARALLEL, mat._rfvk);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PARALLEL, mat._rft0K);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR, mat._rft90K);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL, mat._rfc0K);
                                wMat.ElroLia_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR, mat._rfc90K);
                                break;
                        }

                    };
                    // Revit lets a document change only inside an open transaction. When one is
                    // already open, IsModifiable is true and the creation runs in it; otherwise it
                    // goes through InTransaction under the name "TR".
                    if (wDoc.IsModifiable) create(null); else wDoc.InTransaction(create, "TR", null);
                }
                catch (Exception ex)
                {
                    // Any failure during creation is rethrown with the material name attached, and
                    // the cache is left unchanged.
                    throw new ArgumentException("Material create problem. Material:" + wName, ex);
                }
                // Cached only after creation succeeded, so the next request for the same name
                // returns this element.
                Materials.Add(wName, wMat);
                return wMat;
            }
        }
    }
}
