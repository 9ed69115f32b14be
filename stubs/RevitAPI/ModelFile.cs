// Stands in for the Revit API (RevitAPI.dll): the stand-in's model file, a plain text file a Document is
// read from (Application.OpenDocumentFile, NewProjectDocument/NewFamilyDocument templates, Document.LoadFamily)
// and written to (Document.Save/SaveAs).
//
// One element a line: its kind, then key=value pairs (values with spaces in "quotes"); '#' starts a comment.
// Lengths in feet, angles in radians, other values in the units the model uses inside. An element names
// others by their id, so it comes after them. Points: x,y,z (z may be left out: 0); loops: x,y,z;x,y,z;...
//   Project name= number= address= author= building= client= date= orgname= orgdesc= status= units=metric|imperial
//   FamilyDocument name= category=OST_... shape=<StructuralSectionShape>       (first line of a family file)
//   FamilyParam name= spec=text|int|yesno|length instance=1 value=             (parameters a family defines)
//   Location ew= ns= elevation= angle=                                         (project position)
//   Level id= name= elevation=
//   Material id= name= class= category= assetclass=Concrete behavior=Isotropic E= nu= G= alpha= density= fc= fy= fu= ...
//   WallType|FloorType|RoofType id= name= width= material= [foundation=1]    (one structural layer)
//   WallFoundationType id= name= width= depth= material=
//   Family id= name= category= shape= [file=<family file>] [profile=<loop>]   (a loaded family: the section its sweep builds)
//     followed by FamilyParam ... instance=1 lines: the parameters its instances get, as the family file has them
//   FamilySymbol id= name= family= b= h= d= tf= tw= t=   (section in feet)
//   Wall id= type= level= x1= y1= x2= y2= [xm= ym= : a point of an arc wall] height= offset= top= topoffset= flipped=1
//   Floor|Roof id= type= level= offset= loop= [loop= ...: holes]        Extrusion|Sweep|SweptBlend id= loop= dx= dy= dz=
//   Column id= symbol= level= x= y= [top= baseoffset= topoffset= rotation=] | x1= y1= z1= x2= y2= z2= (slanted); material=
//   Beam id= symbol= level= x1= y1= z1= x2= y2= z2= material=      Footing id= symbol= level= x= y= z=
//   WallFoundation id= type= wall=
//   RebarBarType id= name= diameter=    AreaReinforcementType id= name=    AreaReinforcement id= host= type= bartype= dx= dy= dz= layers=TopMajor,...
//   LoadNature id= name=      LoadCase id= name= number= nature= category=OST_LoadCasesDead
//   LoadCombination id= name= type=Combination state=Ultimate components=<case id>:<factor>,...
//   PointLoad id= case= x= y= z= fx= fy= fz= mx= my= mz= host=
//   LineLoad id= case= x1= ... z2= fx1= fy1= fz1= fx2= fy2= fz2= mx1= ... mz2= projected=1 host=
//   AreaLoad id= case= loop= fx1= fy1= fz1= fx2= ... fz3= host=
//   AnalyticalMember id= of=<physical id> x1= ... z2=        AnalyticalPanel id= of= loop= thickness=
//   SketchPlane id= name= x= y= z= nx= ny= nz=                ViewFamilyType id= name= family=FloorPlan
//   Binding guid= name= type=TEXT categories=OST_Walls,OST_Floors    (shared parameter bound to categories)
//   param <name>=<value> [guid=]   a parameter of the element on the line above: "text", #<element id>, 12 (integer), 1.5
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Reads a Document from the text format described above and writes one back. Read splits each
    /// line into a Line, and ReadLine builds one element per line; it is handed the element made by
    /// the line before, so param and FamilyParam lines attach to that element. Write emits the
    /// project data, family parameters and bindings, then each kept element's line followed by its
    /// stored parameters, with families and types placed ahead of the lines that name them. Revit
    /// itself opens and saves .rvt and .rfa files instead.
    /// </summary>
    internal static class ModelFile
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // ---------------- reading ----------------

        /// <summary>The key=value pairs of one line (the kind under key ""), null for an empty or comment line.</summary>
        static List<KeyValuePair<string, string>> Tokens(string line)
        {
            var result = new List<KeyValuePair<string, string>>();
            int i = 0;
            string Word()
            {
                var sb = new StringBuilder();
                // A quoted word ends at the next quote not preceded by a backslash, and each
                // backslash takes the next character as is; with no closing quote the word runs to
                // the end of the line, and an unquoted word stops at whitespace or '='.
                if (line[i] == '"')
                {
                    for (i++; i < line.Length && line[i] != '"'; i++)
                        sb.Append(line[i] == '\\' && i + 1 < line.Length ? line[++i] : line[i]);
                    i++;
                    return sb.ToString();
                }
                while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != '=') sb.Append(line[i++]);
                return sb.ToString();
            }
            while (true)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                // A '#' ends the line only where a key would start, so a value such as #12 after
                // '=' is read in full.
                if (i >= line.Length || line[i] == '#') break;
                string key = Word(), value = null;
                if (i < line.Length && line[i] == '=') { i++; value = i < line.Length ? Word() : ""; }
                // Only a first word without '=' becomes the kind, so Wall id=3 gives ("", Wall),
                // (id, 3); any later bare word becomes a key with an empty value.
                result.Add(value == null && result.Count == 0 ? new KeyValuePair<string, string>("", key) : new KeyValuePair<string, string>(key, value ?? ""));
            }
            return result.Count == 0 ? null : result;
        }

        /// <summary>One line's values by key.</summary>
        class Line
        {
            public readonly string Kind;
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<string> Loops = new List<string>();
            public readonly List<KeyValuePair<string, string>> Pairs;
            public Line(List<KeyValuePair<string, string>> t)
            {
                // When the first word has '=', the kind is empty, and ReadLine rejects it; a
                // repeated key keeps its last value.
                Kind = t[0].Key == "" ? t[0].Value : "";
                Pairs = t.Skip(1).ToList();
                foreach (var kv in Pairs)
                    if (kv.Key.Equals("loop", StringComparison.OrdinalIgnoreCase)) Loops.Add(kv.Value); else Values[kv.Key] = kv.Value;
            }
            public bool Has(string key) => Values.ContainsKey(key);
            public string S(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
            public double D(string key, double def = 0) => Values.TryGetValue(key, out var v) ? double.Parse(v, Inv) : def;
            /// <summary>
            /// A missing key gives -1, and a leading '#' is dropped, so #12 and 12 both read as 12.
            /// </summary>
            public long L(string key) => Values.TryGetValue(key, out var v) ? long.Parse(v.TrimStart('#'), Inv) : -1;
            public ElementId Id(string key) => new ElementId(L(key));
            public bool B(string key) => S(key, "0") == "1" || S(key).Equals("true", StringComparison.OrdinalIgnoreCase);
            public XYZ P(string x, string y, string z) => new XYZ(D(x), D(y), D(z));
            public XYZ P(string suffix = "") => P("x" + suffix, "y" + suffix, "z" + suffix);
            public XYZ V(string key) => Vec(S(key, "0"));
            public T E<T>(string key, T def) where T : struct => Values.TryGetValue(key, out var v) ? (T)Enum.Parse(typeof(T), v, true) : def;
        }

        /// <summary>
        /// One number fills all three coordinates (2 gives 2,2,2), and two numbers leave z at 0.
        /// </summary>
        static XYZ Vec(string text)
        {
            var c = text.Split(',').Select(v => double.Parse(v, Inv)).ToArray();
            return c.Length == 1 ? new XYZ(c[0], c[0], c[0]) : new XYZ(c[0], c[1], c.Length > 2 ? c[2] : 0);
        }

        /// <summary>
        /// Joins each point to the next and the last point back to the first, so 0,0;10,0;10,5
        /// makes three lines; a given z replaces every point's z.
        /// </summary>
        static CurveLoop Loop(string text, double z = double.NaN)
        {
            var pts = text.Split(';').Where(p => p.Trim().Length > 0).Select(Vec).Select(p => double.IsNaN(z) ? p : new XYZ(p.X, p.Y, z)).ToList();
            return CurveLoop.Create(pts.Select((p, i) => (Curve)DB.Line.CreateBound(p, pts[(i + 1) % pts.Count])).ToList());
        }

        /// <summary>OST_StructuralColumns, StructuralColumns, or for a load case nature also Dead, Live ...</summary>
        static BuiltInCategory Category(string name) =>
            (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), name.StartsWith("OST_") ? name
                : Enum.IsDefined(typeof(BuiltInCategory), "OST_" + name) ? "OST_" + name : "OST_LoadCases" + name, true);

        public static Document Read(Application app, string path)
        {
            if (!File.Exists(path)) throw new Exceptions.InvalidOperationException("The model file does not exist: " + path);
            var doc = new Document(app, false);
            var all = File.ReadAllLines(path);
            // The largest id= in the file goes to ReserveIds before any element is added, or 0
            // when the file has no element lines.
            doc.ReserveIds(all.Select(Tokens).Where(t => t != null).Select(t => new Line(t).L("id")).DefaultIfEmpty(0).Max());
            Element last = null;
            int n = 0;
            foreach (var text in all)
            {
                n++;
                var t = Tokens(text);
                if (t == null) continue;
                // Errors other than the stub's ApplicationException come back as
                // InvalidOperationException carrying the path and 1-based line number, as in
                // m.txt(7): message.
                try { last = ReadLine(doc, new Line(t), last); }
                catch (Exception e) when (!(e is Exceptions.ApplicationException)) { throw new Exceptions.InvalidOperationException($"{path}({n}): {e.Message}"); }
            }
            doc.PathName = "";
            return doc;
        }

        static Element ReadLine(Document doc, Line l, Element last)
        {
            long id = l.L("id");
            T Add<T>(T e) where T : Element
            {
                if (l.Has("name")) e.Name = l.S("name");
                if (l.Has("level")) e.LevelId = l.Id("level");
                if (l.Has("host")) e.HostId = l.Id("host");
                if (l.Has("material") && !(e is ElementType)) e.AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StorageType.ElementId, l.Id("material"));
                if (l.Has("uid")) e.UniqueId = l.S("uid");
                return doc.Add(e, id);
            }
            double Elev(string key) => (doc.GetElement(l.Id(key)) as Level)?.Elevation ?? 0;
            CompoundStructure Layer() => CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, l.D("width"), l.Id("material"));

            switch (l.Kind)
            {
                case "param":
                    foreach (var kv in l.Pairs.Where(p => !p.Key.Equals("guid", StringComparison.OrdinalIgnoreCase)))
                        SetParam(last, kv.Key, kv.Value, l.Has("guid") ? new Guid(l.S("guid")) : Guid.Empty);
                    return last;
                case "Project":
                    var pi = doc.ProjectInformation;
                    pi.Name = l.S("name"); pi.Number = l.S("number"); pi.Address = l.S("address"); pi.Author = l.S("author");
                    pi.BuildingName = l.S("building"); pi.ClientName = l.S("client"); pi.IssueDate = l.S("date");
                    pi.OrganizationName = l.S("orgname"); pi.OrganizationDescription = l.S("orgdesc"); pi.Status = l.S("status");
                    doc.Units = new Units(l.S("units", "metric") == "imperial" ? UnitSystem.Imperial : UnitSystem.Metric);
                    return pi;
                case "FamilyDocument":
                    doc.IsFamilyDocument = true;
                    doc.OwnerFamily = Add(new Family { FamilyCategoryId = Category(l.S("category", "OST_StructuralFraming")), StructuralSectionShape = l.E("shape", StructuralSectionShape.NotDefined) });
                    return doc.OwnerFamily;
                case "FamilyParam":
                    string spec = l.S("spec", "length");
                    var specId = spec == "text" ? SpecTypeId.String.Text : spec == "int" ? SpecTypeId.Int.Integer : spec == "yesno" ? SpecTypeId.Boolean.YesNo : SpecTypeId.Length;
                    var loaded = last is Family lf && lf != doc.OwnerFamily ? lf : null;   // under a loaded family's line: one of its instance parameters
                    var fp = loaded != null ? new FamilyParameter(l.S("name"), specId, true) : doc.FamilyManager.AddParameter(l.S("name"), GroupTypeId.General, specId, l.B("instance"));
                    loaded?.InstanceParameters.Add(fp);
                    if (l.Has("value")) fp.Value = Parse(l.S("value"), fp.StorageType);
                    return last;
                case "Location":
                    var loc = doc.ActiveProjectLocation;
                    loc.Position = new ProjectPosition(l.D("ew"), l.D("ns"), l.D("elevation"), l.D("angle"));
                    return loc;
                case "Level": return Add(new Level { Elevation = l.D("elevation") });
                case "Material":
                    var mat = Add(new Material { MaterialClass = l.S("class"), MaterialCategory = l.S("category") });
                    var asset = new StructuralAsset(mat.Name, l.E("assetclass", StructuralAssetClass.Generic))
                    {
                        Behavior = l.E("behavior", StructuralBehavior.Isotropic), YoungModulus = l.V("E"), PoissonRatio = l.V("nu"), ShearModulus = l.V("G"),
                        ThermalExpansionCoefficient = l.V("alpha"), Density = l.D("density"), ConcreteCompression = l.D("fc"), ConcreteShearStrengthReduction = l.D("fcred"),
                        MinimumYieldStress = l.D("fy"), MinimumTensileStrength = l.D("fu"), MetalReductionFactor = l.D("metalred"), MetalResistanceCalculationStrength = l.D("metalres"),
                        WoodBendingStrength = l.D("woodbend"), WoodGrade = l.S("woodgrade"), WoodSpecies = l.S("woodspecies"), WoodParallelCompressionStrength = l.D("woodcpar"),
                        WoodParallelShearStrength = l.D("woodspar"), WoodPerpendicularCompressionStrength = l.D("woodcperp"), WoodPerpendicularShearStrength = l.D("woodsperp"),
                    };
                    mat.StructuralAssetId = doc.Add(new PropertySetElement(asset) { Name = mat.Name }).Id;
                    mat.BindAsset(asset);
                    return mat;
                case "WallType": return Add(new WallType { Structure = Layer() });
                case "FloorType": return Add(new FloorType { Structure = Layer(), IsFoundationSlab = l.B("foundation") });
                case "RoofType": return Add(new RoofType { Structure = Layer() });
                case "WallFoundationType": return Add(new WallFoundationType { Structure = Layer(), Depth = l.D("depth", 1) });
                case "ViewFamilyType": return Add(new ViewFamilyType { ViewFamily = l.E("family", ViewFamily.FloorPlan) });
                case "SketchPlane": return Add(new SketchPlane { Plane = Plane.CreateByNormalAndOrigin(l.Has("nz") ? l.P("nx", "ny", "nz") : XYZ.BasisZ, l.P()) });
                case "Family":
                    return Add(new Family { FamilyCategoryId = Category(l.S("category")), StructuralSectionShape = l.E("shape", StructuralSectionShape.NotDefined), FileName = l.Has("file") ? l.S("file") : null,
                        Profile = l.Has("profile") ? Loop(l.S("profile")) : null });
                case "FamilySymbol":
                    var family = l.Has("family") ? doc.GetElement(l.Id("family")) as Family : doc.OwnerFamily;
                    var sym = Add(new FamilySymbol { FamilyId = family?.Id ?? ElementId.InvalidElementId, Bic = family?.FamilyCategoryId ?? BuiltInCategory.INVALID });
                    foreach (var dim in new[] { "b", "h", "d", "tf", "tw", "t" }.Where(l.Has)) sym.AddParameter(dim, StorageType.Double, l.D(dim));
                    return sym;
                case "Wall":
                    double baseZ = Elev("level");
                    XYZ w1 = new XYZ(l.D("x1"), l.D("y1"), baseZ), w2 = new XYZ(l.D("x2"), l.D("y2"), baseZ);
                    Curve wc = l.Has("xm") ? (Curve)Arc.Create(w1, w2, new XYZ(l.D("xm"), l.D("ym"), baseZ)) : DB.Line.CreateBound(w1, w2);
                    var wall = Add(new Wall { TypeId = l.Id("type"), Location = new LocationCurve(wc), Flipped = l.B("flipped"), StructuralUsage = l.S("structural", "1") == "1" });
                    wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).Set(wall.LevelId);
                    if (l.Has("height")) wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(l.D("height"));
                    if (l.Has("offset")) wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(l.D("offset"));
                    if (l.Has("top")) wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(l.Id("top"));
                    if (l.Has("topoffset")) wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).Set(l.D("topoffset"));
                    return wall;
                case "Floor":
                case "Roof":
                    HostObject slab = l.Kind == "Floor" ? new Floor() : (HostObject)new RoofBase();
                    slab.TypeId = l.Id("type");
                    if ((doc.GetElement(slab.TypeId) as FloorType)?.IsFoundationSlab ?? false) slab.Bic = BuiltInCategory.OST_StructuralFoundation;
                    Add(slab);
                    slab.AddParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, StorageType.Double, l.D("offset"));
                    if (l.Has("structural")) slab.AddParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL, StorageType.Integer, l.B("structural") ? 1 : 0);
                    var loops = l.Loops.Select(s => Loop(s, Elev("level"))).ToList();
                    // The sketch plane is horizontal through the first point of the first loop, so
                    // a Floor or Roof needs at least one loop=.
                    slab.NewSketch(loops, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, loops[0].First().GetEndPoint(0)));
                    return slab;
                case "Extrusion":
                case "Sweep":
                case "SweptBlend":
                    GenericForm form = l.Kind == "Extrusion" ? new Extrusion() : l.Kind == "Sweep" ? new Sweep() : (GenericForm)new SweptBlend();
                    XYZ dir = l.P("dx", "dy", "dz");
                    form.Loops = l.Loops.Select(s => Loop(s)).ToList(); form.Direction = dir; form.Distance = dir.GetLength();
                    return Add(form);
                case "Column":
                case "Beam":
                case "Footing":
                    var symbol = doc.GetElement(l.Id("symbol")) as FamilySymbol;
                    var level = doc.GetElement(l.Id("level")) as Level;
                    var kind = l.Kind == "Column" ? StructuralType.Column : l.Kind == "Beam" ? StructuralType.Beam : StructuralType.Footing;
                    var fi = new FamilyInstance(symbol, kind, level);
                    // With x1 the location is a line from (x1,y1,z1) to (x2,y2,z2); otherwise it
                    // is a point whose z defaults to the level's elevation, or to 0 when level
                    // names no Level.
                    fi.Location = l.Has("x1") ? new LocationCurve(DB.Line.CreateBound(l.P("1"), l.P("2"))) : (Location)new LocationPoint(new XYZ(l.D("x"), l.D("y"), l.D("z", level?.Elevation ?? 0)), l.D("rotation"));
                    Add(fi);
                    if (kind == StructuralType.Column)
                    {
                        if (l.Has("top")) fi.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM).Set(l.Id("top"));
                        fi.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).Set(l.D("baseoffset"));
                        // Without top= the top offset defaults to 10; with top= it defaults to 0.
                        fi.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM).Set(l.D("topoffset", l.Has("top") ? 0 : 10));
                    }
                    return fi;
                case "RebarBarType": return Add(new RebarBarType { BarNominalDiameter = l.D("diameter"), BarModelDiameter = l.D("diameter") });
                case "AreaReinforcementType": return Add(new AreaReinforcementType());
                case "AreaReinforcement":
                    var ar = Add(new AreaReinforcement { TypeId = l.Id("type"), BarTypeId = l.Id("bartype"), MajorDirection = l.P("dx", "dy", "dz") });
                    // IntersectWith keeps only those active layers that are named, so an empty or
                    // missing layers= leaves none active.
                    ar.ActiveLayers.IntersectWith(l.S("layers").Split(',').Where(n => n.Length > 0).Select(n => (AreaReinforcementLayerType)Enum.Parse(typeof(AreaReinforcementLayerType), n)));
                    return ar;
                case "WallFoundation":
                    var wf = Add(new WallFoundation { TypeId = l.Id("type"), HostId = l.Id("wall") });
                    wf.LevelId = doc.GetElement(wf.HostId)?.LevelId ?? ElementId.InvalidElementId;
                    return wf;
                case "LoadNature": return Add(new LoadNature());
                case "LoadCase":
                    // number is read as a double and truncated (3.7 gives 3); a category name
                    // without OST_ gets that prefix when such a category exists, else
                    // OST_LoadCases is put in front of it.
                    return Add(new LoadCase { Number = (int)l.D("number"), NatureId = l.Id("nature"),
                        SubcategoryId = l.Has("category") ? new ElementId(Category(l.S("category"))) : ElementId.InvalidElementId });
                case "LoadCombination":
                    return Add(new LoadCombination { Type = l.E("type", LoadCombinationType.Combination), State = l.E("state", LoadCombinationState.Ultimate),
                        Components = l.S("components").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split(':'))
                            .Select(c => new LoadComponent(new ElementId(long.Parse(c[0], Inv)), double.Parse(c[1], Inv))).ToList() });
                case "PointLoad":
                    return Add(new PointLoad { LoadCaseId = l.Id("case"), Location = new LocationPoint(l.P()), ForceVector = l.P("fx", "fy", "fz"), MomentVector = l.P("mx", "my", "mz") });
                case "LineLoad":
                    return Add(new LineLoad { LoadCaseId = l.Id("case"), Location = new LocationCurve(DB.Line.CreateBound(l.P("1"), l.P("2"))), IsProjected = l.B("projected"),
                        ForceVector1 = l.P("fx1", "fy1", "fz1"), ForceVector2 = l.P("fx2", "fy2", "fz2"), MomentVector1 = l.P("mx1", "my1", "mz1"), MomentVector2 = l.P("mx2", "my2", "mz2") });
                case "AreaLoad":
                    return Add(new AreaLoad { LoadCaseId = l.Id("case"), Loops = l.Loops.Select(s => Loop(s)).ToList(),
                        ForceVector1 = l.P("fx1", "fy1", "fz1"), ForceVector2 = l.P("fx2", "fy2", "fz2"), ForceVector3 = l.P("fx3", "fy3", "fz3") });
                case "AnalyticalMember":
                    var am = Add(new AnalyticalMember());
                    am.SetCurve(DB.Line.CreateBound(l.P("1"), l.P("2")));
                    am.Location = new LocationCurve(am.GetCurve());
                    if (l.Has("of")) doc.Associations.AddAssociation(am.Id, l.Id("of"));
                    return am;
                case "AnalyticalPanel":
                    var ap = Add(new AnalyticalPanel { Thickness = l.D("thickness") });
                    ap.SetOuterContour(Loop(l.Loops[0]));
                    if (l.Has("of")) doc.Associations.AddAssociation(ap.Id, l.Id("of"));
                    return ap;
                case "Binding":
                    var cats = new CategorySet();
                    foreach (var c in l.S("categories").Split(',')) cats.Insert(doc.Settings.Categories[Category(c)]);
                    doc.ParameterBindings.Insert(new ExternalDefinition(l.S("name"), new Guid(l.S("guid")), l.S("type", "TEXT")), new InstanceBinding(cats), BuiltInParameterGroup.PG_DATA);
                    return last;
                default:
                    throw new FormatException("Unknown element kind: " + l.Kind);
            }
        }

        static object Parse(string text, StorageType type)
        {
            switch (type)
            {
                case StorageType.String: return text;
                case StorageType.ElementId: return new ElementId(long.Parse(text.TrimStart('#'), Inv));
                // Integers may be written with decimals and are rounded half to even, so 2.5 reads
                // as 2 and 3.5 as 4.
                case StorageType.Integer: return (int)Math.Round(double.Parse(text, Inv));
                default: return double.Parse(text, Inv);
            }
        }

        /// <summary>Sets (or adds) the parameter; a new one's storage comes from the value's form ("text", #id, 12, 1.5).</summary>
        static void SetParam(Element e, string name, string value, Guid guid)
        {
            var bip = Enum.TryParse(name, out BuiltInParameter b) ? b : BuiltInParameter.INVALID;
            // Lookup goes by GUID when one is given, else by built-in parameter name, else by
            // plain name; a parameter that is found keeps its own storage type.
            var p = guid != Guid.Empty ? e.Params.FirstOrDefault(x => x.GUID == guid) : bip != BuiltInParameter.INVALID ? e.get_Parameter(bip) : e.LookupParameter(name);
            if (p != null) { p.Value = Parse(value, p.StorageType); return; }
            // A new parameter's type is judged from the text after Tokens has removed the quotes,
            // so a quoted "12" becomes an Integer and only non-numeric text becomes a String.
            var type = value.StartsWith("#") ? StorageType.ElementId : double.TryParse(value, NumberStyles.Integer, Inv, out _) ? StorageType.Integer
                : double.TryParse(value, NumberStyles.Float, Inv, out _) ? StorageType.Double : StorageType.String;
            e.AddParameter(name, type, Parse(value, type), bip, guid);
        }

        // ---------------- writing ----------------

        static string N(double v) { var s = v.ToString("R", Inv); return s.Contains('.') || s.Contains('E') ? s : s + ".0"; }
        static string Q(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        static string P(XYZ p, string suffix = "") => $"x{suffix}={N(p.X)} y{suffix}={N(p.Y)} z{suffix}={N(p.Z)}";
        static string V(XYZ v) => $"{N(v.X)},{N(v.Y)},{N(v.Z)}";
        static string F(XYZ v, string f, string suffix = "") => $"{f}x{suffix}={N(v.X)} {f}y{suffix}={N(v.Y)} {f}z{suffix}={N(v.Z)}";
        /// <summary>
        /// Each curve's tessellation is written without its last point, which is where the next
        /// curve starts; an arc therefore reads back as straight lines between those points.
        /// </summary>
        static string Loop(CurveLoop l) => string.Join(";", l.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).Select(V));
        static string Loops(IEnumerable<CurveLoop> loops) => string.Join(" ", loops.Select(l => "loop=" + Loop(l)));

        /// <summary>The element's own line (without its parameters); null for elements the file does not keep.</summary>
        static string ElementLine(Element e)
        {
            string head = $"id={e.Id} name={Q(e.OwnName)} uid={e.UniqueId}" + (e.LevelId != ElementId.InvalidElementId ? $" level={e.LevelId}" : "") + (e.HostId != ElementId.InvalidElementId ? $" host={e.HostId}" : "");
            string Layer(HostObjAttributes t) => t.Structure == null ? "" : $" width={N(t.Thickness)} material={t.StructuralMaterialId}";
            var doc = e.Document;
            switch (e)
            {
                // This case must stay above the plain Family case, which would otherwise also
                // match the owner family and write it as a loaded family.
                case Family f when f == doc.OwnerFamily: return $"FamilyDocument name={Q(f.Name)} category={f.FamilyCategoryId} shape={f.StructuralSectionShape}";
                case Level lv: return $"Level {head} elevation={N(lv.Elevation)}";
                case Material m:
                    var a = (doc.GetElement(m.StructuralAssetId) as PropertySetElement)?.Asset ?? new StructuralAsset(m.Name, StructuralAssetClass.Undefined);
                    return $"Material {head} class={Q(m.MaterialClass)} category={Q(m.MaterialCategory)} assetclass={a.StructuralAssetClass} behavior={a.Behavior}" + Asset(a);
                case WallType wt: return $"WallType {head}{Layer(wt)}";
                case FloorType ft: return $"FloorType {head}{Layer(ft)} foundation={(ft.IsFoundationSlab ? 1 : 0)}";
                case RoofType rt: return $"RoofType {head}{Layer(rt)}";
                case WallFoundationType wft: return $"WallFoundationType {head}{Layer(wft)} depth={N(wft.Depth)}";
                case ViewFamilyType vft: return $"ViewFamilyType {head} family={vft.ViewFamily}";
                case SketchPlane sp when sp.Plane != null && e.Name.Length > 0 && sp.Name != "Sketch plane": return $"SketchPlane {head} {P(sp.Plane.Origin)} nx={N(sp.Plane.Normal.X)} ny={N(sp.Plane.Normal.Y)} nz={N(sp.Plane.Normal.Z)}";
                case Family f: return $"Family {head} category={f.FamilyCategoryId} shape={f.StructuralSectionShape}" + (f.FileName != null ? $" file={Q(f.FileName)}" : "") + (f.Profile != null ? " profile=" + Loop(f.Profile) : "");
                case FamilySymbol fs: return $"FamilySymbol {head}" + (fs.FamilyId == doc.OwnerFamily?.Id ? "" : $" family={fs.FamilyId}");
                case Wall w:
                    var wc = ((LocationCurve)w.Location).Curve;
                    // An arc is kept through its midpoint, and z is not written, because Read
                    // places the ends at the level's elevation.
                    string arc = wc is Arc ? $" xm={N(wc.Evaluate(0.5, true).X)} ym={N(wc.Evaluate(0.5, true).Y)}" : "";
                    return $"Wall {head} type={w.TypeId} x1={N(wc.GetEndPoint(0).X)} y1={N(wc.GetEndPoint(0).Y)} x2={N(wc.GetEndPoint(1).X)} y2={N(wc.GetEndPoint(1).Y)}{arc} flipped={(w.Flipped ? 1 : 0)} structural={(w.StructuralUsage ? 1 : 0)}";
                case Floor _:
                case RoofBase _:
                    return $"{(e is Floor ? "Floor" : "Roof")} {head} type={e.TypeId} {Loops(((HostObject)e).SketchLoops())}";
                case GenericForm gf when gf.Loops != null:
                    XYZ dir = gf.Direction.Normalize() * gf.Distance;
                    return $"{(gf is Extrusion ? "Extrusion" : gf is Sweep ? "Sweep" : "SweptBlend")} {head} {Loops(gf.Loops)} dx={N(dir.X)} dy={N(dir.Y)} dz={N(dir.Z)}";
                case FamilyInstance fi:
                    string kind = fi.StructuralType == StructuralType.Column ? "Column" : fi.StructuralType == StructuralType.Footing ? "Footing" : "Beam";
                    string where = fi.Location is LocationCurve lc ? $"{P(lc.Curve.GetEndPoint(0), "1")} {P(lc.Curve.GetEndPoint(1), "2")}"
                        : fi.Location is LocationPoint lp ? $"{P(lp.Point)} rotation={N(lp.Rotation)}" : "";
                    return $"{kind} {head} symbol={fi.TypeId} {where}";
                case WallFoundation wf: return $"WallFoundation {head} type={wf.TypeId} wall={wf.HostId}";
                case RebarBarType rbt: return $"RebarBarType {head} diameter={N(rbt.BarNominalDiameter)}";
                case AreaReinforcementType _: return $"AreaReinforcementType {head}";
                case AreaReinforcement ar: return $"AreaReinforcement {head} type={ar.TypeId} bartype={ar.BarTypeId} {F(ar.MajorDirection, "d")} layers={string.Join(",", ar.ActiveLayers)}";
                case LoadNature _: return $"LoadNature {head}";
                case LoadCase lcase: return $"LoadCase {head} number={lcase.Number} nature={lcase.NatureId}" + (lcase.SubcategoryId != ElementId.InvalidElementId ? $" category={(BuiltInCategory)lcase.SubcategoryId.Value}" : "");
                case LoadCombination comb:
                    return $"LoadCombination {head} type={comb.Type} state={comb.State} components={string.Join(",", comb.Components.Select(c => $"{c.LoadCaseOrCombinationId}:{N(c.Factor)}"))}";
                case PointLoad pl: return $"PointLoad {head} case={pl.LoadCaseId} {P(pl.Point)} {F(pl.ForceVector, "f")} {F(pl.MomentVector, "m")}";
                case LineLoad ll:
                    return $"LineLoad {head} case={ll.LoadCaseId} {P(ll.StartPoint, "1")} {P(ll.EndPoint, "2")} {F(ll.ForceVector1, "f", "1")} {F(ll.ForceVector2, "f", "2")} {F(ll.MomentVector1, "m", "1")} {F(ll.MomentVector2, "m", "2")} projected={(ll.IsProjected ? 1 : 0)}";
                case AreaLoad al: return $"AreaLoad {head} case={al.LoadCaseId} {Loops(al.Loops)} {F(al.ForceVector1, "f", "1")} {F(al.ForceVector2, "f", "2")} {F(al.ForceVector3, "f", "3")}";
                case AnalyticalMember am:
                    var of = doc.Associations.GetAssociatedElementId(am.Id);
                    return $"AnalyticalMember {head} {P(am.GetCurve().GetEndPoint(0), "1")} {P(am.GetCurve().GetEndPoint(1), "2")}" + (of != null ? $" of={of}" : "");
                case AnalyticalPanel ap:
                    var pof = doc.Associations.GetAssociatedElementId(ap.Id);
                    return $"AnalyticalPanel {head} {Loops(new[] { ap.GetOuterContour() })} thickness={N(ap.Thickness)}" + (pof != null ? $" of={pof}" : "");
                default: return null;
            }
        }

        /// <summary>The asset's values that are set (not zero or empty).</summary>
        static string Asset(StructuralAsset a)
        {
            var values = new (string, object)[] { ("E", a.YoungModulus), ("nu", a.PoissonRatio), ("G", a.ShearModulus), ("alpha", a.ThermalExpansionCoefficient),
                ("density", a.Density), ("fc", a.ConcreteCompression), ("fcred", a.ConcreteShearStrengthReduction), ("fy", a.MinimumYieldStress), ("fu", a.MinimumTensileStrength),
                ("metalred", a.MetalReductionFactor), ("metalres", a.MetalResistanceCalculationStrength), ("woodbend", a.WoodBendingStrength), ("woodgrade", a.WoodGrade),
                ("woodspecies", a.WoodSpecies), ("woodcpar", a.WoodParallelCompressionStrength), ("woodspar", a.WoodParallelShearStrength),
                ("woodcperp", a.WoodPerpendicularCompressionStrength), ("woodsperp", a.WoodPerpendicularShearStrength) };
            // Zero vectors, zero numbers and empty strings are left out, and Read turns a missing
            // key back into 0 or an empty string.
            return string.Concat(values.Select(kv => kv.Item2 is XYZ v ? (v.IsZeroLength() ? "" : $" {kv.Item1}={V(v)}")
                : kv.Item2 is double d ? (d == 0 ? "" : $" {kv.Item1}={N(d)}") : string.IsNullOrEmpty((string)kv.Item2) ? "" : $" {kv.Item1}={Q((string)kv.Item2)}"));
        }

        static string ParamLine(Parameter p)
        {
            // N keeps a '.' or an exponent, so 2.0 is written as 2.0 and SetParam reads it back as
            // a Double, not an Integer; ids get '#' and text is quoted.
            string value = p.Value is string s ? Q(s) : p.Value is ElementId id ? "#" + id : p.Value is double d ? N(d) : Convert.ToString(p.Value, Inv);
            return $"param {Q(p.Definition.Name)}={value}" + (p.IsShared ? $" guid={p.GUID}" : "");
        }

        public static void Write(Document doc, string path)
        {
            var lines = new List<string> { "# Model file of the Revit API stand-in (see ModelFile.cs): one element a line, lengths in feet." };
            var pi = doc.ProjectInformation;
            if (!doc.IsFamilyDocument)
                lines.Add($"Project name={Q(pi.Name)} number={Q(pi.Number)} address={Q(pi.Address)} author={Q(pi.Author)} building={Q(pi.BuildingName)} client={Q(pi.ClientName)} date={Q(pi.IssueDate)}"
                    + $" orgname={Q(pi.OrganizationName)} orgdesc={Q(pi.OrganizationDescription)} status={Q(pi.Status)} units={(doc.Units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId() == UnitTypeId.Feet ? "imperial" : "metric")}");
            var pos = doc.ActiveProjectLocation.Position;
            lines.Add($"Location ew={N(pos.EastWest)} ns={N(pos.NorthSouth)} elevation={N(pos.Elevation)} angle={N(pos.Angle)}");
            string FamilyParamLine(FamilyParameter fp) =>
                $"FamilyParam name={Q(fp.Definition.Name)} spec={(fp.StorageType == StorageType.String ? "text" : fp.Spec == SpecTypeId.Boolean.YesNo ? "yesno" : fp.StorageType == StorageType.Integer ? "int" : "length")} instance={(fp.IsInstance ? 1 : 0)}"
                    + (fp.Value == null ? "" : " value=" + (fp.Value is string s ? Q(s) : fp.Value is double d ? N(d) : Convert.ToString(fp.Value, Inv)));
            lines.AddRange(doc.FamilyManager.Parameters.Select(FamilyParamLine));
            foreach (var b in doc.ParameterBindings.Items)
                if (b.Key is ExternalDefinition def)
                    lines.Add($"Binding guid={def.GUID} name={Q(def.Name)} type={def.DataType} categories={string.Join(",", b.Value.Categories.Cast<Category>().Select(c => (BuiltInCategory)c.Id.Value))}");
            // The owner family first (a family file starts with it), then levels, materials, families and types
            // (which other lines name), then the rest in the order they were made.
            foreach (var e in doc.Elements.OrderBy(e => e == doc.OwnerFamily ? 0 : e is Level ? 1 : e is Material ? 2 : e is Family ? 3 : e is ElementType ? 4 : 5))
            {
                string line = ElementLine(e);
                if (line == null) continue;
                lines.Add(line);
                if (e is Family loaded && loaded != doc.OwnerFamily) lines.AddRange(loaded.InstanceParameters.Select(FamilyParamLine));
                // Only parameters with no Getter and a non-null value are written, as param lines
                // after the element's own line.
                lines.AddRange(e.Params.Where(p => p.Getter == null && p.Value != null).Select(ParamLine));
            }
            File.WriteAllLines(path, lines);
        }
    }
}
