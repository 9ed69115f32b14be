/*
 * Collects structural elements from the active Revit document, wraps each in an export data
 * object, asks the user to confirm section and material recognition, and then writes everything to
 * a binary file or hands that file to an external application through ElroLiaModelBuilder. Export
 * drives a run: it calls GetElements to fill the per-category element fields, then
 * GetStaticalModels to turn them into StaticalModels and load wrappers, then StorePoints,
 * GetSectionData and the material check, in that order. A constructor must run first, because
 * Setup reads the levels, expands the selection and creates the workflow helper that SaveToFile
 * later uses. SaveToFile lays the file out as a header followed by point, level, model and load
 * sections, each tagged with an EFileSection value, and writes every model and load record after
 * its byte length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using REX.ContentGenerator.Converters;
using Logger = RevitApiDLL.Logger;

namespace RevitApiDLL
{
  /// <summary>
  /// Main class for Revit - ElroLia model conversion, and for Revit Export command.
  /// </summary>
  public class ExportToAxis
  {

    /// <summary>
    /// Debug-level logging channel; SaveToFile logs the stream position between sections and any
    /// exception raised while a record is written.
    /// </summary>
    Logger Log = Logger.GetChannel("ExportToAxis", eLogLevel.Debug);

    /// <summary>
    /// Written into the header and passed to every WriteToStream and WriteData call in SaveToFile,
    /// so all records are written against the same 15.1 version.
    /// </summary>
    public VersionRec VersionInfo = new VersionRec { MajorVersion = 15, MinorVersion = 1 };

    private Autodesk.Revit.UI.ExternalCommandData _commandData;
    public UIDocument ActiveDocument;
    public Command CommandInterFace;
    /// <summary>
    /// Collects localized messages for categories with no elements, elements without a statical
    /// model and load errors; AddError appends here as well.
    /// </summary>
    private readonly ArrayList _errors = new ArrayList();

    /// <summary>
    /// Written as the second integer of the file, right after the header tag.
    /// </summary>
    private const int c_FileVersion = 15;

    /// <summary>
    /// Filled by FillExportables during Setup with the categories listed there.
    /// </summary>
    public List<BuiltInCategory> Exportables;

    /// <summary>
    /// Categories passed to Export; GetElements handles them in array order, and that order matters
    /// because some collectors read fields that others set.
    /// </summary>
    private BuiltInCategory[] _exportCategories;

    /// <summary>
    /// When false, GetElements stops after the category loop, so no linear, surface or footing
    /// supports are derived from walls and floors.
    /// </summary>
    public bool ExportSupportsToo = true;
    /// <summary>
    /// When true, Export creates the three load wrapper lists before collection; GetStaticalModels
    /// adds to them without checking for null.
    /// </summary>
    public bool ExportLoadsToo = true;

    /// <summary>
    /// Starts as erOK and changes only when the user cancels a dialog, the direct file save fails
    /// or the hand-off fails; Export's return value alone does not say which of these happened.
    /// </summary>
    public ExportResult ExportStatus = ExportResult.erOK;

    // one time usage for each command run, no need to store after tool is closed
    public List<Category> LoadCaseCategories = new List<Category> ();

    public SectionDataBase SectionDb = new SectionDataBase();

    public RVTFamilyConverter RexSectionConverter = null;

    /// <summary>
    /// Public flag read at the end of GetStaticalModels; when set, one LoadError message is added
    /// to the errors.
    /// </summary>
    public bool LoadError = false;

    /// <summary>
    /// Tolerance given to the Vector3List in Setup; both constructors assign it before calling
    /// Setup, otherwise Points would be built with 0.
    /// </summary>
    public double Epsilon;

    /// <summary>
    /// Setup replaces this initial path with an empty string; only the filename constructor or the
    /// temporary name chosen in Export gives SaveToFile a real target.
    /// </summary>
    public string FileName { get; private set; } = Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
      @"ElroLia\test.rae");

    public MyMainForm Form;
    private IEnumerable<Element> _walls;
    private IEnumerable<Element> _floors;
    private IEnumerable<Element> _roofs;
    private IEnumerable<Element> _ramps;
    private IEnumerable<Element> _columns;
    private IEnumerable<Element> _beams;
    private IEnumerable<Element> _trusses;
    private IEnumerable<Element> _nodalSupports;
    private IEnumerable<ContFootingWrapper> _linearSupports;
    private IEnumerable<Element> _surfaceSupports;
    private IEnumerable<Element> _loads;
    private IEnumerable<Element> _loadCases;
    private IEnumerable<Element> _loadCombinations;
    public List<ExportData> StaticalModels;
    /// <summary>
    /// Ids from the Revit selection, expanded in Setup: analytical elements are swapped for their
    /// associated physical elements, and group member ids are added next to the group id.
    /// </summary>
    private ICollection<ElementId> _selection;
    /// <summary>
    /// Set in GetStaticalModels; when true, AddElement drops every element whose id is not in
    /// _selection. The value is also written into the file header.
    /// </summary>
    private bool _hasSelection;
    /// <summary>
    /// SaveToFile may switch this to false when injecting the workflow parameters fails; the final
    /// value is written into the header.
    /// </summary>
    public bool WorkFlowCompatible;
    private WorkFlow _workFlow;

    private List<Level> _levels;
    public List<LoadAction> LoadWrappers;
    public List<LoadCase> LoadCaseWrappers;
    public List<LoadCombination> LoadCombWrappers;

    /// <summary>
    /// Point list created in Setup with Epsilon and written by SaveToFile as the points section.
    /// </summary>
    public Vector3List Points;
    public SavedSectionRecognitionData SectionRecognitionUserPrefs;
    public MaterialRecognitionData MaterialRecognitionUserPrefs;
    public static string SectionRecognitionDbFile = Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
      @"ElroLia\SectRecognition.json");
    public static string MaterialRecognitionDbFile = Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
      @"ElroLia\MaterialRecognition.json");
    public bool UseRevitAnalyticalLines;

    /// <summary>
    /// Filled by GetProjectData inside SaveToFile and written as the last item of the header.
    /// </summary>
    internal ProjectInfo ProjectData;

    /// <summary>
    /// Builds an exporter that hands the model to the external application: FileSaving stays false,
    /// so Export writes temporary files instead of a chosen one. Epsilon is assigned before Setup
    /// because Setup builds Points from it.
    /// </summary>
    public ExportToAxis(ExternalCommandData command,
        Command revitCommandIntf,
        UIDocument document,
        double epsilon, bool useRevitLines, MyMainForm form,
        bool workFlowCompatible)
    {
      Form = form;
      this.Epsilon = epsilon;
      this.UseRevitAnalyticalLines = useRevitLines;

      this.WorkFlowCompatible = workFlowCompatible;

      Setup(command, revitCommandIntf, document);
    }

    /// <summary>
    /// Section tags written as Int32 values, numbered 0 to 5 in declaration order; efsSupports tags
    /// single model records, not a section of its own. Reordering the members changes the numbers
    /// stored in the file.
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
    /// Only efsRevit, value 0, is written by this class.
    /// </summary>
    private enum EFileSource
    {
      efsRevit,
      efsTekla
    }

    /// <summary>
    /// Gives each workflow-category element a new GUID string in the shared parameter identified by
    /// StringConst.workFlowParameterGuid, but only where that parameter exists, is shared, is
    /// writable and is still empty, so ids set by earlier exports are kept. The transaction is
    /// committed and the document saved only when at least one Set call reported success;
    /// otherwise, or on any exception, it is rolled back.
    /// </summary>
    private void InjectWorkFlowIDs()
    {
      var elements = Utils.GetStructuralElements(ActiveDocument.Document,
        _workFlow.WorkFlowCategories.ToArray());
      var exportedFilesGuid = new Guid(StringConst.workFlowParameterGuid);

      bool changed = false;
      using (var t = new Transaction(ActiveDocument.Document))
      {
        try
        {
          t.Start("Injecting workflow parameters");

          foreach (var element in elements)
          {
            var elParam = element.get_Parameter(exportedFilesGuid);
            if (elParam == null || elParam.IsReadOnly || !elParam.IsShared)
              continue;
            var val = elParam.AsString();
            if (!string.IsNullOrEmpty(val))
              continue;
            // The |= keeps changed true once any Set succeeds; a later false result does not reset
            // it.
            changed |= elParam.Set(Guid.NewGuid().ToString());
          }

          if (changed)
          {
            t.Commit();
            // Saves the active UI document once the new ids are committed.
            GetApplication().ActiveUIDocument.Document.Save();
          }
          else
            t.RollBack();
        }
        catch 
        {
          t.RollBack();
        }
      }
    }



    public void AddError(string s)
    {
      _errors.Add(s);
    }

    /// <summary>
    /// Returns the UI application from the command data stored by Setup, which both constructors
    /// call.
    /// </summary>
    public UIApplication GetApplication()
    {
      return this._commandData.Application;
    }



    /// <summary>
    /// Fills ProjectData with the workflow flag, a length scale taken from the document's length
    /// display unit, the project information texts that are not null, and a path to a PNG preview
    /// of the current view. SaveToFile calls it after opening the output file and before writing
    /// the header, which ends with ProjectData.
    /// </summary>
    private void GetProjectData()
    {
      var pinfo = ActiveDocument.Document.ProjectInformation;
      ProjectData.WorkFlowCompatible = WorkFlowCompatible;
      var units = ActiveDocument.Document.GetUnits();
      FormatOptions formatOptions = units.GetFormatOptions(SpecTypeId.Length);
      ForgeTypeId unitTypeId = formatOptions.GetUnitTypeId();
      // Each unit maps to a multiplier toward millimetres: a length of 2.5 in metres gives 2.5 ×
      // 1000 = 2500, centimetres use 10, decimetres 100 and feet MathUtils.c_FeetToMm. Any other
      // unit falls back to 1, the same as millimetres.
      if (unitTypeId == UnitTypeId.Millimeters)
      {
        ProjectData.LengthScale = 1;
      }
      else if (unitTypeId == UnitTypeId.Centimeters)
      {
        ProjectData.LengthScale = 10;
      }
      else if (unitTypeId == UnitTypeId.Decimeters)
      {
        ProjectData.LengthScale = 100;
      }
      else if (unitTypeId == UnitTypeId.Meters)
      {
        ProjectData.LengthScale = 1000;
      }
      else if (unitTypeId == UnitTypeId.Feet)
      {
        ProjectData.LengthScale = MathUtils.c_FeetToMm;
      }
      else
      {
        ProjectData.LengthScale = 1;
      }

      // Reading project information can throw Revit's InvalidOperationException; the catch keeps
      // the fields already copied and leaves the rest as they were.
      try
      {
        if (pinfo.Address != null)
          ProjectData.Address = pinfo.Address;
        if (pinfo.Author != null)
          ProjectData.Author = pinfo.Author;
        if (pinfo.BuildingName != null)
          ProjectData.BuildingName = pinfo.BuildingName;
        if (pinfo.ClientName != null)
          ProjectData.ClientName = pinfo.ClientName;
        if (pinfo.IssueDate != null)
          ProjectData.IssueDate = pinfo.IssueDate;
        if (pinfo.OrganizationDescription != null)
          ProjectData.OrganizationDescription = pinfo.OrganizationDescription;
        if (pinfo.OrganizationName != null)
          ProjectData.OrganizationName = pinfo.OrganizationName;
        if (pinfo.Status != null)
          ProjectData.Status = pinfo.Status;
        if (pinfo.Number != null)
          ProjectData.Number = pinfo.Number;
      }
      catch (Autodesk.Revit.Exceptions.InvalidOperationException)
      {
        //ignore.
      }

      // Previews go to a fixed subfolder of the temp directory; CreateDirectory does nothing when
      // the folder already exists.
      string temp =
          Path.Combine(Path.GetTempPath(), StringConst.revitElroLiaExport);
      Directory.CreateDirectory(temp);

      // A random base name without extension; ExportToImage changes the extension to png and
      // writes the final path back through ref.
      ProjectData.PreviewPath = Path.Combine(
          temp,
          Path.GetFileNameWithoutExtension(Path.GetRandomFileName())
      );

      if (ExportToImage(ActiveDocument.Document, ref ProjectData.PreviewPath) != Result.Succeeded)
      {
        ProjectData.PreviewPath = ""; //so if we cannot export the image, it wont try to import it.
      }
    }

    /// <summary>
    /// Exports the visible region of the current view as a PNG 640 pixels wide to the given path,
    /// after forcing its extension to png; the caller's string is updated through ref. The export
    /// runs inside a transaction that is rolled back afterwards, so no document change made during
    /// the export is kept. Any exception from ExportImage becomes Result.Failed.
    /// </summary>
    private static Result ExportToImage(Document doc, ref string fileName)
    {
      using (Transaction t = new Transaction(doc))
      {
        t.Start("Export Image");
        fileName = Path.ChangeExtension(fileName, "png");
        var exportSettings = new ImageExportOptions
        {
          ZoomType = ZoomFitType.FitToPage,
          PixelSize = 640,
          ImageResolution = ImageResolution.DPI_600,
          FitDirection = FitDirectionType.Horizontal,
          ExportRange = ExportRange.VisibleRegionOfCurrentView,
          HLRandWFViewsFileType = ImageFileType.PNG,
          FilePath = fileName,
          ShadowViewsFileType = ImageFileType.PNG
        };

        try
        {
          doc.ExportImage(exportSettings);
        }
        catch (Exception)
        {
          return Result.Failed;
        }

        t.RollBack();

        return Result.Succeeded;
      }

    }
    /// <summary>
    /// Shared by both constructors: stores the command context, resets FileSaving and FileName,
    /// reads the document's levels, creates Points with the current Epsilon, creates the settings
    /// folder under ApplicationData if needed, fills Exportables and captures the selection.
    /// Because it clears FileSaving and FileName, anything that sets them must run after it.
    /// </summary>
    private void Setup(ExternalCommandData command, Command revitCommandIntf, UIDocument document)
    {
      _commandData = command;
      this.CommandInterFace = revitCommandIntf;
      this.ActiveDocument = document;

      this.FileSaving = false;
      this.FileName = "";

      _levels = RevitDocumentExtension.ElroLia_GetLevels(ActiveDocument.Document);

      Points = new Vector3List(Epsilon);

      var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
          "ElroLia");

      if (!Directory.Exists(folder))
        Directory.CreateDirectory(folder);

      FillExportables();

      _selection = ActiveDocument.Selection.GetElementIds();

      // When the document has an analytical-to-physical association manager, each selected
      // analytical element is replaced by its associated physical elements, so the selection can
      // be matched against the ids of the elements collected per category. ToArray fixes the list
      // of matches before _selection is changed inside the loop.
      var aaMan = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(ActiveDocument.Document);
      if (aaMan != null)
      {
        var analyticalElements = _selection.Select(a => ActiveDocument.Document.GetElement(a)).OfType<AnalyticalElement>();
        foreach (var ae in analyticalElements.ToArray())
        {
          foreach (var physicalElementId in aaMan.GetAssociatedElementIds(ae.Id))
          {
            _selection.Add(physicalElementId);
          }
          _selection.Remove(ae.Id);
        }
      }
      // Members of selected groups are added while the group id itself stays; ToArray again fixes
      // the group list so the loop can add to _selection.
      var groups = _selection.Select(a => ActiveDocument.Document.GetElement(a)).OfType<Autodesk.Revit.DB.Group>();
      foreach (var group in groups.ToArray())
      {
        foreach (var element in group.GetMemberIds())
        {
          _selection.Add(element);
        }
      }

      MaterialRecognitionUserPrefs = new MaterialRecognitionData();
      // Created last, with this exporter; SaveToFile and InjectWorkFlowIDs rely on it.
      this._workFlow = new WorkFlow(this, null);
    }

    /// <summary>
    /// Builds an exporter that writes directly to filename. FileSaving, WorkFlowCompatible and
    /// FileName are set after Setup because Setup resets FileSaving and FileName; setting them
    /// earlier would leave Export on the hand-off path with an empty name.
    /// </summary>
    public ExportToAxis(ExternalCommandData command,
        Command revitCommandIntf,
        UIDocument document,
        string filename,
        double epsilon,
        bool useRevitLines, 
        MyMainForm form,
        bool workFlowCompatible)
    {
      Form = form;
      this.Epsilon = epsilon;
      UseRevitAnalyticalLines = useRevitLines;

      Setup(command, revitCommandIntf, document);

      this.FileSaving = true;
      this.WorkFlowCompatible = workFlowCompatible;
      this.FileName = filename;
    }




    /// <summary>
    /// Replaces Exportables with a fixed list: six named built-in categories followed by categories
    /// given only as numeric BuiltInCategory values.
    /// </summary>
    private void FillExportables()
    {
      Exportables =
          new List<BuiltInCategory>
          {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Ramps,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFraming,
            (BuiltInCategory)(-2009600L),
            (BuiltInCategory)(-2005200L),
            (BuiltInCategory)(-2005201L),
            (BuiltInCategory)(-2005202L),
            (BuiltInCategory)(-2005203L),
            (BuiltInCategory)(-2005210L),//for load cases
            (BuiltInCategory)(-2005216L),
            (BuiltInCategory)(-2005211L),
            (BuiltInCategory)(-2005212L),
            (BuiltInCategory)(-2005215L),
            (BuiltInCategory)(-2005218L),
            (BuiltInCategory)(-2005214L),
            (BuiltInCategory)(-2005217L),
            (BuiltInCategory)(-2005213L)
          };
    }

    /// <summary>
    /// Appends every subcategory of the category marked for load cases in FillExportables to the
    /// given list. The list is not cleared first, so entries from earlier calls stay in it.
    /// </summary>
    private void GetLoadCaseCategories(ref List<Category> loadCaseCategories)
    {
      Categories categories = ActiveDocument.Document.Settings.Categories;
      Category cat = categories[(BuiltInCategory)(-2005210L)];
      CategoryNameMap subCategories = cat.SubCategories;
      var iter = subCategories.GetEnumerator();
      iter.Reset();
      while (iter.MoveNext())
      {
        var category = iter.Current as Category;
        if (category != null)
        {
          loadCaseCategories.Add(category);
        }
      }
    }

    /// <summary>
    /// Linear search of LoadCaseWrappers for the wrapper whose Revit load case has the given id;
    /// returns its position and sets lc, or returns -1 and leaves lc untouched. Wrappers whose
    /// FElem is not a Revit LoadCase still count toward the position, so a match in the third
    /// wrapper returns 2 even when the first was skipped. LoadCaseWrappers exists only after Export
    /// ran with ExportLoadsToo set.
    /// </summary>
    public int IndexOfLoadCase(Autodesk.Revit.DB.ElementId id, ref LoadCase lc)
    {
      int i = 0;
      foreach (LoadCase loadCase in LoadCaseWrappers)
      {
        var revitLoadCase = (loadCase.FElem as Autodesk.Revit.DB.Structure.LoadCase);
        if (revitLoadCase != null && revitLoadCase.Id == id)
        {
          lc = loadCase;
          return i;
        }
        i++;
      }

      return -1;
    }

    /// <summary>
    /// Same search by name, using exact, case-sensitive equality; when two load cases share a name,
    /// the first one in LoadCaseWrappers is returned.
    /// </summary>
    public int IndexOfLoadCaseName(string name, ref LoadCase lc)
    {
      int i = 0;
      foreach (LoadCase loadCase in LoadCaseWrappers)
      {
        var revitLoadCase = (loadCase.FElem as Autodesk.Revit.DB.Structure.LoadCase);
        if (revitLoadCase != null && revitLoadCase .Name  == name)
        {
          lc = loadCase;
          return i;
        }
        i++;
      }

      return -1;
    }

    /// <summary>
    /// Each collector of this kind turns the elements of one category into an array with ToArray,
    /// so later passes enumerate a fixed set, and reports whether any were found; GetElements turns
    /// a false result into a message.
    /// </summary>
    private bool GetWalls()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Walls);
      _walls = col.ToArray();

      return _walls != null && _walls.Any();
    }

    private bool GetFloors()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Floors);
      _floors = col.ToArray();

      return _floors != null && _floors.Any();
    }

    /// <summary>
    /// Merges structural foundation elements into _floors so GetSurfaceOrNodalSupports sees
    /// foundation slabs and footings in one sequence. With no foundations it only makes sure floors
    /// are loaded and reports whether there are any; with foundations it always returns true.
    /// GetFloors replaces _floors, so the floor category must come before the foundation category
    /// in the export list, or the merged foundations are lost.
    /// </summary>
    private bool GetStructFloors()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFoundation);
      var structFloors = col.ToArray();

      if (!structFloors.Any())
      {
        if (_floors == null)
          GetFloors();

        return (_floors != null && _floors.Any());
      }

      if (_floors != null)
      {
        // Concat is lazy: _floors now enumerates the earlier floors followed by the foundation
        // array each time it is read.
        IEnumerable<Element> concat = _floors.Concat(structFloors);
        _floors = concat;
      }
      else
      {
        if (_floors == null)
          GetFloors();

        if (_floors != null)
        {
          IEnumerable<Element> concat = _floors.Concat(structFloors);
          _floors = concat;
        }
        else
        {
          _floors = structFloors;
        }
      }
      return true;
    }

    private bool GetRoofs()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Roofs);
      _roofs = col.ToArray();

      return _roofs != null && _roofs.Any();
    }

    private bool GetRamps()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_Ramps);
      _ramps = col.ToArray();

      return _ramps != null && _ramps.Any();
    }

    private bool GetColumns()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralColumns);
      _columns = col.ToArray();

      return _columns != null && _columns.Any();
    }

    private bool GetBeams()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFraming);
      _beams = col.ToArray();

      return _beams != null && _beams.Any();
    }
    private bool GetTrusses()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, (BuiltInCategory)(-2009600L));
      _trusses = col.ToArray();

      return _trusses != null && _trusses.Any();
    }

    /// <summary>
    /// Adds foundation-category elements to _nodalSupports. When the field is null it takes them
    /// all; otherwise it appends only elements that Contains does not already find, so a footing
    /// taken from _floors is not listed twice.
    /// </summary>
    private bool GetNodalSupports()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_StructuralFoundation);

      if (_nodalSupports == null)
        _nodalSupports = col.ToArray();
      else
      {
        var newData = col.ToList();
        var inAdditionFound = newData.Where(element => !_nodalSupports.Contains(element)).ToList();

        _nodalSupports = _nodalSupports.Concat(inAdditionFound);
      }
      return _nodalSupports != null && _nodalSupports.Any();
    }

    /// <summary>
    /// Collects the foundations connected to each wall through GetConnectingFoundations. It needs
    /// _walls from GetWalls, so without the wall category in the export list it returns false and
    /// no linear supports are made; walls with a null result are skipped.
    /// </summary>
    private bool GetLinearSupports()
    {
      if (_walls == null)
        return false;

      var contFoots = new List<ContFootingWrapper>();
      foreach (var item in _walls)
      {
        var cfdataList = RevitElementExtension.GetConnectingFoundations(item);
        if (cfdataList == null)
          continue;
        contFoots.AddRange(cfdataList);
      }

      _linearSupports = contFoots.ToArray();
      return _linearSupports != null && _linearSupports.Any();
    }

    /// <summary>
    /// Splits _floors into supports: Floor elements whose FloorType is a foundation slab become
    /// surface supports, and FamilyInstances of structural type Footing become nodal supports,
    /// while ordinary floors and other instances are ignored. Both support fields are reassigned,
    /// then GetNodalSupports appends the remaining foundation-category elements. An empty or null
    /// _floors returns false before any of this and leaves both fields unchanged.
    /// </summary>
    private bool GetSurfaceOrNodalSupports()
    {
      List<Element> surfSupport = new List<Element>();
      List<Element> nodalSupport = new List<Element>();

      if (_floors == null || !_floors.Any()) return false;

      foreach (var element1 in _floors)
      {
        var foundedFloor = element1 as Floor;
        if (foundedFloor != null)
        {
          var floorType = ActiveDocument.Document.GetElement(foundedFloor.GetTypeId()) as FloorType;
          if (floorType != null && floorType.IsFoundationSlab)
          {
            surfSupport.Add(foundedFloor);
          }
          // Keeps a Floor from also being tested as a FamilyInstance.
          continue;
        }
        var structuralFoundation = element1 as FamilyInstance;
        if (structuralFoundation != null)
        {
          if (structuralFoundation.StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Footing)
          {
            nodalSupport.Add(structuralFoundation);
          }
        }
      }

      _surfaceSupports = surfSupport.ToArray();
      _nodalSupports = nodalSupport.ToArray();
      GetNodalSupports();

      return (_surfaceSupports != null && _surfaceSupports.Any()) ||
             (_nodalSupports != null && _nodalSupports.Any());
    }

    /// <summary>
    /// Gathers point, line and area loads into one sequence. Load cases and combinations are read
    /// only when at least one load exists; otherwise _loadCases and _loadCombinations keep their
    /// previous value, null on a new exporter, and GetStaticalModels creates no case or combination
    /// wrappers.
    /// </summary>
    private bool GetLoads()
    {
      var col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_PointLoads);
      _loads = col.ToArray();

      col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_LineLoads);
      _loads = _loads.Concat(col.ToArray());

      col = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_AreaLoads);
      _loads = _loads.Concat(col.ToArray());

      var any = _loads != null && _loads.Any();

      if (!any) return false;

      _loadCases = Utils.GetStructuralElements(ActiveDocument.Document, BuiltInCategory.OST_LoadCases);
      // Combinations are read from the same numeric category that GetElements uses to dispatch to
      // this method.
      _loadCombinations =
          Utils.GetStructuralElements(ActiveDocument.Document, (BuiltInCategory)(-2005200L));

      return true;
    }

    /// <summary>
    /// Calls StorePoints on each ElementData in StaticalModels in list order; other ExportData
    /// entries only advance the progress bar. It needs the list that GetStaticalModels builds.
    /// </summary>
    private void StorePoints()
    {
      this.Form.ResetActualProgress(StaticalModels.Count);
      foreach (var elementData in StaticalModels)
      {
        var data = elementData as ElementData;
        if (data != null)
        {
          data.StorePoints();
        }
        Form.IncActualProgress();
      }
    }


    /// <summary>
    /// True only for the filename constructor; Export then saves to FileName and does not open the
    /// external application.
    /// </summary>
    public bool FileSaving { get; private set; }

    /// <summary>
    /// Chooses a section for every beam or column family instance among the statical models. A
    /// saved, non-automatic choice for the same type name is reused as is; otherwise a
    /// SectionAnalyzer result is used, refreshed from the element's own parameter values when the
    /// family is user-created, and the element is added to the SectionSetting dialog's list. The
    /// dialog is shown when anything was analyzed, or when only saved choices exist and some of
    /// them failed. With nothing to show it returns true; cancelling sets erUserStopAtSections and
    /// returns false.
    /// </summary>
    private bool GetSectionData()
    {
      this.Form.ResetActualProgress(this.StaticalModels.Count);

      var setting = new SectionSetting(CommandInterFace, SectionSetting.FormType.ExportTime);
      SectionRecognitionUserPrefs = new SavedSectionRecognitionData();
      setting.SectionRecognitionData = this.SectionRecognitionUserPrefs;
      bool showForm = false;
      bool sectionFailure = false;
      List<LinearElementData> failedSections = new List<LinearElementData>();
      foreach (var element in StaticalModels)
      {
        var elementData = element as ElementData;
        if (elementData != null)
        {
          if (elementData is BeamData || elementData is ColumnData)
          {
            var elem = elementData.FElem as FamilyInstance;
            if (elem != null)
            {
              int recognitionRecOrdinal = -1;
              bool modifiedResult = false;

              // attributum --> atnezni, hogy modosult-e az analizis eredmenye, ha igen, akkor uj nevvel kell elmenteni
              if (SectionRecognitionUserPrefs.HasSectionOtherThanAutomatic(elem.Name, ref recognitionRecOrdinal))
              {
                (elementData as LinearElementData).SectionData = SectionRecognitionUserPrefs.List[recognitionRecOrdinal];

                // Saved failures are listed only if nothing else triggers the dialog; see the
                // check after the loop.
                if ((elementData as LinearElementData).SectionData.RecognitionType == SectionAnalysisResultType.esrFailure)
                {
                  sectionFailure = true;
                  failedSections.Add(elementData as LinearElementData);
                }
              }
              else
              {
                // The analyzer gets this exporter and the command data; its start result and, for
                // tapered sections, its end result feed the recognition result built below.
                var analyzer = new SectionAnalyzer(elementData.FElem, this, this._commandData, elem);
                analyzer.Analyse();
                //now that we have analyzed the section, if it is a user created family, we
                //have to check if the parameters required to x changed recently
                if (elem.Symbol.Family.IsUserCreated)
                {
                  // The element's parameters are read once as name and text pairs, then looked up
                  // below by exact name or by the lowercase name.
                  var tupleArray = Utils.AllParametersToList(elem).ToArray();
                  // check if the start section parameters has a proper value
                  if (analyzer.FileAnalysisResultStart != null)
                  {
                    // For each start-section parameter that is not the section name, the element's
                    // value replaces the analyzed one when it parses and differs by at least 1e-5.
                    // Example: analyzed 300, element text "320" gives a difference of 20, so 320
                    // is stored and modifiedResult becomes true; "300.000001" differs by 1e-6 and
                    // is left alone.
                    for (int i = 0; i < analyzer.FileAnalysisResultStart.Parameters.Count; i++)
                    {
                      SectionParameter sectionParameter = analyzer.FileAnalysisResultStart.Parameters[i];
                      if (sectionParameter.IsSectionName)
                      {
                        continue;
                      }

                      string name = sectionParameter.Name;
                      var firstOrDefault = tupleArray.FirstOrDefault(x =>
                          x.Item1 == name || x.Item1 == name.ToLower()
                      );
                      if (firstOrDefault == null)
                        continue;

                      string parameterValueTextOriginal = firstOrDefault.Item2;
                      double parameterValueOriginal;
                      // TryParse uses the current culture, so a value text that culture cannot
                      // read is skipped rather than compared.
                      if (!double.TryParse(parameterValueTextOriginal, out parameterValueOriginal))
                        continue;
                      if (Math.Abs(parameterValueOriginal - sectionParameter.Value) < 1e-05)
                        continue;
                      //if all conditions are fulfilled, modify 
                      sectionParameter.Value = parameterValueOriginal;
                      analyzer.FileAnalysisResultStart.Parameters[i] = sectionParameter;
                      modifiedResult = true;
                    }

                    // check the end section, if it is tapered
                    if (analyzer.Tapered)
                    {
                      // The end section is refreshed the same way, but only when the analyzer
                      // reports a tapered section.
                      for (int i = 0; i < analyzer.FileAnalysisResultEnd.Parameters.Count; i++)
                      {
                        SectionParameter sectionParameter = analyzer.FileAnalysisResultEnd.Parameters[i];
                        if (sectionParameter.IsSectionName)
                        {
                          continue;
                        }

                        string name = sectionParameter.Name;
                        var firstOrDefault = tupleArray.FirstOrDefault(x =>
                            x.Item1 == name || x.Item1 == name.ToLower()
                        );
                        if (firstOrDefault == null)
                          continue;

                        string parameterValueTextOriginal = firstOrDefault.Item2;
                        double parameterValueOriginal;
                        if (!double.TryParse(parameterValueTextOriginal, out parameterValueOriginal))
                          continue;
                        if (Math.Abs(parameterValueOriginal - sectionParameter.Value) < 1e-05)
                          continue;
                        //if all conditions are fulfilled, modify 
                        sectionParameter.Value = parameterValueOriginal;
                        analyzer.FileAnalysisResultEnd.Parameters[i] = sectionParameter;
                        modifiedResult = true;
                      }
                    }
                  }
                }
                (elementData as LinearElementData).SectionData = new SectionRecognitionResult
                {
                  RevitSectionName = elem.Name,
                  RecognitionType = analyzer.AnalysisResult,
                  SectionType = (int)analyzer.SectionTypeResult,
                  FileAnalysisResultStart = analyzer.FileAnalysisResultStart,
                  FileAnalysisResultEnd = analyzer.FileAnalysisResultEnd,
                  Tapered = analyzer.Tapered
                };
                // A refreshed result gets a name tied to the element, e.g. type "HEA200" on
                // element id 4711 becomes "HEA200_mod_4711", so it differs from the plain type
                // name that saved choices are matched by.
                if (modifiedResult)
                {
                  (elementData as LinearElementData).SectionData.RevitSectionName = string.Format("{0}_mod_{1}", elem.Name, elem.Id.Value);
                }
                SectionRecognitionResult sectionRecognitionResult = (elementData as LinearElementData).SectionData;
                // When the analysis asks the user to choose and the analyzer's AxisbolImportalva
                // flag is set, the analyzer's AxisFotipus, AxisAltipus and AxisNev values are
                // copied in, with AxisNev used for both the start and the end name.
                if (sectionRecognitionResult.RecognitionType == SectionAnalysisResultType.esrUserSelect && analyzer.AxisbolImportalva)
                {
                  sectionRecognitionResult.AxisType = analyzer.AxisFotipus;
                  sectionRecognitionResult.AxisSubType = analyzer.AxisAltipus;
                  sectionRecognitionResult.AxisSectionNameStart = analyzer.AxisNev;
                  sectionRecognitionResult.AxisSectionNameEnd = analyzer.AxisNev;
                }
                setting.LinearElements.Add(elementData as LinearElementData);
                showForm = true;
              }
            }
          }
        }
        Form.IncActualProgress();
      }

      // If every linear element came from saved choices but some of those failed, the dialog lists
      // only the failures so the user can resolve them.
      if (sectionFailure && !showForm)
      {
        showForm = true;
        setting.LinearElements.AddRange(failedSections);
      }

      if (!showForm)
        return true;

      // Section preferences are saved only when the user confirms with OK.
      if (setting.ShowDialog() == DialogResult.OK)
      {
        this.SectionRecognitionUserPrefs.SaveData();
        return true;
      }
      else
      {
        ExportStatus = ExportResult.erUserStopAtSections;
        return false;
      }
    }

    /// <summary>
    /// Writes the export file at FileName. When requested, workflow parameters are injected first;
    /// if that fails, the user is told and false is returned before any file is created. The layout
    /// is a header, then the points, levels, statical-model and load sections, each starting with
    /// its EFileSection tag; each model, combination, case and load record is a long byte length
    /// followed by the bytes produced in a separate memory stream. Any exception that escapes the
    /// body is logged and gives false.
    /// </summary>
    private bool SaveToFile()
    {
      try
      {
        if (this.WorkFlowCompatible)
        {
          // Both injections must succeed; && skips the project parameters when the first step
          // fails, and the result replaces WorkFlowCompatible for the rest of the run.
          this.WorkFlowCompatible = 
            this._workFlow.TryToInjectWorkFlowParamsToProject()
            && this._workFlow.TryToInjectProjectParameters();
          try
          {
            if (!this.WorkFlowCompatible)
            {
              MessageBox.Show("Project file cannot be modified, so workflow compatible export is not possible.",
                RevitApiDLL.Resources.strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
              return false;
            }
            InjectWorkFlowIDs();
          }
          finally
          {
            // The former shared parameters file is restored in every case, including the early
            // return above.
            _workFlow.RestoreFormerSharedParamsFile();
          }          
        }

        // Five progress steps: after the header, the points, the levels and the models, and once
        // more after the file is closed.
        this.Form.ResetActualProgress(5);
        using (FileStream fs = File.Create(this.FileName, 1024, FileOptions.None))
        {
          // Runs with the file already open; the preview export inside it uses its own transaction
          // that is rolled back.
          GetProjectData();

          // Encoding.Unicode makes the writer store strings as UTF-16.
          BinaryWriter Writer = new BinaryWriter(fs, Encoding.Unicode);
          // The header tag is the literal 0, the value of EFileSection.efsHeader, followed by
          // c_FileVersion and VersionInfo.
          Writer.WriteInt32(0, "EFileSection.efsHeader");
          Writer.WriteInt32(c_FileVersion, nameof(c_FileVersion));

          VersionInfo.WriteToStream(Writer, nameof(VersionInfo));
          Writer.WriteInt32((int)EFileSource.efsRevit, "EFileSource.efsRevit");
          Writer.WriteBoolean(UseRevitAnalyticalLines, nameof(UseRevitAnalyticalLines));

          // A fixed value is written into the Revit version slot; it is not read from the running
          // application.
          int RevitVersion = 2024;
          Writer.WriteInt32(RevitVersion, nameof(RevitVersion));
          Writer.WriteBoolean(_hasSelection, nameof(_hasSelection));
          Writer.WriteBoolean(WorkFlowCompatible, nameof(WorkFlowCompatible));
          _workFlow.SaveExportedGuids(Writer, VersionInfo, "Guids");
          ProjectData.WriteToStream(Writer, VersionInfo, nameof(ProjectData));

          Writer.Flush();

          this.Form.IncActualProgress();
          Log.Debug($"File.Position:{Writer.BaseStream.Position}");
          Writer.WriteInt32((int)EFileSection.efsPoints, "EFileSection.efsPoints");
          Points.WriteToStream(Writer, VersionInfo, nameof(EFileSection));
          Writer.Flush();


          this.Form.IncActualProgress();
          Log.Debug($"File.Position:{Writer.BaseStream.Position}");
          Writer.WriteInt32((int)EFileSection.efsLevels, "EFileSection.efsLevels");
          
          _levels.WriteData(Writer, VersionInfo,
            (_writer, version, index, level, prefix) =>
            {
              level.WriteToStream(_writer, version, prefix);
              _writer.Flush();
            }, "Levels");
          Writer.Flush();

          this.Form.IncActualProgress();
          Log.Debug($"File.Position:{Writer.BaseStream.Position}");
          Writer.WriteInt32((int)EFileSection.efsStructuralModels,
            "EFileSection.efsStructuralModels");

          // The count comes before the records so the number of tagged records that follow is
          // known; their order is that of StaticalModels, which is the order GetStaticalModels
          // added them.
          int staticalModelsCount = StaticalModels.Count;
          Writer.WriteInt32(staticalModelsCount, nameof(staticalModelsCount));
          Writer.Flush();
          for (int i = 0; i < staticalModelsCount; i++)
          {
            string s = $"StructuralModel[{i}]";
            var staticalModel = StaticalModels[i];
            // SupportData records are tagged efsSupports (4) and all others efsStructuralModels
            // (3), so supports and elements share one counted list.
            if (staticalModel is SupportData)
              Writer.WriteInt32((int)EFileSection.efsSupports, s,
                "EFileSection.efsSupports");
            else
              Writer.WriteInt32((int)EFileSection.efsStructuralModels, s,
                "EFileSection.efsStructuralModels");
            Writer.Flush();

            s = s + ":$" + staticalModel.GetType().Name;
            // Each model is written to a fresh memory stream first, so its length is known before
            // any of its bytes reach the file.
            using (var stream = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true))
            {
              try
              {
                staticalModel.WriteData(stream, VersionInfo, "InnerStream-->" + s);
              }
              catch (Exception e)
              {
                // A failing model is logged, and the bytes it wrote before the exception are still
                // emitted with their length, so the count written above still matches the number
                // of records.
                Log.Exception($"{s}.Statical", e);
              }

              stream.Flush();                            
              // The length goes ahead of the bytes, so the next record starts right after that
              // many bytes.
              Writer.WriteLong(stream.BaseStream.Length, s, "Size");
              Writer.Flush();
              Writer.WriteWriter(stream, s, "InnerStream");              
              Writer.Flush();
            }
          }

          this.Form.IncActualProgress();
          Log.Debug($"File.Position:{Writer.BaseStream.Position}");
          Writer.WriteInt32((int)EFileSection.efsLoads, "EFileSection.efsLoads");

          // A null wrapper list, as when ExportLoadsToo is false, is written as a count of 0, so
          // the loads section always holds its three counts.
          if (LoadCombWrappers != null)
          {
            Writer.WriteInt32(LoadCombWrappers.Count, $"{nameof(LoadCombWrappers)}.Count");
          }
          else
          {
            Writer.WriteInt32(0, $"{nameof(LoadCombWrappers)}.Count");
          }
          Writer.Flush();

          if (LoadCombWrappers != null)
          {
            // One memory stream serves all combinations: Seek plus SetLength(0) empties it before
            // each record, and leaveOpen lets the inner writer be disposed without closing the
            // stream.
            using (MemoryStream memoryStream = new MemoryStream())
            {

              for (int i = 0; i < LoadCombWrappers.Count; i++)
              {
                string s = $"{nameof(LoadCombWrappers)}[{i}]";
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.SetLength(0);
                try
                {
                  using (var stream = new BinaryWriter(memoryStream, Encoding.Unicode, true))
                  {
                    LoadCombWrappers[i].WriteData(stream, VersionInfo, $"InnerStream.{s}");
                    stream.Flush();
                  }
                }
                catch (Exception e)
                {
                  // As with models, a failing combination is logged and its partial bytes are
                  // still written with their length.
                  Log.Exception("Statical " + s, e);
                }

                memoryStream.Flush();
                Writer.WriteLong(memoryStream.Length, $"{nameof(LoadCombWrappers)}[{i}]", "Size");
                Writer.Flush();
                Writer.WriteStream(memoryStream, s, "InnerStream");
                Writer.Flush();
              }
            }
          }


          Log.Debug($"File.Position:{Writer.BaseStream.Position}");

          if (LoadCaseWrappers != null)
          {
            Writer.WriteInt32(LoadCaseWrappers.Count, $"{nameof(LoadCaseWrappers)}.Count");
          }
          else
          {
            Writer.WriteInt32(0, $"{nameof(LoadCaseWrappers)}.Count");
          }
          Writer.Flush();

          if (LoadCaseWrappers != null)
          {
            // Load cases reuse one writer over one memory stream, emptied before each record.
            // There is no per-record catch here, so an exception from a load case reaches the
            // outer catch and SaveToFile returns false.
            using (var stream = new BinaryWriter(new MemoryStream(), Encoding.Unicode))
            {
              for (int i = 0; i < LoadCaseWrappers.Count; i++)
              {
                string s = $"{nameof(LoadCaseWrappers)}[{i}]";
                stream.Seek(0, SeekOrigin.Begin);
                stream.BaseStream.SetLength(0);
                LoadCaseWrappers[i].WriteData(stream, VersionInfo, $"InnerStream.{s}");
                stream.Flush();
                Writer.WriteLong(stream.BaseStream.Length, s, "Size");
                Writer.Flush();
                Writer.WriteWriter(stream, s, "InnerStream");
              }
            }
          }

          Log.Debug($"File.Position:{Writer.BaseStream.Position}");

          if (LoadWrappers != null)
          {
            Writer.WriteInt32(LoadWrappers.Count, $"{nameof(LoadWrappers)}.Count");
          }
          else
          {
            Writer.WriteInt32(0, $"{nameof(LoadWrappers)}.Count");
          }
          Writer.Flush();

          if (LoadWrappers != null)
          {
            // Load actions follow the same pattern as load cases, also without a per-record catch.
            using (var stream = new BinaryWriter(new MemoryStream(), Encoding.Unicode, true))
            {
              for (int i = 0; i < LoadWrappers.Count; i++)
              {
                string s = $"{nameof(LoadWrappers)}[{i}]";
                stream.Seek(0, SeekOrigin.Begin);
                stream.BaseStream.SetLength(0);

                LoadWrappers[i].WriteData(stream, VersionInfo, $"InnerStream.{s}");
                stream.Flush();

                Writer.WriteLong(stream.BaseStream.Length, s, "Size");
                Writer.WriteWriter(stream, s, "InnerStream");
              }
            }
          }
          Log.Debug($"File.Position:{Writer.BaseStream.Position}");

          Writer.Flush();
        }

        this.Form.IncActualProgress();
        return true;
      }
      catch (Exception e)
      {
        // Exceptions from the workflow step, from creating the file or from an unguarded record
        // end up here and make Export report erFileSave on the direct-save path.
        Log.Exception("SaveToFile", e);
        return false;
      }
    }

    /// <summary>
    /// Runs the collector for each category in _exportCategories, in array order, and adds a
    /// localized message for each category that yields nothing; a category outside the switch
    /// throws RevitAxisExportException and stops the export. Supports are derived afterwards from
    /// the walls and floors already collected, so they depend on those categories being in the
    /// list.
    /// </summary>
    private void GetElements()
    {
      foreach (var bic in _exportCategories)
      {
        this.Form.ResetActualProgress(_exportCategories.Length);
        switch (bic)
        {
          case BuiltInCategory.OST_Walls:
            if (!GetWalls())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoWalls);
            }
            break;

          case BuiltInCategory.OST_Floors:
            if (!GetFloors())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoFloors);
            }
            break;

          case BuiltInCategory.OST_Roofs:
            if (!GetRoofs())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoRoofs);
            }
            break;

          case BuiltInCategory.OST_Ramps:
            if (!GetRamps())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoRamps);
            }
            break;

          case BuiltInCategory.OST_StructuralColumns:
            if (!GetColumns())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoColumns);
            }
            break;

          case BuiltInCategory.OST_StructuralFraming:
            if (!GetBeams())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoBeams);
            }
            break;

          case (BuiltInCategory)(-2009600L):
            if (!GetTrusses())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoTrusses);
            }
            break;

          // The foundation category is handled by GetStructFloors, which merges foundations into
          // _floors instead of keeping a separate list.
          case BuiltInCategory.OST_StructuralFoundation:
            if (!GetStructFloors())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoStructFloors);
            }
            break;

          // This numeric category triggers GetLoads, which collects point, line and area loads
          // along with cases and combinations.
          case (BuiltInCategory)(-2005200L):
            if (!GetLoads())
            {
              _errors.Add(RevitApiDLL.Resources.strings.NoLoads);
            }
            break;

          default:
            throw new RevitAxisExportException(RevitApiDLL.Resources.strings.UnhandledElementType + bic.ToString());
        }
        this.Form.IncActualProgress();
      }

      // Without ExportSupportsToo the three support fields keep their previous value, null on a
      // new exporter, and GetStaticalModels skips them.
      if (!ExportSupportsToo)
        return;

      if (!GetLinearSupports())
      {
        _errors.Add(RevitApiDLL.Resources.strings.NoLinearSupports);
      }

      if (!GetSurfaceOrNodalSupports())
      {
        _errors.Add(RevitApiDLL.Resources.strings.NoSurfaceOrNodalSupports);
      }
    }


    /// <summary>
    /// Formats the "no statical model" message for an element from its category id and name. The
    /// load category throws RevitAxisExportException instead of returning text, and any category
    /// not listed returns an empty string, which AddElement still adds to the errors.
    /// </summary>
    private static string GetErrorMesage(Element item)
    {
      // Built-in categories have negative ids, so casting Category.Id.Value to BuiltInCategory
      // matches the negative values listed in the switch.
      BuiltInCategory bic = (BuiltInCategory)item.Category.Id.Value;

      string name = item.Name;

      switch (bic)
      {
        case BuiltInCategory.OST_Walls:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForWall, name);
        case BuiltInCategory.OST_Floors:
          return string.Format(RevitApiDLL.Resources.strings.NoStructFloors, name);
        case BuiltInCategory.OST_Ramps:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForRamp, name);
        case BuiltInCategory.OST_Roofs:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForRoof, name);
        case BuiltInCategory.OST_StructuralColumns:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForColumn, name);
        case BuiltInCategory.OST_StructuralFraming:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForBeam, name);
        case (BuiltInCategory)(-2009600L):
          return string.Format(RevitApiDLL.Resources.strings.NoSMForTruss, name);
        case (BuiltInCategory)(-2009641L):
          return string.Format(RevitApiDLL.Resources.strings.NoSMForNodSup, name);
        case BuiltInCategory.OST_StructuralFoundation:
          return string.Format(RevitApiDLL.Resources.strings.NoSMForLinSup, name);
        case (BuiltInCategory)(-2009643L):
          return string.Format(RevitApiDLL.Resources.strings.NoSMForSurfSup, name);
        case (BuiltInCategory)(-2005200L):
          throw new RevitAxisExportException(RevitApiDLL.Resources.strings.LoadsDoNotHaveSM);
        default:
          return "";
      }
    }

    /// <summary>
    /// Filters and stores one wrapper. With an active selection, elements outside it are dropped
    /// without a message. Support wrappers are stored without checking HasData; a FloorRegionData
    /// is stored if it is a foundation, has data or is brep-only; other ElementData need HasData or
    /// OnlyBrep, and plain ExportData needs HasData. Anything that fails these checks adds the
    /// GetErrorMesage text to the errors, and a null data is ignored.
    /// </summary>
    private void AddElement(ExportData data, Element item)
    {
      if (this._hasSelection)
      {
        if (!this._selection.Contains(item.Id))
          return;
      }

      if (!(data is FloorRegionData))
      {
        if (data is AreaSupportData || data is NodalSupportData || data is LinearSupportData)
        {
          StaticalModels.Add(data);
          return;
        }

        if (data != null)
        {
          var elementData = data as ElementData;
          if (elementData != null)
          {
            if (elementData.HasData || elementData.OnlyBrep)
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
      }
      else
      {
        if (((FloorRegionData)data).IsFoundation)
        {
          StaticalModels.Add(data);
        }
        else if (data.HasData || ((ElementData)data).OnlyBrep)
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
    /// Turns the collected elements into wrappers and stores them through AddElement in a fixed
    /// order: walls, floors, roofs, ramps, columns, beams, trusses, then nodal, linear and surface
    /// supports; that order becomes the record order in the file. Load cases, combinations and
    /// loads go straight into their wrapper lists without the selection filter. The wrapper lists
    /// must already exist, which Export ensures only when ExportLoadsToo is set, since _loadCases
    /// and _loadCombinations are filled only when the load category was collected.
    /// </summary>
    private void GetStaticalModels()
    {
      // "Only selected" with an empty selection behaves as a full export, because _hasSelection is
      // true only when ids are present.
      if (this.Form.OnlySelected)
      {
        _hasSelection = _selection != null && _selection.Any();
      }
      else
        _hasSelection = false;

      StaticalModels = new List<ExportData>();

      if (_walls != null)
      {
        Form.ResetActualProgress(_walls.Count());
        foreach (var wall in _walls)
        {
          var data = new WallRegionData(wall, this);
          AddElement(data, wall);
          Form.IncActualProgress();
        }
      }

      if (_floors != null)
      {
        Form.ResetActualProgress(_floors.Count());
        foreach (var floor in _floors)
        {
          var data = new FloorRegionData(floor, this);
          AddElement(data, floor);
          Form.IncActualProgress();
        }
      }

      if (_roofs != null)
      {
        Form.ResetActualProgress(_roofs.Count());
        foreach (var roof in _roofs)
        {
          var data = new RoofRegionData(roof, this);
          AddElement(data, roof);
          Form.IncActualProgress();
        }
      }

      if (_ramps != null)
      {
        Form.ResetActualProgress(_ramps.Count());
        foreach (var ramp in _ramps)
        {
          var data = new RampRegionData(ramp, this);
          AddElement(data, ramp);
          Form.IncActualProgress();
        }
      }

      if (_columns != null)
      {
        Form.ResetActualProgress(_columns.Count());
        foreach (var column in _columns)
        {
          var data = new ColumnData(column, this);
          AddElement(data, column);
          Form.IncActualProgress();
        }
      }

      if (_beams != null)
      {
        Form.ResetActualProgress(_beams.Count());
        foreach (var beam in _beams)
        {
          var data = new BeamData(beam, this);
          AddElement(data, beam);
          Form.IncActualProgress();
        }
      }

      if (_trusses != null)
      {
        Form.ResetActualProgress(_trusses.Count());
        foreach (var truss in _trusses)
        {
          var data = new TrussData(truss, this);
          AddElement(data, truss);
          Form.IncActualProgress();
        }
      }

      if (_nodalSupports != null)
      {
        Form.ResetActualProgress(_nodalSupports.Count());
        foreach (var nodalSupport in _nodalSupports)
        {
          var data = new NodalSupportData(nodalSupport, nodalSupport.UniqueId, this);
          AddElement(data, nodalSupport);
          Form.IncActualProgress();
        }
      }

      if (_linearSupports != null)
      {
        Form.ResetActualProgress(_linearSupports.Count());
        foreach (var linearSupport in _linearSupports)
        {
          var data = new LinearSupportData(linearSupport, this);
          // A linear support without curves is skipped before AddElement; the selection check uses
          // the footing's id.
          if (data.FCurves == null)
            continue;

          AddElement(data, linearSupport.Footing);
          Form.IncActualProgress();
        }
      }

      if (_surfaceSupports != null)
      {
        Form.ResetActualProgress(_surfaceSupports.Count());
        foreach (var surfaceSupport in _surfaceSupports)
        {
          var data = new AreaSupportData(surfaceSupport, surfaceSupport.UniqueId, this);
          AddElement(data, surfaceSupport);
          Form.IncActualProgress();
        }
      }

      if (_loadCases != null)
      {
        Form.ResetActualProgress(_loadCases.Count());
        foreach (var item in _loadCases)
        {
          var data = new LoadCase(item, this);
          LoadCaseWrappers.Add(data);
          Form.IncActualProgress();
        }
      }

      if (_loadCombinations != null)
      {
        Form.ResetActualProgress(_loadCombinations.Count());
        foreach (var item in _loadCombinations)
        {
          var data = new LoadCombination(item, this);
          LoadCombWrappers.Add(data);
          Form.IncActualProgress();
        }
      }

      if (_loads == null) return;

      Form.ResetActualProgress(_loads.Count());
      foreach (var item in _loads)
      {
        // Pattern matching picks the wrapper type, and loads that are part of a load case stay out
        // of LoadWrappers; an element of any other class is skipped but still advances the
        // progress.
        switch (item)
        {
          case PointLoad p:
            var data1 = new LoadActionPoint(p, this);
            if (!data1.PartOfLoadCase)
              LoadWrappers.Add(data1);
            break;

          case LineLoad l:
            var data2 = new LoadActionLine(l, this);
            if (!data2.PartOfLoadCase)
              LoadWrappers.Add(data2);
            break;

          case AreaLoad a:
            var data3 = new LoadActionArea(a, this);
            if (!data3.PartOfLoadCase)
              LoadWrappers.Add(data3);
            break;
        }
        Form.IncActualProgress();
      }

      if (LoadError)
        AddError(RevitApiDLL.Resources.strings.LoadError);
    }

    /// <summary>
    /// Looks only at ElementData models that have data, so other models and brep-only ones without
    /// data are left out, and splits them by HasMaterial; returns true when none is missing. Both
    /// outputs are lazy queries over a fixed array, so HasMaterial runs again each time they are
    /// enumerated, for example after the user assigns materials in the dialog.
    /// </summary>
    private bool AllItemsHaveMaterials(
        out IEnumerable<ExportData>
        hasmaterial,
        out IEnumerable<ExportData>
        lacksmaterial)
    {
      var datas = StaticalModels.Where(exportData =>
      {
        var data = exportData as ElementData;
        return data != null && data.HasData;
      }).ToArray();

      hasmaterial =
          datas.Where(exportData =>
          {
            var elementData = exportData as ElementData;
            return elementData != null && elementData.HasMaterial();
          });


      // Except compares elements by Equals and drops duplicates from its result.
      lacksmaterial = datas.Except(hasmaterial);

      return !lacksmaterial.Any();
    }

    /// <summary>
    /// Shows the MaterialSetting dialog with both groups; only on OK are the material preferences
    /// saved and true returned, otherwise Export stops with erUserStopAtMaterials.
    /// </summary>
    private bool SetMaterials(IEnumerable<ExportData> hasmaterial,
      IEnumerable<ExportData> lacksmaterial)
    {
      var form = new MaterialSetting(this, hasmaterial, lacksmaterial);
      form.FillListView();
      if (form.ShowDialog() != DialogResult.OK) return false;

      MaterialRecognitionUserPrefs.SaveData();
      return true;
    }

    /// <summary>
    /// Runs the whole export for the given categories and returns false when the user cancels a
    /// dialog or the direct file save fails, with ExportStatus saying which. Steps run in a fixed
    /// order because each reads what the previous one built: collection, wrappers, points,
    /// sections, materials, then output. With FileSaving the file goes to FileName; otherwise the
    /// external application is opened and the file plus a JSON settings file are written to
    /// temporary names, imported and then deleted. gotErrors is set to false on both paths that
    /// reach the end and left untouched on the early returns.
    /// </summary>
    public bool Export(BuiltInCategory[] bics, ref bool gotErrors)
    {
      this._exportCategories = bics;

      // The load wrapper lists are created fresh only here, on each run; without ExportLoadsToo
      // they keep their previous value.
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

      // A cancelled section dialog ends the export before materials are checked; ExportStatus was
      // already set inside.
      if (!GetSectionData())
        return false;

      Form.IncMainProgress();
      // Setup ConversionMaterials in form
      // 1. get not onlybrep exportdata
      // 2. set correct revitmaterial
      if (!this.AllItemsHaveMaterials(out IEnumerable<ExportData> hasmaterial, out IEnumerable<ExportData> lacksmaterial))
      {
        if (!this.SetMaterials(hasmaterial, lacksmaterial))
        {
          this.ExportStatus = ExportResult.erUserStopAtMaterials;
          return false;
        }
      }
      
      Form.IncMainProgress();

      if (FileSaving)
      {
        if (SaveToFile())
        {
          // Material preferences are saved again only when marked changed; SetMaterials already
          // saved them on OK.
          if (this.MaterialRecognitionUserPrefs.Changed)
          {
            this.MaterialRecognitionUserPrefs.SaveData();
          }
          gotErrors = false;
          Form.IncMainProgress();
          return true;
        }
        else
        {
          this.ExportStatus = ExportResult.erFileSave;
          Form.IncMainProgress();
          return false;
        }
      }
      else
      {
        var elroLia = new ElroLiaModelBuilder(this);

        int res = 0;

        // OpenElroLia is called with 3 and only a positive result continues. With zero or less
        // nothing is written, ExportStatus keeps its value and the method still returns true.
        res = elroLia.OpenElroLia(3);
        if (res > 0)
        {
          string filename = "";
          string filename1 = "";
          // CreateTmpFilenames supplies one name for the export file and one for the import
          // settings; FileName is switched to the first so SaveToFile writes there.
          elroLia.CreateTmpFilenames(ref filename, ref filename1);
          this.FileName = filename;

          if (SaveToFile())
          {
            // Import settings are initialized, filled from the main form and saved as JSON in the
            // second file, which ImportFile reads together with the exported file.
            RRevitImportSettings settingsRec = new RRevitImportSettings();
            settingsRec.Init();
            this.CommandInterFace.MainForm.FillSettingsRec(ref settingsRec);
            settingsRec.SaveToJson(filename1);
            res = elroLia.ImportFile(filename, filename1);// --> itt veszi a rae file-t
            if (res > 0)
              elroLia.ShowElroLia();
            else
              ExportStatus = ExportResult.erCOMserver;
          }
          else
            ExportStatus = ExportResult.erCOMserver;

          // now were done with the exportation
          File.Delete(filename);
          // Both temporary files are deleted whether the import succeeded or not; File.Delete does
          // not throw for a missing file, which covers a save that failed before the settings file
          // was written.
          File.Delete(filename1);
        }


        // On a hand-off failure the status and the latest result code, from OpenElroLia or
        // ImportFile, are passed to the command interface.
        if (ExportStatus == ExportResult.erCOMserver)
        {
          this.CommandInterFace.ResExp = ExportResult.erCOMserver;
          this.CommandInterFace.Comservererror = res;
        }

        gotErrors = false;
        Form.IncMainProgress();
        return true;
      }
    }
  }
}
