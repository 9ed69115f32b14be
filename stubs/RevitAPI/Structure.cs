// Stands in for the Revit API (RevitAPI.dll): the structural part (analytical elements and their link to
// the physical ones, loads, load cases and combinations, reinforcement).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalElement : Element
    {
        public ElementId MaterialId { get => GetId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM); set => AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StorageType.ElementId, value); }
        public AnalyticalStructuralRole StructuralRole { get; set; }
    }

    public class AnalyticalMember : AnalyticalElement
    {
        Curve curve;
        public ElementId SectionTypeId { get; set; } = ElementId.InvalidElementId;
        public Curve GetCurve() => curve;
        internal void SetCurve(Curve c) => curve = c;
        public static AnalyticalMember Create(Document document, Curve curve) => document.Add(new AnalyticalMember { curve = curve, Location = new LocationCurve(curve) });
    }

    public class AnalyticalPanel : AnalyticalElement
    {
        CurveLoop contour;
        public double Thickness { get; set; }
        public CurveLoop GetOuterContour() => CurveLoop.CreateViaCopy(contour);
        internal void SetOuterContour(CurveLoop c) => contour = c;
        public ISet<ElementId> GetAnalyticalOpeningsIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<AnalyticalOpening>().Where(o => o.HostId == Id).Select(o => o.Id));
        public static AnalyticalPanel Create(Document document, CurveLoop curveLoop) => document.Add(new AnalyticalPanel { contour = curveLoop });
    }

    public class AnalyticalOpening : AnalyticalElement
    {
        CurveLoop contour;
        public CurveLoop GetOuterContour() => CurveLoop.CreateViaCopy(contour);
        public static AnalyticalOpening Create(Document document, CurveLoop curveLoop, ElementId panelId) =>
            document.Add(new AnalyticalOpening { contour = curveLoop, HostId = panelId });
    }

    /// <summary>Pairs of an analytical element and the physical element it stands for.</summary>
    public class AnalyticalToPhysicalAssociationManager : APIObject
    {
        internal readonly List<(ElementId Analytical, ElementId Physical)> Pairs = new List<(ElementId, ElementId)>();

        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document document) => document.Associations;

        public void AddAssociation(ElementId analyticalElementId, ElementId physicalElementId) => Pairs.Add((analyticalElementId, physicalElementId));
        internal void RemoveAssociation(ElementId elementId) => Pairs.RemoveAll(p => p.Analytical == elementId || p.Physical == elementId);

        public ISet<ElementId> GetAssociatedElementIds(ElementId elementId) =>
            new HashSet<ElementId>(Pairs.Where(p => p.Analytical == elementId).Select(p => p.Physical).Concat(Pairs.Where(p => p.Physical == elementId).Select(p => p.Analytical)));

        /// <summary>The one element paired with the given one, null when there is none.</summary>
        public ElementId GetAssociatedElementId(ElementId elementId) => GetAssociatedElementIds(elementId).FirstOrDefault();
    }

    // ---- loads ----

    public class LoadBase : Element
    {
        internal ElementId LoadCaseId = ElementId.InvalidElementId;
        public LoadOrientTo OrientTo { get; set; }
        public ElementId HostElementId => HostId;
        public ElementId WorkPlaneId { get; internal set; } = ElementId.InvalidElementId;
        LoadCase Case => Document?.GetElement(LoadCaseId) as LoadCase;
        public string LoadCaseName => Case?.Name ?? "";
        public string LoadCategoryName => Case?.SubCategory?.Name ?? "";
        public string LoadNatureName => Document?.GetElement(Case?.NatureId)?.Name ?? "";
    }

    public class PointLoad : LoadBase
    {
        public PointLoad() { Bic = BuiltInCategory.OST_PointLoads; }
        public XYZ Point => (Location as LocationPoint)?.Point;
        public XYZ ForceVector { get; set; } = XYZ.Zero;
        public XYZ MomentVector { get; set; } = XYZ.Zero;
    }

    public class LineLoad : LoadBase
    {
        public LineLoad() { Bic = BuiltInCategory.OST_LineLoads; }
        public XYZ StartPoint => (Location as LocationCurve)?.Curve.GetEndPoint(0);
        public XYZ EndPoint => (Location as LocationCurve)?.Curve.GetEndPoint(1);
        public XYZ ForceVector1 { get; set; } = XYZ.Zero;
        public XYZ ForceVector2 { get; set; } = XYZ.Zero;
        public XYZ MomentVector1 { get; set; } = XYZ.Zero;
        public XYZ MomentVector2 { get; set; } = XYZ.Zero;
        public bool IsProjected { get; set; }
    }

    /// <summary>A load over loops; its forces are given at its first (up to three) reference points, the loop corners.</summary>
    public class AreaLoad : LoadBase
    {
        internal List<CurveLoop> Loops = new List<CurveLoop>();
        public AreaLoad() { Bic = BuiltInCategory.OST_AreaLoads; Location = new Location(); }
        public XYZ ForceVector1 { get; set; } = XYZ.Zero;
        public XYZ ForceVector2 { get; set; } = XYZ.Zero;
        public XYZ ForceVector3 { get; set; } = XYZ.Zero;
        public IList<CurveLoop> GetLoops() => Loops.Select(CurveLoop.CreateViaCopy).ToList();
        List<XYZ> RefPoints => Loops.Count == 0 ? new List<XYZ>() : Loops[0].Select(c => c.GetEndPoint(0)).Take(3).ToList();
        public int NumRefPoints => RefPoints.Count;
        public XYZ GetRefPoint(int index) => RefPoints[index];
        internal override IEnumerable<IList<XYZ>> PlanLines() => Enumerable.Empty<IList<XYZ>>();
    }

    public class LoadNature : Element { }

    public class LoadCase : Element
    {
        public LoadCase() { Bic = BuiltInCategory.OST_LoadCases; }
        public int Number { get; set; }
        public ElementId NatureId { get; set; } = ElementId.InvalidElementId;
        public ElementId SubcategoryId { get; set; } = ElementId.InvalidElementId;
        internal Category SubCategory => Document?.Settings.Categories[(BuiltInCategory)SubcategoryId.Value];
    }

    public class LoadComponent
    {
        public LoadComponent(ElementId loadCaseOrCombinationId, double factor) { LoadCaseOrCombinationId = loadCaseOrCombinationId; Factor = factor; }
        public ElementId LoadCaseOrCombinationId { get; set; }
        public double Factor { get; set; }
    }

    public class LoadCombination : Element
    {
        internal List<LoadComponent> Components = new List<LoadComponent>();
        public LoadCombination() { Bic = BuiltInCategory.OST_Loads; }
        public LoadCombinationType Type { get; set; }
        public LoadCombinationState State { get; set; }
        public IList<LoadComponent> GetComponents() => Components.Select(c => new LoadComponent(c.LoadCaseOrCombinationId, c.Factor)).ToList();
    }

    // ---- reinforcement: the bars' data is kept, not drawn ----

    public static class StructuralFramingUtils
    {
        internal static readonly HashSet<(ElementId, int)> Disallowed = new HashSet<(ElementId, int)>();
        /// <summary>
        /// Only records the end in a set here; Revit also stops the beam end from joining other
        /// framing in the model.
        /// </summary>
        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) => Disallowed.Add((familyInstance.Id, end));
    }

    public class RebarBarType : ElementType
    {
        internal readonly Dictionary<ElementId, double> HookLengths = new Dictionary<ElementId, double>();
        public RebarBarType() { Bic = BuiltInCategory.OST_Rebar; }
        public double BarModelDiameter { get; set; }
        public double BarNominalDiameter { get; set; }
        public double MaximumBendRadius { get; set; }
        public double StandardBendDiameter { get; set; }
        public double StandardHookBendDiameter { get; set; }
        public double StirrupTieBendDiameter { get; set; }
        public void SetHookLength(ElementId hookId, double hookLength) => HookLengths[hookId] = hookLength;
        public static RebarBarType Create(Document document) => document.Add(new RebarBarType { Name = "Bar type " + document.Elements.OfType<RebarBarType>().Count() });
    }

    public class RebarHookType : ElementType
    {
        public static RebarHookType Create(Document document, double angle, int multiplier) =>
            document.Add(new RebarHookType { Name = "Hook " + Math.Round(angle * 180 / Math.PI) + " x" + multiplier });
    }

    public class RebarShapeDrivenAccessor
    {
        internal double Spacing, ArrayLength;
        internal int Count = 1;
        /// <summary>
        /// The stub ignores barsOnNormalSide, includeFirstBar and includeLastBar, which in Revit
        /// choose the side of the set and whether its end bars are kept. It counts floor(length /
        /// spacing) + 1 bars, so a length of 10 with a spacing of 3 gives 4.
        /// </summary>
        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Spacing = spacing; ArrayLength = arrayLength;
            Count = (int)Math.Floor(arrayLength / spacing) + 1;
        }
    }

    public class Rebar : Element
    {
        internal List<Curve> Curves;
        internal XYZ Normal;
        readonly RebarShapeDrivenAccessor accessor = new RebarShapeDrivenAccessor();
        public Rebar() { Bic = BuiltInCategory.OST_Rebar; }
        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => accessor;

        /// <summary>
        /// Keeps only the bar type, host, normal and curves. The style, hook types, hook
        /// orientations and shape flags are ignored, while Revit uses them to set the hooks and
        /// match or create a rebar shape.
        /// </summary>
        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook,
            Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape) =>
            doc.Add(new Rebar { TypeId = barType.Id, HostId = host.Id, Curves = curves.ToList(), Normal = norm });
    }

    public class RebarContainerItem
    {
        internal List<Curve> Curves;
        internal int Count = 1;
        internal double ArrayLength;
        /// <summary>
        /// Stores the count and length but ignores the three flags that decide side and end bars in
        /// Revit.
        /// </summary>
        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Count = numberOfBarPositions; ArrayLength = arrayLength;
        }
    }

    public class RebarContainer : Element
    {
        internal readonly List<RebarContainerItem> Items = new List<RebarContainerItem>();
        public RebarContainer() { Bic = BuiltInCategory.OST_Rebar; }
        public bool PresentItemsAsSubelements { get; set; }
        public ElementId GetHostId() => HostId;
        public static RebarContainer Create(Document doc, Element hostElement, ElementId rebarContainerTypeId) =>
            doc.Add(new RebarContainer { HostId = hostElement.Id, TypeId = rebarContainerTypeId });

        /// <summary>
        /// Keeps only the curves. The bar type, hooks, normal and orientations are dropped, unlike
        /// Revit, which applies them to the new item.
        /// </summary>
        public RebarContainerItem AppendItemFromCurves(RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook,
            XYZ normal, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape)
        {
            var item = new RebarContainerItem { Curves = curves.ToList() };
            Items.Add(item);
            return item;
        }
    }

    public class RebarContainerType : ElementType
    {
        public static ElementId CreateDefaultRebarContainerType(Document doc) => doc.Add(new RebarContainerType { Name = "Rebar container" }).Id;
    }

    public class AreaReinforcementType : ElementType
    {
        public AreaReinforcementType() { Bic = BuiltInCategory.OST_AreaRein; }
        public static ElementId CreateDefaultAreaReinforcementType(Document doc) => doc.Add(new AreaReinforcementType { Name = "Area reinforcement" }).Id;
    }

    public class AreaReinforcement : Element
    {
        internal readonly HashSet<AreaReinforcementLayerType> ActiveLayers = new HashSet<AreaReinforcementLayerType>
            { AreaReinforcementLayerType.TopMajor, AreaReinforcementLayerType.TopMinor, AreaReinforcementLayerType.BottomMajor, AreaReinforcementLayerType.BottomMinor };
        internal XYZ MajorDirection;
        internal ElementId BarTypeId;
        public AreaReinforcement() { Bic = BuiltInCategory.OST_AreaRein; }

        /// <summary>
        /// The hook type id is ignored, while Revit applies that hook to the bars.
        /// </summary>
        public static AreaReinforcement Create(Document document, Element hostElement, XYZ majorDirection, ElementId areaReinforcementTypeId, ElementId rebarBarTypeId, ElementId rebarHookTypeId) =>
            document.Add(new AreaReinforcement { HostId = hostElement.Id, MajorDirection = majorDirection, TypeId = areaReinforcementTypeId, BarTypeId = rebarBarTypeId });

        public void SetLayerActive(bool active, AreaReinforcementLayerType layer)
        {
            if (active) ActiveLayers.Add(layer); else ActiveLayers.Remove(layer);
        }

        /// <summary>Replaces the system by one Rebar per active layer on the same host; returns their ids.</summary>
        public static IList<ElementId> RemoveAreaReinforcementSystem(Document document, AreaReinforcement areaReinforcement)
        {
            var host = document.GetElement(areaReinforcement.HostId);
            var ids = areaReinforcement.ActiveLayers.Select(l => document.Add(new Rebar { HostId = host.Id, TypeId = areaReinforcement.BarTypeId, Normal = areaReinforcement.MajorDirection }).Id).ToList();
            document.Delete(areaReinforcement.Id);
            return ids;
        }
    }
}
