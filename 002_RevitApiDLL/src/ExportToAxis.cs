/*
 * Turns the structural content of an open Revit document into a sectioned binary export file. The
 * file is either saved to a chosen path or written to a temporary file and handed to a model
 * builder for import. Each constructor runs Setup, which captures the command objects, levels and
 * point list, and expands the current selection through analytical associations and groups. Export
 * then drives a fixed sequence: collect elements and supports by category, wrap each element in an
 * ExportData model filtered by selection, store points, resolve beam and column sections, check
 * materials, then write. The section and material dialogs can stop the run and record why in
 * ExportStatus, and the form receives progress counts throughout.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis;
using RevitApiDLL.SectionAnalysis.Data;
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RevitApiDLL
{
    public class ExportToAxis
    {
        #region Enums

        /// <summary>
        /// Section tags for the file. SaveToFile writes their ordinal values as plain integer
        /// literals, header 0 through loads 5, so reordering these members would no longer match
        /// the numbers written there.
        /// </summary>
        private enum EFileSection
        {
            efsHeader,
            efsPoints,
            efsLevels,
            efsStructuralModels,
            efsSupports,
            efsLoads
        }

        /// <summary>
        /// Source marker for the header. SaveToFile writes 0, the ordinal of efsRevit, as a
        /// literal.
        /// </summary>
        private enum EFileSource
        {
            efsRevit,
            efsTekla
        }

        #endregion

        /// <summary>
        /// Written into the header and passed to every WriteToStream and WriteData call, so nested
        /// writers see major version 15 (c_FileVersion) and minor version 1.
        /// </summary>
        public VersionRec VersionInfo = new VersionRec
        {
            MajorVersion = c_FileVersion,
            MinorVersion = 1
        };

        #region Fields

        
        /// <summary>
        /// Format major version. It is also written as a separate integer right after the header
        /// tag, before VersionInfo.
        /// </summary>
        private const int c_FileVersion = 15;

        /// <summary>
        /// Messages for categories, supports or elements that produced nothing exportable.
        /// GetElements, AddElement, GetStaticalModels and the public AddError all append to it.
        /// </summary>
        private readonly ArrayList _errors = new ArrayList();

        /// <summary>
        /// When false, GetElements returns right after the category loop, so no linear, surface or
        /// nodal supports are collected.
        /// </summary>
        public bool ExportSupportsToo = true;

        /// <summary>
        /// Read only in Export, where it creates the three load wrapper lists and fills
        /// LoadCaseCategories. The load elements themselves are still collected only when OST_Loads
        /// is among the export categories.
        /// </summary>
        public bool ExportLoadsToo = true;

        /// <summary>
        /// Rebuilt by FillExportables during Setup. It includes load-case and single-load
        /// categories that GetElements has no case for, so passing those to Export throws.
        /// </summary>
        public List<BuiltInCategory> Exportables;
        public List<Category> LoadCaseCategories = new List<Category>();
        // loadcases for load items


        public bool FileSaving { get; private set; }

        /// <summary>
        /// Defaults to a file in the ApplicationData subfolder, but Setup clears it to an empty
        /// string. Only the filename constructor and the temporary path chosen in Export set it
        /// again.
        /// </summary>
        public string FileName { get; private set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"ElroLia\test.rae");

        /// <summary>
        /// Categories requested by the last Export call; GetElements switches over them in order.
        /// </summary>
        private BuiltInCategory[] _exportCategories;

        /// <summary>
        /// Tolerance handed to the Vector3List when Setup creates Points. Changing it afterwards
        /// does not affect the list that already exists.
        /// </summary>
        public double Epsilon;

        /// <summary>
        /// Assigned only where Export stops early or the builder import fails: the section dialog
        /// is cancelled, the material dialog is cancelled, saving fails, or the builder reports an
        /// error.
        /// </summary>
        public ExportResult ExportStatus;
        public MyMainForm Form;

        /// <summary>
        /// Each element set is filled by its Get* collector and read by GetStaticalModels. A set
        /// stays null when its category was not requested, and GetStaticalModels then skips it.
        /// </summary>
        private IEnumerable<Element> _walls;

        private IEnumerable<Element> _floors;

        private IEnumerable<Element> _roofs;

        private IEnumerable<Element> _ramps;

        private IEnumerable<Element> _columns;

        private IEnumerable<Element> _beams;

        private IEnumerable<Element> _trusses;

        private IEnumerable<Element> _nodalSupports;

        /// <summary>
        /// Continuous footings found under the collected walls. Each wrapper carries the footing
        /// element that AddElement checks against the selection.
        /// </summary>
        private IEnumerable<ContFootingWrapper> _linearSupports;

        private IEnumerable<Element> _surfaceSupports;

        private IEnumerable<Element> _loads;

        /// <summary>
        /// Load cases and combinations are collected only when GetLoads finds at least one point,
        /// line or area load. Otherwise they stay null and none are wrapped.
        /// </summary>
        private IEnumerable<Element> _loadCases;

        private IEnumerable<Element> _loadCombinations;


        /// <summary>
        /// Both JSON paths sit in the same ApplicationData subfolder that Setup creates.
        /// </summary>
        public static string SectionRecognitionDbFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "ElroLia\\SectRecognition.json");

        public static string MaterialRecognitionDbFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "ElroLia\\MaterialRecognition.json");
        
        public SectionAnalysis.Data.SectionDataBase SectionDb = new SectionAnalysis.Data.SectionDataBase();

        /// <summary>
        /// Every model AddElement accepted, in collection order. SaveToFile writes them in this
        /// order and gives supports a different record tag from other models.
        /// </summary>
        public List<ExportData> StaticalModels;

        /// <summary>
        /// Source of GetApplication; set once in Setup.
        /// </summary>
        private Autodesk.Revit.UI.ExternalCommandData _commandData;

        /// <summary>
        /// Ids selected at Setup time, after analytical elements are replaced by their physical
        /// counterparts and group members are added.
        /// </summary>
        private ICollection<ElementId> _selection;
        /// <summary>
        /// True only when the form asks for selected elements and the selection is not empty. It is
        /// also written into the file header.
        /// </summary>
        private bool _hasSelection;

        /// <summary>
        /// When true at save time, SaveToFile first injects workflow parameters and ids. It becomes
        /// false if that injection fails, and its final value is written to the header.
        /// </summary>
        public bool WorkFlowCompatible;
        private WorkFlow _workFlow;

        /// <summary>
        /// Levels read in Setup and written out as the levels section.
        /// </summary>
        private List<Level> _levels;


        /// <summary>
        /// Created fresh by Export when ExportLoadsToo is set. GetStaticalModels appends to these
        /// lists, and SaveToFile writes combinations, then cases, then loads.
        /// </summary>
        public List<LoadAction> LoadWrappers;
        public List<LoadCase> LoadCaseWrappers;

        public List<LoadCombination> LoadCombWrappers;
        /// <summary>
        /// Shared point list that StorePoints fills through each ElementData; written as the points
        /// section.
        /// </summary>
        public Vector3List Points;
        public Command CommandInterFace;
        public Autodesk.Revit.UI.UIDocument ActiveDocument;
        public REX.ContentGenerator.Converters.RVTFamilyConverter RexSectionConverter;
        public RevitApiDLL.SectionAnalysis.Data.SavedSectionRecognitionData SectionRecognitionUserPrefs;
        public MaterialRecognitionData MaterialRecognitionUserPrefs;

        /// <summary>
        /// Only written as a flag in the file header here.
        /// </summary>
        public bool UseRevitAnalyticalLines;
        #endregion

        /// <summary>
        /// Debug channel that records stream positions between sections and any exception a model
        /// writer throws.
        /// </summary>
        private Logger Log = Logger.GetChannel("ExportToAxis", eLogLevel.Debug);

        /// <summary>
        /// Gives elements in the workflow categories an id by writing a new GUID string into their
        /// shared workflow parameter. It only writes where that parameter exists, is writable, is
        /// shared and is still empty, so existing ids are never replaced. The transaction commits
        /// and the document is saved only if at least one Set succeeded; otherwise, or on any
        /// exception, it is rolled back.
        /// </summary>
        private void InjectWorkFlowIDs()
        {
            // The elements come from the workflow's own category list, not from _exportCategories.
            FilteredElementCollector steels = Utils.GetStructuralElements(ActiveDocument.Document, _workFlow.WorkFlowCategories.ToArray());
            Guid axisguid = new Guid(StringConst.workFlowParameterGuid);

            bool setsomething = false;
            Transaction tr = new Transaction(ActiveDocument.Document);

            try
            {
                tr.Start("Injecting workflow parameters");
                foreach (var steel in steels)
                {
                    var p = steel.get_Parameter(axisguid);
                    if (p != null && !p.IsReadOnly && p.IsShared)
                    {
                        string g = p.AsString();

                        if (string.IsNullOrEmpty(g))
                        {
                            // Set is evaluated before the flag, so every empty parameter gets
                            // written. With the operands swapped, the short-circuit would skip Set
                            // once the flag became true.
                            setsomething = p.Set(Guid.NewGuid().ToString()) || setsomething;
                        }
                    }
                }
                if (setsomething)
                {
                    tr.Commit();
                    GetApplication().ActiveUIDocument.Document.Save();
                }
                else
                {
                    tr.RollBack();
                }

            }
            catch
            {
                tr.RollBack();
            }
        }
        
        /// <summary>
        /// Appends a message to the same list that GetElements and AddElement use.
        /// </summary>
        public void AddError(string s)
        {
            _errors.Add(s);
        }

        public UIApplication GetApplication()
        {
            return _commandData.Application;
        }

        /// <summary>
        /// Filled by GetProjectData just before the header is written, and serialized into that
        /// header.
        /// </summary>
        internal ProjectInfo ProjectData;

        /// <summary>
        /// Fills ProjectData with a length scale in millimetres per displayed length unit, the
        /// non-null project information strings, and a preview image path. For example, a project
        /// whose length format is meters gets LengthScale 1000. Any unit not listed, such as
        /// inches, falls back to 1 like millimetres.
        /// </summary>
        private void GetProjectData()
        {
            Autodesk.Revit.DB.ProjectInfo info = ActiveDocument.Document.ProjectInformation;
            Autodesk.Revit.DB.Units units = ActiveDocument.Document.GetUnits();
            Autodesk.Revit.DB.FormatOptions lengthOptions = units.GetFormatOptions(SpecTypeId.Length);

            if (lengthOptions.GetUnitTypeId() == UnitTypeId.Millimeters)
            {
                ProjectData.LengthScale = 1;
            }
            else if (lengthOptions.GetUnitTypeId() == UnitTypeId.Centimeters)
            {
                ProjectData.LengthScale = 10;
            }
            else if (lengthOptions.GetUnitTypeId() == UnitTypeId.Decimeters)
            {
                ProjectData.LengthScale = 100;    //100.0
            }
            else if (lengthOptions.GetUnitTypeId() == UnitTypeId.Meters)
            {
                ProjectData.LengthScale = 1000;   //1000.0
            }
            else if (lengthOptions.GetUnitTypeId() == UnitTypeId.Feet)
            {
                // Feet use the MathUtils feet-to-millimetre constant rather than a literal.
                ProjectData.LengthScale = MathUtils.c_FeetToMm;
            }
            else
            {
                ProjectData.LengthScale = 1;
            }

            // Reading these properties can throw InvalidOperationException, which the catch
            // swallows. Fields assigned before the throw keep their new values, and the rest keep
            // whatever ProjectData already held.
            try
            {
                if (info.Address != null)
                {
                    ProjectData.Address = info.Address;
                }

                if (info.Author != null)
                {
                    ProjectData.Author = info.Author;
                }

                if (info.BuildingName != null)
                {
                    ProjectData.BuildingName = info.BuildingName;
                }

                if (info.ClientName != null)
                {
                    ProjectData.ClientName = info.ClientName;
                }

                if (info.IssueDate != null)
                {
                    ProjectData.IssueDate = info.IssueDate;
                }

                if (info.OrganizationDescription != null)
                {
                    ProjectData.OrganizationDescription = info.OrganizationDescription;
                }

                if (info.OrganizationName != null)
                {
                    ProjectData.OrganizationName = info.OrganizationName;
                }

                if (info.Status != null)
                {
                    ProjectData.Status = info.Status;
                }

                if (info.Number != null)
                {
                    ProjectData.Number = info.Number;
                }
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
            }

            string tempPath = Path.Combine(Path.GetTempPath(), "Revit_ElroLia_Export");
            Directory.CreateDirectory(tempPath);

            // A random file name without extension in a fixed temp subfolder. ExportToImage swaps
            // in .png through the ref parameter.
            ProjectData.PreviewPath = Path.Combine(tempPath, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));

            // On failure the path is cleared, so the header carries an empty preview path rather
            // than a path that has no image behind it.
            if (ExportToImage(ActiveDocument.Document, ref ProjectData.PreviewPath) != Autodesk.Revit.UI.Result.Succeeded)
            {
                ProjectData.PreviewPath = "";
            }
        }

        /// <summary>
        /// Exports the current view as a PNG at 640 pixels wide. The transaction is only there to
        /// satisfy the API and is rolled back, so nothing is left in the document. An image that
        /// cannot be exported gives Failed, and the caller then clears the preview path.
        /// </summary>
        private static Autodesk.Revit.UI.Result ExportToImage(Document doc, ref string fileName)
        {
            using (Transaction transaction = new Transaction(doc))
            {
                transaction.Start("Export Image");
                // The extension is changed before FilePath is set, so the caller's ref string and
                // the export options name the same .png path.
                fileName = Path.ChangeExtension(fileName, "png");

                ImageExportOptions imageExportOptions = new ImageExportOptions
                {
                    ZoomType = ZoomFitType.FitToPage,
                    PixelSize = 640,
                    ImageResolution = ImageResolution.DPI_600,
                    FitDirection = FitDirectionType.Horizontal,
                    ExportRange = ExportRange.CurrentView,
                    HLRandWFViewsFileType = ImageFileType.PNG,
                    FilePath = fileName,
                    ShadowViewsFileType = ImageFileType.PNG
                };

                try
                {
                    doc.ExportImage(imageExportOptions);
                }
                catch (Exception)
                {
                    return Autodesk.Revit.UI.Result.Failed;
                }
                transaction.RollBack();

                return Autodesk.Revit.UI.Result.Succeeded;
            }
        }

        /// <summary>
        /// Shared constructor work: stores the command objects, turns saving off with an empty
        /// FileName, reads levels, and creates Points with the current Epsilon. It also makes sure
        /// the ApplicationData subfolder exists, then captures and expands the selection. Epsilon
        /// must be set before this runs, and both constructors do that.
        /// </summary>
        private void Setup(Autodesk.Revit.UI.ExternalCommandData command, Command revitCommandIntf, UIDocument document)
        {
            _commandData = command;
            CommandInterFace = revitCommandIntf;
            ActiveDocument = document;
            FileSaving = false;
            FileName = "";

            _levels = RevitDocumentExtension.ElroLia_GetLevels(ActiveDocument.Document);

            Points = new Vector3List(Epsilon);

            string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            dir = Path.Combine(dir, "ElroLia");

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
           
            FillExportables();

            // _selection is the collection returned here; the loops below add to it and remove
            // from it directly.
            _selection = ActiveDocument.Selection.GetElementIds();

            //convert selected AnalyticalLines to their counterparts
            var asspmanager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(ActiveDocument.Document);
            // Selected analytical elements are swapped for the physical elements associated with
            // them, because AddElement filters by the ids of physical elements.
            if (asspmanager != null)
            {
                var analyticallines = _selection.Select(
                    a => { return ActiveDocument.Document.GetElement(a); }
                    ).OfType<AnalyticalElement>();

                // ToArray materializes the lazy query over _selection first. Enumerating that
                // query while adding and removing ids would modify the collection being iterated
                // and throw.
                foreach (var al in analyticallines.ToArray())//remove analytical lines, they will be replaced with their associates
                {
                    foreach (var id in asspmanager.GetAssociatedElementIds(al.Id))
                        _selection.Add(id);
                    _selection.Remove(al.Id);
                }
            }
            //convert groups,
            var groups = _selection.Select(
                    a => { return ActiveDocument.Document.GetElement(a); }
                    ).OfType<Group>();

            // Group members are added, but the group id itself stays in the selection. Nested
            // groups are expanded one level only, because the query was materialized before any
            // members were added.
            foreach (var r in groups.ToArray())
            {
                foreach (var c in r.GetMemberIds())
                    _selection.Add(c);
            }


            MaterialRecognitionUserPrefs = new MaterialRecognitionData();



            // Created with this exporter. SaveToFile uses it for parameter injection, GUID output
            // and restoring the shared parameter file.
            _workFlow = new WorkFlow(this, null);
        }


        /// <summary>
        /// Creates an exporter that does not save to a file. FileSaving stays false, so Export
        /// hands the result to the model builder through a temporary file.
        /// </summary>
        public ExportToAxis(Autodesk.Revit.UI.ExternalCommandData command, Command revitCommandIntf, UIDocument document, double epsilon,
            bool useRevitLines, MyMainForm form, bool workFlowCompatible)
        {
            Form = form;
            Epsilon = epsilon;
            UseRevitAnalyticalLines = useRevitLines;
            WorkFlowCompatible = workFlowCompatible;
            Setup(command, revitCommandIntf, document);
        }

        /// <summary>
        /// Creates an exporter that saves to filename. FileSaving and FileName are set after Setup
        /// because Setup resets both.
        /// </summary>
        public ExportToAxis(Autodesk.Revit.UI.ExternalCommandData command, Command revitCommandIntf, UIDocument document, string filename,
            double epsilon, bool useRevitLines, MyMainForm form, bool workFlowCompatible)
        {
            Form = form;
            Epsilon = epsilon;
            UseRevitAnalyticalLines = useRevitLines;
            Setup(command, revitCommandIntf, document);
            FileSaving = true;
            WorkFlowCompatible = workFlowCompatible;
            FileName = filename;
        }
        /// <summary>
        /// Rebuilds the full category list this exporter knows about; GetElements handles only some
        /// of these categories.
        /// </summary>
        private void FillExportables()
        {
            Exportables = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Roofs,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Ramps,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralTruss,
                BuiltInCategory.OST_Loads,
                BuiltInCategory.OST_PointLoads,
                BuiltInCategory.OST_LineLoads,
                BuiltInCategory.OST_AreaLoads,
                BuiltInCategory.OST_LoadCases,
                BuiltInCategory.OST_LoadCasesAccidental,
                BuiltInCategory.OST_LoadCasesDead,
                BuiltInCategory.OST_LoadCasesLive,
                BuiltInCategory.OST_LoadCasesRoofLive,
                BuiltInCategory.OST_LoadCasesSeismic,
                BuiltInCategory.OST_LoadCasesSnow,
                BuiltInCategory.OST_LoadCasesTemperature,
                BuiltInCategory.OST_LoadCasesWind
            };
        }

        /// <summary>
        /// Appends every subcategory of the load-cases category to the given list. The list is not
        /// cleared first, so its earlier contents remain.
        /// </summary>
        private void GetLoadCaseCategories(ref List<Category> loadCaseCategories)
        {
            Categories categories = ActiveDocument.Document.Settings.Categories;
            var loadCases = categories[BuiltInCategory.OST_LoadCases];
            var loadcats = loadCases.SubCategories;
            var fe = loadcats.GetEnumerator();
            fe.Reset();
            while (fe.MoveNext())
            {
                var cat = fe.Current as Category;
                if (cat != null)
                    loadCaseCategories.Add(cat);
            }
        }

        /// <summary>
        /// Linear search of LoadCaseWrappers for the wrapper whose Revit load case has this id. It
        /// returns that position and sets lc, or returns -1 and leaves lc untouched when nothing
        /// matches. Wrappers whose FElem is not a load case never match. LoadCaseWrappers must
        /// already exist, which Export ensures only when ExportLoadsToo is set.
        /// </summary>
        public int IndexOfLoadCase(ElementId id, ref LoadCase lc)
        {
            int ind = 0;
            foreach (var wr in LoadCaseWrappers)
            {
                if ((wr.FElem is Autodesk.Revit.DB.Structure.LoadCase tsr && tsr.Id.Equals(id)) == true)
                {
                    lc = wr;
                    return ind;
                }
                ind++;
            }
            return -1;
        }
        /// <summary>
        /// Same search by exact, case-sensitive name; with duplicate names the first wrapper wins.
        /// </summary>
        public int IndexOfLoadCaseName(string name, ref LoadCase lc)
        {
            int ind = 0;
            foreach (var wr in LoadCaseWrappers)
            {
                if ((wr.FElem is Autodesk.Revit.DB.Structure.LoadCase tsr && tsr.Name == name) == true)
                {
                    lc = wr;
                    return ind;
                }
                ind++;
            }
            return -1;
        }

        #region GetStructuralElements

        /// <summary>
        /// Each Get* collector replaces its field with an array snapshot of the structural elements
        /// in one category and reports whether any were found. ToArray never yields null, so the
        /// result depends only on Any.
        /// </summary>
        private bool GetWalls()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_Walls });

            _walls = elems.ToArray();

            return _walls != null && _walls.Any();
        }

        private bool GetFloors()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_Floors });

            _floors = elems.ToArray();

            return _floors != null && _floors.Any();
        }
        /// <summary>
        /// Handles OST_StructuralFoundation by merging foundation elements into _floors, so support
        /// detection later sees footings and slabs together. Without foundations it only makes sure
        /// floors are loaded and reports whether any exist. With foundations it loads floors if
        /// needed, appends the foundations and always returns true; for example, 3 floors and 2
        /// foundations give five elements. If OST_Floors is processed after this, GetFloors
        /// replaces _floors and the foundations drop out.
        /// </summary>
        private bool GetStructFloors()
        {

            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_StructuralFoundation });

            var fl = elems.ToArray();


            if (!fl.Any())
            {
                if (_floors == null)
                    GetFloors();
                return _floors != null && _floors.Any();
            }

            if (_floors != null)
            {
                var result = _floors.Concat(fl);

                _floors = result;
            }
            else
            {
                if (_floors == null)
                    GetFloors();

                if (_floors != null)
                {
                    var result = _floors.Concat(fl);
                    _floors = result;
                }
                else
                {
                    _floors = fl;
                }

            }
            return true;
        }

        private bool GetRoofs()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_Roofs });

            _roofs = elems.ToArray();

            return _roofs != null && _roofs.Any();
        }

        private bool GetRamps()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_Ramps });

            _ramps = elems.ToArray();

            return _ramps != null && _ramps.Any();
        }

        private bool GetColumns()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_StructuralColumns });

            _columns = elems.ToArray();

            return _columns != null && _columns.Any();
        }

        private bool GetBeams()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_StructuralFraming });

            _beams = elems.ToArray();

            return _beams != null && _beams.Any();
        }

        private bool GetTrusses()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_StructuralTruss });

            _trusses = elems.ToArray();

            return _trusses != null && _trusses.Any();
        }

        /// <summary>
        /// The first call takes every structural foundation element. Later calls append only those
        /// that Contains reports as absent, so footings already placed by GetSurfaceOrNodalSupports
        /// are not added twice.
        /// </summary>
        private bool GetNodalSupports()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_StructuralFoundation });

            if (_nodalSupports == null)
            {
                _nodalSupports = elems.ToArray();
            }
            else
            {
                var elements = elems.ToList();
                var supports = elements.Where(element => !_nodalSupports.Contains(element)).ToList();
                _nodalSupports = _nodalSupports.Concat(supports);
            }


            return _nodalSupports != null && _nodalSupports.Any();
        }

        /// <summary>
        /// Needs _walls from GetWalls; without walls it reports no linear supports even when
        /// footings exist. It collects the footings that each wall's GetConnectingFoundations
        /// returns and skips walls that return null.
        /// </summary>
        private bool GetLinearSupports()
        {
            if (_walls == null)
                return false;

            var Footings = new List<ContFootingWrapper>();
            foreach (var wall in _walls)
            {
                var footings = wall.GetConnectingFoundations();
                if (footings != null)
                    Footings.AddRange(footings);
            }
            _linearSupports = Footings.ToArray();
            return _linearSupports != null && _linearSupports.Any();
        }

        /// <summary>
        /// Splits _floors into supports. A Floor whose type is a foundation slab becomes a surface
        /// support, other Floors are skipped, and a family instance whose structural type is
        /// Footing becomes a nodal support. _nodalSupports is then replaced by those footings, and
        /// GetNodalSupports appends the remaining structural foundation elements. Family instances
        /// reach _floors only through GetStructFloors.
        /// </summary>
        private bool GetSurfaceOrNodalSupports()
        {
            var foundations = new List<Element>();
            var nodalSupports = new List<Element>();

            if (_floors == null || !_floors.Any())
                return false;

            foreach (Element floorelem in _floors)
            {
                if (floorelem is Floor fl)
                {
                    Element type = ActiveDocument.Document.GetElement(fl.GetTypeId());
                    if (type is FloorType f && f.IsFoundationSlab)
                    {
                        foundations.Add(fl);
                    }
                    continue;
                }
                var fi = floorelem as FamilyInstance;
                if (fi != null)
                {
                    if(fi.StructuralType == StructuralType.Footing)
                        nodalSupports.Add(fi);
                }
                
            }

            _surfaceSupports = foundations.ToArray();
            _nodalSupports = nodalSupports.ToArray();

            GetNodalSupports();

            return (_surfaceSupports != null && _surfaceSupports.Any()) ||
                   (_nodalSupports != null && _nodalSupports.Any());
        }

        /// <summary>
        /// Gathers point, line and area loads into one sequence. Load cases, and the OST_Loads
        /// elements stored as _loadCombinations, are collected only when at least one load exists.
        /// </summary>
        private bool GetLoads()
        {
            FilteredElementCollector elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_PointLoads });

            _loads = elems.ToArray();

            elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_LineLoads });

            _loads = _loads.Concat(elems.ToArray());

            elems = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_AreaLoads });

            _loads = _loads.Concat(elems.ToArray());

            bool res = _loads != null && _loads.Any();

            if (!res)
                return false;


            _loadCases = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_LoadCases });

            _loadCombinations = Utils.GetStructuralElements(ActiveDocument.Document, new[] { BuiltInCategory.OST_Loads });

            return true;
        }

        #endregion

        /// <summary>
        /// Lets each ElementData add its points to the shared Points list; other model types add
        /// nothing here. It must run after GetStaticalModels and before SaveToFile writes the
        /// points section.
        /// </summary>
        private void StorePoints()
        {
            Form.ResetActualProgress(StaticalModels.Count);

            foreach (ExportData statmodel in StaticalModels)
            {
                if (statmodel is ElementData elementData)
                {
                    elementData.StorePoints();
                }
                Form.IncActualProgress();
            }
        }

        /// <summary>
        /// Resolves a section for each beam or column family instance. A type with a saved
        /// non-automatic choice reuses that choice; otherwise the section is analyzed from the
        /// family. Analyzed elements always go to the section dialog, while saved choices that
        /// failed recognition are shown only when nothing was analyzed. Returns true when no dialog
        /// is needed or the user confirms, and false with ExportStatus set when cancelled.
        /// </summary>
        private bool GetSectionData()
        {
            Form.ResetActualProgress(StaticalModels.Count);

            SectionSetting frm = new SectionSetting(CommandInterFace, SectionSetting.FormType.ExportTime);

            SectionRecognitionUserPrefs = new SectionAnalysis.Data.SavedSectionRecognitionData();

            frm.SectionRecognitionData = SectionRecognitionUserPrefs;

            bool needsDialog = false;
            bool needsDialog4Failures = false;
            List<LinearElementData> _linEList4Failures = new List<LinearElementData>();
            foreach (ExportData exportData in StaticalModels)
            {
                if (exportData is ElementData elementData)
                {
                    if (elementData is {} && (elementData is BeamData || elementData is ColumnData))
                    {
                        if (elementData.FElem is FamilyInstance fInst)
                        {

                            int ix = -1;
                            // The lookup key is the instance name, so all instances of one type
                            // share a saved choice. ix receives the index of the matching entry.
                            if (SectionRecognitionUserPrefs.HasSectionOtherThanAutomatic(fInst.Name, ref ix))
                            {
                                (elementData as LinearElementData).SectionData = SectionRecognitionUserPrefs.List[ix];
                                if ((elementData as LinearElementData).SectionData.RecognitionType == SectionAnalysis.Utilities.Enums.SectionAnalysisResultType.esrFailure)
                                {
                                    needsDialog4Failures = true;
                                    _linEList4Failures.Add(elementData as LinearElementData);
                                }

                            }
                            else
                            {
                                bool sectionmodified = false;
                                var analyzer = new SectionAnalysisManager(elementData.FElem, this, _commandData,
                                    fInst);
                                analyzer.RunAnalysis();

                                // Only user-created families are checked against their actual
                                // parameter values. For each non-name section parameter, the
                                // instance parameter is preferred, the type parameter is the
                                // fallback, and only double parameters are compared.
                                if (fInst.Symbol.Family.IsUserCreated && analyzer.StartSectionParameters != null)
                                {
                                    for (int i = 0; i < analyzer.StartSectionParameters.Parameters.Count; i++)
                                    {
                                        var p = analyzer.StartSectionParameters.Parameters[i];
                                        if (!p.IsSectionName)
                                        {
                                            var rParam = fInst.LookupParameter(p.Name);
                                            if (rParam == null)
                                                rParam = fInst.Symbol.LookupParameter(p.Name);
                                            if (rParam != null &&
                                                rParam.StorageType == StorageType.Double)
                                            {
                                                var iValue = rParam.AsDouble();

                                                var mmValue = UnitUtils.ConvertFromInternalUnits(iValue,
                                                                    UnitTypeId.Millimeters);
                                                    
                                                    // The compared value and the stored value are
                                                    // both converted to millimetres.
                                                    if (Math.Abs(mmValue - p.Value) >= 0.00001)
                                                    {
                                                        // A difference of 0.00001 mm or more replaces the
                                                        // analyzed value and marks the section as modified.
                                                        // For example, an analyzed value of 200 against an
                                                        // element value of 210 stores 210 and sets the flag.
                                                        p.Value = mmValue;
                                                        analyzer.StartSectionParameters.Parameters[i] = p;
                                                        sectionmodified = true;
                                                    }
                                            }
                                        }
                                    }

                                    // Tapered sections repeat the same comparison for the end
                                    // section.
                                    if (analyzer.IsTapered)
                                    {
                                        for (int i = 0; i < analyzer.EndSectionParameters.Parameters.Count; i++)
                                        {
                                            var p = analyzer.EndSectionParameters.Parameters[i];
                                            if (!p.IsSectionName)
                                            {
                                                var rParam = fInst.LookupParameter(p.Name);
                                                if (rParam == null)
                                                    rParam = fInst.Symbol.LookupParameter(p.Name);

                                                if (rParam != null &&
                                                    rParam.StorageType == StorageType.Double)
                                                {
                                                    var iValue = rParam.AsDouble();

                                                    var mmValue = UnitUtils.ConvertFromInternalUnits(iValue,
                                                                        UnitTypeId.Millimeters);
                                                        
                                                         if (Math.Abs(mmValue - p.Value) >= 0.00001)
                                                         {
                                                                p.Value = mmValue;
                                                                analyzer.EndSectionParameters.Parameters[i] = p;
                                                                sectionmodified = true;
                                                         }
                                                    }
                                            }
                                        }
                                    }
                                }

                                (elementData as LinearElementData).SectionData =
                                    new SectionAnalysis.Data.SectionRecognitionResult
                                    {
                                        RevitSectionName = fInst.Name,
                                        RecognitionType =
                                            analyzer.AnalysisResult,
                                        SectionType = (int)analyzer.SectionShape,
                                        FileAnalysisResultStart =
                                            analyzer.StartSectionParameters,
                                        FileAnalysisResultEnd =
                                            analyzer.EndSectionParameters,
                                        Tapered = analyzer.IsTapered
                                    };

                                // if modified params sections name need to contain the id
                                if (sectionmodified)
                                    (elementData as LinearElementData).SectionData.RevitSectionName =
                                        $"{fInst.Name}_mod_{fInst.Id.Value}";

                                // After the rename above, a modified section of type T on element
                                // 123 is named T_mod_123.
                                var sectData = (elementData as LinearElementData).SectionData;
                                // When the analyzer leaves a section for user selection but found
                                // it was imported, the analyzer's main type, subtype and name are
                                // copied, with the same name used for both ends.
                                if (sectData.RecognitionType == SectionAnalysis.Utilities.Enums.SectionAnalysisResultType.esrUserSelect)
                                {
                                    if (analyzer.IsImportedFromAxis)
                                    {
                                        sectData.AxisType = analyzer.AxisMainType;
                                        sectData.AxisSubType = analyzer.AxisSubType;
                                        sectData.AxisSectionNameStart = analyzer.AxisName;
                                        sectData.AxisSectionNameEnd = analyzer.AxisName;
                                    }
                                }

                                // Every analyzed element goes into the dialog list, whatever its
                                // recognition result.
                                frm.LinearElements.Add(elementData as LinearElementData);

                                needsDialog = true;

                            }
                        }
                    }
                }

                Form.IncActualProgress();
            }

            // Saved failures are added only when no element was analyzed; when both occur, the
            // dialog lists just the analyzed elements.
            if (needsDialog4Failures && !needsDialog)
            {
                needsDialog = true;

                frm.LinearElements.AddRange(_linEList4Failures);
            }

            if (!needsDialog) return true;

            // Confirming saves the recognition choices; cancelling stops the export at the section
            // step.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                SectionRecognitionUserPrefs.SaveData();

                return true;
            }


            ExportStatus = ExportResult.erUserStopAtSections;

            return false;

        }

        /// <summary>
        /// Writes the export file as header, points, levels, structural models and loads, each
        /// opened by its integer tag. Every model and load record is first written to a memory
        /// stream, then copied after a long byte count, so each record is length-prefixed.
        /// File.Create replaces an existing file, and any exception is logged and turned into
        /// false.
        /// </summary>
        private bool SaveToFile()
        {
            try
            {
                // Workflow injection needs both steps, and the project parameters are tried only
                // when the first step succeeds. The shared parameter file is restored whether or
                // not it worked.
                if (WorkFlowCompatible)
                {
                    WorkFlowCompatible = _workFlow.TryToInjectWorkFlowParamsToProject() && _workFlow.TryToInjectProjectParameters();
                    try
                    {
                        if (!WorkFlowCompatible)
                        {
                            MessageBox.Show("Project file cannot be modified, so workflow compatible export is not possible.", Resources.strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        else
                        {
                            InjectWorkFlowIDs();
                        }
                    }
                    finally
                    {
                        _workFlow.RestoreFormerSharedParamsFile();
                    }
                }

                // Five steps: header, points, levels, models, and the final increment after the
                // file closes.
                Form.ResetActualProgress(5);

                using (FileStream outStm = File.Create(FileName, 1024, FileOptions.None))
                {
                    if (outStm != null)
                    {
                        // Project data is gathered here, after the file has been created, so a
                        // preview image is produced on every save.
                        GetProjectData();

                        BinaryWriter bwStream = new BinaryWriter(outStm, Encoding.Unicode);
                        // Header order: tag 0, format version, VersionInfo, source 0,
                        // analytical-lines flag, a fixed Revit version number, selection flag,
                        // workflow flag, exported GUIDs, and project data.
                        bwStream.WriteInt32(0, "EFileSection.efsHeader");
                        bwStream.WriteInt32(c_FileVersion, nameof(c_FileVersion));
                        VersionInfo.WriteToStream(bwStream, nameof(VersionInfo));
                        bwStream.WriteInt32(0, "EFileSource.efsRevit");
                        bwStream.WriteBoolean(UseRevitAnalyticalLines, nameof(UseRevitAnalyticalLines));
                        int rvY = 2025;
                        bwStream.WriteInt32(rvY, "RevitVersion");
                        bwStream.WriteBoolean(_hasSelection, nameof(_hasSelection));
                        bwStream.WriteBoolean(WorkFlowCompatible, nameof(WorkFlowCompatible));


                        _workFlow.SaveExportedGuids(bwStream, VersionInfo, "Guids");

                        ProjectData.WriteToStream(bwStream,VersionInfo, nameof(ProjectData));

                        bwStream.Flush();
                        Form.IncActualProgress();

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        // Tag 1, matching efsPoints.
                        bwStream.WriteInt32(1, "EFileSection.efsPoints");

                        Points.WriteToStream(bwStream, VersionInfo, nameof(EFileSection));
                        bwStream.Flush();
                        Form.IncActualProgress();

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        // Tag 2; each level writes itself through the callback, and the writer is
                        // flushed after every level.
                        bwStream.WriteInt32(2, "EFileSection.efsLevels");

                        _levels.WriteData(bwStream, VersionInfo, (_writer, version, index, element, diagnosticsname) =>
                        {
                            element.WriteToStream(_writer, version, diagnosticsname);
                            _writer.Flush();
                        }, "Levels");

                        bwStream.Flush();
                        Form.IncActualProgress();

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        // Tag 3 opens the models block and is followed by the model count. Each
                        // model then gets its own tag (4 for SupportData, 3 otherwise), a long
                        // byte length and the bytes.
                        bwStream.WriteInt32(3, "EFileSection.efsStructuralModels");

                        int smCount = StaticalModels.Count;

                        bwStream.WriteInt32(smCount, "staticalModelsCount");
                        bwStream.Flush();

                        for (int i = 0; smCount > i; i++)
                        {
                            string diagExtra = $"StructuralModel[{i}]";

                            ExportData statmodel = StaticalModels[i];

                            if (statmodel is SupportData)
                            {
                                bwStream.WriteInt32(4, diagExtra, "EFileSection.efsSupports");
                            }
                            else
                            {
                                bwStream.WriteInt32(3, diagExtra, "EFileSection.efsStructuralModels");
                            }

                            bwStream.Flush();

                            diagExtra = diagExtra + ":$" + statmodel.GetType().Name;
                            // A fresh memory stream for each model, using the same Unicode
                            // encoding as the outer writer so strings in the buffer have the same
                            // layout.
                            using (BinaryWriter memStm = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true))
                            {
                                try
                                {
                                    // An exception from one model is logged and not rethrown.
                                    // Whatever that model had buffered is still written with its
                                    // length, so the following records stay aligned.
                                    statmodel.WriteData(memStm, VersionInfo, "InnerStream-->" + diagExtra);
                                }
                                catch (Exception e)
                                {
                                    Log.Exception($"{diagExtra}.Statical", e);
                                }

                                memStm.Flush();
                                // The length is taken after Flush, so every byte the model wrote
                                // is counted.
                                bwStream.WriteLong(memStm.BaseStream.Length, $"{diagExtra}", "Size");
                                bwStream.Flush();

                                bwStream.WriteWriter(memStm, $"{diagExtra}", "InnerStream");
                                bwStream.Flush();
                            }
                        }

                        Form.IncActualProgress();

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        // Tag 5, followed by three count-prefixed lists: combinations, cases and
                        // loads. A null list writes count 0 and no records.
                        bwStream.WriteInt32(5, "EFileSection.efsLoads");

                        if (LoadCombWrappers != null)
                        {
                            bwStream.WriteInt32(LoadCombWrappers.Count, nameof(LoadCombWrappers) + ".Count");
                        }
                        else
                        {
                            bwStream.WriteInt32(0, nameof(LoadCombWrappers) + ".Count");
                        }

                        bwStream.Flush();

                        if (LoadCombWrappers != null)
                        {
                            // One memory stream is reused, and Seek plus SetLength(0) empty it
                            // before each record so each length covers a single record. For
                            // example, records of 40 and 12 bytes get sizes 40 and 12.
                            using (MemoryStream memStm = new MemoryStream())
                            {
                                for (int i = 0; LoadCombWrappers.Count > i; i++)
                                {
                                    string diagExtra = $"{nameof(LoadCombWrappers)}[{i}]";
                                    memStm.Seek(0, SeekOrigin.Begin);
                                    memStm.SetLength(0);
                                    try
                                    {
                                        // leaveOpen keeps the shared memory stream usable after
                                        // this writer is disposed. A failing combination is
                                        // logged, and its partial bytes are still written.
                                        using (BinaryWriter bw = new BinaryWriter(memStm, Encoding.Unicode, true))
                                        {
                                            LoadCombWrappers[i].WriteData(bw, VersionInfo, "InnerStream." + diagExtra);
                                            bw.Flush();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Exception($"Statical " + diagExtra, e);
                                    }

                                    memStm.Flush();
                                    bwStream.WriteLong(memStm.Length, $"{nameof(LoadCombWrappers)}[{i}]", "Size");
                                    bwStream.Flush();

                                    bwStream.WriteStream(memStm, $"{diagExtra}", "InnerStream");
                                    bwStream.Flush();
                                }
                            }
                        }

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        if (LoadCaseWrappers != null)
                        {
                            bwStream.WriteInt32(LoadCaseWrappers.Count, nameof(LoadCaseWrappers) + ".Count");
                        }
                        else
                        {
                            bwStream.WriteInt32(0, nameof(LoadCaseWrappers) + ".Count");
                        }

                        bwStream.Flush();

                        if (LoadCaseWrappers != null)
                        {
                            // WriteData for load cases has no try around it, so an exception here
                            // reaches the outer catch and SaveToFile returns false.
                            using (BinaryWriter memStm = new BinaryWriter(new MemoryStream(), Encoding.Unicode))
                            {
                                for (int i = 0; LoadCaseWrappers.Count > i; i++)
                                {
                                    string diagExtra = $"{nameof(LoadCaseWrappers)}[{i}]";
                                    memStm.Seek(0, SeekOrigin.Begin);

                                    memStm.BaseStream.SetLength(0);

                                    LoadCaseWrappers[i].WriteData(memStm, VersionInfo, "InnerStream." + diagExtra);

                                    memStm.Flush();
                                    bwStream.WriteLong(memStm.BaseStream.Length, $"{nameof(LoadCaseWrappers)}[{i}]", "Size");
                                    bwStream.Flush();

                                    bwStream.WriteWriter(memStm, $"{diagExtra}", "InnerStream");
                                }
                            }

                        }

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");

                        if (LoadWrappers != null)
                        {
                            bwStream.WriteInt32(LoadWrappers.Count, nameof(LoadWrappers) + ".Count");
                        }
                        else
                        {
                            bwStream.WriteInt32(0, nameof(LoadWrappers) + ".Count");
                        }

                        bwStream.Flush();

                        if (LoadWrappers != null)
                        {
                            // Loads also pass exceptions to the outer catch; the buffer is emptied
                            // the same way before each load.
                            using (BinaryWriter memStm = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true))
                            {
                                for (int i = 0; LoadWrappers.Count > i; i++)
                                {
                                    string diagExtra = $"{nameof(LoadWrappers)}[{i}]";

                                    memStm.Seek(0, SeekOrigin.Begin);

                                    memStm.BaseStream.SetLength(0);

                                    LoadWrappers[i].WriteData(memStm, VersionInfo, "InnerStream." + diagExtra);


                                    memStm.Flush();
                                    bwStream.WriteLong(memStm.BaseStream.Length, $"{nameof(LoadWrappers)}[{i}]", "Size");

                                    bwStream.WriteWriter(memStm, $"{diagExtra}", "InnerStream");
                                }
                            }
                        }

                        Log.Debug($"File.Position:{bwStream.BaseStream.Position}");
                        bwStream.Flush();
                    }
                }

                Form.IncActualProgress();

                return true;
            }
            catch (Exception e)
            {
                Log.Exception("SaveToFile", e);

                return false;
            }
        }

        /// <summary>
        /// Runs the collector for each requested category and records a message for each one that
        /// finds nothing. A category without a case here throws, including the load-case and
        /// single-load categories in Exportables. Supports come last because linear supports read
        /// _walls and surface or nodal supports read _floors, so they find something only when
        /// those categories were requested.
        /// </summary>
        private void GetElements()
        {
            foreach (BuiltInCategory bic in _exportCategories)
            {
                Form.ResetActualProgress(_exportCategories.Length);
                switch (bic)
                {
                    case BuiltInCategory.OST_Walls:
                        if (!GetWalls())
                        {
                            _errors.Add(Resources.strings.NoWalls);
                        }

                        break;
                    case BuiltInCategory.OST_Floors:
                        if (!GetFloors())
                        {
                            _errors.Add(Resources.strings.NoFloors);
                        }

                        break;
                    case BuiltInCategory.OST_Roofs:
                        if (!GetRoofs())
                        {
                            _errors.Add(Resources.strings.NoRoofs);
                        }

                        break;
                    case BuiltInCategory.OST_Ramps:
                        if (!GetRamps())
                        {
                            _errors.Add(Resources.strings.NoRamps);
                        }

                        break;
                    case BuiltInCategory.OST_StructuralColumns:
                        if (!GetColumns())
                        {
                            _errors.Add(Resources.strings.NoColumns);
                        }

                        break;
                    case BuiltInCategory.OST_StructuralFraming:
                        if (!GetBeams())
                        {
                            _errors.Add(Resources.strings.NoBeams);
                        }

                        break;
                    case BuiltInCategory.OST_StructuralTruss:
                        if (!GetTrusses())
                        {
                            _errors.Add(Resources.strings.NoTrusses);
                        }

                        break;
                    case BuiltInCategory.OST_StructuralFoundation:
                        if (!GetStructFloors())
                        {
                            _errors.Add(Resources.strings.NoStructFloors);
                        }
                        break;
                    case BuiltInCategory.OST_Loads:
                        if (!GetLoads())
                        {
                            _errors.Add(Resources.strings.NoLoads);
                        }
                        break;
                    default:
                        throw new RevitAxisExportException(Resources.strings.UnhandledElementType + bic.ToString());
                }

                Form.IncActualProgress();
            }

            // Supports are skipped entirely when ExportSupportsToo is off.
            if (!ExportSupportsToo)
                return;

            if (!GetLinearSupports())
            {
                _errors.Add(Resources.strings.NoLinearSupports);
            }

            if (!GetSurfaceOrNodalSupports())
            {
                _errors.Add(Resources.strings.NoSurfaceOrNodalSupports);
            }

        }

        /// <summary>
        /// Builds the message for an element whose model came out empty, chosen by its built-in
        /// category (the category id value cast to the enum). Floors reuse the NoStructFloors text,
        /// loads throw because they have no model, and other categories return an empty string.
        /// </summary>
        private static string GetErrorMesage(Element item)
        {
            var cat = (BuiltInCategory)item.Category.Id.Value;
            var name = item.Name;
            switch (cat)
            {
                case BuiltInCategory.OST_Walls:
                    return string.Format(Resources.strings.NoSMForWall, name);

                case BuiltInCategory.OST_Floors:
                    return string.Format(Resources.strings.NoStructFloors, name);

                case BuiltInCategory.OST_Ramps:
                    return string.Format(Resources.strings.NoSMForRamp, name);
                case BuiltInCategory.OST_Roofs:
                    return string.Format(Resources.strings.NoSMForRoof, name);
                case BuiltInCategory.OST_StructuralColumns:
                    return string.Format(Resources.strings.NoSMForColumn, name);
                case BuiltInCategory.OST_StructuralFraming:
                    return string.Format(Resources.strings.NoSMForBeam, name);
                case BuiltInCategory.OST_StructuralTruss:
                    return string.Format(Resources.strings.NoSMForTruss, name);//truss
                case BuiltInCategory.OST_IsolatedFoundationAnalytical:
                    return string.Format(Resources.strings.NoSMForNodSup, name);
                case BuiltInCategory.OST_StructuralFoundation:
                    return string.Format(Resources.strings.NoSMForLinSup, name);
                case BuiltInCategory.OST_FoundationSlabAnalytical:
                    return string.Format(Resources.strings.NoSMForSurfSup, name);//area support
                case BuiltInCategory.OST_Loads:
                    throw new RevitAxisExportException(Resources.strings.LoadsDoNotHaveSM);
            }

            return "";
        }

        /// <summary>
        /// Filters by selection first, so unselected elements are dropped without a message. Floor
        /// and wall regions are kept when they are foundations or have data or geometry, and
        /// supports are always kept. Other element models need data or geometry, and non-element
        /// models need data. A rejected model records a message from GetErrorMesage.
        /// </summary>
        private void AddElement(ExportData data, Element item)
        {
            if (_hasSelection && !_selection.Contains(item.Id)) return;

            if (data is FloorRegionData data1)
            {
                if (data1.IsFoundation)
                {
                    StaticalModels.Add(data1);
                }
                else if (data1.HasData || data1.HasBrep)
                {
                    StaticalModels.Add(data1);
                }
                else
                {
                    _errors.Add(GetErrorMesage(item));

                }

                return;
            }

            if (data is WallRegionData data2)
            {
                if (data2.IsFoundation)
                {
                    StaticalModels.Add(data2);
                }
                else if (data2.HasData || data2.HasBrep)
                {
                    StaticalModels.Add(data2);
                }
                else
                {
                    _errors.Add(GetErrorMesage(item));

                }

                return;
            }

            if (data is AreaSupportData || data is NodalSupportData || data is LinearSupportData)
            {
                StaticalModels.Add(data);
                return;
            }

            // null reaches here only after the type tests above, which are false for null.
            if (data == null) return;

            if (data is ElementData elementData)
            {
                if (elementData.HasData || elementData.HasBrep)
                {
                    StaticalModels.Add(elementData);

                }
                else
                {
                    _errors.Add(GetErrorMesage(item));

                }
            }
            else
            {
                if (data.HasData)
                {
                    StaticalModels.Add(data);
                }
                else
                {
                    _errors.Add(GetErrorMesage(item));
                }
            }
        }

        /// <summary>
        /// Wraps every collected element in its model type and passes it through AddElement, then
        /// wraps load cases, combinations and loads. Each loop uses try/finally so progress
        /// advances even when a wrapper constructor throws, though that exception still leaves this
        /// method.
        /// </summary>
        private void GetStaticalModels()
        {
            // With the only-selected option but an empty selection, _hasSelection is false and
            // everything is exported.
            if (Form.OnlySelected)
            {
                _hasSelection = _selection != null && _selection.Any();
            }
            else
            {
                _hasSelection = false;
            }

            StaticalModels = new List<ExportData>();

            if (_walls != null)
            {
                Form.ResetActualProgress(_walls.Count());
                foreach (Element item in _walls)
                {
                    try
                    {
                        WallRegionData data = new WallRegionData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_floors != null)
            {
                Form.ResetActualProgress(_floors.Count());
                foreach (Element item in _floors)
                {
                    try
                    {
                        FloorRegionData data = new FloorRegionData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_roofs != null)
            {
                Form.ResetActualProgress(_roofs.Count());
                foreach (Element item in _roofs)
                {
                    try
                    {
                        RoofRegionData data = new RoofRegionData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_ramps != null)
            {
                Form.ResetActualProgress(_ramps.Count());
                foreach (Element item in _ramps)
                {
                    try
                    {
                        RampRegionData data = new RampRegionData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_columns != null)
            {
                Form.ResetActualProgress(_columns.Count());
                foreach (Element item in _columns)
                {
                    try
                    {
                        ColumnData data = new ColumnData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_beams != null)
            {
                Form.ResetActualProgress(_beams.Count());
                foreach (Element item in _beams)
                {
                    try
                    {
                        BeamData data = new BeamData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_trusses != null)
            {
                Form.ResetActualProgress(_trusses.Count());
                foreach (Element item in _trusses)
                {
                    try
                    {
                        TrussData data = new TrussData(item, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_nodalSupports != null)
            {
                Form.ResetActualProgress(_nodalSupports.Count());
                foreach (Element item in _nodalSupports)
                {
                    try
                    {
                        NodalSupportData data = new NodalSupportData(item, item.UniqueId, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_linearSupports != null)
            {
                Form.ResetActualProgress(_linearSupports.Count());
                foreach (ContFootingWrapper item in _linearSupports)
                {
                    try
                    {
                        LinearSupportData data = new LinearSupportData(item, this);

                        // Footings without curves are skipped; continue inside try still runs
                        // finally, so progress still advances.
                        if (data.FCurves == null) continue;

                        // The selection filter checks the footing element here, not the wall.
                        AddElement(data, item.Footing);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_surfaceSupports != null)
            {
                Form.ResetActualProgress(_surfaceSupports.Count());
                foreach (Element item in _surfaceSupports)
                {
                    try
                    {
                        AreaSupportData data = new AreaSupportData(item, item.UniqueId, this);

                        AddElement(data, item);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }


            //LoadCaseWrappers
            if (_loadCases != null)
            {
                // Load cases and combinations bypass AddElement, so the selection does not filter
                // them. These lists exist only when Export created them for ExportLoadsToo.
                Form.ResetActualProgress(_loadCases.Count());
                foreach (var lcel in _loadCases)
                {
                    try
                    {
                        LoadCase lc = new LoadCase(lcel, this);

                        LoadCaseWrappers.Add(lc);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_loadCombinations != null)
            {
                Form.ResetActualProgress(_loadCombinations.Count());
                foreach (var lcmbEl in _loadCombinations)
                {
                    try
                    {
                        LoadCombination lcmb = new LoadCombination(lcmbEl, this);

                        LoadCombWrappers.Add(lcmb);
                    }
                    finally
                    {
                        Form.IncActualProgress();
                    }
                }
            }

            if (_loads == null) return;

            Form.ResetActualProgress(_loads.Count());

            foreach (Element loadElem in _loads)
            {
                try
                {
                    // Loads flagged PartOfLoadCase are not added as separate actions.
                    if (loadElem is PointLoad loadPoint)
                    {
                        LoadActionPoint loadAction = new LoadActionPoint(loadPoint, this);
                        if (loadAction.PartOfLoadCase)
                        {
                            continue;
                        }

                        LoadWrappers.Add(loadAction);
                    }
                    else if (loadElem is Autodesk.Revit.DB.Structure.LineLoad loadLine)
                    {
                        LoadActionLine loadAction = new LoadActionLine(loadLine, this);
                        if (loadAction.PartOfLoadCase)
                        {
                            continue;
                        }

                        LoadWrappers.Add(loadAction);
                    }
                    else if (loadElem is Autodesk.Revit.DB.Structure.AreaLoad loadArea)
                    {
                        LoadActionArea loadAction = new LoadActionArea(loadArea, this);
                        if (!loadAction.PartOfLoadCase)
                        {
                            LoadWrappers.Add(loadAction);
                        }
                    }
                }
                finally
                {
                    Form.IncActualProgress();
                }
            }

            // One message is added if LoadError is set by the time all loads have been wrapped.
            if (LoadError) AddError(Resources.strings.LoadError);
        }

        /// <summary>
        /// Only ElementData with HasData are considered. hasmaterial is a deferred query, so
        /// HasMaterial runs again each time it or lacksmaterial is enumerated. For example, four
        /// data models with one lacking a material return false, with one item in lacksmaterial.
        /// </summary>
        private bool AllItemsHaveMaterials(out IEnumerable<ExportData> hasmaterial, out IEnumerable<ExportData> lacksmaterial)
        {
            var len = StaticalModels.Where(exportData => { return exportData is ElementData {HasData: true}; })
                .ToArray();

            hasmaterial = len.Where(exportData =>
            {
                return exportData is ElementData revitData && revitData.HasMaterial();
            });

            lacksmaterial = len.Except(hasmaterial);

            return !lacksmaterial.Any();
        }

        /// <summary>
        /// Shows the material dialog with both groups; only OK saves the material preferences and
        /// returns true.
        /// </summary>
        private bool SetMaterials(IEnumerable<ExportData> hasmaterial, IEnumerable<ExportData> lacksmaterial)
        {
            MaterialSetting frm = new MaterialSetting(this, hasmaterial, lacksmaterial);

            frm.FillListView();

            if (frm.ShowDialog() != DialogResult.OK) return false;

            MaterialRecognitionUserPrefs.SaveData();

            return true;
        }
        /// <summary>
        /// Runs the full pipeline for the given categories in a fixed order, with each step relying
        /// on fields filled by the one before. Returns false when the user cancels the section or
        /// material dialog, or when saving to a file fails, and ExportStatus tells which. A builder
        /// failure still returns true, with ExportStatus, ResExp and Comservererror recording it.
        /// </summary>
        public bool Export(BuiltInCategory[] bics, ref bool gotErrors)
        {
            _exportCategories = bics;

            // The load lists must exist before GetStaticalModels appends to them.
            if (ExportLoadsToo)
            {
                LoadCaseWrappers = new List<LoadCase>();
                LoadCombWrappers = new List<LoadCombination>();
                LoadWrappers = new List<LoadAction>();
                GetLoadCaseCategories(ref LoadCaseCategories);
            }

            Form.IncMainProgress();

            GetElements();

            Form.IncMainProgress();
            GetStaticalModels();
            Form.IncMainProgress();

            StorePoints();

            Form.IncMainProgress();

            // Section data needs the models built above; a cancelled dialog has already set
            // erUserStopAtSections.
            if (!GetSectionData())
            {
                return false;
            }

            Form.IncMainProgress();

            if (!AllItemsHaveMaterials(out IEnumerable<ExportData> HasMaterial, out IEnumerable<ExportData> LacksMaterial))
            {
                if (!SetMaterials(HasMaterial, LacksMaterial))
                {
                    ExportStatus = ExportResult.erUserStopAtMaterials;

                    return false;
                }
            }

            Form.IncMainProgress();

            // With a target file, the file is written directly, and material preferences are saved
            // only if they changed.
            if (FileSaving)
            {
                if (SaveToFile())
                {
                    if (MaterialRecognitionUserPrefs.Changed)
                    {
                        MaterialRecognitionUserPrefs.SaveData();
                    }
                    gotErrors = false;
                }
                else
                {
                    ExportStatus = ExportResult.erFileSave;
                    Form.IncMainProgress();

                    return false;
                }
            }
            else
            {
                // Without a target file, the builder is opened and a temporary export file and
                // settings file are named. The export is written and imported, and both temporary
                // files are deleted afterwards even if saving failed. A result of 0 or less from
                // opening skips all of this.
                var Builder = new ElroLiaModelBuilder(this);

                int res = Builder.OpenElroLia(3);

                string rae1Temp = "";
                string tmpFileName = "";

                if (res > 0)
                {
                    Builder.CreateTmpFilenames(ref rae1Temp, ref tmpFileName);

                    // SaveToFile writes to FileName, so it is pointed at the temporary file first,
                    // and it keeps that path afterwards.
                    FileName = rae1Temp;

                    if (SaveToFile())
                    {
                        RRevitImportSettings import = default(RRevitImportSettings);

                        import.Init();

                        // Import settings come from the main form and are passed as JSON next to
                        // the export file.
                        CommandInterFace.MainForm.FillSettingsRec(ref import);

                        import.SaveToJson(tmpFileName);

                        res = Builder.ImportFile(rae1Temp, tmpFileName);

                        if (res > 0) Builder.ShowElroLia();
                        else ExportStatus = ExportResult.erCOMserver;
                    }
                    else ExportStatus = ExportResult.erCOMserver;

                    File.Delete(rae1Temp);
                    File.Delete(tmpFileName);
                }

                // The builder's last result code is passed to the command interface together with
                // the error status.
                if (ExportStatus == ExportResult.erCOMserver)
                {
                    CommandInterFace.ResExp = ExportResult.erCOMserver;
                    CommandInterFace.Comservererror = res;
                }

                gotErrors = false;
            }

            Form.IncMainProgress();

            return true;
        }

        /// <summary>
        /// Read at the end of GetStaticalModels; nothing in this class assigns it.
        /// </summary>
        public bool LoadError;
    }
}
