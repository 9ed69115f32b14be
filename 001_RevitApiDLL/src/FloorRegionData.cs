/*
 * Collects data on horizontal or sloped slabs for export. FloorRegionData starts from the boundary
 * loops that RegionData gathers. It then takes a thickness and a statical material from the
 * structural layer of the floor type, or else from the floor's first material. When that succeeds,
 * it reads the slab shape editor into SlabVertex and SlabCrease records, each of which keeps the
 * project location transform so that its points are converted only when written. WriteData puts
 * the crease block after the base region fields, and for file versions from 1601 it adds the
 * height offset and the layer thicknesses.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System;

namespace RevitApiDLL
{
    /// <summary>
    /// Snapshot of one slab shape crease: its type, its curve if the API can supply one, and its
    /// end vertices. It keeps the transform that places them in project coordinates.
    /// </summary>
    public class SlabCrease
    {
        private SlabShapeCreaseType _CreaseType;
        private Curve _Curve = null;
        private List<SlabShapeVertex> _EndPoints = null;
        private Transform _TransForm = null;
        public SlabCrease(SlabShapeCrease Data, Transform Trans)
        {
            _CreaseType = Data.CreaseType;
            // Reading the curve can throw for some creases. The crease is then kept without a
            // curve and is written with no curve data.
            try
            {
                _Curve = Data.Curve;
            }
            catch (Exception)
            {
                _Curve = null;
            }
            _EndPoints = new List<SlabShapeVertex>();
            _TransForm = Trans;
            foreach (SlabShapeVertex V in Data.EndPoints)
            {
                _EndPoints.Add(V);
            }
        }
        /// <summary>
        /// Writes the crease type and an optional curve, then the end point count and each end
        /// point moved into project coordinates and converted to metres.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
        {
            writer.WriteInt32((int)_CreaseType, prefix, "_CreaseType");
            bool wHasCurve = _Curve != null;
            // Only versions above 9 carry the has-curve flag. Older streams get the curve directly
            // when one exists, so a reader must know the version to parse it.
            if (Version.ToInt() > 9)
            {
                writer.WriteBoolean(wHasCurve, prefix, "wHasCurve");
            }
            if (wHasCurve)
            {
                _Curve.WriteToStream(writer, prefix + "._Curve");
            }
            int count = _EndPoints.Count();
            writer.WriteInt32(count, prefix, "pontCount");
            for (int i = 0; i < count; i++)
            {
                XYZ p = _TransForm.OfPoint(_EndPoints[i].Position);
                writer.WriteXYZ(p.AsMeter(), prefix, String.Format("P[{0}]", i));
            }
        }
    }
    /// <summary>
    /// Snapshot of one slab shape vertex: its type and its position. The transform is applied only
    /// when the vertex is written in metres.
    /// </summary>
    public class SlabVertex
    {
        private SlabShapeVertexType _Type;
        private XYZ _Position = null;
        private Transform _TransForm = null;
        public SlabVertex(SlabShapeVertex V, Transform Trans)
        {
            _Type = V.VertexType;
            _Position = V.Position;
            _TransForm = Trans;
        }
        public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
        {
            writer.WriteInt32((int)_Type, prefix, "_Type");
            writer.WriteXYZ(_TransForm.OfPoint(_Position).AsMeter(), prefix, "Vertex");

        }
    }

    /// <summary>
    /// Vízszintes, döntött alaptípusok
    /// </summary>
    public class FloorRegionData : RegionData
    {
        /// <summary>
        /// Both lists are filled by CheckForCreaseData only when the slab shape editor is enabled,
        /// and otherwise stay null. WriteData reads them only when HasCreaseData is set.
        /// </summary>
        List<SlabCrease> _Creases = null;
        List<SlabVertex> _Vertices = null;
        bool HasCreaseData = false;
        bool HasVariableThickness = false;
        bool Excentric = false;

        /// <summary>
        /// Reports every floor as having variable thickness and clears Excentric. Both values are
        /// written with the crease data.
        /// </summary>
        bool VariableThickness(ref bool Excentric)
        {
            Excentric = false;
            return true;
        }
        /// <summary>
        /// Returns true only when the shape editor is enabled and has at least one crease. Vertices
        /// are still collected when there are no creases, but they are then never written, because
        /// HasCreaseData stays false.
        /// </summary>
        bool CheckForCreaseData()
        {
            HasVariableThickness = VariableThickness(ref Excentric);
            var SlabEdit = ((Floor)FElem).GetSlabShapeEditor();
            if (SlabEdit != null)
            {
                if (SlabEdit.IsEnabled)
                {
                    _Creases = new List<SlabCrease>();
                    _Vertices = new List<SlabVertex>();
                    foreach (SlabShapeVertex V in SlabEdit.SlabShapeVertices)
                    {
                        // Each vertex and each crease fetches the document's project location
                        // transform, which is applied when the record is written.
                        SlabVertex NV = new SlabVertex(V, Utils.GetProjectLocationTransform(FElem.Document));
                        _Vertices.Add(NV);
                    }
                    foreach (SlabShapeCrease C in SlabEdit.SlabShapeCreases)
                    {
                        SlabCrease SC = new SlabCrease(C, Utils.GetProjectLocationTransform(FElem.Document));
                        _Creases.Add(SC);
                    }
                    return (_Creases.Count > 0);
                }
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        public FloorRegionData(Element floor, ExportToAxis exportObj) : base(floor, exportObj)
        {
            // OnlyBrep and IsFoundation are set by the base constructor. If either is true, the
            // thickness and material work is skipped and FHasData keeps the value that RegionData
            // left.
            if (!OnlyBrep && !IsFoundation)
            {
                CompoundStructure compoundStructure = null;

                if (floor is Floor)
                {
                    compoundStructure = ((floor as Floor).FloorType).GetCompoundStructure();
                    IsCompound = compoundStructure != null;
                }
                else IsCompound = false;

                if (IsCompound && compoundStructure != null)
                {
                    GetLayers(compoundStructure);
                    IsVerticallyCompound = compoundStructure.IsVerticallyCompound;

                    // Only layered types that are not vertically compound reach the structural
                    // layer lookup. The others end with FHasData false.
                    if (!IsVerticallyCompound)
                    {
                        if (GetStructuralLayer(compoundStructure))
                        {
                            // The thickness is the width of the structural layer alone, converted
                            // to metres, not the width of the full assembly. A layer of zero width
                            // leaves FHasData false.
                            Thickness = ExportData.AsMeter(StructuralLayer.Width);

                            string desc = "";
                            staticalmodelmaterial = materials.StructuralLayerMaterial(StructuralLayer.MaterialId, ref desc);

                            int nId = 0;
                            // The material is added to the user's recognition list only when
                            // HasMaterial does not already find its id, so repeated floors of one
                            // type add it once.
                            if (exportObj != null && !exportObj.MaterialRecognitionUserPrefs.HasMaterial(StructuralLayer.MaterialId.Value, ref nId))
                            {
                                exportObj.MaterialRecognitionUserPrefs.AddData(new MaterialRecognition(StructuralLayer.MaterialId.Value, desc));
                            }

                            FHasData = (Thickness > 0.0);

                        }
                        else FHasData = false;
                    }
                    else FHasData = false;
                }
                else
                {
                    // Without a usable compound structure, only the first material is examined,
                    // because the loop breaks after one pass. The thickness is volume divided by
                    // area: for example, a volume of 10 over an area of 20 gives 0.5 before
                    // AsMeter converts it. The statical material comes from TryGetMaterial, not
                    // from this material id.
                    var materials = floor.GetMaterialIds(false);
                    if (materials.Count() > 0)
                    {
                        foreach (ElementId materialId in materials)
                        {
                            double faceArea = (floor as Floor).GetMaterialArea(materialId, false);
                            double faceVol = (floor as Floor).GetMaterialVolume(materialId);

                            // Areas of 0.0001 or less keep the division from running and clear
                            // FHasData instead.
                            if (faceArea > 0.0001)
                            {
                                Thickness = ExportData.AsMeter(faceVol / faceArea);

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
                            }
                            else FHasData = false;
                            break;
                        }
                    }
                    else FHasData = false;
                }
            }
            // Crease data is gathered only for floors that already have region data, so creases
            // are never written without loops.
            if (FHasData)
            {
                HasCreaseData = CheckForCreaseData();
            }
        }

        /// <summary>
        /// Writes the floor fields after the base region fields, in the order a reader must follow.
        /// When there are no creases, the crease block is a single false flag.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);

            if (HasCreaseData)
            {
                writer.WriteBoolean(true, prefix, "HasCreaseData");
                writer.WriteBoolean(HasVariableThickness, prefix, "HasVariableThickness");
                writer.WriteBoolean(Excentric, prefix, "Excentric");

                int verticesCount = _Vertices.Count();
                writer.WriteInt32(verticesCount, prefix, "verticesCount");
                for (int j = 0; j < verticesCount; j++)
                {
                    _Vertices[j].WriteToStream(writer, fileVersion, prefix + string.Format(".Vertic[{0}]", j));
                }

                int creaseCount = _Creases.Count();
                writer.WriteInt(creaseCount, prefix, "creaseCount");
                for (int j = 0; j < creaseCount; j++)
                {
                    _Creases[j].WriteToStream(writer, fileVersion, prefix + string.Format(".Crease[{0}]", j));
                }

            }
            else
            {
                writer.WriteBoolean(false, prefix, "HasCreaseData");
            }

            // From version 1601, writes the height offset above the level in metres, or 0 when the
            // parameter is missing. The layer thickness list follows it.
            if (fileVersion.ToInt() >= 1601)
            {
                double eltolas = 0.0;
                var paramHA = FElem.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                if (paramHA != null && paramHA.HasValue)
                {
                    eltolas = MathUtils.ConvFeetToMetres(paramHA.AsDouble());
                }
                writer.WriteDouble(eltolas, prefix, "eltolas");

                // The structural layer index follows the list only when GetLayers has run.
                // Otherwise just a zero count is written.
                if (CompoundLayerThicknesses != null)
                {

                    writer.WriteInt32(CompoundLayerThicknesses.Length, prefix, "CompoundLayerThicknesses.Length");
                    int i = 0;
                    foreach (double d in CompoundLayerThicknesses)
                    {
                        writer.WriteDouble(d, prefix, $"compoundLayerThickness[{i++}]");
                    }
                    writer.WriteInt(StructuralLayerIndex, prefix, "StructuralLayerIndex");
                }
                else
                {
                    writer.WriteInt32(0, prefix, "CompoundLayerThicknesses.Length");
                }
            }
        }
    }
    /// <summary>
    /// Roofs use the loops, faces and written fields of RegionData without additions.
    /// </summary>
    public class RoofRegionData : RegionData
    {
        public RoofRegionData(Element roof, ExportToAxis _ExportObj) : base(roof, _ExportObj)
        {

        }
    }

    /// <summary>
    /// Ramps likewise add nothing to RegionData.
    /// </summary>
    public class RampRegionData : RegionData
    {
        public RampRegionData(Element ramp, ExportToAxis _ExportObj) : base(ramp, _ExportObj)
        {
        }
    }


}
