/*
 * Exports walls as regions. On top of the outline loops from RegionData, it takes a thickness and
 * a statical material from the structural layer of a layered wall type, or else from the wall
 * width, and registers that material for recognition. For file versions from 1601, WriteData adds
 * the location line setting, the layer thicknesses with the structural layer index, a horizontal
 * vector across the wall and its flip state.
 */
using System.IO;
using Autodesk.Revit.DB;
using System;

namespace RevitApiDLL
{
    //Falak
    public class WallRegionData : RegionData
    {
        public WallRegionData(Element wall, ExportToAxis exportObj) : base(wall, exportObj)
        {
            // Skipped for face-only elements. The base constructor has already set FHasData from
            // the loops.
            if (!OnlyBrep)
            {
                CompoundStructure compoundStructure = null;

                if (wall is Wall)
                {
                    compoundStructure = ((wall as Wall).WallType).GetCompoundStructure();
                    IsCompound = compoundStructure != null;
                }
                else IsCompound = false;

                if (IsCompound && compoundStructure != null)
                {
                    GetLayers(compoundStructure);
                    IsVerticallyCompound = compoundStructure.IsVerticallyCompound;

                    // Unlike floors, vertically compound walls still take their thickness from the
                    // structural layer.
                    if (GetStructuralLayer(compoundStructure))
                    {
                        Thickness = ExportData.AsMeter(StructuralLayer.Width);

                        string desc = "";
                        staticalmodelmaterial = materials.StructuralLayerMaterial(StructuralLayer.MaterialId, ref desc);

                        int nId = 0;
                        if (exportObj != null && !exportObj.MaterialRecognitionUserPrefs.HasMaterial(StructuralLayer.MaterialId.Value, ref nId))
                        {
                            exportObj.MaterialRecognitionUserPrefs.AddData(new MaterialRecognition(StructuralLayer.MaterialId.Value, desc));
                        }

                        // The wall has data only with a positive thickness and a resolved statical
                        // material. A wall type with no Structure layer gets none.
                        FHasData = (Thickness > 0.0) && (staticalmodelmaterial != null);
                    }
                    else FHasData = false;
                }
                else
                {
                    // Without layers, the whole wall width becomes the thickness and the material
                    // comes from TryGetMaterial. Elements that are not Wall keep the FHasData
                    // value the base constructor set.
                    if (wall is Wall)
                    {
                        Thickness = ExportData.AsMeter((wall as Wall).Width);

                        Material material;
                        if (TryGetMaterial(out material))
                        {
                            staticalmodelmaterial = new MaterialRec(material, FElem.Document);

                            int nId = 0;
                            if (exportObj != null && !exportObj.MaterialRecognitionUserPrefs.HasMaterial(material.Id.Value, ref nId))
                            {
                                exportObj.MaterialRecognitionUserPrefs.AddData(new MaterialRecognition(material.Id.Value, material.Name));
                            }

                        }
                        FHasData = (Thickness > 0.0) && (staticalmodelmaterial != null);
                    }
                }
            }
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            if (fileVersion.ToInt() >= 1601)
            {
                // These defaults give a direction along X for elements that have neither a curve
                // nor a point location.
                XYZ wStartp = XYZ.Zero;
                XYZ wEndp = XYZ.BasisX;
                if (FElem.Location is LocationCurve)
                {
                    LocationCurve lc = (FElem.Location as LocationCurve);
                    wStartp = lc.Curve.GetEndPoint(0);
                    wEndp = lc.Curve.GetEndPoint(1);
                }
                else
                {
                    if (FElem.Location is LocationPoint)
                    {
                        // For a point location, the unit X vector is turned about Z by the
                        // element's rotation and added to the point, which gives a unit-length
                        // direction.
                        LocationPoint lc = (FElem.Location as LocationPoint);
                        wStartp = lc.Point;
                        wEndp = XYZ.BasisX;
                        wEndp = RevitXYZExtension.Rotate(wEndp, XYZ.Zero, XYZ.BasisZ, lc.Rotation);
                        wEndp = wStartp.Add(wEndp);
                    }
                }

                XYZ xVec = wEndp.Subtract(wStartp).Normalize();
                XYZ zVec = XYZ.BasisZ;
                // X crossed with Z gives the horizontal normal to the wall: for a wall running
                // along +X, (1,0,0)×(0,0,1) = (0,-1,0). Only this vector is turned by the project
                // location transform; the end points are not.
                XYZ yVec = xVec.CrossProduct(zVec);
                Transform t = Utils.GetProjectLocationTransform(FElem.Document);
                yVec = t.OfVector(yVec);


                int eltolas = 0;
                // Stores the raw integer value of the wall's location line parameter, or 0 when it
                // is absent.
                var paramHA = FElem.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM);
                if (paramHA != null && paramHA.HasValue)
                {
                    eltolas = paramHA.AsInteger();
                }
                writer.WriteInt32(eltolas, prefix, "eltolas");

                if (CompoundLayerThicknesses != null)
                {

                    writer.WriteInt32(CompoundLayerThicknesses.Length, prefix, "CompoundLayerThicknesses.Length");
                    int i = 0;
                    foreach (double d in CompoundLayerThicknesses)
                    {
                        writer.WriteDouble(d, prefix, $"compoundLayerThickness[{i++}]");
                    }
                    writer.WriteInt32(StructuralLayerIndex, prefix, "StructuralLayerIndex");

                    // The across-wall vector and Flipped are written only together with the layer
                    // list. The zero-count branch leaves them out, so a reader must apply the same
                    // rule.
                    writer.WriteXYZ(yVec, prefix, "ZVec");

                    writer.WriteBoolean((FElem as Wall).Flipped, prefix, "Flipped");
                }
                else
                {
                    writer.WriteInt32(0, prefix, "CompoundLayerThicknesses.Length");
                }
            }
        }
    }
}
