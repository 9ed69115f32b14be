// Stands in for the Revit API (RevitAPI.dll): elements, their ids, categories and parameters.
// An element holds what was set on it or what the model file gave it; parameters are its storage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(long value) { Value = value; }
        public ElementId(int value) { Value = value; }
        public ElementId(BuiltInCategory category) { Value = (long)category; }

        public long Value { get; }
        public static ElementId InvalidElementId => new ElementId(-1L);

        public bool Equals(ElementId other) => other is object && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ElementId other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public partial class Element : IDisposable
    {
        internal List<Parameter> Params = new List<Parameter>();
        internal BuiltInCategory Bic = BuiltInCategory.INVALID;
        internal ElementId TypeId = ElementId.InvalidElementId;
        /// <summary>The element this one stands on (wall of a footing, host of a load or opening).</summary>
        internal ElementId HostId = ElementId.InvalidElementId;
        string name = "";

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; internal set; } = "";
        /// <summary>An instance without a name of its own goes by its type's name.</summary>
        public virtual string Name
        {
            get => name.Length == 0 && !(this is ElementType) && Document?.GetElement(TypeId) is ElementType t ? t.Name : name;
            set => name = value ?? "";
        }
        internal string OwnName => name;
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        public Location Location { get; internal set; }
        public bool Pinned { get; set; }
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;
        public Category Category => Bic == BuiltInCategory.INVALID || Document == null ? null : Document.Settings.Categories[Bic];
        public ParameterSet Parameters => new ParameterSet(Params);

        public ElementId GetTypeId() => TypeId;

        public Parameter get_Parameter(BuiltInParameter parameterId) => Params.FirstOrDefault(p => p.Bip == parameterId);
        /// <summary>A shared parameter bound to the element's category (Document.ParameterBindings) is made when first asked for.</summary>
        public Parameter get_Parameter(Guid guid)
        {
            var p = Params.FirstOrDefault(x => x.GUID == guid && guid != Guid.Empty);
            if (p != null || Document == null) return p;
            var def = Document.ParameterBindings.Items.Where(b => b.Value.Categories.Contains(Category)).Select(b => b.Key).OfType<ExternalDefinition>().FirstOrDefault(d => d.GUID == guid);
            return def == null ? null : AddParameter(def.Name, def.StorageType, null, BuiltInParameter.INVALID, guid);
        }
        public Parameter LookupParameter(string name) => Params.FirstOrDefault(p => p.Definition.Name == name);
        public IList<Parameter> GetParameters(string name) => Params.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Adds (or returns the present) parameter of the given definition; used by creation calls and the model file.</summary>
        internal Parameter AddParameter(string name, StorageType type, object value, BuiltInParameter bip = BuiltInParameter.INVALID, Guid guid = default(Guid))
        {
            Parameter p = bip != BuiltInParameter.INVALID ? get_Parameter(bip) : guid != Guid.Empty ? Params.FirstOrDefault(x => x.GUID == guid) : LookupParameter(name);
            if (p == null) Params.Add(p = new Parameter(this, new Definition(name), type, bip, guid));
            p.Value = value;
            return p;
        }
        internal Parameter AddParameter(BuiltInParameter bip, StorageType type, object value) => AddParameter(bip.ToString(), type, value, bip);

        internal double GetDouble(BuiltInParameter bip) => get_Parameter(bip)?.AsDouble() ?? 0;
        internal ElementId GetId(BuiltInParameter bip) => get_Parameter(bip)?.AsElementId() ?? ElementId.InvalidElementId;

        /// <summary>Ids of the elements standing on this one that pass the filter.</summary>
        public IList<ElementId> GetDependentElements(ElementFilter filter) =>
            Document.Elements.Where(e => e.HostId == Id && (filter == null || filter.PassesFilter(e))).Select(e => e.Id).ToList();

        /// <summary>The solid built from the element's own data (see the element classes); null when it has none.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            // The options argument is ignored here, so detail level, view and computed references
            // change nothing, unlike Revit, where Options decides which geometry is returned.
            var solids = BuildSolids();
            return solids == null ? null : new GeometryElement(solids);
        }
        internal virtual IEnumerable<GeometryObject> BuildSolids() => null;

        /// <summary>
        /// The view argument is ignored here and the box always covers the element's whole geometry
        /// or location, unlike Revit, which gives the box as seen in that view when one is passed
        /// and the model box only for null.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = get_Geometry(null)?.OfType<Solid>().SelectMany(s => s.Faces.Items).SelectMany(f => f.Loops).SelectMany(l => l).SelectMany(c => c.Tessellate()).ToList();
            if (points == null || points.Count == 0)
                points = Location is LocationPoint lp ? new List<XYZ> { lp.Point } : Location is LocationCurve lc ? new List<XYZ> { lc.Curve.GetEndPoint(0), lc.Curve.GetEndPoint(1) } : null;
            if (points == null) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>The structural material of the element (its own parameter, else its type's).</summary>
        internal virtual ElementId BodyMaterialId
        {
            get
            {
                var id = GetId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
                return id != ElementId.InvalidElementId || Document == null ? id : Document.GetElement(TypeId)?.BodyMaterialId ?? id;
            }
        }
        /// <summary>
        /// With returnPaintMaterials set, this stub gives an empty list, while Revit returns the
        /// materials painted on the element's faces.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) =>
            returnPaintMaterials || BodyMaterialId == ElementId.InvalidElementId ? new List<ElementId>() : new List<ElementId> { BodyMaterialId };
        public double GetMaterialVolume(ElementId materialId) =>
            materialId == BodyMaterialId ? (get_Geometry(null)?.OfType<Solid>().Sum(s => s.Volume) ?? 0) : 0;
        /// <summary>
        /// usePaintMaterial is ignored here; Revit measures only painted area when it is true.
        /// </summary>
        public double GetMaterialArea(ElementId materialId, bool usePaintMaterial) =>
            materialId == BodyMaterialId ? (get_Geometry(null)?.OfType<Solid>().Sum(s => s.SurfaceArea) ?? 0) : 0;

        /// <summary>A copy with its own parameters, not yet in any document.</summary>
        internal virtual Element Copy()
        {
            var copy = (Element)MemberwiseClone();
            copy.Params = Params.Select(p => p.CopyTo(copy)).ToList();
            return copy;
        }

        /// <summary>
        /// Disposing does nothing in this stub, unlike Revit, where it releases the API object so
        /// that later use of it fails.
        /// </summary>
        public void Dispose() { }
    }

    public class ElementType : Element
    {
        public ElementType Duplicate(string name)
        {
            var copy = (ElementType)Copy();
            copy.Name = name;
            return Document.Add(copy);
        }
    }

    public class Definition : APIObject
    {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public class Parameter : APIObject
    {
        object value;
        bool readOnly;
        /// <summary>Set when the parameter is a view of some other storage (e.g. a material's structural asset).</summary>
        internal Func<object> Getter;
        internal Action<object> Setter;

        internal Parameter(Element element, Definition definition, StorageType storageType, BuiltInParameter bip, Guid guid)
        {
            Element = element; Definition = definition; StorageType = storageType; Bip = bip; GUID = guid;
        }

        internal BuiltInParameter Bip { get; }
        public Guid GUID { get; }
        public Element Element { get; private set; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsShared => GUID != Guid.Empty;
        public override bool IsReadOnly => readOnly;
        public bool HasValue => Value != null;
        internal object Value { get => Getter != null ? Getter() : value; set { if (Setter != null) Setter(value); else this.value = value; } }

        internal Parameter CopyTo(Element owner)
        {
            var copy = (Parameter)MemberwiseClone();
            copy.Element = owner;
            return copy;
        }
        internal Parameter ReadOnly() { readOnly = true; return this; }

        public double AsDouble() => Value is double d ? d : Value is int i ? i : 0;
        public int AsInteger() => Value is int i ? i : Value is double d ? (int)Math.Round(d) : 0;
        public string AsString() => Value as string;
        public ElementId AsElementId() => Value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as the user sees it; a double (the stand-in's are lengths) in the document's length unit.</summary>
        public string AsValueString()
        {
            // Here every double is formatted with the length unit, whatever the parameter holds,
            // unlike Revit, which formats each value by its own spec (angle, area, force and so
            // on).
            var units = Element?.Document?.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            switch (Value)
            {
                case double d: return (units == null ? d : UnitUtils.ConvertFromInternalUnits(d, units)).ToString("0.###", CultureInfo.InvariantCulture);
                case ElementId id: return Element.Document?.GetElement(id)?.Name ?? id.ToString();
                case null: return null;
                default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }

        public bool Set(string v) => StorageType == StorageType.String && Assign(v);
        public bool Set(ElementId v) => StorageType == StorageType.ElementId && Assign(v);
        public bool Set(int v) => StorageType == StorageType.Integer ? Assign(v) : StorageType == StorageType.Double && Assign((double)v);
        public bool Set(double v) => StorageType == StorageType.Double ? Assign(v) : StorageType == StorageType.Integer && Assign((int)Math.Round(v));

        bool Assign(object v)
        {
            if (readOnly) throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            Value = v;
            return true;
        }
    }

    public class ParameterSet : APIObject, IEnumerable
    {
        readonly List<Parameter> items;
        internal ParameterSet(IEnumerable<Parameter> parameters) { items = parameters.ToList(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Category : APIObject
    {
        internal Category(ElementId id, string name) { Id = id; Name = name; }
        public ElementId Id { get; }
        public string Name { get; }
        public Material Material { get; set; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        public bool HasMaterialQuantities { get; internal set; }
    }

    public class CategoryNameMap : APIObject, IEnumerable
    {
        internal readonly SortedDictionary<string, Category> Items = new SortedDictionary<string, Category>();
        public IEnumerator GetEnumerator() => Items.Values.GetEnumerator();
    }

    public class CategorySet : APIObject, IEnumerable
    {
        readonly List<Category> items = new List<Category>();
        public int Size => items.Count;
        public bool Insert(Category category)
        {
            if (category == null || items.Contains(category)) return false;
            items.Add(category);
            return true;
        }
        internal bool Contains(Category category) => items.Contains(category);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The document's categories: one per built-in category, made when first asked for.</summary>
    public class Categories : IEnumerable
    {
        readonly Dictionary<BuiltInCategory, Category> items = new Dictionary<BuiltInCategory, Category>();
        static readonly BuiltInCategory[] withMaterial = { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Ramps, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFoundation };
        long nextSubId = -3000000;

        public Category this[BuiltInCategory bic]
        {
            get
            {
                if (items.TryGetValue(bic, out var cat)) return cat;
                // Names come from the enum names: OST_StructuralColumns -> "StructuralColumns"; load case natures drop "LoadCases".
                string name = Enum.IsDefined(typeof(BuiltInCategory), bic) ? bic.ToString().Substring(4) : ((long)bic).ToString(CultureInfo.InvariantCulture);
                if (name.StartsWith("LoadCases") && name.Length > 9) name = name.Substring(9);
                // Revit's categories carry their user-visible names, such as "Structural Columns"
                // with a space, so comparing a category name with one of Revit's names can fail
                // here where it would match in Revit.
                cat = items[bic] = new Category(new ElementId(bic), name) { HasMaterialQuantities = withMaterial.Contains(bic) };
                if (bic == BuiltInCategory.OST_LoadCases)
                    foreach (BuiltInCategory sub in Enum.GetValues(typeof(BuiltInCategory)))
                        if (sub != bic && sub.ToString().StartsWith("OST_LoadCases"))
                        {
                            var subCat = this[sub];
                            cat.SubCategories.Items[subCat.Name] = subCat;
                        }
                return cat;
            }
        }

        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory.SubCategories.Items.TryGetValue(name, out var existing)) return existing;
            var cat = new Category(new ElementId(nextSubId--), name);
            parentCategory.SubCategories.Items[name] = cat;
            return cat;
        }

        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    public class Location : APIObject
    {
        public virtual bool Move(XYZ translation) => false;
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0) { Point = point; Rotation = rotation; }
        public XYZ Point { get; set; }
        public double Rotation { get; internal set; }
        public override bool Move(XYZ translation) { Point = Point + translation; return true; }
    }

    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }
        public override bool Move(XYZ translation) { Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation)); return true; }
    }
}
