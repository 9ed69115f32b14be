/*
 * Holds the Revit-side data shared by exported elements: the constructor captures the element's
 * id, category, level, materials and, when an export object is present, its bounding box in the
 * active view. GetFaces walks the element's geometry tree through the two ProcessGeomInstance
 * overloads, which compose transforms on the way down and hand each solid to AddSolidToList to
 * turn face edge loops into LoopRec entries. WriteData then streams flags, the statical-model
 * material, the bounding box and, for workflow-compatible exports, a workflow id, in a fixed order
 * that a reader of the stream must follow. Material lookups go through TryGetMaterial and the two
 * HasMaterial overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    /// <summary>
    /// Derived classes supply StorePoints; the shared constructor must run first because it sets
    /// FElem, which the other members read.
    /// </summary>
    public abstract class ElementData : ExportData
    {
        protected MaterialData materials;
        /// <summary>
        /// Written by WriteData as a presence flag followed by its own stream block; HasMaterial
        /// reports it only when it carries material data.
        /// </summary>
        public MaterialRec staticalmodelmaterial;
        public AnalyticalElement AnalyticalRepresentation { get; protected set; } = null;
        public List<LoopRec> Faces;
        public bool OnlyBrep;
        public List<int> RevitPointIDList;
        public List<int> AxisPointIDList;
        /// <summary>
        /// Stays null when no export object was given, which makes WriteData write a false flag and
        /// skip the box fields.
        /// </summary>
        private BoundingBoxXYZ fBoundingBox;
        public string AxisRevitWorkflowId;
        protected ElementData(Element Elem, ExportToAxis _ExportObj): base(_ExportObj)
        {
            FElem = Elem;
            FId = FElem.UniqueId;
            FHasData = false;
            // The category id value is cast straight to BuiltInCategory, so an element with no
            // category throws here.
            Category = (BuiltInCategory)FElem.Category.Id.Value;
            LevelId = Elem.LevelId;
            materials = new MaterialData(this);
            // Both comparers build element data with a null export object, so no view is read and
            // the box stays null.
            if (ExportObj != null) fBoundingBox = FElem.get_BoundingBox(ExportObj.ActiveDocument.ActiveView);
        }
        public abstract void StorePoints();
        /// <summary>
        /// Returns the first material in list order that has a structural asset, trying index 0
        /// before the rest. A null or empty list, or one where no material has a structural asset,
        /// yields false and a null material. Example: materials [no asset, asset A, asset B] give
        /// A.
        /// </summary>
        public bool TryGetMaterial(out Material mat)
        {
            if (materials.fMaterials == null)
            {
                mat = null;
                return false;
            }
            if (!materials.fMaterials.Any())
            {
                mat = null;
                return false;
            }
            mat = materials.fMaterials[0];
            if (mat.StructuralAssetId != ElementId.InvalidElementId) return true;
            if (materials.fMaterials.Count() <= 1)
            {
                mat = null;
                return false;
            }

            for (int id = 1; id < materials.fMaterials.Count(); id++)
            {
                if (materials.fMaterials[id].StructuralAssetId == ElementId.InvalidElementId) continue;
                mat = materials.fMaterials[id];
                return true;
            }
            mat = null;
            return false;
        }
        /// <summary>
        /// The field order is the stream format: base data, two flags, a material flag plus an
        /// optional material block, a bounding box flag plus six vectors, then the workflow id only
        /// for workflow-compatible exports. Changing the order or a condition breaks anything
        /// reading the stream.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteBoolean(FHasData, prefix, nameof(FHasData));
            writer.WriteBoolean(OnlyBrep, prefix, nameof(OnlyBrep));
            if (staticalmodelmaterial != null)
            {
                writer.WriteBoolean(true, prefix, nameof(staticalmodelmaterial));
                writer.Flush();
                staticalmodelmaterial.WriteToStream(writer, fileVersion, prefix + ".Material");
            }
            else
            {
                writer.WriteBoolean(false, prefix, nameof(staticalmodelmaterial));
                writer.Flush();
            }
            if (fBoundingBox != null)
            {
                writer.WriteBoolean(true, prefix, nameof(fBoundingBox));
                // Min and Max are converted to meters in the box's own coordinates, the three
                // basis vectors are mapped by the project location transform without scaling, and
                // only the origin is both mapped and converted.
                Transform Ti = FElem.Document.GetProjectLocationTransform();
                writer.WriteXYZ(fBoundingBox.Min.AsMeter(), prefix, nameof(fBoundingBox) + ".wMIN");
                writer.WriteXYZ(fBoundingBox.Max.AsMeter(), prefix, nameof(fBoundingBox) + ".wMAX");
                writer.WriteXYZ(Ti.OfVector(fBoundingBox.Transform.BasisX), prefix, nameof(fBoundingBox) + ".XVec");
                writer.WriteXYZ(Ti.OfVector(fBoundingBox.Transform.BasisY), prefix, nameof(fBoundingBox) + ".YVec");
                writer.WriteXYZ(Ti.OfVector(fBoundingBox.Transform.BasisZ), prefix, nameof(fBoundingBox) + ".ZVec");
                writer.WriteXYZ(Ti.OfPoint(fBoundingBox.Transform.Origin).AsMeter(), prefix, nameof(fBoundingBox) + ".Origo");
            }
            else
            {
                writer.WriteBoolean(false, prefix, nameof(fBoundingBox));
            }
            //workflow
            if (ExportObj == null || !ExportObj.WorkFlowCompatible)
                return;
            // When the workflow parameter is absent, whatever value AxisRevitWorkflowId already
            // holds is written.
            Guid g = new Guid(StringConst.workFlowParameterGuid);
            var param = FElem.get_Parameter(g);
            if (param != null)
                AxisRevitWorkflowId = param.AsString();
            writer.WriteString(AxisRevitWorkflowId, prefix, nameof(AxisRevitWorkflowId));
        }
        /// <summary>
        /// Rebuilds Faces from scratch on each call and sets OnlyBrep to whether any loop was
        /// collected, so an element without solids ends with an empty list and OnlyBrep false.
        /// </summary>
        public void GetFaces()
        {
            Options geomOptions = new Options() { ComputeReferences = true };
            GeometryElement elementGeometry = FElem.get_Geometry(geomOptions);
            Faces = new List<LoopRec>();
            var baseLevelOfInstance = FElem.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
            Transform tToadd = Transform.Identity;
            if (baseLevelOfInstance != null)
            {
                //https://knowledge.autodesk.com/search-result/caas/sfdcarticles/sfdcarticles/Family-with-a-base-level-above-0-results-in-nested-geometry-translated-by-height.html
                //note only in LW revit
                var translation = baseLevelOfInstance.AsDouble();
                tToadd = Transform.CreateTranslation(new XYZ(0, 0, translation));
            }
            // The product is project transform times offset, so the base offset moves geometry
            // upward before the project location transform applies. Example: an offset of 3 in
            // internal units lifts every face point by 3 before the project transform maps it.
            ProcessGeomInstance(elementGeometry, FElem.Document.GetProjectLocationTransform() * tToadd, ref Faces, this);
            OnlyBrep = Faces.Any();
        }
        /// <summary>
        /// Turns each edge loop of each face of a solid into one LoopRec whose curves are copied
        /// through T; an object that is not a solid adds nothing. Every loop is marked as not a
        /// hole, and a face of none of the four known surface types is flagged unknown.
        /// </summary>
        private void AddSolidToList(GeometryObject geomObj, Transform T, ref List<LoopRec> _List)
        {
            Solid solid = geomObj as Solid;
            if (this.GetType().Name.ToString() == "DuctData")  //For duct fittings we don't collect any faces
            {
                return;
            }
            if (null != solid)
            {
                foreach (Face face in solid.Faces)
                {
                    IList<CurveLoop> faceCurveLoopList = face.GetEdgesAsCurveLoops();
                    if (faceCurveLoopList == null)
                        continue;
                    foreach (CurveLoop faceCurveLoop in faceCurveLoopList)
                    {
                        CurveLoop translatedTolerances = new CurveLoop();
                        foreach (Curve curve in faceCurveLoop)
                        {
                            translatedTolerances.Append(curve.CreateTransformed(T));
                        }
                        var loopWrap = new LoopRec();
                        loopWrap.Loop = translatedTolerances;
                        loopWrap.IsPlanar = face is PlanarFace;
                        loopWrap.IsConic = face is ConicalFace;
                        loopWrap.IsCylindrical = face is CylindricalFace;
                        loopWrap.IsTranslational = face is RuledFace;
                        loopWrap.IsUnknown = !loopWrap.IsPlanar && !loopWrap.IsConic && !loopWrap.IsCylindrical && !loopWrap.IsTranslational;
                        loopWrap.IsHole = false;
                        if (loopWrap.IsConic)
                        {
                            // Radii are the lengths of the face's radius vectors converted to
                            // meters, while axis and origin are only mapped through T.
                            loopWrap.Radius_Con1 = AsMeter(((ConicalFace)face).get_Radius(0).GetLength());
                            loopWrap.Radius_Con2 = AsMeter(((ConicalFace)face).get_Radius(1).GetLength());
                            loopWrap.HalfAngle = ((ConicalFace)face).HalfAngle;
                            loopWrap.Axis = T.OfVector(((ConicalFace)face).Axis);
                            loopWrap.Origin = T.OfPoint(((ConicalFace)face).Origin);
                        }
                        if (loopWrap.IsCylindrical)
                        {
                            loopWrap.Radius_Cyl = AsMeter(((CylindricalFace)face).get_Radius(0).GetLength());
                            loopWrap.Axis = T.OfVector(((CylindricalFace)face).Axis);
                            loopWrap.Origin = T.OfPoint(((CylindricalFace)face).Origin);
                        }
                        if (loopWrap.IsTranslational)
                        {
                            Curve crv1 = ((RuledFace)face).get_Curve(0);
                            Curve crv2 = ((RuledFace)face).get_Curve(1);
                            // A ruled face missing either boundary curve is dropped, because
                            // continue skips the Add for that loop.
                            if (crv1 == null || crv2 == null)
                            {
                                continue;
                            }
                            loopWrap.Curve_Rul1 = crv1.CreateTransformed(T);
                            loopWrap.Curve_Rul2 = crv2.CreateTransformed(T);
                        }
                        _List.Add(loopWrap);
                    }
                }
            }
        }

        /// <summary>
        /// Works in symbol coordinates: the instance's own transform T2 is applied first and the
        /// accumulated T after it, so nested instances multiply their transforms from the outside
        /// in. Curves, points, meshes and any other geometry objects are ignored.
        /// </summary>
        private void ProcessGeomInstance(GeometryInstance GI, Transform T, ref List<LoopRec> _List, ElementData Elem)//csak szimbolum
        {
            GeometryElement symbolGeomElem = null;
            Transform T2 = GI.Transform;
            symbolGeomElem = GI.GetSymbolGeometry();

            if (symbolGeomElem != null)
            {
                foreach (GeometryObject geomObj in symbolGeomElem)
                {
                    if (geomObj is Solid)
                    {
                        AddSolidToList(geomObj, T.Multiply(T2), ref _List);
                    }
                    else if (geomObj is GeometryInstance)
                    {
                        ProcessGeomInstance((GeometryInstance)geomObj, T.Multiply(T2), ref _List, Elem);
                    }
                    else if (geomObj is GeometryElement)
                    {
                        ProcessGeomInstance((GeometryElement)geomObj, T.Multiply(T2), ref _List, Elem);
                    }
                }
            }
        }

        /// <summary>
        /// A geometry element has no transform of its own, so T is passed through unchanged to its
        /// children.
        /// </summary>
        private void ProcessGeomInstance(GeometryElement GI, Transform T, ref List<LoopRec> _List, ElementData Elem)//csak szimbolum
        {
            foreach (GeometryObject geomObj in GI)
            {
                if (geomObj is Solid)
                {
                    AddSolidToList(geomObj, T, ref _List);
                }
                else if (geomObj is GeometryInstance)
                {
                    ProcessGeomInstance((GeometryInstance)geomObj, T, ref _List, Elem);
                }
                else if (geomObj is GeometryElement)
                {
                    ProcessGeomInstance((GeometryElement)geomObj, T, ref _List, Elem);
                }
            }
        }
        /// <summary>
        /// Lines give their start point, arcs their center then start point, and other curves their
        /// tessellation points, all converted to meters; EndToo adds the end point. Leaving EndToo
        /// false lets a caller join the curves of a loop without repeating shared points. Example:
        /// a curve tessellated into 5 points yields 4 without EndToo and 5 with it.
        /// </summary>
        public static List<XYZ> GetCurvePoints(Curve curve, bool EndToo)
        {
            List<XYZ> planepoints = new List<XYZ>();
            if (curve is Line)
            {
                planepoints.Add(AsMeter(curve.GetEndPoint(0)));
                if (EndToo) planepoints.Add(AsMeter(curve.GetEndPoint(1)));
            }
            else if (curve is Arc)
            {
                planepoints.Add(AsMeter((curve as Arc).Center));
                planepoints.Add(AsMeter(curve.GetEndPoint(0)));
                if (EndToo) planepoints.Add(AsMeter(curve.GetEndPoint(1)));
            }
            else
            {
                var curvepoints = curve.Tessellate();
                int nrpoints = curvepoints.Count();
                if (!EndToo) nrpoints--;
                for (int i = 0; i < nrpoints; i++)
                {
                    planepoints.Add(AsMeter(curvepoints[i]));
                }
            }

            return planepoints;

        }
        /// <summary>
        /// Hands out the statical-model material only when it exists and reports material data;
        /// otherwise mat is null and the result false, the same answer as the parameterless
        /// overload.
        /// </summary>
        public bool HasMaterial(out MaterialRec mat)
        {
            if (staticalmodelmaterial == null)
            {
                mat = null;
                return false;
            }
            bool has = staticalmodelmaterial.HasMaterialData;
            mat = has? staticalmodelmaterial : null;
            return has;
        }
        public bool HasMaterial()
        {
            return staticalmodelmaterial != null && staticalmodelmaterial.HasMaterialData;
        }
    }
}
