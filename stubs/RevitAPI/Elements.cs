// Stands in for the Revit API (RevitAPI.dll): the model's element kinds (levels, walls, floors, roofs,
// families and their instances, materials, sketches, views ...). Each holds what its creation call or the
// model file gave it; get_Geometry builds a solid from that data (walls: the location line widened and
// raised; floors and roofs: the sketch by the type's thickness; columns and beams: the section swept along
// the axis).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>Polylines of the element seen from above (the plan image of Document.ExportImage).</summary>
        internal virtual IEnumerable<IList<XYZ>> PlanLines() =>
            Location is LocationCurve lc ? new[] { lc.Curve.Tessellate() } : Enumerable.Empty<IList<XYZ>>();

        internal double LevelElevation(ElementId levelId) => (Document?.GetElement(levelId) as Level)?.Elevation ?? 0;

        internal static IEnumerable<GeometryObject> Extrude(IList<CurveLoop> loops, XYZ direction, double distance)
        {
            if (loops == null || loops.Count == 0 || distance <= 0) return null;
            try { return new GeometryObject[] { GeometryCreationUtilities.CreateExtrusionGeometry(loops, direction, distance) }; }
            catch (ArgumentException) { return null; } // a degenerate profile gives no solid

        }

        /// <summary>The closed loop around a curve widened by width (both sides), at the curve's height.</summary>
        internal static CurveLoop Band(Curve curve, double width)
        {
            XYZ a = curve.GetEndPoint(0), b = curve.GetEndPoint(1);
            XYZ side = curve is Arc arc ? arc.Normal : XYZ.BasisZ;
            Curve left = curve.CreateOffset(width / 2, side), right = curve.CreateOffset(-width / 2, side);
            return CurveLoop.Create(new List<Curve> { right, Line.CreateBound(right.GetEndPoint(1), left.GetEndPoint(1)),
                left.CreateReversed(), Line.CreateBound(left.GetEndPoint(0), right.GetEndPoint(0)) });
        }

        internal static CurveLoop Moved(CurveLoop loop, XYZ by) => CurveLoop.CreateViaTransform(loop, Transform.CreateTranslation(by));
    }

    public class Level : Element
    {
        public double Elevation { get; set; }

        public static Level Create(Document document, double elevation) =>
            document.Add(new Level { Elevation = elevation, Name = "Level " + (document.Elements.OfType<Level>().Count() + 1) });
    }

    public class HostObject : Element
    {
        /// <summary>The sketch (Sketch element) holding the element's boundary; -1 when it has none.</summary>
        public ElementId SketchId { get; internal set; } = ElementId.InvalidElementId;

        internal Sketch Sketch => Document?.GetElement(SketchId) as Sketch;
        internal double TypeThickness => (Document?.GetElement(TypeId) as HostObjAttributes)?.Thickness ?? 0;
        internal override ElementId BodyMaterialId => (Document?.GetElement(TypeId) as HostObjAttributes)?.StructuralMaterialId ?? base.BodyMaterialId;

        internal IList<CurveLoop> SketchLoops() =>
            Sketch?.Profile.Cast<CurveArray>().Select(a => CurveLoop.Create(a.Cast<Curve>().ToList())).ToList() ?? new List<CurveLoop>();

        internal Sketch NewSketch(IEnumerable<IEnumerable<Curve>> loops, Plane plane)
        {
            var profile = new CurveArrArray();
            foreach (var loop in loops)
            {
                var array = new CurveArray();
                foreach (var c in loop) array.Append(c);
                profile.Append(array);
            }
            var sketch = Document.Add(new Sketch { Profile = profile, HostId = Id });
            sketch.SketchPlane = Document.Add(new SketchPlane { Plane = plane, Name = "Sketch plane", HostId = sketch.Id });
            SketchId = sketch.Id;
            return sketch;
        }

        internal override IEnumerable<IList<XYZ>> PlanLines() =>
            Location != null ? base.PlanLines() : SketchLoops().Select(l => (IList<XYZ>)l.SelectMany(c => c.Tessellate()).ToList());

        /// <summary>Floors and roofs: the sketch laid at the level (plus offset) and thickened downwards.</summary>
        internal override IEnumerable<GeometryObject> BuildSolids()
        {
            var loops = SketchLoops();
            if (loops.Count == 0) return null;
            double top = LevelElevation(LevelId) + GetDouble(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
            double z = loops[0].First().GetEndPoint(0).Z;
            return Extrude(loops.Select(l => Moved(l, new XYZ(0, 0, top - z))).ToList(), XYZ.BasisZ.Negate(), TypeThickness);
        }
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }
        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
        public int LayerId { get; internal set; }
    }

    public class CompoundStructure
    {
        readonly List<CompoundStructureLayer> layers = new List<CompoundStructureLayer>();

        CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
        {
            foreach (var l in layers)
                this.layers.Add(new CompoundStructureLayer(l.Width, l.Function, l.MaterialId) { LayerId = this.layers.Count });
        }

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment layerFunction, double width, ElementId materialId) =>
            new CompoundStructure(new[] { new CompoundStructureLayer(width, layerFunction, materialId) });
        internal CompoundStructure Copy() => new CompoundStructure(layers) { EndCap = EndCap, VariableLayerIndex = VariableLayerIndex };

        public EndCapCondition EndCap { get; set; }
        public int VariableLayerIndex { get; set; } = -1;
        /// <summary>
        /// Fixed at false here, unlike Revit, which reports true for structures whose layers change
        /// up the height of the wall.
        /// </summary>
        public bool IsVerticallyCompound => false;
        public int LayerCount => layers.Count;
        public int StructuralMaterialIndex => layers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure);
        /// <summary>
        /// Always 0 here, unlike Revit, where exterior finish layers ahead of the core make the
        /// index larger.
        /// </summary>
        public int GetFirstCoreLayerIndex() => 0;
        public IList<CompoundStructureLayer> GetLayers() => new CompoundStructure(layers).layers;
        public double GetLayerWidth(int layerIdx) => layers[layerIdx].Width;
        public void SetLayerWidth(int layerIdx, double width) => layers[layerIdx].Width = width;
        public ElementId GetMaterialId(int layerIdx) => layers[layerIdx].MaterialId;
        internal double GetWidth() => layers.Sum(l => l.Width);
    }

    public class HostObjAttributes : ElementType
    {
        internal CompoundStructure Structure;
        public CompoundStructure GetCompoundStructure() => Structure?.Copy();
        public void SetCompoundStructure(CompoundStructure structure) => Structure = structure?.Copy();
        internal double Thickness => Structure?.GetWidth() ?? 0;
        internal ElementId StructuralMaterialId =>
            Structure == null || Structure.StructuralMaterialIndex < 0 ? ElementId.InvalidElementId : Structure.GetMaterialId(Structure.StructuralMaterialIndex);
        internal override Element Copy()
        {
            var copy = (HostObjAttributes)base.Copy();
            copy.Structure = Structure?.Copy();
            return copy;
        }
    }

    public class WallType : HostObjAttributes
    {
        public WallType() { Bic = BuiltInCategory.OST_Walls; }
        /// <summary>
        /// Every wall type is Basic in this stub, unlike Revit, which also reports curtain and
        /// stacked wall types.
        /// </summary>
        public WallKind Kind => WallKind.Basic;
        public double Width => Thickness;
    }

    public class FloorType : HostObjAttributes
    {
        public FloorType() { Bic = BuiltInCategory.OST_Floors; }
        public bool IsFoundationSlab { get; internal set; }
    }

    public class RoofType : HostObjAttributes
    {
        public RoofType() { Bic = BuiltInCategory.OST_Roofs; }
    }

    public class Wall : HostObject
    {
        public Wall()
        {
            Bic = BuiltInCategory.OST_Walls;
            AddParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, StorageType.ElementId, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.WALL_BASE_OFFSET, StorageType.Double, 0.0);
            AddParameter(BuiltInParameter.WALL_HEIGHT_TYPE, StorageType.ElementId, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.WALL_TOP_OFFSET, StorageType.Double, 0.0);
            AddParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, 10.0);
            AddParameter(BuiltInParameter.WALL_KEY_REF_PARAM, StorageType.Integer, 0);
        }

        public WallType WallType { get => Document?.GetElement(TypeId) as WallType; set => TypeId = value.Id; }
        public double Width => WallType?.Width ?? 0;
        public bool Flipped { get; internal set; }
        public bool StructuralUsage { get; internal set; }

        internal double BaseElevation => LevelElevation(GetId(BuiltInParameter.WALL_BASE_CONSTRAINT)) + GetDouble(BuiltInParameter.WALL_BASE_OFFSET);
        /// <summary>Up to the top level (plus its offset) when one is set, else the unconnected height.</summary>
        internal double Height
        {
            get
            {
                var top = Document?.GetElement(GetId(BuiltInParameter.WALL_HEIGHT_TYPE)) as Level;
                return top != null ? top.Elevation + GetDouble(BuiltInParameter.WALL_TOP_OFFSET) - BaseElevation : GetDouble(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            }
        }

        static Wall New(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            var wall = new Wall { TypeId = wallTypeId, LevelId = levelId, Location = new LocationCurve(curve), Flipped = flip, StructuralUsage = structural };
            wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).Set(levelId);
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(offset);
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(height);
            return document.Add(wall);
        }

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural) =>
            New(document, curve, wallTypeId, levelId, height, offset, flip, structural);

        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural) =>
            New(document, curve, document.GetDefaultElementTypeId(ElementTypeGroup.WallType), levelId, 10, 0, false, structural);

        /// <summary>A wall from its vertical profile: the location line runs along the profile's bottom.</summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            var points = profile.SelectMany(c => c.Tessellate()).ToList();
            double minZ = points.Min(p => p.Z), maxZ = points.Max(p => p.Z);
            var bottom = points.Where(p => Math.Abs(p.Z - minZ) < 1e-6).ToList();
            XYZ a = bottom[0], b = bottom.OrderByDescending(p => p.DistanceTo(a)).First();
            double level = (document.GetElement(levelId) as Level)?.Elevation ?? 0;
            var wall = New(document, Line.CreateBound(new XYZ(a.X, a.Y, level), new XYZ(b.X, b.Y, level)), wallTypeId, levelId, maxZ - minZ, minZ - level, false, structural);
            wall.NewSketch(new[] { profile }, Plane.CreateByThreePoints(a, b, points.First(p => p.Z > minZ + 1e-6)));
            return wall;
        }

        public bool CanHaveProfileSketch() => Location is LocationCurve lc && lc.Curve is Line;

        /// <summary>The rectangle the wall stands in (location line from its base up by its height).</summary>
        public Sketch CreateProfileSketch()
        {
            if (!CanHaveProfileSketch()) throw new Exceptions.ArgumentException("Only a straight wall can have a profile sketch.");
            Curve c = ((LocationCurve)Location).Curve;
            XYZ a = c.GetEndPoint(0), b = c.GetEndPoint(1), up = new XYZ(0, 0, Height);
            a = new XYZ(a.X, a.Y, BaseElevation); b = new XYZ(b.X, b.Y, BaseElevation);
            var loop = new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, b + up), Line.CreateBound(b + up, a + up), Line.CreateBound(a + up, a) };
            return NewSketch(new[] { loop }, Plane.CreateByThreePoints(a, b, a + up));
        }

        /// <summary>The profile sketch thickened by the width, or the location line widened and raised.</summary>
        internal override IEnumerable<GeometryObject> BuildSolids()
        {
            var loops = SketchLoops();
            if (loops.Count > 0)
            {
                XYZ normal = Sketch.SketchPlane.Plane.Normal;
                return Extrude(loops.Select(l => Moved(l, normal * (-Width / 2))).ToList(), normal, Width);
            }
            if (!(Location is LocationCurve lc)) return null;
            XYZ start = lc.Curve.GetEndPoint(0);
            return Extrude(new[] { Moved(Band(lc.Curve, Width), new XYZ(0, 0, BaseElevation - start.Z)) }, XYZ.BasisZ, Height);
        }
    }

    public class Floor : HostObject
    {
        public Floor()
        {
            Bic = BuiltInCategory.OST_Floors;
            AddParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, StorageType.Double, 0.0);
            AddParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL, StorageType.Integer, 0);
        }

        public FloorType FloorType => Document?.GetElement(TypeId) as FloorType;
        internal Line SlopeArrow;
        internal double Slope;
        SlabShapeEditor editor;
        public SlabShapeEditor SlabShapeEditor => GetSlabShapeEditor();
        public SlabShapeEditor GetSlabShapeEditor() => editor ?? (editor = new SlabShapeEditor(this));

        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool isStructural, Line slopeArrow, double slope)
        {
            // The slope arrow and slope are only stored; the solid built for the floor stays flat,
            // unlike Revit, which tilts the floor along the arrow.
            var floor = document.Add(new Floor { TypeId = floorTypeId, LevelId = levelId, SlopeArrow = slopeArrow, Slope = slope });
            if ((document.GetElement(floorTypeId) as FloorType)?.IsFoundationSlab ?? false) floor.Bic = BuiltInCategory.OST_StructuralFoundation;
            floor.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).Set(isStructural ? 1 : 0);
            floor.NewSketch(profile, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, profile[0].First().GetEndPoint(0)));
            return floor;
        }
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId) =>
            Create(document, profile, floorTypeId, levelId, false, null, 0);

        public static ElementId GetDefaultFloorType(Document document, bool isFoundation) =>
            document.Elements.OfType<FloorType>().FirstOrDefault(t => t.IsFoundationSlab == isFoundation)?.Id ?? ElementId.InvalidElementId;
    }

    public class RoofBase : HostObject
    {
        public RoofBase() { Bic = BuiltInCategory.OST_Roofs; }
    }

    public class Ceiling : HostObject { }

    public class Opening : Element
    {
        internal CurveArray Boundary;
    }

    /// <summary>A footing type: its layer gives the width and material; Depth is how far it reaches down.</summary>
    public class WallFoundationType : HostObjAttributes
    {
        public WallFoundationType() { Bic = BuiltInCategory.OST_StructuralFoundation; }
        internal double Depth = 1;
    }

    public class WallFoundation : Element
    {
        public WallFoundation() { Bic = BuiltInCategory.OST_StructuralFoundation; }

        public static WallFoundation Create(Document document, ElementId typeId, ElementId wallId) =>
            document.Add(new WallFoundation { TypeId = typeId ?? document.GetDefaultElementTypeId(ElementTypeGroup.WallFoundationType), HostId = wallId,
                LevelId = document.GetElement(wallId)?.LevelId ?? ElementId.InvalidElementId });

        /// <summary>The wall's location line widened by the footing width, from the wall's base downwards.</summary>
        internal override IEnumerable<GeometryObject> BuildSolids()
        {
            var wall = Document.GetElement(HostId) as Wall;
            var type = Document.GetElement(TypeId) as WallFoundationType;
            if (!(wall?.Location is LocationCurve lc) || type == null) return null;
            return Extrude(new[] { Moved(Band(lc.Curve, type.Thickness), new XYZ(0, 0, wall.BaseElevation - lc.Curve.GetEndPoint(0).Z)) }, XYZ.BasisZ.Negate(), type.Depth);
        }
        internal override IEnumerable<IList<XYZ>> PlanLines() =>
            (Document.GetElement(HostId)?.Location is LocationCurve lc) ? new[] { lc.Curve.Tessellate() } : base.PlanLines();
    }

    public class Family : Element
    {
        internal string FileName;
        internal List<FamilyParameter> InstanceParameters = new List<FamilyParameter>();
        /// <summary>The section of the sweep (or blend) the family's file builds, used where its types give no b × h.</summary>
        internal CurveLoop Profile;
        internal BuiltInCategory FamilyCategoryId = BuiltInCategory.INVALID;
        public Category FamilyCategory => FamilyCategoryId == BuiltInCategory.INVALID ? null : Document?.Settings.Categories[FamilyCategoryId];
        /// <summary>
        /// Both are fixed at true here, unlike Revit, which reports them per family and gives false
        /// for families that cannot be opened for editing.
        /// </summary>
        public bool IsEditable => true;
        public bool IsUserCreated => true;
        public StructuralSectionShape StructuralSectionShape { get; set; } = StructuralSectionShape.NotDefined;
        public bool CanHaveStructuralSection() =>
            FamilyCategoryId == BuiltInCategory.OST_StructuralFraming || FamilyCategoryId == BuiltInCategory.OST_StructuralColumns;
        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.FamilyId == Id).Select(s => s.Id));
    }

    public class FamilySymbol : ElementType
    {
        internal ElementId FamilyId = ElementId.InvalidElementId;
        public Family Family => Document?.GetElement(FamilyId) as Family;
        public bool IsActive { get; private set; }
        /// <summary>
        /// Only a flag is set here, and a symbol's geometry can be built whether it is active or
        /// not, unlike Revit, which needs an inactive symbol activated before its geometry is
        /// usable.
        /// </summary>
        public void Activate() => IsActive = true;

        /// <summary>The section (shape from the family, dimensions from the type's parameters b, h, tf, tw, d, t in feet).</summary>
        internal double Dim(string name) => LookupParameter(name)?.AsDouble() ?? 0;

        /// <summary>The section outline in its own plane (x across, y up), centred on the origin.</summary>
        internal CurveLoop Outline()
        {
            double b = Dim("b"), h = Dim("h"), d = Dim("d"), tf = Dim("tf"), tw = Dim("tw");
            var shape = Family?.StructuralSectionShape ?? StructuralSectionShape.NotDefined;
            if (d > 0 && h <= 0)
                return CurveLoop.Create(new List<Curve> { Arc.Create(XYZ.Zero, d / 2, 0, Math.PI, XYZ.BasisX, XYZ.BasisY), Arc.Create(XYZ.Zero, d / 2, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY) });
            if (b <= 0 || h <= 0) return Family?.Profile;
            var pts = new List<XYZ>();
            if (tf > 0 && tw > 0 && (shape == StructuralSectionShape.IParallelFlange || shape == StructuralSectionShape.IWideFlange || shape == StructuralSectionShape.ISlopedFlange || shape == StructuralSectionShape.IWelded))
            {
                double x = b / 2, y = h / 2, w = tw / 2, f = y - tf;
                foreach (var (px, py) in new[] { (-x, -y), (x, -y), (x, -f), (w, -f), (w, f), (x, f), (x, y), (-x, y), (-x, f), (-w, f), (-w, -f), (-x, -f) })
                    pts.Add(new XYZ(px, py, 0));
            }
            else
                pts.AddRange(new[] { new XYZ(-b / 2, -h / 2, 0), new XYZ(b / 2, -h / 2, 0), new XYZ(b / 2, h / 2, 0), new XYZ(-b / 2, h / 2, 0) });
            return CurveLoop.Create(pts.Select((p, i) => (Curve)Line.CreateBound(p, pts[(i + 1) % pts.Count])).ToList());
        }
    }

    public class Instance : Element
    {
        public virtual Transform GetTransform() => Transform.Identity;
    }

    public class FamilyInstance : Instance
    {
        public FamilySymbol Symbol { get => Document?.GetElement(TypeId) as FamilySymbol; set => TypeId = value.Id; }
        public StructuralType StructuralType { get; internal set; }
        public Element SuperComponent => Document?.GetElement(HostId) as FamilyInstance;
        public ICollection<ElementId> GetSubComponentIds() => Document.Elements.OfType<FamilyInstance>().Where(e => e.HostId == Id).Select(e => e.Id).ToList();

        internal FamilyInstance(FamilySymbol symbol, StructuralType structuralType, Level level)
        {
            TypeId = symbol?.Id ?? ElementId.InvalidElementId;
            Bic = symbol?.Bic ?? BuiltInCategory.INVALID;
            StructuralType = structuralType;
            LevelId = level?.Id ?? ElementId.InvalidElementId;
            foreach (var p in symbol?.Family?.InstanceParameters ?? new List<FamilyParameter>()) AddParameter(p.Definition.Name, p.StorageType, p.Value);
            AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StorageType.ElementId, ElementId.InvalidElementId);
            if (structuralType == StructuralType.Column)
            {
                AddParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, StorageType.ElementId, LevelId);
                AddParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, StorageType.ElementId, ElementId.InvalidElementId);
                AddParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, StorageType.Double, 0.0);
                AddParameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, StorageType.Double, 10.0);
            }
            if (structuralType == StructuralType.Beam)
            {
                AddParameter(BuiltInParameter.STRUCTURAL_YZ_JUSTIFICATION, StorageType.Integer, (int)YZJustificationOption.Uniform);
                AddParameter(BuiltInParameter.START_Z_OFFSET_VALUE, StorageType.Double, 0.0);
                AddParameter(BuiltInParameter.END_Z_OFFSET_VALUE, StorageType.Double, 0.0);
            }
        }

        /// <summary>The member's axis: its location curve, or for a vertical column from its base up to its top.</summary>
        internal Curve Axis()
        {
            if (Location is LocationCurve lc) return lc.Curve;
            if (!(Location is LocationPoint lp) || StructuralType != StructuralType.Column) return null;
            var baseLevel = GetId(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
            var topLevel = GetId(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
            double bottom = LevelElevation(baseLevel) + GetDouble(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
            double top = (topLevel == ElementId.InvalidElementId ? LevelElevation(baseLevel) : LevelElevation(topLevel)) + GetDouble(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
            return top > bottom + 1e-9 ? Line.CreateBound(new XYZ(lp.Point.X, lp.Point.Y, bottom), new XYZ(lp.Point.X, lp.Point.Y, top)) : null;
        }

        /// <summary>Origin at the location; X along a member's axis (a column's X turned by its rotation), Z up where it can be.</summary>
        public override Transform GetTransform()
        {
            var t = Transform.Identity;
            if (Location is LocationPoint lp)
            {
                t.Origin = lp.Point;
                t.BasisX = new XYZ(Math.Cos(lp.Rotation), Math.Sin(lp.Rotation), 0);
                t.BasisY = new XYZ(-Math.Sin(lp.Rotation), Math.Cos(lp.Rotation), 0);
            }
            else if (Location is LocationCurve lc)
            {
                XYZ x = (lc.Curve.GetEndPoint(1) - lc.Curve.GetEndPoint(0)).Normalize();
                XYZ y = XYZ.BasisZ.CrossProduct(x);
                y = y.IsZeroLength() ? XYZ.BasisY : y.Normalize();
                t.Origin = lc.Curve.GetEndPoint(0);
                t.BasisX = x;
                t.BasisY = y;
                t.BasisZ = x.CrossProduct(y);
            }
            return t;
        }

        public bool HasSweptProfile() => Axis() != null && Symbol?.Outline() != null;

        public SweptProfile GetSweptProfile()
        {
            if (!HasSweptProfile()) return null;
            var curves = new CurveArray();
            foreach (var c in Symbol.Outline()) curves.Append(c);
            return new SweptProfile(new Profile(curves), Axis());
        }

        /// <summary>Members: the section outline set across the start of the axis and swept to its end; footings: b × d × h block below the point.</summary>
        internal override IEnumerable<GeometryObject> BuildSolids()
        {
            var symbol = Symbol;
            if (symbol == null) return null;
            Curve axis = Axis();
            if (axis == null && Location is LocationPoint lp && symbol.Dim("b") > 0)
            {
                double b = symbol.Dim("b"), d = symbol.Dim("d") > 0 ? symbol.Dim("d") : b;
                var pts = new[] { new XYZ(-b / 2, -d / 2, 0), new XYZ(b / 2, -d / 2, 0), new XYZ(b / 2, d / 2, 0), new XYZ(-b / 2, d / 2, 0) }.Select(p => p + lp.Point).ToList();
                return Extrude(new[] { CurveLoop.Create(pts.Select((p, i) => (Curve)Line.CreateBound(p, pts[(i + 1) % 4])).ToList()) }, XYZ.BasisZ.Negate(), symbol.Dim("h"));
            }
            var outline = symbol.Outline();
            if (axis == null || outline == null) return null;
            XYZ a = axis.GetEndPoint(0), dir = (axis.GetEndPoint(1) - a).Normalize();
            XYZ across = XYZ.BasisZ.CrossProduct(dir);
            across = across.IsZeroLength() ? XYZ.BasisX : across.Normalize();
            var place = Transform.Identity;
            place.Origin = a; place.BasisX = across; place.BasisY = dir.CrossProduct(across); place.BasisZ = dir;
            return Extrude(new[] { CurveLoop.CreateViaTransform(outline, place) }, dir, axis.GetEndPoint(0).DistanceTo(axis.GetEndPoint(1)));
        }

        internal override IEnumerable<IList<XYZ>> PlanLines() =>
            Location is LocationPoint lp ? new[] { (IList<XYZ>)new[] { lp.Point - new XYZ(0.5, 0.5, 0), lp.Point + new XYZ(0.5, 0.5, 0) } } : base.PlanLines();
    }

    public class Material : Element
    {
        public string MaterialCategory { get; set; } = "";
        public string MaterialClass { get; set; } = "";
        public Color Color { get; set; }
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;

        /// <summary>A new material with its own structural asset; the PHY_MATERIAL_PARAM_* parameters read and write that asset.</summary>
        public static ElementId Create(Document document, string name)
        {
            if (document.Elements.OfType<Material>().Any(m => m.Name == name)) throw new Exceptions.ArgumentException("The name is already in use: " + name);
            var material = document.Add(new Material { Name = name });
            var asset = new StructuralAsset(name, StructuralAssetClass.Generic);
            material.StructuralAssetId = document.Add(new PropertySetElement(asset) { Name = name }).Id;
            material.BindAsset(asset);
            material.AddParameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, StorageType.String, "");
            material.AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, StorageType.String, "");
            return material.Id;
        }

        internal void BindAsset(StructuralAsset a)
        {
            void Bind(BuiltInParameter bip, StorageType type, Func<object> get, Action<object> set)
            {
                var p = AddParameter(bip, type, null);
                p.Getter = get; p.Setter = set;
            }
            void Vec(BuiltInParameter bip, int i, Func<XYZ> get, Action<XYZ> set) =>
                Bind(bip, StorageType.Double, () => get()[i], v => { var o = get(); var d = (double)v; set(new XYZ(i == 0 ? d : o.X, i == 1 ? d : o.Y, i == 2 ? d : o.Z)); });
            void Num(BuiltInParameter bip, Func<double> get, Action<double> set) => Bind(bip, StorageType.Double, () => get(), v => set((double)v));

            Bind(BuiltInParameter.PHY_MATERIAL_PARAM_BEHAVIOR, StorageType.String, () => a.Behavior.ToString(), v => a.Behavior = (StructuralBehavior)Enum.Parse(typeof(StructuralBehavior), (string)v));
            for (int i = 0; i < 3; i++)
            {
                Vec(new[] { BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD1, BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD2, BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD3 }[i], i, () => a.YoungModulus, v => a.YoungModulus = v);
                Vec(new[] { BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD1, BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD2, BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD3 }[i], i, () => a.PoissonRatio, v => a.PoissonRatio = v);
                Vec(new[] { BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD1, BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD2, BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD3 }[i], i, () => a.ShearModulus, v => a.ShearModulus = v);
                Vec(new[] { BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF1, BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF2, BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF3 }[i], i, () => a.ThermalExpansionCoefficient, v => a.ThermalExpansionCoefficient = v);
            }
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_UNIT_WEIGHT, () => a.Density, v => a.Density = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS, () => a.MinimumYieldStress, v => a.MinimumYieldStress = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH, () => a.MinimumTensileStrength, v => a.MinimumTensileStrength = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION, () => a.ConcreteCompression, v => a.ConcreteCompression = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_PARALLEL, () => a.WoodParallelShearStrength, v => a.WoodParallelShearStrength = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL, () => a.WoodParallelCompressionStrength, v => a.WoodParallelCompressionStrength = v);
            Num(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR, () => a.WoodPerpendicularCompressionStrength, v => a.WoodPerpendicularCompressionStrength = v);
            AddParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PARALLEL, StorageType.Double, 0.0);
            AddParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR, StorageType.Double, 0.0);
            AddParameter(BuiltInParameter.PHY_MATERIAL_PARAM_LIGHT_WEIGHT, StorageType.String, "false");
        }
    }

    public class StructuralAsset
    {
        public StructuralAsset(string name, StructuralAssetClass assetClass) { Name = name; StructuralAssetClass = assetClass; }
        public string Name { get; set; }
        public StructuralAssetClass StructuralAssetClass { get; set; }
        public StructuralBehavior Behavior { get; set; }
        public XYZ YoungModulus { get; set; } = XYZ.Zero;
        public XYZ PoissonRatio { get; set; } = XYZ.Zero;
        public XYZ ShearModulus { get; set; } = XYZ.Zero;
        public XYZ ThermalExpansionCoefficient { get; set; } = XYZ.Zero;
        public double Density { get; set; }
        public double ConcreteCompression { get; set; }
        public double ConcreteShearStrengthReduction { get; set; }
        public double MetalReductionFactor { get; set; }
        public double MetalResistanceCalculationStrength { get; set; }
        public double MinimumTensileStrength { get; set; }
        public double MinimumYieldStress { get; set; }
        public double WoodBendingStrength { get; set; }
        public string WoodGrade { get; set; } = "";
        public string WoodSpecies { get; set; } = "";
        public double WoodParallelCompressionStrength { get; set; }
        public double WoodParallelShearStrength { get; set; }
        public double WoodPerpendicularCompressionStrength { get; set; }
        public double WoodPerpendicularShearStrength { get; set; }
    }

    public class PropertySetElement : Element
    {
        internal readonly StructuralAsset Asset;
        internal PropertySetElement(StructuralAsset asset) { Asset = asset; }
        public StructuralAsset GetStructuralAsset() => Asset;
    }

    public class ProjectInfo : Element
    {
        public string Address { get; set; } = "";
        public string Author { get; set; } = "";
        public string BuildingName { get; set; } = "";
        public string ClientName { get; set; } = "";
        public string IssueDate { get; set; } = "";
        public string Number { get; set; } = "";
        public string OrganizationDescription { get; set; } = "";
        public string OrganizationName { get; set; } = "";
        public string Status { get; set; } = "";
    }

    public class ProjectPosition : APIObject
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest; NorthSouth = northSouth; Elevation = elevation; Angle = angle;
        }
        public double EastWest { get; }
        public double NorthSouth { get; }
        public double Elevation { get; }
        public double Angle { get; }
    }

    /// <summary>The project's place in survey coordinates (one offset and angle for the whole project).</summary>
    public class ProjectLocation : Element
    {
        internal ProjectPosition Position = new ProjectPosition(0, 0, 0, 0);
        public ProjectPosition GetProjectPosition(XYZ point) => Position;
    }

    public class SketchPlane : Element
    {
        internal Plane Plane;
        public Plane GetPlane() => Plane;
        public static SketchPlane Create(Document document, Plane plane) => document.Add(new SketchPlane { Plane = plane });
    }

    public class Sketch : Element
    {
        public CurveArrArray Profile { get; internal set; } = new CurveArrArray();
        public SketchPlane SketchPlane { get; internal set; }
    }

    /// <summary>Editing a sketch: the curves of the sketch can be changed while it is active.</summary>
    public class SketchEditScope : IDisposable
    {
        readonly Document document;
        public SketchEditScope(Document document, string transactionName) { this.document = document; }
        public bool IsActive { get; private set; }
        public void Start(ElementId sketchId)
        {
            if (!(document.GetElement(sketchId) is Sketch)) throw new Exceptions.ArgumentException("Not a sketch: " + sketchId);
            IsActive = true;
        }
        /// <summary>
        /// Cancel only clears the flag, so curves changed while the scope was active stay changed,
        /// unlike Revit, where cancelling throws the sketch edits away.
        /// </summary>
        public void Cancel() => IsActive = false;
        /// <summary>
        /// The failures preprocessor is ignored, and committing only clears the flag, with no
        /// regeneration of the element that owns the sketch, unlike Revit.
        /// </summary>
        public void Commit(IFailuresPreprocessor failuresPreprocessor) => IsActive = false;
        public void Dispose() => IsActive = false;
    }

    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; internal set; }
        public SketchPlane SketchPlane { get; internal set; }
    }

    public class ModelCurve : CurveElement { }

    public class ModelCurveArray : APIObject, IEnumerable
    {
        internal readonly List<ModelCurve> Items = new List<ModelCurve>();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A solid form of a family document (extrusion, sweep, blend, revolution).</summary>
    public class GenericForm : Element
    {
        internal IList<CurveLoop> Loops;
        internal XYZ Direction;
        internal double Distance;
        public Category Subcategory { get; set; }
        internal override IEnumerable<GeometryObject> BuildSolids() => Extrude(Loops, Direction, Distance);
    }

    public class Extrusion : GenericForm
    {
        public Sketch Sketch { get; internal set; }
    }

    public class Sweep : GenericForm
    {
        public Sketch ProfileSketch { get; internal set; }
        internal Curve Path;
    }

    public class SweptBlend : GenericForm
    {
        internal Curve Path;
        internal CurveLoopsProfile BottomProfile, TopProfile;
    }

    public class Blend : GenericForm
    {
        public CurveArrArray TopProfile { get; internal set; }
    }

    public class Revolution : GenericForm
    {
        public Sketch Sketch { get; internal set; }
    }

    public class Group : Element
    {
        internal readonly List<ElementId> Members = new List<ElementId>();
        public ICollection<ElementId> GetMemberIds() => Members.ToList();
    }

    public class Color : APIObject
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public class OverrideGraphicSettings
    {
        public Color ProjectionLineColor { get; private set; }
        public OverrideGraphicSettings SetProjectionLineColor(Color color) { ProjectionLineColor = color; return this; }
    }

    public class View : Element
    {
        internal readonly Dictionary<ElementId, OverrideGraphicSettings> Overrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) => Overrides[elementId] = overrideGraphicSettings;
    }

    public class ViewPlan : View
    {
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId) =>
            document.Add(new ViewPlan { TypeId = viewFamilyTypeId, LevelId = levelId, Name = document.GetElement(levelId)?.Name ?? "Plan" });
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; internal set; }
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            document.GetElement(elementToMove).Location?.Move(translation);

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            var e = document.GetElement(elementToRotate);
            var t = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            if (e.Location is LocationPoint lp) { lp.Point = t.OfPoint(lp.Point); lp.Rotation += angle; }
            else if (e.Location is LocationCurve lc) lc.Curve = lc.Curve.CreateTransformed(t);
        }
    }

    public static class WallUtils
    {
        internal static readonly HashSet<(ElementId, int)> Disallowed = new HashSet<(ElementId, int)>();
        /// <summary>
        /// Only the pair of wall and end is recorded; no wall geometry changes, unlike Revit, which
        /// unjoins the wall at that end.
        /// </summary>
        public static void DisallowWallJoinAtEnd(Wall wall, int end) => Disallowed.Add((wall.Id, end));
    }

    // ---- slab shape editing: the floor's points and edges, once enabled ----

    public class SlabShapeVertex : APIObject
    {
        internal SlabShapeVertex(XYZ position, SlabShapeVertexType type) { Position = position; VertexType = type; }
        public XYZ Position { get; }
        public SlabShapeVertexType VertexType { get; }
    }

    public class SlabShapeVertexArray : APIObject, IEnumerable
    {
        internal readonly List<SlabShapeVertex> Items = new List<SlabShapeVertex>();
        public bool IsEmpty => Items.Count == 0;
        public SlabShapeVertex this[int index] => Items[index];
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class SlabShapeCrease : APIObject
    {
        internal SlabShapeCrease(Curve curve, SlabShapeVertexArray ends) { Curve = curve; EndPoints = ends; }
        public Curve Curve { get; }
        /// <summary>
        /// Fixed at Boundary here, unlike Revit, which also reports creases the user has drawn
        /// across the slab.
        /// </summary>
        public SlabShapeCreaseType CreaseType => SlabShapeCreaseType.Boundary;
        public SlabShapeVertexArray EndPoints { get; }
    }

    public class SlabShapeCreaseArray : APIObject, IEnumerable
    {
        internal readonly List<SlabShapeCrease> Items = new List<SlabShapeCrease>();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class SlabShapeEditor : APIObject
    {
        readonly Floor floor;
        internal SlabShapeEditor(Floor floor) { this.floor = floor; }
        public bool IsEnabled { get; private set; }
        public void Enable() => IsEnabled = true;

        /// <summary>The corners of the floor's top face (none while shape editing is off).</summary>
        public SlabShapeVertexArray SlabShapeVertices
        {
            get
            {
                var a = new SlabShapeVertexArray();
                if (IsEnabled)
                    foreach (var c in TopCurves()) a.Items.Add(new SlabShapeVertex(c.GetEndPoint(0), SlabShapeVertexType.Corner));
                return a;
            }
        }

        public SlabShapeCreaseArray SlabShapeCreases
        {
            get
            {
                var a = new SlabShapeCreaseArray();
                if (IsEnabled)
                    foreach (var c in TopCurves())
                    {
                        var ends = new SlabShapeVertexArray();
                        ends.Items.Add(new SlabShapeVertex(c.GetEndPoint(0), SlabShapeVertexType.Corner));
                        ends.Items.Add(new SlabShapeVertex(c.GetEndPoint(1), SlabShapeVertexType.Corner));
                        a.Items.Add(new SlabShapeCrease(c, ends));
                    }
                return a;
            }
        }

        IEnumerable<Curve> TopCurves()
        {
            double top = floor.LevelElevation(floor.LevelId) + floor.GetDouble(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
            return floor.SketchLoops().SelectMany(l => l).Select(c => c.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, top - c.GetEndPoint(0).Z))));
        }
    }

    // ---- family documents: parameters and the ids of group and spec kinds ----

    public class FamilyParameter : APIObject
    {
        internal FamilyParameter(string name, ForgeTypeId spec, bool isInstance) { Definition = new Definition(name); Spec = spec; IsInstance = isInstance; }
        public Definition Definition { get; }
        public bool IsInstance { get; }
        internal ForgeTypeId Spec;
        internal object Value;
        public StorageType StorageType =>
            Spec == SpecTypeId.String.Text ? StorageType.String : Spec == SpecTypeId.Int.Integer || Spec == SpecTypeId.Boolean.YesNo ? StorageType.Integer : StorageType.Double;
    }

    /// <summary>The parameters a family document defines; loading the family gives them to its types (type parameters) and instances.</summary>
    public class FamilyManager : APIObject
    {
        internal readonly List<FamilyParameter> Parameters = new List<FamilyParameter>();
        internal FamilyManager(Document document) { }

        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            // groupTypeId is ignored here, unlike Revit, which shows the parameter under that
            // group in the family's properties.
            if (Parameters.Any(p => p.Definition.Name == parameterName)) throw new Exceptions.ArgumentException("The parameter already exists: " + parameterName);
            var p = new FamilyParameter(parameterName, specTypeId, isInstance);
            Parameters.Add(p);
            return p;
        }

        public void Set(FamilyParameter familyParameter, string value) => familyParameter.Value = value;
        public void Set(FamilyParameter familyParameter, int value) => familyParameter.Value = value;
        public void Set(FamilyParameter familyParameter, double value) => familyParameter.Value = familyParameter.StorageType == StorageType.Integer ? (object)(int)value : value;
        public void Set(FamilyParameter familyParameter, ElementId value) => familyParameter.Value = value;
    }

    public static class GroupTypeId
    {
        public static ForgeTypeId General => new ForgeTypeId("autodesk.parameter.group:general");
        public static ForgeTypeId Geometry => new ForgeTypeId("autodesk.parameter.group:geometry");
        public static ForgeTypeId Text => new ForgeTypeId("autodesk.parameter.group:text");
    }

    // ---- shared parameters: the definition file and the project's bindings ----

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid, string dataType) : base(name) { GUID = guid; DataType = dataType; }
        public Guid GUID { get; }
        internal string DataType;
        internal StorageType StorageType =>
            DataType == "INTEGER" || DataType == "YESNO" ? StorageType.Integer : DataType == "TEXT" || DataType == "URL" ? StorageType.String : StorageType.Double;
    }

    public class Definitions : IEnumerable<Definition>
    {
        internal readonly List<Definition> Items = new List<Definition>();
        public IEnumerator<Definition> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal readonly List<DefinitionGroup> Items = new List<DefinitionGroup>();
        public DefinitionGroup this[string name] => Items.FirstOrDefault(g => g.Name == name);
        public IEnumerator<DefinitionGroup> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A shared parameter file: tab-separated lines "GROUP id name" and "PARAM guid name datatype datacategory groupid ..."
    /// (other lines are skipped).
    /// </summary>
    public class DefinitionFile : APIObject
    {
        internal DefinitionFile(string filename)
        {
            Filename = filename;
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var fields in System.IO.File.ReadAllLines(filename).Select(l => l.Split('\t')))
            {
                if (fields[0] == "GROUP" && fields.Length > 2) Groups.Items.Add(groups[fields[1]] = new DefinitionGroup(fields[2]));
                else if (fields[0] == "PARAM" && fields.Length > 5 && groups.TryGetValue(fields[5], out var g))
                    g.Definitions.Items.Add(new ExternalDefinition(fields[2], new Guid(fields[1]), fields[3]));
            }
        }
        public string Filename { get; }
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class Binding : APIObject { }

    public class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories; }
        public CategorySet Categories { get; }
    }

    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class DefinitionBindingMap : APIObject
    {
        internal readonly Dictionary<Definition, ElementBinding> Items = new Dictionary<Definition, ElementBinding>();
        public bool Contains(Definition definition) => Items.Keys.Any(d => d.Name == definition.Name);
    }

    /// <summary>Parameters bound to categories: every element of those categories has them (made when first asked for).</summary>
    public class BindingMap : DefinitionBindingMap
    {
        public bool Insert(Definition definition, Binding binding, BuiltInParameterGroup parameterGroup)
        {
            // parameterGroup is ignored here, unlike Revit, which lists the bound parameter under
            // that group; a second definition with the same name is refused by name alone.
            if (Contains(definition)) return false;
            Items[definition] = (ElementBinding)binding;
            return true;
        }
    }
}
