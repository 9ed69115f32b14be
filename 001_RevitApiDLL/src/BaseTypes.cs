/*
 * Builds export records for Revit structural members and loads, then writes them to a binary
 * stream. Linear members such as columns, beams and trusses take their frame, material, section
 * shape and axis curves from a family instance and move them into project location coordinates.
 * When no axis curve is found they fall back to face geometry. Load combinations and load actions
 * attach themselves to load cases the export object already holds, so those load cases must be
 * registered first. Every WriteData writes labelled values in a fixed order, base data first, with
 * some blocks gated by the file version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB.Analysis;

namespace RevitApiDLL
{
    /// <summary>
    /// Holds the point ids of one line geometry, spread over named fields by geometry type. Linear
    /// needs exactly two ids, start then end. Circular needs three, centre first, so [7, 3, 9]
    /// gives centre 7, start 3 and end 9. Other keeps the whole list. PointIDs stays null for
    /// Linear and Circular, and the three id fields stay -1 for Other.
    /// </summary>
    public class LineGeomRec
    {
        public LineType GeomType;
        public List<int> PointIDs;
        /// <summary>
        /// -1 marks an id the geometry type does not use.
        /// </summary>
        public int StartPointId = -1;
        public int EndPointId = -1;
        public int CenterPointId = -1;

        public LineGeomRec(LineType geomType, List<int> pointIDs)
        {
            GeomType = geomType;
            switch (GeomType)
            {
                case LineType.Linear:
                    if (pointIDs.Count != 2)
                        throw new RevitAxisExportException(StringConst.twopointsneeded);
                    StartPointId = pointIDs[0];
                    EndPointId = pointIDs[1];
                    break;
                case LineType.Circular:
                    if (pointIDs.Count != 3)
                        throw new RevitAxisExportException(StringConst.threepointsneeded);
                    CenterPointId = pointIDs[0];
                    StartPointId = pointIDs[1];
                    EndPointId = pointIDs[2];
                    break;
                case LineType.Other:
                    // Takes a new list, so later changes to the caller's list do not reach this
                    // record.
                    PointIDs = new List<int>(pointIDs);
                    break;
            }
        }
    }


    /// <summary>
    /// Justification settings of a linear member. Both ends default to Center with uniform YZ
    /// justification, and all offsets default to 0.
    /// </summary>
    public class JustificationParams
    {
        public YZJustificationOption YzJustification = YZJustificationOption.Uniform;
        public YJustification YJustStart = YJustification.Center;
        public ZJustification ZJustStart = ZJustification.Center;
        public YJustification YJustEnd = YJustification.Center;
        public ZJustification ZJustEnd = ZJustification.Center;

        public double YOffsetStart;
        public double ZOffsetStart;
        public double YOffsetEnd;
        public double ZOffsetEnd;

        /// <summary>
        /// Writes the five enum values as Int32 and then the four offsets as doubles. The reader
        /// depends on this exact order.
        /// </summary>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int)YzJustification, prefix, "YzJustification");
            writer.WriteInt32((int)YJustStart, prefix, "YJustStart");
            writer.WriteInt32((int)ZJustStart, prefix, "ZJustStart");
            writer.WriteInt32((int)YJustEnd, prefix, "YJustEnd");
            writer.WriteInt32((int)ZJustEnd, prefix, "ZJustEnd");
            writer.WriteDouble(YOffsetStart, prefix, "YOffsetStart");
            writer.WriteDouble(ZOffsetStart, prefix, "ZOffsetStart");
            writer.WriteDouble(YOffsetEnd, prefix, "YOffsetEnd");
            writer.WriteDouble(ZOffsetEnd, prefix, "ZOffsetEnd");
        }
    }

    /// <summary>
    /// Export record for a member with an axis. It holds the instance frame, the axis curves, the
    /// swept profile and the end offsets between the analytical and driving curves. When no curve
    /// can be found, it uses face geometry instead.
    /// </summary>
    public class LinearElementData : ElementData
    {
        public Profile FProfile;
        protected StructuralSectionShape FSectionType;
        public IList<Curve> FCurves;

        /// <summary>
        /// XVec, YVec, ZVec and Origo start as the family instance transform. ConvertToGlobal then
        /// moves them into project location coordinates.
        /// </summary>
        public XYZ XVec;
        public XYZ YVec;
        public XYZ ZVec;
        public XYZ Origo;
        /// <summary>
        /// Vector from the analytical curve's end to the swept driving curve's end at each side. It
        /// stays zero when no analytical curve was used.
        /// </summary>
        protected XYZ StartDiff;
        protected XYZ EndDiff;

        public SectionRecognitionResult SectionData;

        public JustificationParams Justification;

        /// <summary>
        /// Fills the record from a family instance. Elements of any other kind keep FHasData false
        /// and go straight to GetFaces.
        /// </summary>
        public LinearElementData(Element inst, ExportToAxis exportObj)
            : base(inst, exportObj)
        {
            SectionData = null;
            Justification = new JustificationParams();

            FHasData = false;
            FamilyInstance Instance = FElem as FamilyInstance;
            if (Instance != null)
            {
                LogElementParams();
                Transform FTransform = Instance.GetTransform();
                XVec = FTransform.BasisX;
                YVec = FTransform.BasisY;
                ZVec = FTransform.BasisZ;
                Origo = FTransform.Origin;

                // Every material found is stored as the statical model material. It is added to
                // the user material preferences only if its id is not there yet, so each id is
                // registered once.
                Material mat = null;
                if (TryGetMaterial(out mat))
                {
                    int guidPos = 0;
                    staticalmodelmaterial = new MaterialRec(mat, FElem.Document);
                    if (exportObj != null && !exportObj.MaterialRecognitionUserPrefs.HasMaterial(mat.Id.Value, ref guidPos))
                    {
                        exportObj.MaterialRecognitionUserPrefs.AddData(new MaterialRecognition(mat.Id.Value, mat.Name, null));
                    }
                }

                // Families that cannot have a structural section are marked NotDefined.
                if (Instance.Symbol.Family.CanHaveStructuralSection())
                {
                    FSectionType = Instance.Symbol.Family.StructuralSectionShape;
                }
                else
                {
                    FSectionType = StructuralSectionShape.NotDefined;
                }

                FCurves = new List<Curve>();
                StartDiff = new XYZ(0, 0, 0);
                EndDiff = new XYZ(0, 0, 0);

                Document doc = FElem.Document;
                // The analytical member is looked up only when analytical lines are requested.
                // Otherwise the id stays null and no analytical representation is set.
                ElementId analyticalMemberId = exportObj != null && exportObj.UseRevitAnalyticalLines
                    ? AnalyticalToPhysicalAssociationManager
                        .GetAnalyticalToPhysicalAssociationManager(doc)
                        .GetAssociatedElementId(FElem.Id)
                    : null;
                if (analyticalMemberId != null)
                {
                    AnalyticalRepresentation = doc.GetElement(analyticalMemberId) as Autodesk.Revit.DB.Structure.AnalyticalMember;
                }

                // The analytical curve becomes the first axis curve when analytical lines are
                // used.
                if (exportObj != null && exportObj.UseRevitAnalyticalLines && AnalyticalRepresentation is AnalyticalMember analyticalMember1)
                {
                    FCurves.Add(analyticalMember1.GetCurve());
                }

                if (Instance.HasSweptProfile())
                {
                    SweptProfile sweep = Instance.GetSweptProfile();
                    if (sweep != null)
                    {
                        FProfile = sweep.GetSweptProfile();
                        Curve drivingCurve = sweep.GetDrivingCurve();
                        // End differences are computed only when an analytical curve was added.
                        // The start compares against the first curve and the end against the last
                        // curve.
                        if (FCurves.Count > 0)
                        {
                            StartDiff = drivingCurve.GetEndPoint(0).Subtract(FCurves[0].GetEndPoint(0));
                            EndDiff = drivingCurve.GetEndPoint(1).Subtract(FCurves[FCurves.Count - 1].GetEndPoint(1));
                        }

                        if (exportObj != null && !exportObj.UseRevitAnalyticalLines) FCurves.Clear();
                        // The swept driving curve becomes the axis whenever no analytical curve is
                        // present.
                        if (FCurves.Count == 0)
                            FCurves.Add(drivingCurve);
                    }

                }
                // A member counts as linear data only when at least one axis curve was collected.
                FHasData = FCurves is List<Curve> && FCurves.Count > 0;
                if (FHasData)
                {
                    // Only the YZ option is read from the element. The per-end justifications and
                    // offsets keep their defaults.
                    if (Instance.get_Parameter(BuiltInParameter.STRUCTURAL_YZ_JUSTIFICATION) != null)
                    {
                        Justification.YzJustification =
                            (YZJustificationOption)
                                (Instance.get_Parameter(BuiltInParameter.STRUCTURAL_YZ_JUSTIFICATION)
                                    .AsInteger());
                    }
                }
                // Runs for every family instance, with or without curves, so the frame written on
                // the face path is also in project coordinates.
                ConvertToGlobal();
            }
            if (!FHasData)
            {
                GetFaces();
            }
        }


        /// <summary>
        /// Turns each axis curve into points and adds them to the export's shared point collection.
        /// The position returned for a point is kept only when AddVector reports success. The
        /// current point count is passed along with each vector.
        /// </summary>
        public override void StorePoints()
        {
            if (FCurves == null)
                return;
            var points =
                FCurves.Select(curve => GetCurvePoints(curve, true));
            foreach (var item in points)
            {
                RevitPointIDList = new List<int>(item.Count());
                foreach (var p in item.Select(p => new Vector3 { x = p.X, y = p.Y, z = p.Z }))
                {
                    int guidPos;
                    if (ExportObj.Points.AddVector(p, ExportObj.Points.Count(), out guidPos))
                        RevitPointIDList.Add(guidPos);
                }
            }
        }


        /// <summary>
        /// Moves the frame, end differences and curves into project location coordinates. Direction
        /// vectors go through OfVector, which applies only the rotation, while Origo goes through
        /// OfPoint, which also applies the translation. A null difference is replaced by a
        /// transformed zero vector, so both are non-null afterwards.
        /// </summary>
        private void ConvertToGlobal()
        {
            Transform FLoc = Utils.GetProjectLocationTransform(FElem.Document);
            XVec = FLoc.OfVector(XVec);
            YVec = FLoc.OfVector(YVec);
            ZVec = FLoc.OfVector(ZVec);

            Origo = FLoc.OfPoint(Origo);
            if (StartDiff != null)
            {
                StartDiff = FLoc.OfVector(StartDiff);
            }
            else
            {
                StartDiff = new XYZ(0, 0, 0);
                StartDiff = FLoc.OfVector(StartDiff);
            }
            if (EndDiff != null)
            {
                EndDiff = FLoc.OfVector(EndDiff);
            }
            else
            {
                EndDiff = new XYZ(0, 0, 0);
                EndDiff = FLoc.OfVector(EndDiff);
            }
            if (FCurves == null)
                return;
            // ToList builds the transformed curves before the old list is cleared. A deferred
            // Select would read the cleared list and produce nothing.
            var ch = FCurves.Select(curve => curve.CreateTransformed(FLoc)).ToList();
            FCurves.Clear();
            FCurves = ch;
        }

        /// <summary>
        /// Writes the member either as axis data or as face geometry. When no section was
        /// recognised, the faces are gathered and FHasData is reset, so the member goes to the face
        /// branch.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            if (SectionData.Unset())
            {
                GetFaces();
                FHasData = false;
            }
            // The common element data comes before the branch-specific data.
            base.WriteData(writer, fileVersion, prefix);

            if (FHasData)
            {
                writer.WriteXYZ(XVec, prefix, "XVec");
                writer.WriteXYZ(YVec, prefix, "YVec");
                writer.WriteXYZ(ZVec, prefix, "ZVec");
                // Positions and offsets are written in metres. The direction vectors are written
                // as they are.
                writer.WriteXYZ(Origo.AsMeter(), prefix, "Origo[m]");
                FCurves.WriteToStream(writer, prefix + ".FCurves");
                writer.WriteXYZ(StartDiff.AsMeter(), prefix, "StartDiff[m]");
                writer.WriteXYZ(EndDiff.AsMeter(), prefix, "EndDiff[m]");
                // From file version 1601 on, connectivity is written for six components at the
                // start and six at the end. Each gets type 0 and value 100000000.
                if (fileVersion.ToInt() >= 1601)
                {
                    writer.WriteInt32(0, prefix, "fStartConnectivity.Xtype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.Xvalue");
                    writer.WriteInt32(0, prefix, "fStartConnectivity.Ytype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.Yvalue");
                    writer.WriteInt32(0, prefix, "fStartConnectivity.Ztype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.Zvalue");
                    writer.WriteInt32(0, prefix, "fStartConnectivity.XXtype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.XXvalue");
                    writer.WriteInt32(0, prefix, "fStartConnectivity.YYtype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.YYvalue");
                    writer.WriteInt32(0, prefix, "fStartConnectivity.ZZtype");
                    writer.WriteDouble(100000000, prefix, "fStartConnectivity.ZZvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.Xtype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.Xvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.Ytype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.Yvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.Ztype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.Zvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.XXtype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.XXvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.YYtype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.YYvalue");
                    writer.WriteInt32(0, prefix, "fEndConnectivity.ZZtype");
                    writer.WriteDouble(100000000, prefix, "fEndConnectivity.ZZvalue");
                }

                writer.WriteInt32((int)FSectionType, prefix, "FSectionType");
                // The boolean tells the reader whether profile curves follow.
                if (FProfile != null)
                {
                    writer.WriteBoolean(true, prefix, "FProfile");
                    // ReSharper disable once ImplicitlyCapturedClosure
#pragma warning disable S3267 // Loops should be simplified with "LINQ" expressions
                    var temp = new List<Curve>();
                    // The profile's curve array is copied into a List<Curve>, so it can go through
                    // the same WriteToStream used for FCurves.
                    foreach (Curve t in FProfile.Curves)
                    {
                        temp.Add(t);
                    }
#pragma warning restore S3267 // Loops should be simplified with "LINQ" expressions
                    temp.WriteToStream(writer, prefix);
                }
                else
                {
                    writer.WriteBoolean(false, prefix, "FProfile");
                }
                ((IWriterReader)SectionData).WriteData(writer, fileVersion, prefix + ".SectionData");

                Justification.WriteData(writer, fileVersion, prefix + ".Justification");
            }
            else
            {
                // Face branch: writes the frame labelled as Brep, then the face count and each
                // face with an indexed prefix, then the justification.
                if (OnlyBrep)
                {
                    writer.WriteXYZ(XVec, prefix, "Brep.XVec");
                    writer.WriteXYZ(YVec, prefix, "Brep.YVec");
                    writer.WriteXYZ(ZVec, prefix, "Brep.ZVec");
                    writer.WriteXYZ(Origo.AsMeter(), prefix, "Brep.Origo");
                    int faceCount = Faces.Count();
                    writer.WriteInt32(faceCount, prefix, "faceCount");
                    int jj = 0;
                    foreach (LoopRec face in Faces)
                    {
                        face.WriteToStream(writer, fileVersion, $"{prefix}.Face[{jj++}]");
                    }

                    Justification.WriteData(writer, fileVersion, prefix + ".Justification");

                    // From version 11 on, the axis curves follow, or a single Int32 zero when
                    // there are none.
                    if (fileVersion.ToInt() >= 11)
                        if (FCurves != null)
                            FCurves.WriteToStream(writer, prefix + "FCurves");
                        else writer.WriteInt32(0, prefix, "");


                }
                else
                {
                    // Neither axis nor face data: two Int32 zeros are written in their place.
                    writer.WriteInt32(0, prefix, "");
                    writer.WriteInt32(0, prefix, "");
                }
            }
            writer.Flush();
        }
    }



    /// <summary>
    /// Column record. Construction and writing are exactly those of LinearElementData.
    /// </summary>
    public class ColumnData : LinearElementData
    {
        public ColumnData(Element column, ExportToAxis exportObj)
            : base(column, exportObj)
        {
        }


        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }

    /// <summary>
    /// Beam record. Construction and writing are exactly those of LinearElementData.
    /// </summary>
    public class BeamData : LinearElementData
    {
        public BeamData(Element beam, ExportToAxis exportObj)
            : base(beam, exportObj)
        {
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }

    /// <summary>
    /// Truss record. It reads data like other linear members, but storing its points throws.
    /// </summary>
    public class TrussData : LinearElementData
    {
        public TrussData(Element truss, ExportToAxis exportObj)
            : base(truss, exportObj)
        {
        }

        public override void StorePoints()
        {
            throw new RevitAxisExportException(StringConst.unhandledcase);
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }

    /// <summary>
    /// Base of all load records. It stores the element, its UniqueId as FId, the category when the
    /// element has one, and the level. FHasData starts false until a subclass sets it.
    /// </summary>
    public abstract class LoadData : ExportData
    {
        protected LoadType LType = LoadType.eltAction;

        protected LoadData(Element load, ExportToAxis exportObj) : base(exportObj)
        {
            FElem = load;
            FId = FElem.UniqueId;
            FHasData = false;
            if (FElem.Category != null)
            {
                Category = (BuiltInCategory) FElem.Category.Id.Value;
            }
            LevelId = load.LevelId;
        }

        /// <summary>
        /// The load type tag comes before the common data, so the reader can tell the record kind
        /// first.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int) LType, prefix, "LType");
            base.WriteData(writer, fileVersion, prefix);
        }
    }

    /// <summary>
    /// Export record for a Revit load case. Combinations and actions add to it later: combinations
    /// set PartOfCombination and actions append themselves to Actions.
    /// </summary>
    public class LoadCase : LoadData
    {
        public LoadNature Nature;
        public string LoadCategory;
        public string Name;
        public bool PartOfCombination;
        public List<LoadAction> Actions = new List<LoadAction>();

        public LoadCase(Element loadcase, ExportToAxis exportObj) : base(loadcase, exportObj)
        {
            LType = LoadType.eltLoadCase;
            // Elements that are not Revit load cases return here with Name null and FHasData
            // false.
            if (!(loadcase is Autodesk.Revit.DB.Structure.LoadCase @case)) return;
            Name = @case.Name;
            ElementId loadCaseCategoryId = @case.SubcategoryId;
            if (loadCaseCategoryId != null)
            {
                // The subcategory id is resolved to a name through the export's load case category
                // list.
                LoadCategory = GetCategoryName(loadCaseCategoryId, ExportObj.LoadCaseCategories);
            }
            ElementId natureId = @case.NatureId;
            if (natureId != null)
            {
                Nature = FElem.Document.GetElement(natureId) as LoadNature;
            }
            FHasData = true;
        }

        /// <summary>
        /// Returns the name of the first category with a matching id, or an empty string when none
        /// matches.
        /// </summary>
        private static string GetCategoryName(ElementId loadCaseCategoryId, IEnumerable<Category> loadCaseCategories)
        {
            string res = "";

#pragma warning disable S3267 // Loops should be simplified with "LINQ" expressions
            foreach (var loadCaseCategory in loadCaseCategories.Where(cat => cat.Id.Equals(loadCaseCategoryId)))
            {
                res = loadCaseCategory.Name;
                break;
            }
#pragma warning restore S3267 // Loops should be simplified with "LINQ" expressions

            return res;
        }

        /// <summary>
        /// When no nature was found, a constant name is written instead. The action count is
        /// written before the actions so the reader knows how many follow.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteString(Name, prefix, "Name");
            writer.WriteBoolean(PartOfCombination, prefix, "PartOfCombination");
            writer.WriteString(Nature != null ? Nature.Name : StringConst.unknownnature, prefix, "Nature.Name");
            writer.WriteString(LoadCategory, prefix, "LoadCategory");
            int j = Actions.Count();
            writer.WriteInt32(j, prefix, "actionCount");
            for (int i = 0; j > i; i++)
            {
                Actions[i].WriteData(writer, fileVersion, $"{prefix}.Action[{i}]");
            }
        }
    }

    /// <summary>
    /// One factor applied to a load case, kept by the case's position in the export's load case
    /// list.
    /// </summary>
    public class LoadCombElement
    {
        public int LoadCaseId;
        public double Factor;

        public LoadCombElement(int id, double fact)
        {
            LoadCaseId = id;
            Factor = fact;
        }
    }

    /// <summary>
    /// Export record for a Revit load combination. It keeps the name, state and type as text and
    /// lists its load case factors.
    /// </summary>
    public class LoadCombination : LoadData
    {
        public string Name = "";
        public string CombinationState = "";
        public string CombinationType = "";
        public int UsageNumber = 0;
        public List<LoadCombElement> CombItems = new List<LoadCombElement>();

        public LoadCombination(Element loadcombination, ExportToAxis exportObj)
            : base(loadcombination, exportObj)
        {
            LType = LoadType.eltLoadCombination;
            if (FElem is Autodesk.Revit.DB.Structure.LoadCombination Load)
            {
                Name = Load.Name;
                CombinationType = Load.Type.ToString();
                CombinationState = Load.State.ToString();
            }
            // Runs even for elements that are not combinations; it returns at once in that case.
            CollectLoadCases();
        }

        /// <summary>
        /// For each component, finds the matching load case. Components with no match are skipped.
        /// A matched case is marked PartOfCombination, so that flag reaches the output only if the
        /// case is written after this runs.
        /// </summary>
        private void CollectLoadCases()
        {
            if (!(FElem is Autodesk.Revit.DB.Structure.LoadCombination Load)) return;
            // Now get all load cases
            IList<LoadComponent> lcs = Load.GetComponents();
            foreach (LoadComponent lc in lcs)
            {
                LoadCase fLoadCase = null;
                int pos = ExportObj.IndexOfLoadCase(lc.LoadCaseOrCombinationId, ref fLoadCase);
                if (pos == -1)
                {
                    continue;
                }
                fLoadCase.PartOfCombination = true;
                // The stored id is the position returned by IndexOfLoadCase, not the Revit element
                // id.
                var lcItem = new LoadCombElement(pos, lc.Factor);
                CombItems.Add(lcItem);
            }
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteString(Name, prefix, "Name");
            writer.WriteString(CombinationState, prefix, "CombinationState");
            writer.WriteString(CombinationType, prefix, "CombinationType");
            writer.WriteInt32(UsageNumber, prefix, "UsageNumber");

            int j;
            // Writes one constant string per UsageNumber. With the default of 0, none are written.
            for (int i = 0; i < UsageNumber; i++)
            {
                writer.WriteString("Not avaliable", prefix, $"ws[{i}]");
            }
            j = CombItems.Count();
            writer.WriteInt32(j, prefix, "combItemsCount");
            for (int i = 0; j > i; i++)
            {
                var ci = CombItems[i];
                string csPfx = prefix + $"CombItems[{i}]";
                writer.WriteInt32(ci.LoadCaseId, csPfx, "LoadCaseId");
                writer.WriteDouble(ci.Factor, csPfx, "Factor");
            }
        }
    }

    /// <summary>
    /// Export record for a Revit load. It copies the host, case, category, nature, work plane,
    /// orientation and location from LoadBase, and attaches itself to the load case with the same
    /// name.
    /// </summary>
    public class LoadAction : LoadData
    {
        public string LoadCaseId;
        public string LoadCategory;
        public string LoadNatureName;
        public ElementId WorksOnElement;
        public ElementId WorkPlaneId;
        private readonly SketchPlane _workPlane = null;
        public LoadOrientTo Orientation;
        public Location Location;
        public bool PartOfLoadCase;
        public ActionType AType = ActionType.eatPoint;

        public LoadAction(Element load, ExportToAxis exportObj) : base(load, exportObj)
        {
            LType = LoadType.eltAction;
            // With a null element, the fields keep their defaults and FHasData stays false, but
            // AddToLoadCase still runs.
            if (load != null)
            {
                WorksOnElement = (load as LoadBase).HostElementId;
                LoadCaseId = (load as LoadBase).LoadCaseName;
                LoadCategory = (load as LoadBase).LoadCategoryName;
                LoadNatureName = (load as LoadBase).LoadNatureName;
                WorkPlaneId = (load as LoadBase).WorkPlaneId;
                // The work plane element is looked up once here and kept for writing.
                _workPlane = FElem.Document.GetElement(WorkPlaneId) as SketchPlane;
                Orientation = (load as LoadBase).OrientTo;
                Location = (load as LoadBase).Location;
                FHasData = true;
            }

            AddToLoadCase();
        }

        /// <summary>
        /// Finds the load case whose name matches LoadCaseId. The action is added at most once, and
        /// PartOfLoadCase is set only when it is attached.
        /// </summary>
        private void AddToLoadCase()
        {
            LoadCase fLoadCase = null;
            int pos = ExportObj.IndexOfLoadCaseName(LoadCaseId, ref fLoadCase);
            if (pos == -1) return;
            if (fLoadCase.Actions.Contains(this)) return;
            fLoadCase.Actions.Add(this);
            PartOfLoadCase = true;
        }

        /// <summary>
        /// Converts one load component by action type and the force flag. Point loads run forces
        /// through ConvFeetToMetres and the other values through ConvsquareFeetTosquareMetres. Line
        /// loads keep forces as they are and run the other values through ConvFeetToMetres. Area
        /// loads accept only forces, through ConvMToFoot. Every other case throws.
        /// </summary>
        protected double ConvertValue(double v, ActionType type, bool force)
        {
            switch (type)
            {
                case ActionType.eatPoint:
                    return force ? v.ConvFeetToMetres() : v.ConvsquareFeetTosquareMetres();

                case ActionType.eatLine:
                    return force ? v : v.ConvFeetToMetres();

                case ActionType.eatArea:
                    if (force)
                    {
                        return v.ConvMToFoot();
                    }

                    throw new RevitAxisExportException(StringConst.unhandledloadtype);

                default:
                    throw new RevitAxisExportException(StringConst.unhandledloadtype);
            }
        }

        /// <summary>
        /// Applies the scalar conversion to each of X, Y and Z with the same type and flag.
        /// </summary>
        protected XYZ ConvertValue(XYZ v, ActionType type, bool force)
        {
            return new XYZ(ConvertValue(v.X, type, force), ConvertValue(v.Y, type, force), ConvertValue(v.Z, type, force));
        }

        /// <summary>
        /// AType is written before the base data, so this record begins with AType, then LType,
        /// then the common fields.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int)AType, prefix, "AType");
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteString(LoadCaseId, prefix, "LoadCaseId");
            writer.WriteString(LoadCategory, prefix, "LoadCategory");
            writer.WriteString(LoadNatureName, prefix, "LoadNatureName");
            // Element ids are written as their string form.
            writer.WriteString(WorksOnElement.ToString(), prefix, "WorksOnElement");
            writer.WriteString(WorkPlaneId.ToString(), prefix, "WorkPlaneId");
            // A boolean flag comes first. When the plane exists it is followed by its name, its
            // origin in metres and its unscaled normal and axes.
            if (_workPlane != null)
            {
                writer.WriteBoolean(true, prefix, "workPlane");
                writer.WriteString(_workPlane.Name, prefix, "_workPlane.Name");
                Plane plane = _workPlane.GetPlane();
                writer.WriteXYZ(plane.Origin.AsMeter(), prefix, "workPlane.Origin");
                writer.WriteXYZ(plane.Normal, prefix, "workPlane.Normal");
                writer.WriteXYZ(plane.XVec, prefix, "workPlane.XVec");
                writer.WriteXYZ(plane.YVec, prefix, "workPlane.YVec");
            }
            else
            {
                writer.WriteBoolean(false, prefix, "workPlane");
            }
            writer.WriteInt32((int)Orientation, prefix, "Orientation");
            // The location is written through an extension that also takes the element's document.
            Location.WriteToStream(writer, fileVersion, FElem.Document, prefix);
            writer.WriteBoolean(PartOfLoadCase, prefix, "PartOfLoadCase");
        }
    }

    /// <summary>
    /// Point load record. It adds the converted force and moment vectors and the load point to the
    /// action data.
    /// </summary>
    public class LoadActionPoint : LoadAction
    {
        private readonly XYZ _force;
        private readonly XYZ _moment;
        private readonly XYZ _point;

        /// <summary>
        /// The base constructor runs first and sets AType to point. The force is then converted as
        /// a force, and the moment with the force flag false.
        /// </summary>
        public LoadActionPoint(PointLoad load, ExportToAxis exportObj) : base(load, exportObj)
        {
            AType = ActionType.eatPoint;
            _force = ConvertValue(load.ForceVector, ActionType.eatPoint, true);
            _moment = ConvertValue(load.MomentVector, ActionType.eatPoint, false);
            // The point goes into project coordinates and meters, as the other positions of the file.
            _point = Utils.GetProjectLocationTransform(FElem.Document).OfPoint(load.Point).AsMeter();
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteXYZ(_force, prefix, "_force");
            writer.WriteXYZ(_moment, prefix, "_moment");
            writer.WriteXYZ(_point, prefix, "_point");
        }
    }
}
