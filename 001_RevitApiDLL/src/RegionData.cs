/*
 * Gathers the outline of a host element, such as a wall or floor, as LoopRec loops in project
 * coordinates. It writes those loops to the export stream or, when no loops exist, face records or
 * a foundation marker. The constructor tries the analytical panel first when ExportObj asks for
 * it. Otherwise it reads the element's sketch profile, first creating the wall profile sketch or
 * enabling the slab shape editor inside a transaction when there is no sketch id. Derived classes
 * add thickness and layers after this constructor runs. StorePoints registers loop points in the
 * shared ExportObj.Points, and each WriteData override first writes these base fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL
{
    public abstract class RegionData : ElementData
    {
        /// <summary>
        /// The outer boundary comes first and holes come after it. The first loop added is the only
        /// one not marked as a hole.
        /// </summary>
        public List<LoopRec> Loops;
        public double Thickness;
        /// <summary>
        /// Layer widths in compound structure order. The array stays null when the element has no
        /// compound structure, and derived WriteData methods then write a zero count.
        /// </summary>
        protected double[] CompoundLayerThicknesses;
        protected bool IsCompound = false;
        protected bool IsVerticallyCompound = false;
        protected CompoundStructureLayer StructuralLayer = null;
        public bool IsFoundation = false;
        /// <summary>
        /// Position of the structural layer within CompoundLayerThicknesses. It stays -1 until
        /// GetStructuralLayer finds one.
        /// </summary>
        protected int StructuralLayerIndex = -1;

        protected RegionData(Element Region, ExportToAxis _ExportObj) : base(Region, _ExportObj)
        {
            if (FElem is HostObject)
            {
                LogElementParams();
                ElementId SketchId = ElementId.InvalidElementId;
                Document document = FElem.Document;
                Transform transForm = Utils.GetProjectLocationTransform(document);
                Loops = new List<LoopRec>();
                // With analytical lines enabled, the panel's outer contour becomes the first loop
                // and each analytical opening becomes a hole. When no panel was set earlier, it is
                // looked up through the association manager.
                if (ExportObj != null && ExportObj.UseRevitAnalyticalLines)
                {
                    if (AnalyticalRepresentation == null)
                    {
                        ElementId id = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(document).GetAssociatedElementId(FElem.Id);
                        AnalyticalRepresentation = document.GetElement(id) as AnalyticalPanel;
                    }
                    AnalyticalPanel ap = AnalyticalRepresentation as AnalyticalPanel;

                    if (ap != null)
                    {
                        CurveLoop cl = ap.GetOuterContour();

                        // Contours are moved into project location coordinates before they are
                        // stored. The sketch loops below are moved in the same way.
                        cl.Transform(transForm);

                        Loops.Add(LoopRec.Create(cl, false));

                        foreach (var openingId in ap.GetAnalyticalOpeningsIds())
                        {
                            AnalyticalOpening analyticalOpening = document.GetElement(openingId) as AnalyticalOpening;
                            cl = analyticalOpening.GetOuterContour();
                            cl.Transform(transForm);

                            Loops.Add(LoopRec.Create(cl, true));
                        }
                    }
                }
                // Falls back to the sketch profile whenever the analytical path was off or
                // produced no loops.
                if (Loops.Count < 1)
                {
                    Element elem = FElem;
                    if (elem is Wall wall)
                    {
                        if (wall.CanHaveProfileSketch())
                        {
                            SketchId = wall.SketchId;
                            // A negative id means the wall has no sketch. Creating one edits the
                            // model, so it runs inside a transaction. A failure is only logged and
                            // leaves the id negative.
                            if (SketchId.Value < 0)
                            {
                                try { FElem.Document.InTransaction(delegate (Transaction doc) { wall.CreateProfileSketch(); }, "TR"); }
                                catch (Exception ex) { Log.Critical($"Problem at creating sketchId for wall:{ex}"); }
                                SketchId = wall.SketchId;
                            }
                        }
                    }
                    else if (elem is Floor floor)
                    {
                        SketchId = floor.SketchId;
                        // A floor without a sketch id has its slab shape editor enabled in a
                        // transaction, and the id is then read again.
                        if (SketchId.Value < 0)
                        {
                            try { floor.Document.InTransaction(delegate (Transaction doc) { floor.GetSlabShapeEditor().Enable(); }, "TR"); }
                            catch (Exception ex) { Log.Exception($"Problem at floor.SlabShapeEditor.Enable for floor:{floor.Id}", ex); }
                            SketchId = floor.SketchId;
                        }
                        if (SketchId.Value < 0)
                        {
                            Log.Critical($"Problem at creating sketchId for floor:{floor.Id}");
                        }
                    }
                    // Any element still without a sketch, including host types other than walls
                    // and floors, gets no loops here and later goes to GetFaces.
                    if (SketchId.Value < 0)
                    {
                        Log.Critical($"Problem at creating sketchId for {FElem.GetType().Name}:{FElem.Id}");
                    }
                    else
                    {
                        try
                        {
                            // The sketch is opened for editing only to read its profile. Each
                            // curve array becomes one loop.
                            FElem.Document.InSketchEdit(SketchId, delegate (Transaction doc, Sketch sketch)
                            {
                                bool Curveds = false;
                                // A wall located on an arc marks every one of its loops as
                                // non-planar. The first arc in each loop then supplies the
                                // cylinder radius in metres and the axis and centre, both moved to
                                // project coordinates.
                                if (FElem.Location is LocationCurve lc)
                                {
                                    Curveds = lc.Curve is Arc;
                                }
                                int N = 0;
                                foreach (CurveArray curveArray in sketch.Profile)
                                {
                                    CurveLoop curveloop = curveArray.ElroLia_AsCurveLoop();
                                    curveloop.Transform(transForm);

                                    RevitCurveExtension.LogCurve(Log, curveloop, $"CurveLoop[{N++}]");

                                    // The hole flag passed here and set again below is false only
                                    // for the first loop stored.
                                    LoopRec lr = LoopRec.Create(curveloop, Loops.Count > 0);
                                    lr.Loop = curveloop;
                                    lr.IsPlanar = !Curveds;
                                    if (!lr.IsPlanar)
                                    {
                                        //ha nem planáris minden elem a ciklusban ugyanahhoz a körhöz meg kell, hogy tartozzon
                                        foreach (Curve curve in curveloop)
                                        {
                                            Arc arc = curve as Arc;
                                            if (arc != null)
                                            {
                                                lr.IsCylindrical = true;
                                                lr.Radius_Cyl = AsMeter(arc.Radius);
                                                lr.Axis = transForm.OfVector(arc.Normal);
                                                lr.Origin = transForm.OfPoint(arc.Center);
                                                break;
                                            }
                                        }
                                    }
                                    lr.IsHole = Loops.Count > 0;
                                    Loops.Add(lr);
                                }
                            }, "SketchEdit");
                        }
                        catch (Exception e) { Log.Critical($"Failed to get loops from {FElem.GetType().Name}[Id:{FElem.Id}]  Detail:{e}"); }
                    }
                }

                FHasData = Loops.Count > 0;
            }
            else if (FElem is FamilyInstance)
            {
                // Family instances never get loops and go straight to GetFaces.
                FHasData = false;
            }
            else
            {
                // Elements that are neither host objects nor family instances are treated as
                // foundations. OnlyBrep is cleared and GetFaces is skipped, so WriteData writes
                // only the foundation marker for them.
                FHasData = false;
                IsFoundation = true;
                OnlyBrep = false;
            }
            if (!FHasData && !IsFoundation)
            {
                GetFaces();
            }
        }
        protected void GetLayers(CompoundStructure cs)
        {
            // Keeps one width per layer in the order GetLayers returns them, so positions in the
            // array match StructuralLayerIndex.
            CompoundLayerThicknesses = cs.GetLayers().Select(s => MathUtils.ConvFeetToMetres(s.Width)).ToArray();
        }
        /// <summary>
        /// Registers every loop point, or every face point when only faces exist, in
        /// ExportObj.Points, offering the current count as the id. Only ids for which AddVector
        /// reports success are recorded, so the list can be shorter than the number of points.
        /// </summary>
        public override void StorePoints()
        {
            if (FHasData)
            {
                // One list collects the ids of every loop, outer boundary first.
                RevitPointIDList = new List<int>();
                foreach (LoopRec lr in Loops)
                {
                    List<XYZ> pts = lr.GetPoints();
                    foreach (XYZ xyz in pts)
                    {
                        Vector3 point = new Vector3();
                        point.x = xyz.X; point.y = xyz.Y; point.z = xyz.Z;
                        int id;
                        if (ExportObj.Points.AddVector(point, ExportObj.Points.Count(), out id))
                        {
                            RevitPointIDList.Add(id);
                        }
                    }
                }
            }
            else if (OnlyBrep)
            {
                RevitPointIDList = new List<int>();
                foreach (LoopRec lr in Faces)
                {
                    List<XYZ> pts = lr.GetPoints();
                    foreach (XYZ xyz in pts)
                    {
                        Vector3 point = new Vector3();
                        point.x = xyz.X; point.y = xyz.Y; point.z = xyz.Z;
                        int id;
                        if (ExportObj.Points.AddVector(point, ExportObj.Points.Count(), out id))
                        {
                            RevitPointIDList.Add(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the layer used for thickness and material. When the structure gives a structural
        /// material index, it matches the Structure-function layer whose LayerId equals that index.
        /// Otherwise it takes the first Structure layer: with index -1 and layers finish,
        /// structure, membrane, StructuralLayerIndex becomes 1. Returns false and leaves both
        /// fields unchanged when nothing matches.
        /// </summary>
        protected bool GetStructuralLayer(CompoundStructure CS)
        {
            int N = 0;
            int structuralMaterialIndex = CS.StructuralMaterialIndex;
            IList<CompoundStructureLayer> LayerList = CS.GetLayers();
            if (structuralMaterialIndex != -1)
            {
                N = 0;
                foreach (CompoundStructureLayer structure in LayerList)
                {
                    if (structure.Function == MaterialFunctionAssignment.Structure && structuralMaterialIndex == structure.LayerId)
                    {
                        StructuralLayerIndex = N;
                        StructuralLayer = structure;
                        return true;
                    }
                    N++;
                }
                return false;
            }
            else
            {
                foreach (CompoundStructureLayer structure in LayerList)
                {
                    if (structure.Function == MaterialFunctionAssignment.Structure)
                    {
                        StructuralLayerIndex = N;
                        StructuralLayer = structure;
                        return true;
                    }
                    N++;
                }
                return false;
            }
        }

        /// <summary>
        /// Writes the thickness and the loops when loops exist. Otherwise it writes face records
        /// for face-only elements, or the foundation flag with two zero placeholders. Each case has
        /// its own field layout after the base fields.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            if (FHasData)
            {
                writer.WriteDouble(Thickness, prefix, "Thickness");
                int N = Loops.Count();
                writer.WriteInt32(N, prefix, "LoopCount");
                for (int j = 0; j < N; j++)
                {
                    Loops[j].WriteToStream(writer, fileVersion, prefix + String.Format(".Loop[{0}]", j));
                }
            }
            else
            {
                if (OnlyBrep)
                {
                    // Files before version 7 expect a 32-bit placeholder ahead of the face count,
                    // and later files expect a 64-bit one.
                    if (fileVersion.ToInt() < 7)
                    {
                        writer.WriteInt32(0, prefix, "Dummy32");
                    }
                    else
                    {
                        writer.WriteInt64(0, prefix, "Dummy64");
                    }

                    int faceCount = Faces.Count();
                    writer.WriteInt32(faceCount, prefix, "faceCount");
                    for (int j = 0; faceCount > j; j++)
                    {
                        Faces[j].WriteToStream(writer, fileVersion, prefix + String.Format(".Face[{0}]", j));
                    }
                }
                else
                {
                    writer.WriteBoolean(IsFoundation, prefix, "IsFoundation");
                    writer.WriteInt32(0, prefix, "Dummy");
                    writer.WriteInt32(0, prefix, "Dummy");
                }
            }
        }
    }
}
