// Stands in for the Revit API (RevitAPI.dll): the document (a list of elements read from and written to
// the stand-in's model file, see ModelFile.cs), transactions, failure handling and element collectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        internal readonly List<Element> Elements = new List<Element>();
        internal readonly List<FailureMessageAccessor> Failures = new List<FailureMessageAccessor>();
        internal Units Units = new Units(UnitSystem.Metric);
        internal readonly Structure.AnalyticalToPhysicalAssociationManager Associations = new Structure.AnalyticalToPhysicalAssociationManager();
        long nextId = 1;

        internal Document(Application application, bool isFamilyDocument)
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            Create = new Creation.Document(this);
            FamilyCreate = new Creation.FamilyItemFactory(this);
            FamilyManager = new FamilyManager(this);
            ProjectInformation = Add(new ProjectInfo());
            ActiveView = Add(new ViewPlan { Name = "Plan" });
            ActiveProjectLocation = Add(new ProjectLocation { Name = "Internal" });
        }

        public Application Application { get; }
        public string PathName { get; internal set; } = "";
        public string Title => PathName.Length > 0 ? Path.GetFileNameWithoutExtension(PathName) : "Project";
        public bool IsFamilyDocument { get; internal set; }
        public bool IsReadOnlyFile => PathName.Length > 0 && File.Exists(PathName) && new FileInfo(PathName).IsReadOnly;
        public bool IsModified { get; internal set; }
        /// <summary>True while a transaction is open.</summary>
        public bool IsModifiable => OpenTransactions > 0;
        internal int OpenTransactions;
        public Creation.Document Create { get; }
        public Creation.FamilyItemFactory FamilyCreate { get; }
        public FamilyManager FamilyManager { get; }
        /// <summary>In a family document: the family it defines (name and category come from the file).</summary>
        public Family OwnerFamily { get; internal set; }
        public Settings Settings { get; } = new Settings();
        public ProjectInfo ProjectInformation { get; internal set; }
        public ProjectLocation ActiveProjectLocation { get; }
        public View ActiveView { get; internal set; }
        public BindingMap ParameterBindings { get; } = new BindingMap();
        /// <summary>The ids the user has selected in this document (the UI's selection).</summary>
        internal List<ElementId> Selection = new List<ElementId>();

        public Element GetElement(ElementId id) => id == null ? null : Elements.FirstOrDefault(e => e.Id == id);
        public Units GetUnits() => Units;

        /// <summary>Puts the element into the document under the next free id.</summary>
        internal T Add<T>(T element, long id = 0) where T : Element
        {
            if (id <= 0) id = nextId;
            nextId = Math.Max(nextId, id + 1);
            element.Document = this;
            element.Id = new ElementId(id);
            if (element.UniqueId.Length == 0) element.UniqueId = Guid.NewGuid().ToString() + "-" + id.ToString("x8");
            Elements.Add(element);
            IsModified = true;
            return element;
        }

        /// <summary>Gives the elements made so far ids above maxId, so a model file's ids (up to maxId) stay free.</summary>
        internal void ReserveIds(long maxId)
        {
            nextId = Math.Max(nextId, maxId + 1);
            foreach (var e in Elements.Where(e => e.Id.Value <= maxId)) e.Id = new ElementId(nextId++);
        }

        /// <summary>Removes the elements and those standing on them; returns every id removed.</summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var removed = new List<ElementId>();
            var queue = new Queue<ElementId>(elementIds);
            while (queue.Count > 0)
            {
                var e = GetElement(queue.Dequeue());
                if (e == null) continue;
                Elements.Remove(e);
                removed.Add(e.Id);
                Associations.RemoveAssociation(e.Id);
                foreach (var hosted in Elements.Where(x => x.HostId == e.Id)) queue.Enqueue(hosted.Id);
            }
            IsModified |= removed.Count > 0;
            return removed;
        }
        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        /// <summary>
        /// Does nothing in this stub. Revit's Regenerate updates the model so that geometry and
        /// parameter values reflect the changes made so far.
        /// </summary>
        public void Regenerate() { }

        public ElementId GetDefaultElementTypeId(ElementTypeGroup group)
        {
            // Only WallType and FloorType have their own case here. Every other group falls
            // through to WallFoundationType, and the result is just the first element of that
            // class. Revit returns the document's default type for the group that was asked for.
            Type type = group == ElementTypeGroup.WallType ? typeof(WallType) : group == ElementTypeGroup.FloorType ? typeof(FloorType) : typeof(WallFoundationType);
            return Elements.FirstOrDefault(type.IsInstanceOfType)?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>Reads a family file (model file of a family document) into this document: its family and types.</summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            if (!File.Exists(filename)) return false;
            var familyDoc = ModelFile.Read(Application, filename);
            string name = Path.GetFileNameWithoutExtension(filename);
            if (Elements.OfType<Family>().Any(f => f.Name == name)) return false;
            family = familyDoc.OwnerFamily ?? new Family();
            familyDoc.Elements.Remove(family);
            family.Name = name;
            family.FileName = filename;
            family.InstanceParameters = familyDoc.FamilyManager.Parameters.Where(p => p.IsInstance).ToList();
            family.Profile = familyDoc.Elements.OfType<GenericForm>().FirstOrDefault(f => f is Sweep || f is SweptBlend)?.Loops.FirstOrDefault();
            Add(family);
            var symbols = familyDoc.Elements.OfType<FamilySymbol>().ToList();
            if (symbols.Count == 0) symbols.Add(new FamilySymbol { Name = name });
            foreach (var symbol in symbols)
            {
                familyDoc.Elements.Remove(symbol);
                symbol.UniqueId = "";
                symbol.FamilyId = family.Id;
                symbol.Bic = family.FamilyCategoryId;
                foreach (var p in familyDoc.FamilyManager.Parameters.Where(p => !p.IsInstance))
                    symbol.AddParameter(p.Definition.Name, p.StorageType, p.Value);
                Add(symbol);
            }
            return true;
        }

        /// <summary>The family's document: read again from the file it was loaded from, or a new one holding its types (named by that file).</summary>
        public Document EditFamily(Family family)
        {
            if (family.FileName != null && File.Exists(family.FileName))
            {
                var read = ModelFile.Read(Application, family.FileName);
                read.PathName = family.FileName;
                return read;
            }
            var doc = new Document(Application, true) { PathName = family.FileName ?? "" };
            doc.OwnerFamily = doc.Add((Family)family.Copy());
            foreach (var symbol in family.GetFamilySymbolIds().Select(GetElement)) doc.Add(symbol.Copy());
            return doc;
        }

        public void Save()
        {
            if (PathName.Length == 0) throw new Exceptions.InvalidOperationException("The document has never been saved.");
            ModelFile.Write(this, PathName);
            IsModified = false;
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !(options?.OverwriteExistingFile ?? false))
                throw new Exceptions.InvalidOperationException("The file already exists: " + filepath);
            ModelFile.Write(this, filepath);
            PathName = filepath;
            IsModified = false;
        }
        public void SaveAs(string filepath) => SaveAs(filepath, null);

        public bool Close(bool saveModified)
        {
            if (saveModified && IsModified && PathName.Length > 0) Save();
            Application.Documents.Remove(this);
            return true;
        }
        public bool Close() => Close(true);

        /// <summary>Draws the plan of the elements (location lines, outlines) into a PNG at options.FilePath.</summary>
        public void ExportImage(ImageExportOptions options)
        {
            var lines = Elements.SelectMany(e => e.PlanLines()).ToList();
            // Only PixelSize and FilePath are read. ZoomType, resolution, fit direction, export
            // range and file types are ignored, and the picture is always a PNG plan of the
            // elements. Revit honours those options when exporting views.
            int size = Math.Max(options.PixelSize, 16);
            using (var bmp = new Bitmap(size, size * 3 / 4))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                if (lines.Count > 0)
                {
                    var pts = lines.SelectMany(l => l).ToList();
                    double minX = pts.Min(p => p.X), maxY = pts.Max(p => p.Y);
                    double w = Math.Max(pts.Max(p => p.X) - minX, 1e-6), h = Math.Max(maxY - pts.Min(p => p.Y), 1e-6);
                    double scale = Math.Min((bmp.Width - 10) / w, (bmp.Height - 10) / h);
                    foreach (var l in lines)
                        g.DrawLines(Pens.Black, l.Select(p => new PointF((float)(5 + (p.X - minX) * scale), (float)(5 + (maxY - p.Y) * scale))).ToArray());
                }
                bmp.Save(options.FilePath, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void Dispose() { }
    }

    public class ElementSet : APIObject, IEnumerable
    {
        readonly List<Element> items = new List<Element>();
        public bool Insert(Element element) { if (items.Contains(element)) return false; items.Add(element); return true; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Settings : APIObject
    {
        public Categories Categories { get; } = new Categories();
    }

    public class SaveAsOptions : APIObject
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public class ImageExportOptions : APIObject
    {
        public ZoomFitType ZoomType { get; set; }
        public int PixelSize { get; set; } = 512;
        public ImageResolution ImageResolution { get; set; }
        public FitDirectionType FitDirection { get; set; }
        public ExportRange ExportRange { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public ImageFileType ShadowViewsFileType { get; set; }
        public string FilePath { get; set; }
    }

    // ---- transactions: each keeps the element list as it was at Start; RollBack puts it back ----

    public abstract class TransactionBase : IDisposable
    {
        readonly Document document;
        List<Element> snapshot;
        TransactionStatus status = TransactionStatus.Uninitialized;

        protected TransactionBase(Document document) { this.document = document; }

        public TransactionStatus GetStatus() => status;
        public bool HasStarted() => status != TransactionStatus.Uninitialized;
        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        protected TransactionStatus DoStart()
        {
            if (status != TransactionStatus.Uninitialized) throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            // The snapshot copies only the list of element references. A rollback therefore
            // removes added elements and restores deleted ones, but keeps any changes made to the
            // properties or parameters of elements that were already there. Revit undoes every
            // change made in the transaction.
            snapshot = document.Elements.ToList();
            document.Failures.Clear();
            // There is no check here for a transaction that is already open. Two Transactions can
            // run at once, and a SubTransaction can start with no Transaction around it. Revit
            // throws InvalidOperationException in both cases.
            document.OpenTransactions++;
            return status = TransactionStatus.Started;
        }

        protected TransactionStatus DoCommit(FailureHandlingOptions options)
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction is not active.");
            var preprocessor = options?.Preprocessor;
            if (preprocessor != null && document.Failures.Count > 0
                && preprocessor.PreprocessFailures(new FailuresAccessor(document)) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            document.Failures.Clear();
            document.OpenTransactions--;
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction is not active.");
            document.Elements.Clear();
            document.Elements.AddRange(snapshot);
            document.Failures.Clear();
            document.OpenTransactions--;
            return status = TransactionStatus.RolledBack;
        }

        /// <summary>Leaving a using block with the transaction still open rolls it back.</summary>
        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public class Transaction : TransactionBase
    {
        FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document) : base(document) { }
        public Transaction(Document document, string name) : base(document) { Name = name; }

        public string Name { get; private set; }
        public TransactionStatus Start() => DoStart();
        public TransactionStatus Start(string name) { Name = name; return DoStart(); }
        public TransactionStatus Commit() => DoCommit(failureHandlingOptions);
        public TransactionStatus Commit(FailureHandlingOptions options) => DoCommit(options);
        public FailureHandlingOptions GetFailureHandlingOptions() => failureHandlingOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => failureHandlingOptions = options;
    }

    public class SubTransaction : TransactionBase
    {
        public SubTransaction(Document document) : base(document) { }
        public TransactionStatus Start() => DoStart();
        public TransactionStatus Commit() => DoCommit(null);
    }

    // ---- failures ----

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor Preprocessor;
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { Preprocessor = preprocessor; return this; }
    }

    public class FailureDefinitionId
    {
        internal FailureDefinitionId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public override string ToString() => Guid.ToString();
    }

    /// <summary>A warning or error posted while a transaction ran.</summary>
    public class FailureMessageAccessor
    {
        readonly string description;
        readonly ICollection<ElementId> failing;
        internal FailureMessageAccessor(FailureSeverity severity, string description, ICollection<ElementId> failing)
        {
            Severity = severity; this.description = description; this.failing = failing;
        }
        internal FailureSeverity Severity { get; }
        public string GetDescriptionText() => description;
        /// <summary>
        /// Every warning gives the caption "Ignore" and every error gives "Delete Element(s)",
        /// whatever was posted. In Revit the caption comes from the failure's definition.
        /// </summary>
        public string GetDefaultResolutionCaption() => Severity == FailureSeverity.Warning ? "Ignore" : "Delete Element(s)";
        public ICollection<ElementId> GetFailingElementIds() => failing;
        /// <summary>
        /// Every message returns the same id, built from Guid.Empty, so failures cannot be told
        /// apart by definition. Revit returns the id of the failure that was posted.
        /// </summary>
        public FailureDefinitionId GetFailureDefinitionId() => new FailureDefinitionId(Guid.Empty);
        public FailureSeverity GetSeverity() => Severity;
    }

    public class FailuresAccessor
    {
        readonly Document document;
        internal FailuresAccessor(Document document) { this.document = document; }
        public IList<FailureMessageAccessor> GetFailureMessages() => document.Failures.ToList();
        public FailureSeverity GetSeverity() => document.Failures.Count == 0 ? FailureSeverity.None : document.Failures.Max(f => f.Severity);
        public void DeleteWarning(FailureMessageAccessor message) { if (message.Severity == FailureSeverity.Warning) document.Failures.Remove(message); }
    }

    // ---- collectors and filters ----

    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        readonly Type type;
        public ElementClassFilter(Type type) { this.type = type; }
        public override bool PassesFilter(Element element) => type.IsInstanceOfType(element);
    }

    public class ElementCategoryFilter : ElementFilter
    {
        readonly BuiltInCategory category;
        public ElementCategoryFilter(BuiltInCategory category) { this.category = category; }
        public override bool PassesFilter(Element element) => element.Bic == category;
    }

    public class ElementMulticategoryFilter : ElementFilter
    {
        readonly ICollection<ElementId> categoryIds;
        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) { this.categoryIds = categoryIds; }
        public override bool PassesFilter(Element element) => categoryIds.Any(id => id.Value == (long)element.Bic);
    }

    public class LogicalOrFilter : ElementFilter
    {
        readonly IList<ElementFilter> filters;
        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = filters; }
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public override bool PassesFilter(Element element) => filters.Any(f => f.PassesFilter(element));
    }

    public class LogicalAndFilter : ElementFilter
    {
        readonly IList<ElementFilter> filters;
        public LogicalAndFilter(IList<ElementFilter> filters) { this.filters = filters; }
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public override bool PassesFilter(Element element) => filters.All(f => f.PassesFilter(element));
    }

    /// <summary>
    /// Filters the document's elements; every narrowing call changes this collector and returns it.
    /// The document is read when the collector is enumerated.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        readonly Document document;
        readonly List<Func<Element, bool>> filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document) { this.document = document; }
        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            var ids = new HashSet<ElementId>(elementIds);
            filters.Add(e => ids.Contains(e.Id));
        }

        FilteredElementCollector Where(Func<Element, bool> filter) { filters.Add(filter); return this; }
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Bic == category);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);

        public IList<Element> ToElements() => this.ToList();

        /// <summary>
        /// With no filter applied, this returns every element in the document. Revit throws
        /// InvalidOperationException when a collector with no filter is enumerated or its
        /// ToElements is called. The document is read again on each enumeration, so elements added
        /// between two enumerations show up in the second.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => document.Elements.Where(e => filters.All(f => f(e))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
