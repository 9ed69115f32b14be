// Stands in for the Revit API (RevitAPI.dll): the application (opens and makes documents, reads the shared
// parameter file), the creation factories, the API's exceptions, and the namespaces the add-in only imports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Structure;

[assembly: InternalsVisibleTo("RevitAPIUI")]

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        internal readonly List<Document> Documents = new List<Document>();
        /// <summary>The document the user works in (the host's UI shows it); null when none is open.</summary>
        internal Document ActiveDocument => Documents.Contains(active) ? active : null;
        internal Document active;

        public Creation.Application Create { get; } = new Creation.Application();
        /// <summary>A model file used as the start of new projects (DefaultTemplate.model beside this assembly); none means an empty project.</summary>
        public string DefaultProjectTemplate { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "DefaultTemplate.model");
        public string SharedParametersFilename { get; set; } = "";

        public Document OpenDocumentFile(string modelPathName)
        {
            var doc = ModelFile.Read(this, modelPathName);
            doc.PathName = modelPathName;
            doc.IsModified = false;
            Documents.Add(doc);
            return doc;
        }

        /// <summary>A new project: the template's elements (if a template is given), not yet saved anywhere.</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            var doc = string.IsNullOrEmpty(templateFileName) ? new Document(this, false) : ModelFile.Read(this, templateFileName);
            doc.IsFamilyDocument = false;
            Documents.Add(doc);
            return doc;
        }

        /// <summary>A new family document from a family template (a model file); the template must exist.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            if (!File.Exists(templateFileName)) throw new Exceptions.ArgumentException("The family template does not exist: " + templateFileName);
            var doc = ModelFile.Read(this, templateFileName);
            doc.IsFamilyDocument = true;
            if (doc.OwnerFamily == null) doc.OwnerFamily = doc.Add(new Family());
            Documents.Add(doc);
            return doc;
        }

        public DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
        public Options NewGeometryOptions() => new Options();
        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray curves) => new CurveLoopsProfile(curves);
    }

    public class ItemFactoryBase
    {
        protected readonly DB.Document Doc;
        internal ItemFactoryBase(DB.Document document) { Doc = document; }

        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane) =>
            Doc.Add(new ModelCurve { GeometryCurve = geometryCurve, SketchPlane = sketchPlane });

        public ModelCurveArray NewModelCurveArray(CurveArray geometryCurveArray, SketchPlane sketchPlane)
        {
            var result = new ModelCurveArray();
            foreach (Curve c in geometryCurveArray) result.Items.Add(NewModelCurve(c, sketchPlane));
            return result;
        }

        /// <summary>A rectangular opening in a wall between two diagonal corners.</summary>
        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd)
        {
            XYZ a = pntStart, c = pntEnd, b = new XYZ(c.X, c.Y, a.Z), d = new XYZ(a.X, a.Y, c.Z);
            var boundary = new CurveArray();
            foreach (var (p, q) in new[] { (a, b), (b, c), (c, d), (d, a) }) boundary.Append(Line.CreateBound(p, q));
            return NewOpening(wall, boundary, true);
        }

        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace) =>
            Doc.Add(new Opening { HostId = hostElement.Id, Boundary = profile, LevelId = hostElement.LevelId });
    }

    public class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }

        FamilyInstance Place(FamilySymbol symbol, Level level, StructuralType structuralType, Location location)
        {
            var fi = new FamilyInstance(symbol, structuralType, level) { Location = location };
            return Doc.Add(fi);
        }

        /// <summary>A beam (or slanted column, brace) along the curve.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            var fi = Place(symbol, level, structuralType, new LocationCurve(curve));
            if (structuralType == StructuralType.Column)
            {
                fi.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).Set(curve.GetEndPoint(0).Z - (level?.Elevation ?? 0));
                fi.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM).Set(curve.GetEndPoint(1).Z - (level?.Elevation ?? 0));
                fi.AddParameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM, StorageType.Integer, 1);
            }
            return fi;
        }

        /// <summary>A column (from the level up by the default height) or footing at the point.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            var fi = Place(symbol, level, structuralType, new LocationPoint(location));
            if (structuralType == StructuralType.Column && level != null)
                fi.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).Set(location.Z - level.Elevation);
            return fi;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            var level = Doc.Elements.OfType<Level>().OrderBy(l => Math.Abs(l.Elevation - location.Z)).FirstOrDefault();
            return Place(symbol, level, structuralType, new LocationPoint(location));
        }
    }

    /// <summary>The forms of a family document (extrusions, sweeps); each keeps the loops it extrudes.</summary>
    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }

        static List<CurveLoop> Loops(CurveArrArray profile) =>
            profile.Cast<CurveArray>().Select(a => CurveLoop.Create(a.Cast<Curve>().ToList())).ToList();

        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            var sketch = Doc.Add(new Sketch { Profile = profile, SketchPlane = sketchPlane });
            var normal = sketchPlane?.GetPlane()?.Normal ?? XYZ.BasisZ;
            return Doc.Add(new Extrusion { Sketch = sketch, Loops = Loops(profile), Direction = end < 0 ? normal.Negate() : normal, Distance = Math.Abs(end) });
        }

        /// <summary>A form extruding the closed loop of the referenced curves by the direction vector.</summary>
        public GenericForm NewExtrusionForm(bool isSolid, ReferenceArray profile, XYZ direction)
        {
            var loop = CurveLoop.Create(profile.Items.Select(r => r.GeometryObject).OfType<Curve>().ToList());
            return Doc.Add(new Extrusion { Loops = new List<CurveLoop> { loop }, Direction = direction, Distance = direction.GetLength() });
        }

        /// <summary>The profile swept along the path (a straight path: the profile's loops extruded along it).</summary>
        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            Curve along = path[profileLocationCurveIndex];
            var profileSketch = Doc.Add(new Sketch { Profile = (profile as CurveLoopsProfile)?.Profile ?? new CurveArrArray(), SketchPlane = pathPlane });
            return Doc.Add(new Sweep { ProfileSketch = profileSketch, Path = along, Loops = Loops(profileSketch.Profile),
                Direction = along.GetEndPoint(1) - along.GetEndPoint(0), Distance = along.Length });
        }

        public SweptBlend NewSweptBlend(bool isSolid, Curve path, SketchPlane pathPlane, CurveLoopsProfile bottomProfile, CurveLoopsProfile topProfile) =>
            Doc.Add(new SweptBlend { Path = path, BottomProfile = bottomProfile, TopProfile = topProfile, Loops = Loops(bottomProfile.Profile),
                Direction = path.GetEndPoint(1) - path.GetEndPoint(0), Distance = path.Length });
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    /// <summary>How the host runs an external command's changes (the stand-in host always lets the command open its own transactions).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

// Namespaces the add-in imports without naming a type of them.
namespace Autodesk.Revit.DB.Analysis { internal static class Namespace { } }
namespace Autodesk.Revit.DB.Architecture { internal static class Namespace { } }
namespace Autodesk.Revit.DB.ExtensibleStorage { internal static class Namespace { } }
namespace Autodesk.Revit.DB.Plumbing { internal static class Namespace { } }
namespace Autodesk.Revit.DB.Electrical { internal static class Namespace { } }
