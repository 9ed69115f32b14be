/*
 * Reads a versioned binary model file and rebuilds its content in a Revit document as levels,
 * walls, floors, foundations, framing, columns and rebar, adding analytical panels and openings
 * where the code creates them. The caller first runs PreRead. It opens the file, checks the
 * version, loads project info and quantities into the form's tree view, and leaves the stream
 * positioned for Read. Read then loads the vertex, line, level, section, material, szerkelem,
 * regio, support, vasalás and hinge tables and closes the file. PushToRevit prepares the target
 * document, asks for materials and can sync with existing elements through WorkFlow. It then
 * creates levels, regio elements with openings, foundations, beams, columns and reinforcement in
 * that fixed order. Several tables keep a placeholder at position 0 so file indices map directly,
 * and the checked category nodes of the tree view decide which groups are created.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Win32;
using RevitApiDLL.Resources;
using REX.ContentGeneratorLT;
using Color = System.Drawing.Color;
using Line = Autodesk.Revit.DB.Line;
using Material = Autodesk.Revit.DB.Material;
using Path = System.IO.Path;
using Rectangle = System.Drawing.Rectangle;
using View = Autodesk.Revit.DB.View;

namespace RevitApiDLL
{

    /// <summary>
    /// importálás axis 2 revitbe
    /// </summary>
    public class ImportFromAxis
    {
        public Logger Log = Logger.GetChannel("ImportFromAxis", eLogLevel.Debug);
        private readonly string _fFilename;
        internal ExternalCommandData FCommandData;

        /// <summary>
        /// Opened by PreRead and deliberately left open and positioned just after the header
        /// blocks; Read continues from that position and closes it on both its success and failure
        /// paths.
        /// </summary>
        private FileStream _file;
        private readonly bool _onlyImport;

        /// <summary>
        /// Vertex, line, section and material tables get a placeholder entry at position 0 in Read,
        /// so an index k stored in the file addresses list position k directly. Vertices stay in
        /// metres and are converted to feet only when geometry is built.
        /// </summary>
        internal XYZList FVertices = new XYZList();
        internal LineList FLines = new LineList();
        internal AxLevelList FAxLevels = new AxLevelList();
        internal AxSectionList FAxSections = new AxSectionList();
        internal AxMaterialStore FAxMaterials = new AxMaterialStore();
        internal AxSzerkelemAdatStore FAxSzerkelemek = new AxSzerkelemAdatStore();
        internal AxRegioAdatStore FAxRegiok = new AxRegioAdatStore();
        internal AxTamaszAdatList FAxTamaszok = new AxTamaszAdatList();
        internal AxVasalasAdatList FAxVasalasok = new AxVasalasAdatList();
        internal AxElmentiCsukloList FAxElmentiCsuklok = new AxElmentiCsukloList();
        internal AxRebarMaterialList FAxRebarMaterials = new AxRebarMaterialList();
        internal ProjectInfoImport FProjectInfo;
        internal Quantities FQuantities;
        private readonly WallTypes _walltypes;
        private readonly FloorTypes _floortypes;
        private WallType _walltypeStatic;
        private readonly WallFoundationTypes _wallfoundationtypes;
        public SzerkelemSzotar FSzerkelemSzotar;
        public Dictionary<string, Material> Materials { get; private set; }
        public string Project = "";
        public string Designer = "";
        public string Comment = "";
        public Document FActiveDocument;
        private readonly UIDocument _fUiDocument;
        public Command FCommandInterFace;
        public MyMainForm Form;
        public double Epsilon;
        public System.Drawing.Bitmap PreviewImage;
        private const int c_FileVersion = 7;
        /// <summary>
        /// These category values are compared by FindNodeOfType with the Tag of the tree-view
        /// nodes, so the tree must be tagged with exactly the same values for the related import
        /// steps to run; the area one also drives an element collector.
        /// </summary>
        private const BuiltInCategory c_FoundationCategory = (BuiltInCategory)(-2009641);
        private const BuiltInCategory c_ReinforcementCategory = (BuiltInCategory)(-2009016);
        private const BuiltInCategory c_AreaReinforcementCategory = (BuiltInCategory)(-2009003);
        /// <summary>
        /// Starts at the newest supported version and is overwritten by PreRead with the value
        /// stored in the file; every LoadFromStream and CreateFromStream call receives it so that
        /// older layouts are read correctly.
        /// </summary>
        private int _fReadVersion = c_FileVersion;
        internal WorkFlow WorkFlow;
        internal DefaultSupportParameters FDefSupportParameters;
        internal FilteredElementCollector Families;

        /// <summary>
        /// Level cache used only by FindNearestLevel; it is filled lazily and reset to null by
        /// CreateNewDoc so that levels are looked up again in the newly opened document.
        /// </summary>
        private IEnumerable<Level> _levelsInProject;

        /// <summary>
        /// Together these two fields cache the RebarBarType elements of one document;
        /// rebar_types_list reloads them whenever the active document differs or
        /// ElroLia_Clear_BarTypeList has cleared the document reference.
        /// </summary>
        private Document document_of_all_rebar_types;
        private IList<RebarBarType> all_rebar_types;

        private readonly Autodesk.Revit.DB.Color vasColor = new Autodesk.Revit.DB.Color(200, 0, 0);

        /// <summary>
        /// Sets only the file name. Form, WorkFlow, command data and document stay null, and
        /// PreRead and PushToRevit rely on those, so this instance can only hold the path.
        /// </summary>
        public ImportFromAxis(string filename)
        {
            _fFilename = filename;
        }

        public ImportFromAxis(ExternalCommandData command, Command revitCommandIntf, UIDocument document, string filename, double epsilon, MyMainForm form, bool onlyImport, DefaultSupportParameters defSupportParams)
        {
            Form = form;
            Epsilon = epsilon;
            _onlyImport = onlyImport;
            FCommandData = command;
            FCommandInterFace = revitCommandIntf;
            // Without a UI document, Families and the level cache stay null; PushToRevit rebuilds
            // Families when it is null, and FindNearestLevel fills the level cache on first use.
            if (document != null)
            {
                _fUiDocument = document;
                FActiveDocument = document.Document;
                Families = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Family));
                _levelsInProject = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level)).Cast<Level>();
            }
            // The wall, floor and foundation type caches are bound to the document known at
            // construction time; PushToRevit clears them after ImportLevels, so their entries are
            // always built against the current document.
            _walltypes = new WallTypes(FActiveDocument);
            _floortypes = new FloorTypes(FActiveDocument);
            _wallfoundationtypes = new WallFoundationTypes(FActiveDocument);

            FDefSupportParameters = defSupportParams;

            _fFilename = filename;
            // Makes sure a fixed subfolder of the roaming application-data folder exists;
            // CreateDirectory is only called when the folder is missing.
            var tempdir =
                System.IO.Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.ApplicationData), "ElroLia");
            if (!Directory.Exists(tempdir))
            {
                Directory.CreateDirectory(tempdir);
            }
            // WorkFlow gets this instance as its owner; PreRead loads its imported GUIDs and
            // PushToRevit later uses it for refresh comparisons and GUID injection.
            WorkFlow = new WorkFlow(null, this);
        }

        public UIApplication GetApplication()
        {
            return FCommandData.Application;
        }

        /// <summary>
        /// Must run before Read. It returns false and sets Form.ImportState on a version that is
        /// too new or on any exception, and in both of those cases Read must not be called.
        /// </summary>
        public bool PreRead()
        {
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                _file = new FileStream(_fFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                // Strings in the file are UTF-16. The reader is never disposed, because disposing
                // a BinaryReader closes its stream and Read still needs it.
                var r = new BinaryReader(_file, Encoding.Unicode);

                _fReadVersion = r.ReadInt32();

                // Files written by a newer format than c_FileVersion are rejected; every older
                // version is read with version checks further down.
                if (_fReadVersion <= c_FileVersion)
                {
                    FProjectInfo = new ProjectInfoImport();
                    FProjectInfo.LoadFromStream(r, "ProjectInfo", _fReadVersion);

                    #region PreviewImage
                    PreviewImage = FProjectInfo.ScreenShot;
                    #endregion

                    Project = FProjectInfo.Project;
                    Designer = FProjectInfo.Engineer;
                    Comment = FProjectInfo.Annotation;

                    FQuantities = new Quantities();
                    FQuantities.LoadFromStream(r, _fReadVersion);
                    // The quantities fill the form's import tree view; its checked category nodes
                    // later decide, through FindNodeOfType, which element groups PushToRevit
                    // creates.
                    FQuantities.SetTreeView(Form.ImportTreeView);

                    // The workflow GUID block exists only from format version 3 on, so it is
                    // skipped for older files and the next block starts directly after the
                    // quantities.
                    if (_fReadVersion >= 3)
                    {
                        WorkFlow.LoadImportedGuids(r, "WorkFlow", _fReadVersion);
                    }
                }
                else
                {
                    Form.ImportState = ImportResult.erVersionError;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Exception("PreRead", ex);
                Form.ImportState = ImportResult.erPreReadError;
                return false;
            }
        }

        /// <summary>
        /// Continues reading where PreRead stopped, so the order of the LoadFromStream calls below
        /// must match the order of the blocks in the file exactly. Any exception sets erReadError,
        /// closes the file and returns false.
        /// </summary>
        public bool Read()
        {
            try
            {
                Log.Debug("Read start");
                // A fresh reader over the same stream starts at the current stream position, which
                // is where PreRead's reader stopped.
                var r = new BinaryReader(_file, Encoding.Unicode);
                // When the project location has a rotation, every file vertex is rotated into the
                // project's local frame with GlobToLoc; the placeholder at position 0 is left
                // alone.
                var projectTrans = Utils.GetProjectLocationTransform(FActiveDocument);
                var projectRotation = new Matrix3x3(projectTrans.BasisX, projectTrans.BasisY,
                    projectTrans.BasisZ);

                FVertices.Clear();
                FVertices.Add(new XYZ(0, 0, 0)); // az indexek nem 0 kezdődnek
                FVertices.LoadFromStream(r, "XYZs", _fReadVersion, index => RevitDocumentExtension.ReadXYZ(r, $"XYZ[{index + 1}]"));
                if (!projectRotation.IsIdentity())
                {
                    for (int i = 1; i < FVertices.Count; i++)
                    {
                        FVertices[i] = projectRotation.GlobToLoc(FVertices[i]);
                    }
                }

                FLines.Clear();
                FLines.Add(new VonalGeomRec(this)); // az indexek nem 0 kezdődnek
                // Each line record is built by VonalGeomRec.CreateFromStream; its R1 and R2 fields
                // are vertex indices into FVertices and rely on the placeholder at position 0.
                FLines.LoadFromStream(r, "vonal", _fReadVersion, index => VonalGeomRec.CreateFromStream(this, r, $"Vonal[{index + 1}]", _fReadVersion));

                FAxLevels.Clear();
                // BaseLevel at elevation 0 always occupies position 0, so after Read the level
                // list is never empty and ImportLevels always matches or creates a level at
                // elevation 0.
                FAxLevels.Add(new AxLevelData("BaseLevel", 0));
                FAxLevels.LoadFromStream(r, "Levels", _fReadVersion, index =>
                {
                    var name = r.ReadString($"Level[{index}]", "Name");
                    // Level elevations are converted from metres to feet here, unlike vertices,
                    // which stay in metres until geometry is built.
                    var elevation = MathUtils.ConvMToFoot(r.ReadDouble($"Level[{index}]", "z"));
                    var id = r.ReadInt32($"Level[{index}]", "ID");
                    return new AxLevelData(name, elevation);
                });

                FAxSections.Clear();
                FAxSections.Add(new AxSection()); // az indexek nem 0 kezdődnek
                FAxSections.LoadFromStream(r, "Sections", _fReadVersion, index => AxSection.CreateFromStream(r, $"Section[{index + 1}]", _fReadVersion, true));

                // A new dictionary is built on every Read. CreateSzerkelem fills it later and
                // ImportBeams and ImportColumns create instances from its entries, so those steps
                // depend on Read having run.
                FSzerkelemSzotar = new SzerkelemSzotar(this);
                
                FAxMaterials.Clear();
                FAxMaterials.Add(AxMaterial.Create(this)); // az indexek nem 0 kezdődnek
                // The placeholder keeps material indices 1-based, and each loaded material
                // receives index+1 as its id, matching the anyag indices stored in regio and
                // szerkelem records.
                FAxMaterials.LoadFromStream(r, "AxMaterials", _fReadVersion, index => AxMaterial.CreateFromStream(this, r, $"AxMaterial[{index}]", _fReadVersion, index+1)); // a régi Axis miatt cserélt id

                FAxSzerkelemek.Clear();
                // The szerkelem, regio and support tables have no placeholder; each record
                // receives its zero-based read index.
                FAxSzerkelemek.LoadFromStream(r, "Linears", _fReadVersion, index => SzerkelemAdat.CreateFromStream(this, r, $"Szerkelem[{index}]", _fReadVersion, index));

                FAxRegiok.Clear();
                FAxRegiok.LoadFromStream(r, "Regios", _fReadVersion, index => AxRegioAdat.CreateFromStream(this, r, $"Regio[{index}]", _fReadVersion, index));

                FAxTamaszok.Clear();
                FAxTamaszok.LoadFromStream(r, "Supports", _fReadVersion, index => AxTamaszAdat.CreateFromStream(this, r, $"Tamasz[{index}]", _fReadVersion));

                // The vasalás block exists from version 7, the hinge block from version 6 and the
                // rebar material block from version 7; for older files these lists keep whatever
                // content they had before.
                if (_fReadVersion >= 7)
                {
                    FAxVasalasok.Clear();
                    FAxVasalasok.LoadFromStream(r, "Reinforcements", _fReadVersion, index =>
                        {
                            if (index == 0)
                            {
                                var streamTotal = r.ReadInt64("Vasalások", "StreamTotal"); // burkolt fájl végén a streamdatapointer mutat a rendszerparaméterekre, szóval nem értelmezhető! Ezért ezr a sor ez!
                            }
                            return AxVasalasAdat.CreateFromStream(this, r, $"Vasalás[{index}]", _fReadVersion);
                        }
                     );
                }

                if (_fReadVersion >= 6)
                {
                    FAxElmentiCsuklok.Clear();
                    FAxElmentiCsuklok.LoadFromStream(r, "Hinge", _fReadVersion, index => AxElmentiCsuklo.CreateFromStream(this, r, $"Csuklo[{index}]", _fReadVersion));
                }
                if (_fReadVersion >= 7)
                {
                    FAxRebarMaterials.Clear();
                    FAxRebarMaterials.LoadFromStream(r, "AxRebarMaterials", _fReadVersion, index => AxRebarMaterial.CreateFromStream(r, $"AxRebarMaterial[{index}]", _fReadVersion));
                }

                _file.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception("Read()", ex);
                Form.ImportState = ImportResult.erReadError;
                _file.Close();
                return false;
            }
        }

        /// <summary>
        /// Maps the file's section shape enum to a Revit structural section shape. The U and C
        /// shapes share ChannelAmerican, Z and S share SquarePipeStandard, and any value not listed
        /// falls back to Default.
        /// </summary>
        internal static Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape
            SzelvenyAlak_To_StructuralSectionShape(eSzelvenyAlak szAlak)
        {
            switch (szAlak)
            {
                case eSzelvenyAlak.SzAlakI:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.WideFlange;
                case eSzelvenyAlak.SzAlakU:
                case eSzelvenyAlak.SzAlakC:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ChannelAmerican;
                case eSzelvenyAlak.SzAlakL:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.AngleEqual;
                case eSzelvenyAlak.SzAlakGyuru:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.PipeStandard;
                case eSzelvenyAlak.SzAlakKor:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.RoundSolid;
                case eSzelvenyAlak.SzAlakTeglalap:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.Rectangular;
                case eSzelvenyAlak.SzAlakZ:
                case eSzelvenyAlak.SzAlakS:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.SquarePipeStandard;
                case eSzelvenyAlak.SzAlakT:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.Tee;
                case eSzelvenyAlak.SzAlakZart:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ClosedSquareTube;
                case eSzelvenyAlak.SzAlakKiekeltI:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.PBzPBlPBr;
                case eSzelvenyAlak.SzAlakKereszt:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.Cross;
                default:
                    return Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.Default;
            }
        }

        /// <summary>
        /// Collects the ids of all instance elements whose category reports material quantities;
        /// elements without a category are skipped. Only the overwrite import mode uses this list.
        /// </summary>
        private static List<ElementId> GetAllModelElements(Document doc)
        {
            var collector = new FilteredElementCollector(doc);

            var allElements = collector.WhereElementIsNotElementType().
                Where(e => e.Category != null &&
                           e.Category.HasMaterialQuantities).
                Select(e => e.Id).ToList();

            return allElements;
        }

        /// <summary>
        /// Returns false only when clearing the project fails. With _onlyImport set, a fresh
        /// document is created whatever importType says; an unknown importType throws
        /// ArgumentOutOfRangeException, which PushToRevit does not catch.
        /// </summary>
        private bool PrepareProject(eImportType importType, Autodesk.Revit.ApplicationServices.Application app)
        {
            var doc = FActiveDocument;

            if (_onlyImport)
            {
                CreateNewDoc(app);
                return true;
            }
     
            switch (importType)
            {
                case eImportType.EimpCreateNew:
                    {
                        // A read-only file is not saved. An unsaved new document opens the Save As
                        // dialog with an overwrite warning, and any other document is saved in
                        // place before a new project replaces it.
                        if (!doc.IsReadOnlyFile)
                        {
                            if (string.IsNullOrEmpty(doc.PathName))
                            {
                                _fUiDocument.SaveAs(new UISaveAsOptions { ShowOverwriteWarning = true });
                            }
                            else
                            {
                                doc.Save();
                            }
                        }
                        CreateNewDoc(app);
                    }
                    return true;

                case eImportType.EimpOverWrite:
                    {
                        try
                        {
                            // All model elements are unpinned and then deleted inside one
                            // transaction; any exception is logged and makes PrepareProject return
                            // false, which PushToRevit reports as erProjectPreparation.
                            doc.InTransaction(trans =>
                            {
                                 var allElements = GetAllModelElements(doc);
                                 Utils.Unpin(allElements, doc);
                                doc.Delete(allElements);
                            }, "Clear project");
                        }
                        catch (Exception ex)
                        {
                            Log.Exception("PrepareProject(OverWrite) ", ex);
                            return false;
                        }
                    }
                    return true;
                // Refresh mode leaves the document as it is; PushToRevit later uses WorkFlow to
                // decide which existing elements are deleted or kept.
                case eImportType.EimpRefresh:
                    return true;

                default:
                    throw new ArgumentOutOfRangeException(nameof(importType), importType, null);
            }
        }

        /// <summary>
        /// Treats a file as locked only when opening it fails with an IOException whose HRESULT,
        /// masked to its low 16 bits, equals 32 or 33. Other exceptions, such as
        /// UnauthorizedAccessException, are not caught here and reach the caller.
        /// </summary>
        public bool IsFileLocked(string filePath)
        {
            try
            {
                // File.Open with only a mode asks for read-write access with no sharing, so any
                // other open handle on the file makes this call fail.
                using (File.Open(filePath, FileMode.Open)) { }
            }
            catch (IOException e)
            {
                var errorCode = Marshal.GetHRForException(e) & 0xFFFF;
                return errorCode == 32 || errorCode == 33;
            }

            // A missing file raises FileNotFoundException, an IOException with a different code,
            // so it counts as not locked; CreateNextAvailableFilename therefore accepts a name
            // that does not exist yet.
            return false;
        }

        /// <summary>
        /// Tries namebase.rvt first and then adds a four-digit counter. For example, if
        /// tempFile.rvt is locked, it tries tempFile_0001.rvt, then tempFile_0002.rvt, and so on.
        /// An existing file that is not locked is returned and will be overwritten.
        /// </summary>
        private string CreateNextAvailableFilename(string namebase)
        {
            var i = 1;
            var generatedname = namebase + ".rvt";
            while (IsFileLocked(generatedname))
            {
                generatedname = namebase + "_" + i.ToString("0000") + ".rvt";
                i++;
            }
            return generatedname;
        }

        /// <summary>
        /// Deletes the .rvt files in the TEMP folder whose full path contains tempFile, except
        /// those still held open by another handle; this runs before a new temp name is chosen.
        /// </summary>
        private void DeleteTempFiles()
        {
            IEnumerable<string> files = Directory.GetFiles(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty).
                Where(p => p.Contains("tempFile") && p.EndsWith(".rvt"));

            foreach (var file in files.Where(f => !IsFileLocked(f)))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Creates a project from the default template, saves it under a free TEMP name, closes it
        /// and reopens it through the UI, so that it becomes the active UI document. The document,
        /// level cache and family collector fields are then reset to it.
        /// </summary>
        private void CreateNewDoc(Autodesk.Revit.ApplicationServices.Application app)
        {
            var doc = FCommandData.Application.Application.NewProjectDocument(FCommandData.Application.Application.DefaultProjectTemplate);

            DeleteTempFiles();
            string generatedname = CreateNextAvailableFilename(System.IO.Path.Combine(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty, "tempFile"));

            var opt = new SaveAsOptions { OverwriteExistingFile = true };
            doc.SaveAs(generatedname, opt);
            // The document is closed without saving again because SaveAs has just written it;
            // reopening through OpenAndActivateDocument is what makes it active in the UI.
            doc.Close(false);

            var uiapp = new UIApplication(app);
            uiapp.OpenAndActivateDocument(generatedname);
            // From here on FActiveDocument refers to the reopened document, and every later import
            // step works on it rather than on the document passed to the constructor.
            FActiveDocument = FCommandData.Application.ActiveUIDocument.Document;
            _levelsInProject = null;
            Families = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Family));
        }

        /// <summary>
        /// Finds a level whose elevation equals elev exactly, without tolerance, and writes it into
        /// lev; lev is left unchanged when there is no match. The collector is rebuilt on every
        /// call, so levels created earlier in the same transaction are seen.
        /// </summary>
        private bool HasLavelOf(double elev, ref Level lev)
        {
            var fLevelCollector = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
            foreach (var level in fLevelCollector.Cast<Level>().Where(level => level.Elevation.CompareTo(elev) == 0))
            {
                lev = level;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches level names with an ordinal, case-sensitive comparison and returns the first
        /// match or null.
        /// </summary>
        private bool HasLavelOfName(string name, out Level level)
        {
            FilteredElementCollector collector = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
            level = collector.Cast<Level>().Where(_level => string.Compare(_level.Name, name, StringComparison.Ordinal) == 0).FirstOrDefault();
            return level != null;
        }

        /// <summary>
        /// Runs in one transaction. For each file level it reuses an existing level with the same
        /// elevation or creates a new one with a unique name and a structural plan view. Any
        /// exception is wrapped and rethrown, which stops PushToRevit.
        /// </summary>
        private void ImportLevels()
        {
            try
            {
                FActiveDocument.InTransaction(doc =>
                {
                    // The first view family type of the StructuralPlan family is used for the plan
                    // views; if the template has none, levels are created without views.
                    var levelviewfamilytypes = new FilteredElementCollector(FActiveDocument).OfClass(typeof(ViewFamilyType)).Select(elem =>
                        new
                        {
                            elemenet = elem,
                            type = elem as ViewFamilyType
                        }
                    ).Where(a => a.type.ViewFamily == ViewFamily.StructuralPlan).Select(a => a.type).ToArray();
                    var levelviewfamilytype = levelviewfamilytypes.FirstOrDefault();

                    if (FAxLevels.Count > 0)
                    {
                        Form.ResetActualProgress(FAxLevels.Count);
                        for (var i = FAxLevels.Count - 1; i >= 0; i--)  // elevation order!
                        {
                            Log.Info($"Import Level:{i}");
                            var ax_level = FAxLevels.FindByIndex(i);
                            // Through ref, a matching existing level is stored straight into
                            // ax_level.Level; such a level gets no new name and no new plan view.
                            if (!HasLavelOf(ax_level.Elevation, ref ax_level.Level))
                            {
                                var currentLevel = Level.Create(FActiveDocument, ax_level.Elevation);
                                // An empty name keeps the name Revit gives the new level. For a
                                // taken name the suffix is always built from the original name, so
                                // Level A becomes Level A_1, then Level A_2, and never Level
                                // A_1_1.
                                if (ax_level.Name != "")
                                {
                                    var levelname = ax_level.Name;
                                    var ki = 1;
                                    while (HasLavelOfName(levelname, out Level aLevel1))
                                    {
                                        levelname = $"{ax_level.Name}_{ki}";
                                        ki++;
                                    }
                                    currentLevel.Name = levelname;
                                }
                                ax_level.Level = currentLevel;
                                if (levelviewfamilytype != null)
                                {
                                    ax_level.Floorplan = ViewPlan.Create(FActiveDocument, levelviewfamilytype.Id, currentLevel.Id);
                                }
                            }
                            Form.IncActualProgress();
                        }
                    }

                    Form.IncMainProgress();
                }, "Importing levels and materials");
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to load levels", ex);
            }
        }

        /// <summary>
        /// Creates a wall for each regio flagged FIsWall and not FAgyazott, and a floor for each
        /// regio with neither flag; then it cuts the openings of each created one. Regio entries
        /// flagged FAgyazott are left to ImportFoundationSlabs, since importFloors stays false.
        /// </summary>
        private void ImportRegios()
        {
            List<AxRegioAdat> imported = new List<AxRegioAdat>();
            var importFloors = false;
            Form.ResetActualProgress(FAxRegiok.Count);
            foreach (var regioAdat in FAxRegiok.Values)
            {
                try
                {
                    // The imported list keeps one regio from being built twice when the same
                    // object appears again in the values; openings are only attempted for entries
                    // in this list.
                    if (!imported.Contains(regioAdat))
                    {
                        if (regioAdat.FIsWall && !regioAdat.FAgyazott)
                        {
                            ImportWall(regioAdat);
                        }
                        else
                        {
                            if (regioAdat.FIsWall || (regioAdat.FAgyazott && importFloors == false))
                            {
                                continue;
                            }
                            ImportSlab(regioAdat);
                        }

                        imported.Add(regioAdat);
                    }
                    // A skipped regio has no Representation, so CreateRegioOpening throws for it;
                    // the catch below logs that together with any other failure and moves on to
                    // the next regio.
                    if (imported.Contains(regioAdat))
                    {
                        CreateRegioOpening(regioAdat);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception($"Problem at creating regio. RegioId:{regioAdat.FRegioId}", ex);
                }
                finally
                {
                    Form.IncActualProgress();
                }
            }
            Form.IncMainProgress();
        }

        /// <summary>
        /// Does nothing but advance the main progress unless the structural column node is checked.
        /// Each column entry is inserted in its own transaction, so one failure is logged as a
        /// warning and does not roll back the others.
        /// </summary>
        private void ImportColumns()
        {
            var colTreeNode = FindNodeOfType(BuiltInCategory.OST_StructuralColumns);

            if (colTreeNode == null || !colTreeNode.Checked)
            {
                Form.IncMainProgress();
                return; //columns have not been selected !!!
            }

            Form.ResetActualProgress(FQuantities.ColumnCount);
            Log.Info($"ImportColumns count:{FQuantities.ColumnCount}");
            var itemCreator = new FamilyInstanceCreator(this, false);
            // The matching dictionary entries are copied into a list first, so the loop does not
            // enumerate the dictionary itself while items are inserted.
            foreach (var entry in ((IEnumerable<KeyValuePair<SzerkelemSzotar.RKey, SzerkelemSzotar.RValue>>)FSzerkelemSzotar.Dict).Where(entry => entry.Value.Type == StructuralType.Column).ToList())
            {
                try
                {
                    FActiveDocument.InTransaction(doc =>
                    {
                        itemCreator.CreateAndInsertLineartItem(StructuralType.Column, entry.Key, entry.Value);
                    }, $"Importing column Key:{entry.Key} FileName:{entry.Value.FileName}");
                }
                catch (Exception ex)
                {
                    Log.Warning($"Failed to import Column Key:{entry.Key} SzerkelemID:({String.Join(",", entry.Value.FSzerkelemIdList)}) Detail:{ex}");
                }
            }
            Form.IncMainProgress();
        }

        /// <summary>
        /// Same flow as ImportColumns, restricted to beam entries and gated by the structural
        /// framing node.
        /// </summary>
        private void ImportBeams()
        {
            var beamTreeNode = FindNodeOfType(BuiltInCategory.OST_StructuralFraming);
            if (beamTreeNode == null || !beamTreeNode.Checked)
            {
                Form.IncMainProgress();
                return; //beams have not been selected !!!
            }
            Form.ResetActualProgress(FQuantities.BeamCount);
            Log.Info($"ImportBeams count:{FQuantities.BeamCount}");
            var itemCreator = new FamilyInstanceCreator(this, false);
            foreach (var entry in ((IEnumerable<KeyValuePair<SzerkelemSzotar.RKey, SzerkelemSzotar.RValue>>)FSzerkelemSzotar.Dict).Where(entry => entry.Value.Type == StructuralType.Beam).ToList())
            {
                try
                {
                    FActiveDocument.InTransaction(doc =>
                    {
                        itemCreator.CreateAndInsertLineartItem(StructuralType.Beam, entry.Key, entry.Value);
                    }, $"Importing beam Key:{entry.Key} FileName:{entry.Value.FileName}");
                }
                catch (Exception ex)
                {
                    Log.Warning($"Failed to import Beam Key:{entry.Key} SzerkelemID:({String.Join(",", entry.Value.FSzerkelemIdList)}) Detail:{ex}");
                }
            }
            Form.IncMainProgress();
        }

        /// <summary>
        /// Groups the regio entries by their FSzintIndex level index, the input shape
        /// ImportWallsByLevelId expects.
        /// </summary>
        private IEnumerable<IGrouping<int, AxRegioAdat>> RegiokCsoportositasa()
        {
            return FAxRegiok.Values.GroupBy(x => x.FSzintIndex, x => x);
        }

        /// <summary>
        /// Returns null for indices of 0 or less and for indices above the table count. On the
        /// first request for a material it creates a Revit material with ToMaterial and stores it
        /// on the entry; later requests reuse the stored material unless CreateNewMaterial has been
        /// set again.
        /// </summary>
        public ElementId GetMaterialByAnyagindex(int anyagindex)
        {
            Material mat = null;

            if (anyagindex <= 0 || anyagindex > FAxMaterials.Count)
            {
                return null;
            }

            var tm = FAxMaterials[anyagindex];
            if (!tm.CreateNewMaterial && tm.AssignedMaterial != null)
            {
                mat = tm.AssignedMaterial;
            }
            else
            {
                mat = tm.ToMaterial();
                tm.AssignedMaterial = mat;
                tm.CreateNewMaterial = false;
            }

            return mat?.Id;
        }

        /// <summary>
        /// Builds a single structural layer of the given thickness in feet with the given material,
        /// and leaves the ends open.
        /// </summary>
        private CompoundStructure CreateCompoundStructure(ElementId matId, double vastagsag)
        {
            var result = CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, vastagsag, matId);
            result.EndCap = EndCapCondition.CapOpen;

            return result;
        }

        /// <summary>
        /// Floor types are cached by material id, thickness and foundation flag. A cached type that
        /// was deleted or invalidated is dropped and recreated. On failure, null is returned.
        /// </summary>
        private FloorType FindOrCreateFloorType(int anyagIndex, double layerWidth, bool isFoundation)
        {
            Document doc = FActiveDocument;
            ElementId matId = GetMaterialByAnyagindex(anyagIndex);
            string materialNameInCacheKey = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
            // The cache key combines the material element id, the layer width in feet and the
            // foundation flag, so floors of the same material and thickness share one type.
            WallAndFloorTypeKey key = _floortypes.Key((long)matId.Value, layerWidth, isFoundation);
            FloorType floorType = null;
            if (_floortypes.HasTypeOf(key, out HostObjAttributes attr) && attr != null)
            {
                // A cached type whose element was deleted, for example by an undo, is dropped from
                // the cache and a new one is built below.
                if (!attr.IsValidObject)
                {
                    _floortypes.RemoveTypeOf(key);
                    attr = null;
                }
                else
                {
                    floorType = attr as FloorType;
                }
            }
            if (floorType == null)
            {
                try
                {
                    doc.InTransaction(trans =>
                    {
                        // The new type is a duplicate of the document's default floor type. Its
                        // name takes the cache size as a counter, so every type created through
                        // this cache gets a different name.
                        floorType = doc.GetElement(Floor.GetDefaultFloorType(doc, false)) as FloorType;
                        var name = key.ToString($"{"Structural floor from ElroLia"}_{_floortypes.Count}");
                        floorType = floorType.Duplicate(name) as FloorType;
                        floorType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));

                        _floortypes.AddTypeOf(key, floorType);
                    }, $"CreateFloorType KEY:{key}");
                }
                catch (Exception ex)
                {
                    Log.Critical($"Problem at creating floortype. Detail:{ex}");
                    return null;
                }
            }

            return floorType;
        }

        /// <summary>
        /// Cuts the holes of a regio: FGlobContours[0] is the outer boundary and entries 1 and up
        /// are holes. It requires the physical element to exist already, throws for host types it
        /// does not handle, and then adds analytical openings.
        /// </summary>
        private void CreateRegioOpening(AxRegioAdat regioAdat)
        {
            Document doc = FActiveDocument;
            if (regioAdat == null)
                throw new Exception("Region must be set!");

            if (regioAdat.Representation == null)
                throw new Exception("Region must exists before opening!");

            // A contour list with only the outer boundary, or none, has no holes.
            if (regioAdat.FGlobContours.Size <= 1)
                return;

            // Works on a copy of the contours scaled from metres to feet; the stored FGlobContours
            // stay in metres.
            CurveArrArray curves = regioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1), true);

            var region = regioAdat.Representation;
            var wall = region as Wall;
            if (wall != null) //region is wall
            {
                var useSketchHole = false; //seems buggy quite a lot
                if (!regioAdat.FIsWall)
                {
                    Log.Warning("Wall detected, but IsWall flag is false.");
                }
                Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{curves.Size - 1})");
                try
                {
                    if (useSketchHole)
                    {
                        ElementId sketchId = wall.SketchId;
                        if (wall.SketchId == ElementId.InvalidElementId)
                        {
                            doc.InTransaction(trans =>
                            {
                                Sketch s = wall.CreateProfileSketch();
                                sketchId = s.Id;
                            }, $" wall.CreateProfileSketch. RegioID:{regioAdat.FRegioId}");
                        }

                        doc.InSketchEdit(sketchId, (trans, sketch) =>
                        {
                            var plane = sketch.SketchPlane.GetPlane();
                            Log.Debug($"Region curve in SketchPlane plane for regionID:{regioAdat.FRegioId}");
                            if (sketch.Profile.IsEmpty)
                                throw new ArgumentNullException("sketch.Profile.IsEmpty");
                            Log.LogCurve(sketch.Profile[0]);
                            for (int i = 1; i < curves.Size; i++)
                            {
                                CurveArray curve = curves[i].ProjectToPlane(plane, 1);
                                if (curve.Size > 0)
                                {
                                    Log.Debug($"{i}. Hole curve in regionID:{regioAdat.FRegioId}");
                                    Log.LogCurve(curve);
                                    doc.Create.NewModelCurveArray(curve, sketch.SketchPlane);
                                }
                                else
                                {
                                    Log.Warning($"{i}. Hole curve missing in regionID:{regioAdat.FRegioId}");
                                }
                            }
                        }, $"Import opening in wall(InSketchEdit). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType().ToString()}");
                    }
                    else
                    {
                        // Wall holes are made as rectangular openings in a single transaction.
                        // Each hole has its own try block, so one failed opening is logged and the
                        // loop continues.
                        doc.InTransaction(trans =>
                        {
                            for (int i = 1; i < curves.Size; i++)
                            {
                                try
                                {
                                    var crvArr = curves[i];
                                    // Only a four-curve hole is turned into an opening; the first
                                    // hole with any other curve count stops the loop, so the holes
                                    // after it get no physical opening.
                                    if (crvArr.Size != 4)
                                    {
                                        Log.Warning($"Revit2024 supports rectangle hole in wall, only (hole:{i} size:{crvArr.Size})");
                                        break;
                                    }
                                    // When the four edges run in order around the rectangle (A to
                                    // B, B to C, C to D, D to A), the start of edge 0 is A and the
                                    // start of edge 2 is C, the diagonally opposite corner that
                                    // NewOpening needs.
                                    Opening aHole = doc.Create.NewOpening(wall, crvArr[0].GetEndPoint(0), crvArr[2].GetEndPoint(0));
                                }
                                catch (Exception ex)
                                {
                                    Log.Exception("Opening failed, hope diappeared.", ex);
                                }
                            }
                        }, $"Import opening in wall(NewOpening). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType().ToString()}");
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception("Some hole diappeared, too.", ex);
                }
            }
            else if (regioAdat.Representation as Floor != null ||
                regioAdat.Representation as Ceiling != null ||
                regioAdat.Representation as RoofBase != null)
            {
                // Floors, ceilings and roofs get a profile opening for each hole; the true
                // argument asks for a cut perpendicular to the host face. All holes share one
                // transaction and each has its own catch.
                Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{curves.Size - 1})");
                try
                {
                    doc.InTransaction(trans =>
                    {
                        for (int i = 1; i < curves.Size; i++)
                        {
                            try
                            {
                                var curveArr = curves[i];

                                Opening hole = doc.Create.NewOpening(regioAdat.Representation, curveArr, true);
                            }
                            catch (Exception ex)
                            {
                                Log.Exception("Opening failed, hope diappeared.", ex);
                            }
                        }
                    }, $"Try to draw as simple curveArray");
                }
                catch (Exception ex)
                {
                    Log.Exception("Some hole diappeared, too.", ex);
                }
            }
            else
            {
                throw new ArgumentException("Not supported Opening Revit object: " + regioAdat.Representation.GetType().Name);
            }

            try
            {
                // Analytical openings are added only when the regio has an analytical panel. They
                // all share one transaction, and any exception ends the loop and is logged as a
                // warning.
                if (regioAdat.AnalyticalRepresentation != null)
                    doc.InTransaction(trans =>
                    {
                        for (int i = 1; i < curves.Size; i++)
                        {
                            CurveLoop testAnalyticalHole = curves[i].ElroLia_AsCurveLoop();

                            Log.Debug($"{i}. Hole curve in regionID(Analytical):{regioAdat.FRegioId}");
                            Log.LogCurve(testAnalyticalHole);

                            AnalyticalOpening analyticalOpening = AnalyticalOpening.Create(doc, testAnalyticalHole, regioAdat.AnalyticalRepresentation.Id);
                        }
                    }, "TR");
            }
            catch (Exception ex)
            {
                Log.Warning($"Failed to import Analytical Opening RegioID:{regioAdat.FRegioId}  Detail:{ex}");
            }
        }

        /// <summary>
        /// Creates a structural floor from the regio's outer contour, sets its height offset so the
        /// regio surface lies at mid-thickness, and adds an associated analytical slab panel. Every
        /// failure after the skip check is wrapped in an exception that names the regio id.
        /// </summary>
        private void ImportSlab(AxRegioAdat regioAdat)
        {
            Document doc = FActiveDocument;

            if (regioAdat.Skipped)
            {
                Log.Warning($"ImportSlab Regio skipped:{regioAdat.FRegioId}");
                return;
            }

            Log.Info($"ImportSlab RegioId:{regioAdat.FRegioId}");
            try
            {
                var regionTrans = regioAdat.CalcTransform();

                Vector3 regionNormal = regionTrans.dirZ();

                Level level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;

                /* project market curves to workplane(0,0,0) - for create calculation purpose */
                if (regioAdat.FGlobContours.Size < 1)
                    return;
                // The outer contour is projected onto a horizontal plane through the first
                // tessellated point of its first curve, because Floor.Create expects a flat
                // sketch; the height is set separately through the offset parameter below.
                var firstPoint = regioAdat.FGlobContours[0][0].Tessellate()[0];
                var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, firstPoint);

                Log.LogCurve(regioAdat.FGlobContours[0], $"Regio[{regioAdat.FRegioId}]_get_Item(0)");
                CurveLoop contour0Kontur = regioAdat.FGlobContours[0].ProjectToPlane(plane, MathUtils.ConvMToFoot(1)).ElroLia_AsCurveLoop();

                Log.LogCurve(contour0Kontur, $"Regio[{regioAdat.FRegioId}]_kontur");

                // The thickness is converted from metres to feet once and then used for the floor
                // type, the height offset and the analytical panel.
                var fVastagsag = MathUtils.ConvMToFoot(regioAdat.FVastagsag);

                var floorType = FindOrCreateFloorType(regioAdat.FAnyagIndex, fVastagsag, false);

                if (floorType == null)
                {
                    throw new Exception("Can't identify floorType.");
                }

                var fCurveLoops = new List<CurveLoop>
                {
                    contour0Kontur
                };

                Floor floor = null;
                var slope = 0.0;  
                // Regio entries with variable thickness that are horizontal get their own
                // duplicated floor type with a variable layer, and a sloped floor; all other regio
                // entries get a flat floor.
                if (regioAdat.FValtVast && regioAdat.IsHorizontal())  // test by vastrec (variable depth)
                {
                    Log.Debug("Változó vastagságú régió");
                    try
                    {
                        doc.InTransaction(trans =>
                        {
                            // The duplicate is named after the regio id, so each
                            // variable-thickness regio owns a separate type; if this step fails it
                            // is logged and the shared cached type is used instead.
                            string variableLayerNameTest = floorType.Name + " Variable layerwidth for regio_" + regioAdat.FRegioId.ToString();

                            floorType = floorType.Duplicate(variableLayerNameTest) as FloorType;

                            var compound_structure = floorType.GetCompoundStructure();

                            compound_structure.EndCap = EndCapCondition.CapOpen;

                            // Marks layer 0, the only layer CreateCompoundStructure builds, as the
                            // variable layer.
                            compound_structure.VariableLayerIndex = 0;

                            floorType.SetCompoundStructure(compound_structure);

                        }, "TR");
                    }
                    catch (Exception ex)
                    {
                        Log.Critical($"Problem at changing width region. Detail:{ex}");
                    }

                    Matrix3x3 localTrans = regioAdat.FVastRec.CalcTransform(regioAdat.FMatrix);
                    Vector3 locNormal = localTrans.dirZ();

                    // The slope arrow runs along the cross product of the local Y axis and the
                    // regio normal, flattened to the horizontal plane; it starts at Rp1 moved
                    // along the normal by Rv[0] and converted from metres to feet.
                    Vector3 slopeDirection = localTrans.dirY().Cross(regionNormal);
                    XYZ center = new XYZ(regioAdat.FVastRec.Rp.Rp1[0], regioAdat.FVastRec.Rp.Rp1[1], regioAdat.FVastRec.Rp.Rp1[2])
                        .Add((XYZ)regionNormal.Multiply(regioAdat.FVastRec.Rv[0]))
                        .Multiply(UnitUtils.ConvertToInternalUnits(1, UnitTypeId.Meters));

                    slopeDirection.z = 0;
                    Line slopeLine = Line.CreateBound(center, center.Add((XYZ)slopeDirection));

                    slope = regioAdat.FVastRec.GetSlope();

                    try
                    {
                        doc.InTransaction(trans =>
                        {
                            // The sloped overload takes the slope arrow line and the slope value;
                            // the document is regenerated before the shape editor is enabled on
                            // the new floor.
                            floor = Floor.Create(doc, fCurveLoops, floorType.Id, level.Id, true, slopeLine, slope);
                            doc.Regenerate();
                            floor.GetSlabShapeEditor().Enable();
                        }, "TR");

                        // After creation, the floor must expose at least one shape vertex; an
                        // empty vertex array counts as a failed creation.
                        if (floor != null)
                        {
                            SlabShapeEditor editor = floor.GetSlabShapeEditor();
                            SlabShapeVertexArray slabShapeVertexArray = editor.SlabShapeVertices;

                            if (slabShapeVertexArray.IsEmpty)
                            {
                                throw new ArgumentNullException("Missing slope array");
                            }
                            SlabShapeVertex vertex = slabShapeVertexArray[0];
                            SlabShapeVertexType vertexType = vertex.VertexType;
                            XYZ vertexPosition = vertex.Position;
                        }
                        else
                        {
                            throw new ArgumentNullException("Missing floor");
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Problem at Creating horizontal floor. RegioId:{regioAdat.FRegioId}", ex);
                    }
                }
                else
                {
                    try
                    {
                        doc.InTransaction(trans =>
                        {
                            floor = Floor.Create(doc, fCurveLoops, floorType.Id, level.Id);
                        }, "TR");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Problem at Creating floor. RegioId:{regioAdat.FRegioId}", ex);
                    }
                }

                if (floor == null)
                {
                    throw new Exception($"Floor.Create RegioId:{regioAdat.FRegioId}");
                }

                // The floor is stored before the offset is set, so ImportRegios can cut openings
                // into it even when setting the offset fails.
                regioAdat.Representation = floor;

                XYZ lowest = regioAdat.GetLowestPoint();
                // Half the thickness is stretched by sqrt(1+slope²) for the slope. Example: 0.3 m
                // is 0.984 ft, half is 0.492 ft, and with slope 0.1 that becomes 0.4945 ft. Adding
                // a lowest point of 3 m (9.843 ft) gives 10.337 ft, so a level at 9.843 ft gets an
                // offset of 0.494 ft.
                double hAbsolut = (fVastagsag / 2) * Math.Sqrt(1 + slope * slope) + MathUtils.ConvMToFoot(lowest.Z);
                double levelOffset = hAbsolut - level.Elevation;

                try
                {
                    doc.InTransaction(trans =>
                    {
                        floor.ElroLia_ModifyParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, levelOffset);
                        floor.ElroLia_ModifyParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL, true);
                    }, $"floor.ElroLia_ModifyParameter RegioId:{regioAdat.FRegioId}");
                }
                catch (Exception ex)
                {
                    Log.Warning($"Problem at setting level of floor Detail:{ex}");
                }

                try
                {
                    doc.InTransaction(trans =>
                    {
                        Log.Debug($"Create AnalyticalPanel of regio:{regioAdat.FRegioId}");
                        // The analytical panel uses the same projected contour as the floor and is
                        // then linked to the physical floor through the association manager.
                        AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, contour0Kontur);

                        analyticalPanel.StructuralRole = AnalyticalStructuralRole.Slab;
                        // The thickness is written in feet, like the floor type, which is built
                        // from the value converted to feet.
                        analyticalPanel.Thickness = fVastagsag;
                        analyticalPanel.MaterialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);
                        regioAdat.AnalyticalRepresentation = analyticalPanel;
                        AnalyticalToPhysicalAssociationManager analyticalToPhysical =
                            AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
                        analyticalToPhysical.AddAssociation(regioAdat.AnalyticalRepresentation.Id, regioAdat.Representation.Id);
                    }, $"AnalyticalPanel of regio:{regioAdat.FRegioId}");
                }
                catch (Exception ex)
                {
                    throw new Exception($"Problem at Creating AnalyticalPanel for floor  RegioId:{regioAdat.FRegioId}", ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Import Slab RegioId:{regioAdat.FRegioId}", ex);
            }
        }

        /// <summary>
        /// Returns the level whose elevation is closest to the given value in feet; on a tie the
        /// first level found wins, and it returns null when the document has no levels.
        /// </summary>
        private Level FindNearestLevel(double elevation)
        {
            if (_levelsInProject == null)
            {
                var collector = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
                _levelsInProject = collector.Cast<Level>();
            }

            double minimum = double.MaxValue;
            Level bestLevel = null;
            foreach (var currentLevel in _levelsInProject)
            {
                double distance = Math.Abs(currentLevel.Elevation - elevation);
                if (distance < minimum)
                {
                    minimum = distance;
                    bestLevel = currentLevel;
                }
            }
            return bestLevel;
        }

        /// <summary>
        /// Same caching scheme as FindOrCreateFloorType, applied to wall types. Unlike the floor
        /// version, a failure while creating the type is wrapped and thrown rather than returned as
        /// null.
        /// </summary>
        private WallType FindOrCreateWallType(int anyagIndex, double layerWidth, bool isFoundation)
        {
            Document doc = FActiveDocument;
            ElementId matId = GetMaterialByAnyagindex(anyagIndex);
            string materialNameInCacheKey = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
            WallAndFloorTypeKey key = _walltypes.Key((long)matId.Value, layerWidth, isFoundation);
            WallType wallType = null;
            if (_walltypes.HasTypeOf(key, out HostObjAttributes attr) && attr != null)
            {
                if (!attr.IsValidObject)
                {
                    _walltypes.RemoveTypeOf(key);
                    attr = null;
                }
                else
                {
                    wallType = attr as WallType;
                }
            }

            if (wallType == null)
            {
                var wallName = key.ToString($"{"Structural wall from ElroLia"}_{_walltypes.Count}");
                try
                {
                    doc.InTransaction(trans =>
                    {
                        wallType = doc.ElroLia_GetDefaultWallType();
                        wallType = wallType.Duplicate(wallName) as WallType;
                        wallType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));

                        _walltypes.AddTypeOf(key, wallType);

                    }, "TR");
                }
                catch (Exception ex)
                {
                    throw new Exception("Problem at Creating wallType WallName:" + wallName, ex);
                }
            }

            return wallType;
        }

        /// <summary>
        /// Builds a profile wall from the regio's outer contour and then constrains its base to the
        /// regio level and its top to the level nearest its highest point. It also adds an
        /// associated analytical wall panel.
        /// </summary>
        private void ImportWall(AxRegioAdat regioAdat)
        {
            Document doc = FActiveDocument;
            if (regioAdat.Skipped)
            {
                return;
            }
            Log.Info($"ImportWall RegioId:{regioAdat.FRegioId}");
            // The contours are scaled from metres to feet, and only the outer contour is used for
            // the wall profile.
            var curves = regioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1), true);
            if (curves.Size == 0)
                return;

            IList<Curve> curvelist = new List<Curve>();
            foreach (Curve c in curves[0])
                curvelist.Add(c);
            // Nearly vertical edges are made exactly vertical before Wall.Create, since a profile
            // wall is drawn in a vertical plane.
            FixAlmostverticalLines(ref curvelist);

            Level level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;

            // Converts the metre thickness to feet; it is also used as the analytical thickness,
            // as in ImportSlab.
            var layerWidth = RevitExtensionClass.Convert_MeterToFeet(regioAdat.FVastagsag);
            var materialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);
            WallType wallType = FindOrCreateWallType(regioAdat.FAnyagIndex, layerWidth, false);
            if (wallType == null)
            {
                throw new Exception("Can't identify wallType.");
            }

            Wall wall = null;

            try
            {
                doc.InTransaction(trans =>
                {
                    // The final true creates a structural wall; the base and top constraints are
                    // set in a second transaction below.
                    wall = Wall.Create(doc, curvelist, wallType.Id, level.Id, true);
                }, "TR");
            }
            catch (Exception ex)
            {
                throw new Exception($"Problem at Creating wall  RegioId:{regioAdat.FRegioId}", ex);
            }

            if (wall == null)
            {
                throw new Exception("Wall.Create");
            }

            regioAdat.Representation = wall;

            // Revit can delete a new wall during regeneration; in that case the parameters and the
            // analytical panel are skipped, but Representation still points at it.
            if (!wall.IsValidObject)
            {
                return;
            }

            try
            {
                doc.InTransaction(trans =>
                {
                    // Joins at both ends are disallowed so Revit does not extend or trim the wall
                    // against its neighbours.
                    WallUtils.DisallowWallJoinAtEnd(wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(wall, 1);

                    // Set wall base level
                    wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, level.Id);

                    // Set wall base offset
                    XYZ low = MathUtils.ConvMToFootPoint(regioAdat.GetLowestPoint());
                    // The base offset is the lowest regio point minus the level elevation, both in
                    // feet; a lowest point of 0 m on a level at 0 gives an offset of 0.
                    double bottomoffset = low.Z - level.Elevation;

                    wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, bottomoffset);

                    // Find Level nearest high point and set wall top constraint
                    XYZ high = MathUtils.ConvMToFootPoint(regioAdat.GetHighestPoint());
                    // Example: with levels at 0 and 9.843 ft, a highest point of 3.2 m (10.499 ft)
                    // gets a top offset of 0.656 ft, and a highest point of 2.0 m (6.562 ft) gets
                    // -3.281 ft, because 9.843 ft is still the nearer level.
                    Level highlevel = FindNearestLevel(high.Z);
                    if (highlevel != null)
                    {
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_HEIGHT_TYPE, highlevel.Id);

                        double topoffset = high.Z - highlevel.Elevation;
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_TOP_OFFSET, topoffset);
                    }
                    else
                    {
                        // Without any level the top constraint is set to the invalid id -1.
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_HEIGHT_TYPE, new ElementId(-1));
                    }

                    // Create analytical wall
                    var analyticalPanel = AnalyticalPanel.Create(doc, curves[0].ElroLia_AsCurveLoop());
                    analyticalPanel.StructuralRole = AnalyticalStructuralRole.Wall;
                    analyticalPanel.Thickness = layerWidth;
                    analyticalPanel.MaterialId = materialId;
                    regioAdat.AnalyticalRepresentation = analyticalPanel;

                    AnalyticalToPhysicalAssociationManager analyticalToPhysical =
                        AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
                    analyticalToPhysical.AddAssociation(regioAdat.AnalyticalRepresentation.Id, regioAdat.Representation.Id);
                }, "TR");
            }
            catch (Exception ex)
            {
                throw new Exception($"Problem at Creating wall params.  RegioId:{regioAdat.FRegioId}", ex);
            }
        }

        /// <summary>
        /// Creates all walls of one level group inside one outer transaction, and returns false
        /// with a logged warning if anything in it throws.
        /// </summary>
        private bool ImportWallsOfLevel(IGrouping<int, AxRegioAdat> csoport)
        {
            Log.Info($"ImportWallsOfLevel");
            try
            {
                FActiveDocument.InTransaction(trans =>
                {
                    foreach (AxRegioAdat regioAdat in csoport.Select(x => x).Where(regioAdat =>
                        regioAdat.FIsWall && !regioAdat.FAgyazott))
                    {
                        ImportWall(regioAdat);
                    }
                }, $"Importing walls of level #" + csoport.Key);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning($"Problem at creating walls of level. Detail:{ex}");
                return false;
            }
        }

        /// <summary>
        /// When the wall node is checked, imports the walls level by level and adds every regio of
        /// a group that succeeded to imported, including the non-wall members of that group.
        /// </summary>
        private void ImportWallsByLevelId(IEnumerable<IGrouping<int, AxRegioAdat>> csoportok, List<AxRegioAdat> imported)
        {
            var wallTreeNode = FindNodeOfType(BuiltInCategory.OST_Walls);
            if (wallTreeNode == null || !wallTreeNode.Checked)
            {
                Form.IncMainProgress();
                return; //walls have not been selected !!!
            }
            if (csoportok != null)
            {
                var csoportTomb = csoportok as IGrouping<int, AxRegioAdat>[] ?? csoportok.ToArray();
                Form.ResetActualProgress(csoportTomb.Length);
                foreach (var csoport in csoportTomb)
                {
                    if (ImportWallsOfLevel(csoport))
                    {
                        imported.AddRange(csoport);
                    }

                    Form.IncActualProgress();
                }
            }
            Form.IncMainProgress();
        }

        /// <summary>
        /// Shares the _floortypes cache with FindOrCreateFloorType; the foundation flag in the key
        /// keeps these types separate from normal floor types of the same material and thickness. A
        /// failure is wrapped and thrown.
        /// </summary>
        private FloorType FindOrCreateFoundationSlabType(int anyagIndex, double layerWidth)
        {
            Document doc = FActiveDocument;
            ElementId matId = GetMaterialByAnyagindex(anyagIndex);
            string materialNameInCacheKey = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
            WallAndFloorTypeKey key = _floortypes.Key((long)matId.Value, layerWidth, true);

            FloorType floorType = null;
            if (_floortypes.HasTypeOf(key, out HostObjAttributes attr) && attr != null)
            {
                if (!attr.IsValidObject)
                {
                    _floortypes.RemoveTypeOf(key);
                    attr = null;
                }
                else
                {
                    floorType = attr as FloorType;
                }
            }

            if (floorType == null)
            {
                var floorName = key.ToString($"{"Structural FoundationSlab from ElroLia"}_{_floortypes.Count}");

                Log.Debug("CreateFoundationSlabType(" + floorName + ")");
                try
                {
                    doc.InTransaction(trans =>
                    {
                        floorType = doc.GetElement(Floor.GetDefaultFloorType(doc, false)) as FloorType;
                        floorType = floorType.Duplicate(floorName) as FloorType;
                        floorType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));

                        _floortypes.AddTypeOf(key, floorType);
                    }, "CreateFoundationSlabType");
                }
                catch (Exception ex)
                {
                    throw new Exception("Problem at creating FoundationSlabType. FloorName:" + floorName, ex);
                }
            }

            return floorType;
        }

        /// <summary>
        /// Creates a sloped foundation floor for each regio flagged FAgyazott and not FIsWall, with
        /// an analytical panel and holes. It runs only when both the foundation and the floor nodes
        /// are checked, and returns false to stop the foundation step.
        /// </summary>
        private bool ImportFoundationSlabs()
        {
            Document doc = FActiveDocument;

            TreeNode rebarTreeNode = FindNodeOfType(c_FoundationCategory);
            if (rebarTreeNode == null || !rebarTreeNode.Checked)
            {
                Form.IncMainProgress();
                return true; //foundation slabs have not been selected yet
            }

            rebarTreeNode = FindNodeOfType(BuiltInCategory.OST_Floors);
            if (rebarTreeNode == null || !rebarTreeNode.Checked)
            {
                Form.IncMainProgress();
                return true; //floors have not been selected
            }

            Form.ResetActualProgress(FAxRegiok.Count);
            // Each iteration has only try/finally, so an exception from any regio ends the whole
            // loop and reaches PushToRevit, which logs it and returns false.
            foreach (KeyValuePair<int, AxRegioAdat> regioAdat in FAxRegiok.Where(regioAdat =>
                !regioAdat.Value.FIsWall && regioAdat.Value.FAgyazott))
            {
                try
                {
                    var regioAdat2 = regioAdat.Value;
                    Log.Info($"ImportFoundationSlab ElementId:{regioAdat2.FRegioId}");
                    Vector3 regionNormal = regioAdat2.FMatrix.dirZ();

                    /* project market curves to workplane(0,0,0) - for create calculation purpose */
                    Level level = FAxLevels.FindByIndex(regioAdat2.FSzintIndex).Level;
                    // The contours are projected onto the XY plane at the level elevation and
                    // scaled to feet; a regio with no projected contour is skipped.
                    CurveArrArray curvesarray = regioAdat2.FGlobContours.ProjectOnXY(MathUtils.ConvMToFoot(1.0), !regioAdat2.IsHorizontal(), level.Elevation);
                    if (curvesarray.Size == 0)
                    {
                        continue;
                    }

                    CurveArray projectionOfRegionCurve = curvesarray[0];
                    Plane slopePlane = null;
                    double slope = 0.0;
                    XYZ lowest = null;

                    // CalcSlopeAndAxis fills the slope plane, the slope value and the lowest
                    // point; an infinite slope makes the method return false at once, so
                    // PushToRevit does not run ImportFoundations.
                    regioAdat2.CalcSlopeAndAxis(ref slopePlane, ref slope, ref lowest);

                    if (double.IsPositiveInfinity(slope))
                    {
                        return false;
                    }

                    Vector3 fromSlopePlane = new Vector3()
                    {
                        x = slopePlane.Normal.X,
                        y = slopePlane.Normal.Y,
                        z = slopePlane.Normal.Z
                    };

                    Vector3 lowestVector = new Vector3
                    {
                        x = lowest.X,
                        y = lowest.Y,
                        z = level.Elevation
                    }.Multiply(MathUtils.ConvMToFoot(1.0));

                    // The slope arrow runs along the cross product of the regio normal and the
                    // slope-plane normal. It is turned to point upwards, flattened and normalised,
                    // and falls back to +X when its length is nearly zero.
                    fromSlopePlane = regionNormal.Cross(fromSlopePlane);
                    if (fromSlopePlane.z < 0.0)
                    {
                        fromSlopePlane.Negate();
                    }
                    fromSlopePlane.z = 0.0;
                    fromSlopePlane.Normalize();
                    if (Math.Abs(fromSlopePlane.Length()) < 0.00001)
                    {
                        fromSlopePlane.x = 1.0;
                    }
                    var p1 = new XYZ(lowestVector.x, lowestVector.y, lowestVector.z);
                    var p2 = p1.Add(new XYZ(fromSlopePlane.x, fromSlopePlane.y, fromSlopePlane.z));
                    Line slopeLine = Line.CreateBound(p1, p2);

                    var fVastagsag = MathUtils.ConvMToFoot(regioAdat2.FVastagsag);

                    FloorType floorType = FindOrCreateFoundationSlabType(regioAdat2.FAnyagIndex, fVastagsag);

                    Floor floor = null;
                    CurveLoop[] newCurveLoops = { new CurveLoop() };
                    foreach (Curve curve in projectionOfRegionCurve)
                    {
                        newCurveLoops[0].Append(curve);
                    }

                    doc.InTransaction(trans =>
                    {
                        // The sloped floor overload uses the outer contour, the arrow line and the
                        // slope from CalcSlopeAndAxis; a null result skips the rest of this regio.
                        floor = Floor.Create(doc, newCurveLoops, floorType.Id, level.Id, true, slopeLine, slope);
                    }, $"FoundationSlabs FloorCreate RegioID:{regioAdat2.FRegioId}");

                    if (floor == null)
                    {
                        continue;
                    }

                    regioAdat2.Representation = floor;

                    doc.InTransaction(trans =>
                    {
                        // Create analytical floor
                        AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, newCurveLoops[0]);
                        analyticalPanel.StructuralRole = AnalyticalStructuralRole.Slab;
                        analyticalPanel.Thickness = fVastagsag;
                        analyticalPanel.MaterialId = GetMaterialByAnyagindex(regioAdat2.FAnyagIndex);
                        regioAdat2.AnalyticalRepresentation = analyticalPanel;
                    }, $"Creating AnalyticalPanel for FoundationSlab.RegioId:{regioAdat2.FRegioId}");

                    // Holes are taken from the contours scaled to feet without projection. Each
                    // physical and each analytical opening has its own transaction, so a failed
                    // one is logged and the rest still go ahead.
                    curvesarray = regioAdat2.FGlobContours.Multiply(MathUtils.ConvMToFoot(1), true);
                    for (int i = 1; i < curvesarray.Size; i++)
                    {
                        CurveArray hole = curvesarray[i];
                        // The opening is cut in its own transaction, like the analytical
                        // opening that follows it.
                        try
                        {
                            doc.InTransaction(trans =>
                            {
                                doc.Create.NewOpening(floor, hole, true);
                            }, "FoundationSlab opening");
                        }
                        catch (Exception ex)
                        {
                            Log.Critical($"Problem at creating opening for FoundationSlab. Detail:{ex}");
                        }

                        try
                        {
                            doc.InTransaction(trans =>
                            {
                                AnalyticalOpening analyticalOpening = AnalyticalOpening.Create(doc, hole.ElroLia_AsCurveLoop(), floor.Id);
                            }, "TR");
                        }
                        catch (Exception ex)
                        {
                            Log.Critical($"Problem at creating AnalyticalOpening for FoundationSlab. Detail:{ex}");
                        }
                    }

                    // The offset is the lowest point in feet minus the level elevation; for
                    // example, a lowest point at -1.0 m on a level at 0 gives -3.281 ft.
                    double levelOffset = MathUtils.ConvMToFoot(lowest.Z) - FAxLevels.FindByIndex(regioAdat2.FSzintIndex).Level.Elevation;

                    doc.InTransaction(trans =>
                    {
                        floor.ElroLia_ModifyParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, levelOffset);
                    }, "Set FoundationSlab parameters");

                }
                finally
                {
                    Form.IncActualProgress();
                }
            }
            Form.IncMainProgress();
            return true;
        }

        /// <summary>
        /// Returns the first regio with the given FRegioId, restricted to walls when onlyIfWall is
        /// set, or null when none matches.
        /// </summary>
        private AxRegioAdat RegionWithIndex(int id, bool onlyIfWall)
        {
            if (onlyIfWall)
            {
                return FAxRegiok.Values.FirstOrDefault(regioAdat =>
                    regioAdat.FRegioId == id && regioAdat.FIsWall);
            }

            return FAxRegiok.Values.FirstOrDefault(regioAdat =>
                regioAdat.FRegioId == id);
        }

        /// <summary>
        /// Converts a line record to a Revit curve in feet. Straight records give a bound line, arc
        /// records give an arc or a full circle, and ellipse, Bezier or unknown types give null.
        /// </summary>
        public Curve CurveFromGeomRec(VonalGeomRec vgr)
        {
            // R1 and R2 are 1-based vertex indices, which works because FVertices holds a
            // placeholder at position 0.
            XYZ start = MathUtils.ConvMToFootPoint(FVertices[vgr.R1]);
            XYZ end = MathUtils.ConvMToFootPoint(FVertices[vgr.R2]);
            eVonalGeomTip tip = vgr.RVonalGeomTip;
            switch (tip)
            {
                case eVonalGeomTip.VgtEgyenes:
                    return Line.CreateBound(new XYZ(start.X, start.Y, start.Z), new XYZ(end.X, end.Y, end.Z));

                case eVonalGeomTip.VgtIv:
                    XYZ center = MathUtils.ConvMToFootPoint(vgr.RKp);
                    var radius = start.DistanceTo(center);

                    // Start and end within 0.00001 ft count as a closed circle. Its X axis points
                    // from the centre to the start and its Y axis is RNormV crossed with that X
                    // axis.
                    if (start.IsAlmostEqualTo(end, 0.00001))
                    {
                        var xAxis = start.Subtract(center).Normalize();
                        var yAxis = vgr.RNormV.CrossProduct(xAxis);
                        return Arc.Create(center, radius, 0, 2 * Math.PI, xAxis, yAxis);
                    }
                    else
                    {
                        var Pstart = start.Subtract(center);
                        var Pend = end.Subtract(center);
                        // A half circle's radii cancel; its midpoint lies a quarter turn on about RNormV.
                        var normSum = Pstart.Add(Pend);
                        // Example: with the centre at the origin, start (1,0,0) and end (0,1,0),
                        // the normalised sum is (0.707,0.707,0). With start (1,0,0), end (-1,0,0)
                        // and RNormV (0,0,1), the sum is zero and (0,1,0) is used.
                        normSum = (normSum.IsZeroLength() ? vgr.RNormV.CrossProduct(Pstart) : normSum).Normalize();

                        // The midpoint is placed along that direction when RAlfa is at most π and
                        // on the opposite side otherwise. In the first example, RAlfa of 3π/2
                        // gives (-0.707,-0.707,0), the long way round.
                        var middlePoint = normSum.Multiply(vgr.RAlfa <= Math.PI ? radius : -radius).Add(center);

                        return Arc.Create(start, end, middlePoint);
                    }

                case eVonalGeomTip.VgtEllipszis:
                case eVonalGeomTip.VgtBezier:
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a structural wall along a curve with the given type. It returns null for a null
        /// curve (including ellipse and Bezier records) and for lines whose direction has a Z
        /// component above 0.00001. Creation errors are wrapped and thrown.
        /// </summary>
        private Wall CreateWallUnderCurve(WallType wallType, Curve curve, ElementId levelid)
        {
            Document doc = FActiveDocument;
            if (curve == null)
            {
                return null;
            }
            if (curve is Line line && Math.Abs(line.Direction.Z) > 0.00001)
            {
                return null;
            }
            if (curve is Arc arc && Math.Abs(arc.Normal.Z) - 1 > 0.00001)
            {
                return null;
            }
            Wall wall = null;

            try
            {

                doc.InTransaction(trans =>
                {
                    // The height of 1 ft and offset of 0 are only initial values; the callers set
                    // the base constraint, base offset and user height right after creation.
                    wall = Wall.Create(doc, curve, wallType.Id, levelid, 1, 0, false, true);
                }, "CreateWallUnderCurve");
            }
            catch (Exception ex)
            {
                throw new Exception("Problem at creating Wall under curve.", ex);
            }

            return wall;
        }

        /// <summary>
        /// Older variant that builds the wall without a transaction and caches a duplicated type
        /// under material id 0; it is marked obsolete.
        /// </summary>
        [Obsolete]
        private Wall CreateWallUnderCurve(Curve curve, double width, ElementId levelid, bool isFoundation)
        {
            if (curve == null)
            {
                return null;
            }
            if (curve is Line line && Math.Abs(line.Direction.Z) > 0.00001)
            {
                return null;
            }
            if (curve is Arc arc && Math.Abs(arc.Normal.Z) - 1 > 0.00001)
            {
                return null;
            }

            Wall wall = Wall.Create(FActiveDocument, curve, levelid, true);

            var layerWidth = MathUtils.ConvMToFoot(width);
            var key = _walltypes.Key(0, layerWidth, isFoundation);
            if (!_walltypes.HasTypeOf(key, out HostObjAttributes attr))
            {
                var name = key.ToString($"{"Support wall from ElroLia"}_{_walltypes.Count}");
                attr = wall.WallType.Duplicate(name) as WallType;
                _walltypes.AddTypeOf(key, attr);
            }
            wall.WallType = attr as WallType;
            if (wall.WallType == null)
            {
                return wall;
            }

            CompoundStructure comp_st = wall.WallType.GetCompoundStructure();

            var firstCoreIndex = comp_st.GetFirstCoreLayerIndex();
            IList<CompoundStructureLayer> layers = comp_st.GetLayers();

            foreach (CompoundStructureLayer layer in layers)
            {
                comp_st.SetLayerWidth(firstCoreIndex, layerWidth);
                firstCoreIndex++;
            }
            wall.WallType.SetCompoundStructure(comp_st);

            return wall;
        }

        /// <summary>
        /// Same caching scheme as the wall and floor type lookups, for wall foundation types
        /// duplicated from the document's default foundation type.
        /// </summary>
        private WallFoundationType FindOrCreateFoundationType(int anyagIndex, double layerWidth, bool isFoundation)
        {
            Document doc = FActiveDocument;
            ElementId matId = GetMaterialByAnyagindex(anyagIndex);
            string materialNameInCacheKey = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex_{anyagIndex}";
            WallAndFloorTypeKey key = _wallfoundationtypes.Key((long)matId.Value, layerWidth, isFoundation);
            Log.Debug($"Find FoundationType KEY:{key}");

            WallFoundationType wallfoundationtype = null;
            if (_wallfoundationtypes.HasTypeOf(key, out HostObjAttributes attr) && attr != null)
            {
                if (!attr.IsValidObject)
                {
                    _wallfoundationtypes.RemoveTypeOf(key);
                    attr = null;
                }
                else
                {
                    wallfoundationtype = attr as WallFoundationType;
                }
            }

            if (wallfoundationtype == null)
            {
                var wallTypeName = key.ToString($"{"Foundation from ElroLia"}_{_wallfoundationtypes.Count}");

                Log.Debug("CreateFoundationType:" + wallTypeName);

                try
                {
                    doc.InTransaction(trans =>
                    {
                        wallfoundationtype = doc.ElroLia_GetDefaultWallFoundationType();
                        wallfoundationtype = wallfoundationtype.Duplicate(wallTypeName) as WallFoundationType;
                        wallfoundationtype.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
                        _wallfoundationtypes.AddTypeOf(key, wallfoundationtype);
                    }, "CreateFoundationType");
                }
                catch (Exception ex)
                {
                    throw new Exception("Problem at creating wallfoundationtype. wallTypeName:" + wallTypeName, ex);
                }
            }

            return wallfoundationtype;
        }

        /// <summary>
        /// Places a wall foundation of the given type under an existing wall in its own transaction
        /// and wraps any failure with the wall id.
        /// </summary>
        private WallFoundation CreateFoundationUnderWall(WallFoundationType foundationtype, Wall wall)
        {
            WallFoundation foundation = null;
            try
            {
                FActiveDocument.InTransaction(trans =>
                {
                    foundation = WallFoundation.Create(FActiveDocument, foundationtype.Id, wall.Id);
                }, "CreateFoundationUnderWall");
            }
            catch (Exception ex)
            {
                throw new Exception($"Problem at creating CreateFoundationUnderWall. wallid:{wall.Id.Value}", ex);
            }

            return foundation;
        }

        /// <summary>
        /// Handles each support entry. Point supports become nodal foundations. Line supports with
        /// defined geometry are passed to DefVonalmentiAlapTest. Other line supports get a
        /// foundation under an adjacent wall, or under a short new wall when the adjacent regio is
        /// not a wall.
        /// </summary>
        private bool ImportFoundations()
        {
            Document doc = FActiveDocument;

            TreeNode node = FindNodeOfType(c_FoundationCategory);
            if (node == null || !node.Checked)
            {
                Form.IncMainProgress();
                return true;  //foundation slabs have not been selected yet
            }

            node = FindNodeOfType(BuiltInCategory.OST_Walls);

            // Line supports with defined geometry take the DefVonalmentiAlapTest path only when
            // walls are selected; otherwise they continue with the generic line handling below.
            bool walsAreSelected = (node != null && node.Checked);

            var fcCreator = new FamilyInstanceCreator(this, false);

            Form.ResetActualProgress(FAxTamaszok.Count);
            // Each iteration has only try/finally, so an exception here ends the loop and reaches
            // PushToRevit, which logs it and returns false.
            foreach (var support in FAxTamaszok)
            {
                try
                {
                    if (support.isPontSzeruTamasz)
                    {
                        if (support.AsszocGeom.RDef && support.CspIndex > 0)
                        {
                            SzerkelemAdat item = support.AsszocSzerkelem;
                            // The nodal foundation point is the support node moved down by
                            // RMagassag, both in the metre coordinates of FVertices.
                            var p = FVertices[support.CspIndex] + new XYZ(0, 0, -support.AsszocGeom.RAlsoGeom.RMagassag);
                            fcCreator.CreateNodalFoundation(p, true);
                            continue;
                        }
                        Log.Warning($"Not implemented nodesupport: CsptIndex:{support.CspIndex}");
                        continue;
                    }
                    if (support.AsszocGeom.RDef && walsAreSelected)// def vonalmenti alap
                    {
                        DefVonalmentiAlapTest(support);
                        continue;
                    }
                    var lineid = support.VonalIndex;
                    if (lineid <= 0 || lineid > FLines.Count)
                        continue;

                    var regioophgyr = support.RegioIndex1; // above wall                   
                    var regioophgyl = support.RegioIndex2; // below wall

                    AxRegioAdat regio1 = RegionWithIndex(regioophgyr, true);
                    AxRegioAdat regio2 = RegionWithIndex(regioophgyl, true);

                    // If either neighbouring regio is a wall that was built as a Revit wall, the
                    // foundation goes directly under that wall with the default linear support
                    // width.
                    if (regio1 != null || regio2 != null) //create under wall
                    {
                        var regio = regio1 ?? regio2;
                        if (!(regio.Representation is Wall under))
                            continue;

                        // create under wall foundation
                        double width = MathUtils.ConvMToFoot(FDefSupportParameters.RLinearSupportWidth);

                        WallFoundationType foundationType = FindOrCreateFoundationType(regio.FAnyagIndex, width, true);
                        CreateFoundationUnderWall(foundationType, under);
                        continue;
                    }

                    regio1 = RegionWithIndex(regioophgyr, false);
                    regio2 = RegionWithIndex(regioophgyl, false);

                    // A non-wall neighbour, such as a slab edge, first gets a short wall along the
                    // support line using the support's wall width, and the foundation is placed
                    // under that wall.
                    if (regio1 != null || regio2 != null) //create simple under wall
                    {
                        var regio = regio1 ?? regio2;

                        Curve startcurve = CurveFromGeomRec(FLines[lineid]);
                        WallType wallType = FindOrCreateWallType(regio.FAnyagIndex,
                            MathUtils.ConvMToFoot(support.AsszocGeom.RAlsoGeom.RFalSzelesseg),
                            false);
                        Wall wall = CreateWallUnderCurve(wallType, startcurve,
                            FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
                        if (wall == null)
                        {
                            continue;
                        }

                        try
                        {
                            doc.InTransaction(trans =>
                            {
                                // Set wall base level
                                wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT,
                                    FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);

                                // Set wall base offset
                                XYZ low = startcurve.IsBound ? startcurve.GetEndPoint(0) : startcurve.Tessellate()[0];
                                // The base sits RLinearSupportHeight below the line start.
                                // Example: a start at 0 ft on a level at 0 with a height of 0.5 m
                                // gives an offset of -1.640 ft, and the user height is set to
                                // 1.640 ft.
                                double offs = low.Z - FAxLevels.FindByIndex(regio.FSzintIndex).Level.Elevation - MathUtils.ConvMToFoot(FDefSupportParameters.RLinearSupportHeight);
                                wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, offs);

                                wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM,
                                    MathUtils.ConvMToFoot(FDefSupportParameters.RLinearSupportHeight));

                            }, "TR");
                        }
                        catch (Exception ex)
                        {
                            Log.Warning($"Problem at creating Simple Foundation. Detail:{ex}");
                            continue;
                        }

                        // The foundation is wider than the wall by the extension on both sides; a
                        // 0.3 m wall with a 0.2 m extension gives 0.7 m, which is 2.297 ft.
                        double fwidth = support.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension;

                        WallFoundationType foundationType = FindOrCreateFoundationType(regio.FAnyagIndex, MathUtils.ConvMToFoot(fwidth), true);
                        CreateFoundationUnderWall(foundationType, wall);
                    }
                }
                finally
                {
                    Form.IncActualProgress();
                }
            }

            Form.IncMainProgress();
            return true;
        }

        /// <summary>
        /// Handles a line support with defined geometry. It reuses the Revit wall of an adjacent
        /// regio when there is one; otherwise it builds a wall of height RMagassag whose top lies
        /// at the line start. A foundation of wall width plus twice the extension is then placed
        /// under the wall.
        /// </summary>
        internal void DefVonalmentiAlapTest(AxTamaszAdat tamaszAdat)
        {
            Document doc = FActiveDocument;

            var lineid = tamaszAdat.VonalIndex;
            if (lineid <= 0 || lineid > FLines.Count)
                return;

            var regioophgyr = tamaszAdat.RegioIndex1; // above wall 
            var regioophgyl = tamaszAdat.RegioIndex2; // below wall

            AxRegioAdat regio1 = RegionWithIndex(regioophgyr, false);
            AxRegioAdat regio2 = RegionWithIndex(regioophgyl, false);

            AxRegioAdat regio = regio1 ?? regio2;
            if (regio == null)
                return;

            Wall under = regio.Representation as Wall;

            WallType wallType = null;
            if (under != null)
            {
                wallType = doc.GetElement(under.GetTypeId()) as WallType;
            }
            else //create under wall
            {
                Curve startcurve = CurveFromGeomRec(FLines[lineid]);

                wallType = FindOrCreateWallType(regio.FAnyagIndex,
                    MathUtils.ConvMToFoot(tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg),
                    false);
                under = CreateWallUnderCurve(wallType, startcurve,
                    FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
                if (under == null)
                    return;
                try
                {
                    doc.InTransaction(trans =>
                    {
                        // Set wall base level
                        Level level = FAxLevels.FindByIndex(regio.FSzintIndex).Level;
                        under.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, level.Id);

                        // Set wall base offset
                        double offs = startcurve.GetEndPoint(0).Z - level.Elevation - RevitXYZExtension.AsFeet(tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag);
                        under.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, offs);

                        under.ElroLia_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, MathUtils.ConvMToFoot(tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag));

                    }, "ImportFoundations params");
                }
                catch (Exception ex)
                {
                    Log.Warning($"Problem at creating params of Foundation. Detail:{ex}");
                }
            }

            // Example: a 0.4 m wall with a 0.15 m extension gives 0.7 m, converted to 2.297 ft.
            double width = MathUtils.ConvMToFoot(tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension);

            WallFoundationType foundationType = FindOrCreateFoundationType(regio.FAnyagIndex, width, true);
            CreateFoundationUnderWall(foundationType, under);
        }

        [Obsolete("KFG megoldja magának az ablak")]
        private void HasznaltAnyagokKeresese()
        {
            Form.ResetActualProgress(0);
            var anyagbolHanyDb = Enumerable.Repeat(false, FAxMaterials.Count).ToArray();
            foreach (KeyValuePair<int, AxRegioAdat> regioAdat in FAxRegiok)
            {
                anyagbolHanyDb[regioAdat.Value.FAnyagIndex] = true;
            }

            foreach (KeyValuePair<int, SzerkelemAdat> szerkelemAdat in FAxSzerkelemek)
            {
                anyagbolHanyDb[szerkelemAdat.Value.FAnyagSz] = true;
            }

            for (var i = 1; i < anyagbolHanyDb.Length; i++)
            {
                if (!anyagbolHanyDb[i])
                {
                    FAxMaterials[i].FIndex = 0;
                }
            }
            Form.IncMainProgress();
        }

        /// <summary>
        /// Straightens a closed polyline of lines whose edges are within about 8.1 degrees of
        /// vertical (1-|cos| below 0.01). Curve lists containing any non-line curve are returned
        /// untouched.
        /// </summary>
        private static void FixAlmostverticalLines(ref IList<Curve> curves)
        {
            if (curves.Any(curve => curve is not Line))
                return;

            var pontok = new List<XYZ>(curves.Count);
            bool module = false;

            foreach (Curve curve in curves)
            {
                var dirLine = (curve as Line)?.Direction;
                if (dirLine != null)
                {
                    double ang = Math.Abs(dirLine.DotProduct(XYZ.BasisZ));
                    IList<XYZ> contpoints = curve.IsBound ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();
                    XYZ first = contpoints[0];
                    // Edges vertical within 1e-9 and edges clearly off vertical keep their start
                    // point; only the nearly vertical edges are changed.
                    if (Math.Abs(1 - ang) < 0.000000001)
                    {
                        pontok.Add(first);
                        continue;
                    }
                    if ((Math.Abs(1 - ang) > 0.01)) // not vertical
                    {
                        pontok.Add(first);
                        continue; //do not modify
                    }

                    // Example: the edge (0,0,0) to (0.001,0,3) has 1-|cos| of about 5.6e-8, so its
                    // start is replaced by (0.001,0,0), which is the end's X and Y at the start's
                    // height. The rebuilt edge is then exactly vertical.
                    XYZ second = contpoints[contpoints.Count - 1];
                    var len = curve.Length;
                    var addZ = first.Z;
                    dirLine = dirLine.Z > 0 ? (XYZ.BasisZ.Multiply(-len)) : (XYZ.BasisZ.Multiply(len));
                    second = second.Add(dirLine);
                    second = new XYZ(second.X, second.Y, addZ); //kissé módosított vertical
                    pontok.Add(second);
                    module = true;
                }
            }
            if (!module) //no modification, no pain
                return;

            // Points are joined in order and the last is joined back to the first, which assumes
            // the input curves form one ordered closed loop; the ref list is replaced only when a
            // point was changed.
            List<Curve> newCurves = pontok.Select((t, i) => Line.CreateBound(t, pontok[i < pontok.Count - 1 ? i + 1 : 0]))
                .Cast<Curve>().ToList();
            curves = newCurves;
        }

        /// <summary>
        /// Shows the material mapping dialog modally. Cancelling sets erUserStopAtMaterials and
        /// makes PushToRevit stop before any element is created; the main progress bar advances
        /// either way.
        /// </summary>
        private bool ImportMaterials()
        {
            var form = new ImportMaterialSetting(this);

            form.FillLists();
            var result = (form.ShowDialog() == DialogResult.OK);

            if (!result)
            {
                Form.ImportState = ImportResult.erUserStopAtMaterials;
            }

            Form.IncMainProgress();

            return result;
        }

        /// <summary>
        /// search node by tag, not text
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public TreeNode FindNodeOfType(BuiltInCategory category)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            MyMainForm.GetAllNodes(Form.ImportTreeView.Nodes[0], nodes);
            // The whole tree under the first root is searched. Every node with a non-null Tag must
            // hold a boxed BuiltInCategory, since the unboxing cast throws for any other tag type.
            return nodes.Where(node => node.Tag != null).FirstOrDefault(node => (BuiltInCategory)node.Tag == category);
        }

        /// <summary>
        /// Groups szerkelem entries by structural type and the section pair FSzelv1 and FSzelv2.
        /// The first entry of a group makes itemCreator build the family file; later entries reuse
        /// its file name and prefab flag and are only added to the group's id list.
        /// </summary>
        internal bool CreateSzerkelem(FamilyInstanceCreator itemCreator, SzerkelemAdat szerkelem)
        {
            StructuralType structuralType = szerkelem.FIsColumn ? StructuralType.Column : StructuralType.Beam;
            var key = new SzerkelemSzotar.RKey(structuralType, szerkelem.FSzelv1, szerkelem.FSzelv2);
            Log.Debug($"Creating linear profiled items. SzerkelemId:{szerkelem.FSzerkelemId} Key:{key}");
            SzerkelemSzotar.RValue value;
            if (FSzerkelemSzotar.TryGetValue(key, out value))
            {
                szerkelem.FamilyFileName = value.FileName;
                szerkelem.PrefabFamily = value.PreFabricated;
                value.FSzerkelemIdList.Add(szerkelem.FSzerkelemId);
                return true;
            }

            // Only the first entry of a group reaches Init and CreateElement_METHOD2, with the
            // start and end taken from its line record's vertices in metres.
            itemCreator.Init(szerkelem);

            XYZ start = FVertices[szerkelem.FVonalGeomRec.R1];
            XYZ end = FVertices[szerkelem.FVonalGeomRec.R2];

            value.FileName = itemCreator.CreateElement_METHOD2(structuralType, start, end,
                out value.PreFabricated, out value.SymbolBaseName);
            value.Type = structuralType;

            value.FSzerkelemIdList = new List<int>(1) { szerkelem.FSzerkelemId };
                FSzerkelemSzotar.Add(key, value);

            szerkelem.FamilyFileName = value.FileName;
            szerkelem.PrefabFamily = value.PreFabricated;
            return true;
        }

        /// <summary>
        /// Builds the Revit model from the data loaded by Read. Failures in level, regio,
        /// foundation or column-offset steps return false, while exceptions from other steps reach
        /// the caller. The finally block always runs Deletefiles, which requires Read to have
        /// created FSzerkelemSzotar.
        /// </summary>
        public bool PushToRevit(eImportType importType)
        {
            var doc = FActiveDocument;

            // Without command data there is no application to prepare the project with, so the
            // import stops with an unknown-error state.
            if (FCommandData == null)
            {
                Form.ImportState = ImportResult.erUnkownError;
                return false;
            }

            try
            {
                var app = FCommandData.Application.Application;

                if (!PrepareProject(importType, app))
                {
                    Form.ImportState = ImportResult.erProjectPreparation;
                    return false;
                }

                #region import Materials

                if (!ImportMaterials())
                    return false;

                #endregion

                #region WorkFlowParamsForm


                // In refresh mode with workflow-compatible project info, the user's choices from
                // WorkFlowParams decide which existing elements are deleted or kept. Elements
                // found modified are then deleted so they can be recreated.
                if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
                {
                    var workFlowParams = new WorkFlowParams();
                    workFlowParams.ShowDialog();

                    WorkFlow.AmbiguousCase = workFlowParams.AmbiguousCase;
                    WorkFlow.CompareType = workFlowParams.CompareType;
                    WorkFlow.NotFoundElement = workFlowParams.NotFoundElement;

                    WorkFlow.CollectExistingElements();

                    if (WorkFlow.HasElementsToDelete)
                    {
                        if (WorkFlow.NotFoundElement == NotFoundElementTask.DeletThem)
                        {
                            if (!WorkFlow.DeleteEverything(false))
                                MessageBox.Show("Errors during removal of elements.", strings.Error, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                        }
                        else //Overwrite mode
                        {
                            if (WorkFlow.AmbiguousCase == AmbiguousCaseWorkFlow.Delete && !WorkFlow.DeleteEverything(true))
                                MessageBox.Show("Errors during removal of elements.", strings.Error, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

                            WorkFlow.ChangeAllFromDeleteToUnchanged();//ha marad
                        }
                    }

                    WorkFlow.CompareModifiedElements();
                    WorkFlow.DeleteElementsToBeModified();
                }
                #endregion


                #region columns and beams


                if (Families == null)
                {
                    Families = new FilteredElementCollector(doc).OfClass(typeof(Family));
                }

                // The bar type cache is cleared because PrepareProject may have switched to a new
                // document.
                ElroLia_Clear_BarTypeList();

                // Read again because PrepareProject may have opened a new document through
                // CreateNewDoc; the local captured at the top would still refer to the old one.
                doc = FActiveDocument;

                try
                {
                    var itemCreator = new FamilyInstanceCreator(this, true);

                    Form.ResetActualProgress(FAxSzerkelemek.Values.Count);
                    // Each szerkelem is prepared on its own; a failure is logged as critical and
                    // the remaining ones go on.
                    foreach (var szerkelem in FAxSzerkelemek.Values)
                    {
                        try
                        {
                            CreateSzerkelem(itemCreator, szerkelem);
                            Log.Debug($"Linear profiled items created. SzerkelemId:{szerkelem.FSzerkelemId}");
                        }
                        catch (Exception ex)
                        {
                            Log.Critical($"Problem at creating linear profiled items. SzerkelemId:{szerkelem.FSzerkelemId} Detail:{ex}");
                        }
                        finally
                        {
                            Form.IncActualProgress();
                        }
                    }

                    _walltypeStatic = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault(x => x.Kind == WallKind.Basic);
                }
                finally
                {
                    Form.IncMainProgress();
                }

                #endregion

                #region create level system

                try
                {
                    // Levels must exist before regio entries and supports are built, since those
                    // read FAxLevels[...].Level for their base constraints.
                    ImportLevels();
                }
                catch (Exception ex)
                {
                    Log.Exception("ImportReinforcements(Szintek, anyagok)", ex);
                    return false;
                }

                // Emptying the type caches means the first lookup of every key builds a new type
                // in the current document.
                _floortypes.Clear();
                _walltypes.Clear();
                _wallfoundationtypes.Clear();

                #endregion

                #region create regio system

                try
                {
                    ImportRegios();
                }
                catch (Exception ex)
                {
                    Log.Exception("ImportRegios(födémek, falak)", ex);
                    Form.ImportState = ImportResult.erUnkownError;
                    return false;
                }

                #endregion

                #region import foundations

                // Foundation slabs come first; a false result, which happens only on an infinite
                // slope, skips the line and point foundations.
                var node = FindNodeOfType(c_FoundationCategory);
                if (node != null && node.Checked) //if checked - try to make foundations
                {
                    try
                    {
                        if (ImportFoundationSlabs())
                            ImportFoundations();
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("Importing support elements", ex);
                        return false;
                    }
                }

                #endregion

                #region import  beam and column

                // Beams and columns are inserted after the regio entries and foundations, each
                // under its own tree-node check.
                ImportBeams();
                ImportColumns();

                #endregion

                #region import reinforcements AreaReinfocemnet, RebarsInLinear
                // Reinforcement is attempted only when Read loaded vasalás records, which needs
                // format version 7 or newer.
                if (FAxVasalasok.Count > 0)
                    ImportReinforcements(importType);
                #endregion

                try
                {
                    // The GUIDs of newly created elements are written in one transaction; a
                    // failure is only logged and does not stop the import.
                    doc.InTransaction(trans =>
                    {
                        if (!WorkFlow.InjectWorkFlowGuidOfNewElements())
                            throw new Exception("Failed to InjectWorkFlowGuidOfNewElements");
                    }, "Importing WorkFlowGuids");
                }
                catch (Exception ex)
                {
                    Log.Exception("Import WorkFlow", ex);
                }
                if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
                {
                    WorkFlow.ShowWorkFlowResults();
                }

                #region modfiy columns offset

                try
                {
                    // Resets the base and top level offsets of every column to 0 in one
                    // transaction; a failure here makes PushToRevit return false even though the
                    // elements already exist.
                    doc.InTransaction(trans =>
                    {
                        FilteredElementCollector columns = Utils.GetStructuralElements(doc, new[] { BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns });
                        foreach (Element column in columns)
                        {
                            column.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, 0);
                            column.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, 0);
                        }
                    }, "Modfiy column offsets");
                }
                catch (Exception ex)
                {
                    Log.Exception("Failed to Modfiy column offsets", ex);
                    return false;
                }

                #endregion

                if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
                {
                    WorkFlow.ShowWorkFlowResults();
                }

                return true;
            }
            finally
            {
                FSzerkelemSzotar.Deletefiles();
            }
        }

        /// <summary>
        /// Runs only when the reinforcement node is checked. Regio records are passed to
        /// ImportRebar_InRegio; Linear records are skipped here, and VirtualBeam records only
        /// produce a warning.
        /// </summary>
        private void ImportReinforcements(eImportType importType)
        {
            TreeNode node = FindNodeOfType(c_ReinforcementCategory);
            if (node == null || !node.Checked)
            {
                Form.IncMainProgress();
                return;
            }

            Form.ResetActualProgress(FAxVasalasok.Count);

            foreach (AxVasalasAdat vasAdat in FAxVasalasok)
            {
                Form.IncActualProgress();
                if (vasAdat.ElementType == eElementType.Region)
                {
                    ImportRebar_InRegio(vasAdat);
                    continue;
                }
                if (vasAdat.ElementType == eElementType.Linear)
                    continue;
                if (vasAdat.ElementType == eElementType.VirtualBeam)
                {
                    Log.Warning("Nincs megoldva a virtuális rúd kezelése. ID=" + vasAdat.ElementID.ToString());
                    continue;
                }
            }
            Log.Info("ImportReinforcements finished");
        }

        /// <summary>
        /// Builds the rebar of one szerkelem host: area reinforcement first, then single bars or
        /// bar sets for each layer item. Items whose contour descriptor was already handled as area
        /// reinforcement are skipped.
        /// </summary>
        public void ImportRebar_InSzerkelem(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
        {
            var linear = FAxSzerkelemek[vasAdat.ElementID];

            if (linear.Representation == null)
                throw new InvalidDataException("Missing linear item representation!");

            Log.Debug($"Repredsentation Linear type:{linear.Representation.GetType()}");
            var familyInstance = linear.Representation as FamilyInstance;
            if (familyInstance.StructuralType == StructuralType.Column)
            {
                Log.Debug($"Column found. Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");
            }
            else if (familyInstance.StructuralType == StructuralType.Beam)
            {
                Log.Debug($"Beam found.Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");
            }
            else
            {
                Log.Debug($"Any unknown linear element found. Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");
                return;
            }

            var entity = linear.Representation;

            // Area reinforcement is created before the single bars, and its contour descriptor ids
            // are then used to skip the matching items below.
            ImportRebar_AreaInLinear(vasAdat, linear);
            foreach (AxVasalasReteg vasLayer in vasAdat.FVasalasRetegek)
            {
                foreach (TReinforcementItem item in vasLayer.ItemList)
                {
                    Log.Info($"Create rebar in vasLista.ID:{item.ID}");

                    if (vasLayer.Contours.ContainsKey(item.ContourId))
                    {
                        var bounds = vasLayer.Contours[item.ContourId];
                        //importálva volt R_AR rúdra és/vagy vonal nyíásra
                        if (vasAdat.ContourReinforcementIds.Contains(bounds.RebarDescriptorID))
                        {
                            Log.Debug($"AreaReinforcement skip contour reinforcement items. ContourId:{item.ContourId} RebarDescriptorID:{bounds.RebarDescriptorID}");
                            // Only this item is skipped; the rest of the layer goes on.
                            continue;
                        }
                    }

                    try
                    {
                        Autodesk.Revit.DB.Document doc = FActiveDocument;

                        RebarBarType rebarBarType = ElroLia_CreateBarType(item.MaterialQuality, item.Diameter);

                        RebarHookType hTypeStart = null;
                        RebarHookType hTypeEnd = null;
                        var hOrientationStart = RebarHookOrientation.Left;
                        var hOrientationEnd = RebarHookOrientation.Right;

                        var maplen = item.MappedItemList.Count;
                        if (maplen < 1)
                            break;

                        // With several mapped positions, globPos becomes their average minus the
                        // host line's Point1; with one position it is Point1 itself.
                        XYZ globPos = item.MappedItemList[0].Item2;
                        var vonalGeom = linear.FVonalGeomRec;

                        if (maplen > 1)
                        {

                            for (int i = 1; i < maplen; i++)
                                globPos = globPos + item.MappedItemList[i].Item2;

                            globPos *= (1.0 / maplen);
                            globPos -= vonalGeom.Point1;
                        }
                        else
                        {
                            globPos = vonalGeom.Point1;
                        }


                        XYZ mainAxis = vonalGeom.Direction;
                        IList<Curve> curves = null;
                        Curve longCurveTest = null;

                        XYZ curvePoint1 = null;
                        XYZ curvePoint2 = null;
                        XYZ normalVector = null;
                        XYZ spacingVector = null;
                        var lastShapeId = 0;
                        var spacingValue = 0.0;
                        TReinforcementShape tReinforcementShape = null;

                        // The transform scales metre shape curves to feet. Its origin is set below
                        // to the feet offset from the shape's first curve start to the bar
                        // position, so the shape is both moved and scaled in one step.
                        Transform resultCurveTransform = RevitTransformExtension.Convert_MeterToFeet(Transform.Identity);

                        // Runs of consecutive positions with the same shape id and an even spacing
                        // become one rebar set; useRebarDistribution false makes each position a
                        // single bar. ImportRebar_InRegio shows the same grouping with a worked
                        // example.
                        for (var j = 0; j < maplen;)
                        {
                            var shapevarIndex = 0;
                            while (j < maplen)
                            {
                                var mapitem = item.MappedItemList[j];
                                int mShapeId = mapitem.Item1;
                                XYZ loc = mapitem.Item2;
                                if (shapevarIndex == 0)
                                {
                                    lastShapeId = mShapeId;
                                    curvePoint1 = loc;
                                    tReinforcementShape = vasLayer.ReinforcementShapes[lastShapeId];
                                }
                                else
                                {
                                    if (!useRebarDistribution || mShapeId != lastShapeId)
                                    {
                                        break;
                                    }
                                    if (shapevarIndex == 1)
                                    {
                                        curvePoint2 = (loc - curvePoint1);
                                        spacingValue = RevitExtensionClass.Convert_MeterToFeet(curvePoint2.GetLength());
                                    }
                                    else
                                    {
                                        var spacingCheck = ((spacingVector + curvePoint2) - loc).GetLength();
                                        if (spacingCheck > item.Diameter)
                                        {
                                            break;
                                        }
                                    }
                                }
                                spacingVector = loc;

                                j++; shapevarIndex++;
                            }

                            var intCrvs = tReinforcementShape.Curves;
                            Log.Debug($"shapeID[{j}]={lastShapeId} op:{curvePoint1} type:{tReinforcementShape.GetType().Name}");
                            if (intCrvs.Count == 0)
                            {
                                Log.Warning($"SKIP invalid curve! rebarShapeId={lastShapeId}");
                                // j has already moved past the group, so continue goes on to the
                                // next group of positions.
                                continue;
                            }

                            longCurveTest = intCrvs[0];
                            if (longCurveTest.IsBound)
                            {
                                var curveEnd = longCurveTest.GetEndPoint(0);
                                resultCurveTransform.Origin = RevitXYZExtension.AsFeet(curvePoint1 - curveEnd);
                            }
                            else
                            {
                                var pointsequal = longCurveTest.Tessellate();
                                resultCurveTransform.Origin = RevitXYZExtension.AsFeet(curvePoint1 - pointsequal[0]);
                            }

                            curves = RevitCurveArrArrayExtension.CreateTransformed(intCrvs, resultCurveTransform);
                            // A set uses its unit spacing direction as the rebar normal, along
                            // which Revit distributes the bars; a single bar uses the host axis
                            // crossed with globPos minus the bar position.
                            if (shapevarIndex > 1)
                            {
                                // calculate normal vector for apread
                                normalVector = curvePoint2.Normalize();
                            }
                            else
                            {
                                // calculate normal vector for single
                                normalVector = mainAxis.CrossProduct(globPos - curvePoint1).Normalize();
                            }

                            // For a stirrup shape, the normal comes from the shape's own normal,
                            // and two new hook types are created for every such group.
                            if (tReinforcementShape is TStirrup tStirrupIn)
                            {
                                normalVector = resultCurveTransform.OfVector(tStirrupIn.normal).Normalize();

                                hTypeStart = RebarHookType.Create(doc, 2.356194490192345, 5); // 135 fok
                                hOrientationStart = RebarHookOrientation.Left;

                                hTypeEnd = RebarHookType.Create(doc, 2.356194490192345, 5);
                                hOrientationEnd = RebarHookOrientation.Left;
                            }
                            else if (tReinforcementShape is TAnyRebar && tReinforcementShape.RebarProfileType == eRebarProfilType.AreaRebar)
                            {
                                // Area rebar shapes are left to the area reinforcement step, so
                                // the remaining groups of this item are not processed.
                                break;
                            }

                            Log.Debug($"Shape:{tReinforcementShape.GetType().Name}={lastShapeId} normal:{normalVector} count:{curves.Count}");

                            var rebarStyle = RebarStyle.Standard;

                            Log.LogCurve(curves);

                            Rebar rebar = Rebar.CreateFromCurves(doc, rebarStyle, rebarBarType, hTypeStart,
                                hTypeEnd, entity, normalVector, curves, hOrientationStart,
                                hOrientationEnd, true, true);

                            if (shapevarIndex > 1)
                            {
                                var curveLength = (spacingVector - curvePoint1).GetLength();
                                var spacing = RevitExtensionClass.Convert_MeterToFeet(curveLength);
                                Log.Debug($"{tReinforcementShape.GetType().Name}.ShapeId={lastShapeId} repeat:{shapevarIndex} times with distance:{spacingValue}");
                                RebarShapeDrivenAccessor rebarAccessor = rebar.GetShapeDrivenAccessor();
                                // SetLayoutAsMaximumSpacing gets the first gap as the spacing and
                                // the distance from the first to the last position as the array
                                // length, and includes both end bars on the normal side.
                                rebarAccessor.SetLayoutAsMaximumSpacing(spacingValue, spacing, true, true, true);
                            }

                            Log.Debug($"New RebarItem ElementID:{rebar.Id} into SzerkelemID:{vasAdat.ElementID}");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("Vasalási hiba", ex);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the reinforcement of one regio host, which must be a wall or a floor: area
        /// reinforcement first, then one transaction per layer. An exception inside a layer rolls
        /// back that whole layer and is logged, and the next layer continues.
        /// </summary>
        private void ImportRebar_InRegio(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
        {
            Autodesk.Revit.DB.Document doc = FActiveDocument;

            AxRegioAdat regio = FAxRegiok[vasAdat.ElementID];

            if (regio.Representation == null)
            {
                Log.Warning($"Missing regio representation for vasAdat.ElementID:{vasAdat.ElementID}");
                return;
            }

            var entity = regio.Representation;

            if (entity == null)
                throw new InvalidDataException("Betöltő nem találta meg a régiót!");

            if (entity is Wall)
                Log.Info($"ImportRebar_InRegio RegioID:{regio.FRegioId} Wall.ElementId:{entity.Id}");
            else if (entity is Floor)
            {
                Log.Info($"ImportRebar_InRegio RegioID:{regio.FRegioId} Floor.ElementId:{entity.Id}");
            }
            else
            {
                Log.Warning($"Not supported Representation type:{entity.GetType()} ElementId:{entity.Id}");
                return;
            }

            ImportRebar_AreaInRegio(vasAdat, regio);

            foreach (AxVasalasReteg vasReteg in vasAdat.FVasalasRetegek)
            {
                try
                {

                    doc.InTransaction(trans =>
                    {
                        foreach (TReinforcementItem item in vasReteg.ItemList)
                        {
                            Log.Info($"Create rebar in vasLista.ID:{item.ID}");

                            // A diameter below 0.00001 m is replaced by 0.008 m before the bar
                            // type is looked up.
                            if (item.Diameter < 0.00001)
                            {
                                Log.Warning($"fix Diameter:{item.Diameter} to fi8");
                                item.Diameter = 0.008;
                            }

                            if (vasReteg.Contours.ContainsKey(item.ContourId))
                            {
                                var bounds = vasReteg.Contours[item.ContourId];
                                //importálva volt R_AR rúdra és/vagy vonal nyíásra
                                if (vasAdat.ContourReinforcementIds.Contains(bounds.RebarDescriptorID))
                                {
                                    Log.Debug($"AreaReinforcement skip contour reinforcement items. ContourId:{item.ContourId} RebarDescriptorID:{bounds.RebarDescriptorID}");
                                    // Only this item is skipped; the rest of the layer goes on.
                                    continue;
                                }
                            }

                            RebarBarType rebarBarType = ElroLia_CreateBarType(item.MaterialQuality, item.Diameter);

                            RebarHookType hookFirst = null;
                            RebarHookType hookLast = null;
                            var hookOrientationFirst = RebarHookOrientation.Left;
                            var hookOrientationLast = RebarHookOrientation.Right;

                            var maplen = item.MappedItemList.Count;

                            // The regio normal is the default rebar normal, and it is replaced for
                            // each group below.
                            XYZ normal = (XYZ)regio.FMatrix.dirZ();

                            XYZ globPos = null;
                            XYZ posItemEnd = null;
                            XYZ mainAxis = null;
                            int lastShapeId = 0;
                            int nextShapeId = 0;
                            double spacingValue = 0.0;

                            TReinforcementShape tReinforcementShape = null;

                            Transform resultCurveTransform = RevitTransformExtension.Convert_MeterToFeet(Transform.Identity);

                            // Example with diameter 0.012 m and positions 0, 0.2, 0.4 and 0.7 m
                            // along one line with the same shape: the first gap is 0.2 m (0.656
                            // ft), the predicted 0.4 m matches, and the predicted 0.6 m misses 0.7
                            // m by more than the diameter. The first set therefore has three bars
                            // over 0.4 m, and 0.7 m starts a new group.
                            for (var j = 0; j < maplen;)
                            {
                                var shapevarIndex = 0;
                                string extraShapevarIndex = $"{j}";
                                nextShapeId = 0;
                                while (j < maplen)
                                {
                                    var mapitem = item.MappedItemList[j];
                                    int mShapeId = mapitem.Item1;
                                    XYZ loc = mapitem.Item2;
                                    if (shapevarIndex == 0)
                                    {
                                        lastShapeId = mShapeId;
                                        tReinforcementShape = vasReteg.ReinforcementShapes[lastShapeId];
                                        globPos = loc;
                                    }
                                    else
                                    {
                                        if (!useRebarDistribution || mShapeId != lastShapeId)
                                        {
                                            break;
                                        }
                                        if (shapevarIndex == 1)
                                        {
                                            posItemEnd = (loc - globPos);
                                            spacingValue = RevitExtensionClass.Convert_MeterToFeet(posItemEnd.GetLength());
                                        }
                                        else if ((mainAxis + posItemEnd - loc).GetLength() > item.Diameter)
                                        {
                                            break;
                                        }
                                    }        // jelen iterációban mindig az aktuális lokációt adjuk hozzá a main-hez
                                    mainAxis = loc;
                                    j++; shapevarIndex++;
                                }
                                if (shapevarIndex > 1)
                                {
                                    extraShapevarIndex += $"..{j - 1}";
                                }
                                Log.Debug($"shapeID[{extraShapevarIndex}]={lastShapeId} op:{globPos} type:{tReinforcementShape.GetType().Name}"
                                    + (shapevarIndex > 1 ? $" repeat:{shapevarIndex} spacing:{spacingValue}" : ""));

                                var curves = tReinforcementShape.Curves;
                                if (curves.Count == 0)
                                {
                                    Log.Warning($"SKIP invalid curve! rebarShapeId={lastShapeId}");
                                    continue;
                                }

                                var longCurveTest = curves[0];
                                XYZ curveEnd;
                                XYZ curveEnd2;
                                if (longCurveTest.IsBound)
                                {
                                    curveEnd = longCurveTest.GetEndPoint(0);
                                    curveEnd2 = longCurveTest.GetEndPoint(1);
                                }
                                else
                                {
                                    var pointsequal = longCurveTest.Tessellate();
                                    curveEnd = pointsequal[0];
                                    curveEnd2 = pointsequal[pointsequal.Count - 1];
                                }
                                // The first curve's start is moved onto the group's first
                                // position, and the whole shape is converted to feet.
                                resultCurveTransform.Origin = RevitXYZExtension.AsFeet(globPos - curveEnd);

                                curves = RevitCurveArrArrayExtension.CreateTransformed(curves, resultCurveTransform);

                                var lenVector1 = (curveEnd2 - curveEnd);
                                if (shapevarIndex > 1)
                                {
                                    var len = posItemEnd.GetLength();
                                    normal = posItemEnd.Multiply(1.0 / len);
                                }
                                else
                                {
                                    // A single bar uses the regio normal crossed with the first
                                    // curve's direction, taken in the shape's own coordinates
                                    // before the transform.
                                    Vector3 v = regio.FMatrix.dirZ();
                                    v = v.Cross((Vector3)lenVector1);
                                    normal = (XYZ)v.Normal;
                                }

                                if (tReinforcementShape is TStirrup tStirrupIn)
                                {
                                    normal = resultCurveTransform.OfVector(tStirrupIn.normal).Normalize();

                                    hookFirst = RebarHookType.Create(doc, 2.356194490192345, 5); // 135 fok
                                    hookOrientationFirst = RebarHookOrientation.Left;

                                    hookLast = RebarHookType.Create(doc, 2.356194490192345, 5);
                                    hookOrientationLast = RebarHookOrientation.Left;
                                }
                                else if (tReinforcementShape is TAnyRebar tAnyRebarIn)
                                {
                                    if (tReinforcementShape.RebarProfileType == eRebarProfilType.AreaRebar)
                                        break;
                                    // Besides area rebar, which is handled elsewhere, only extra,
                                    // opening-extra, hairpin and undefined profile types are built
                                    // as bars; any other type drops the item's remaining groups
                                    // with a warning.
                                    if (tReinforcementShape.RebarProfileType != eRebarProfilType.ExtraRebar &&
                                        tReinforcementShape.RebarProfileType != eRebarProfilType.OpeningExtraRebar &&
                                        tReinforcementShape.RebarProfileType != eRebarProfilType.Hairpin &&
                                        tReinforcementShape.RebarProfileType !=
                                        eRebarProfilType.UndefinedRebarProfileType)
                                    {
                                        Log.Warning($"{tReinforcementShape.GetType().Name}.ShapeId={lastShapeId} Rebar dropped!");
                                        break;
                                    }
                                }

                                Log.Debug($"{tReinforcementShape.GetType().Name}.ShapeId={lastShapeId} normal:{normal} count:{curves.Count}");

                                var rebarStyle = RebarStyle.Standard;

                                Log.LogCurve(curves);

                                Rebar rebar = Rebar.CreateFromCurves(doc, rebarStyle, rebarBarType, hookFirst,
                                    hookLast, entity, normal, curves, hookOrientationFirst,
                                    hookOrientationLast, true, true);

                                // Example from above: three bars, array length 0.4 m (1.312 ft),
                                // maximum spacing 0.656 ft.
                                if (shapevarIndex > 1)
                                {
                                    var curveLength = (mainAxis - globPos).GetLength();
                                    var spacing = RevitExtensionClass.Convert_MeterToFeet(curveLength);
                                    Log.Debug($"{tReinforcementShape.GetType().Name}.ShapeId={lastShapeId} repeat:{shapevarIndex} times with distance:{spacingValue}");
                                    RebarShapeDrivenAccessor rebarAccessor = rebar.GetShapeDrivenAccessor();
                                    rebarAccessor.SetLayoutAsMaximumSpacing(spacingValue, spacing, true, true, true);
                                }
                                Log.Debug($"New RebarItem ElementID:{rebar.Id} inserted into RegioID:{vasAdat.ElementID}");
                            }
                        }
                    }, "Create Regio Reinforcement");
                }
                catch (Exception ex)
                {
                    Log.Exception("Vasalási hiba", ex);
                    continue;
                }
            }
        }

        /// <summary>
        /// Creates one area reinforcement on the szerkelem host for each contour descriptor id.
        /// Each runs in its own transaction, so a failure is logged and the next id is tried.
        /// </summary>
        private void ImportRebar_AreaInLinear(AxVasalasAdat vasAdat, SzerkelemAdat linear)
        {
            Document doc = FActiveDocument;

            Element entity = linear.Representation;

            if (entity == null)
                throw new InvalidDataException("Betöltő nem találta meg a szerkelemet!");

            // The first element found in the area reinforcement category supplies the type id;
            // when there is none, a default type is created on first use and reused for the later
            // ids.
            Element el = new FilteredElementCollector(doc).OfCategory(c_AreaReinforcementCategory).FirstOrDefault();
            var at = el?.Id;

            foreach (int key in vasAdat.ContourReinforcementIds)
            {
                Log.Info($"ImportRebar_AreaInLinear found. ContourReinforcementId:{key}");
                TRegioRebarDescriptor item = vasAdat.RebarDescriptors[key];
                try
                {
                    doc.InTransaction(trans =>
                    {
                        if (at == null)
                            at = AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);

                        // The X direction of the vasalás matrix is passed as the major bar
                        // direction, and the bar type is taken from the diameter of the first
                        // listed direction, defaulting to 0.008 m.
                        var normal = (XYZ)vasAdat.FMatrix.dirX();
                        var subXAxis = (XYZ)vasAdat.FMatrix.dirY();
                        var diameter = 0.008;
                        RebarBarType rebarBarType = null;
                        ElementId elementId = ElementId.InvalidElementId;

                        // A descriptor with no directions creates nothing.
                        if (item.RebarDescriptorDirections.Count > 0)
                        {
                            diameter = item.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
                            rebarBarType = ElroLia_CreateBarType(vasAdat.MaterialQuality, diameter);

                            AreaReinforcement ar = AreaReinforcement.Create(doc,
                                              entity, normal, at, rebarBarType.Id, elementId);

                            // Each of the four layers stays active only when its direction key is
                            // present in the descriptor.
                            if (!item.RebarDescriptorDirections.ContainsKey("TOPMmd1"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.TopOrInteriorMajor);
                            }

                            if (!item.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.TopOrInteriorMinor);
                            }

                            if (!item.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.BottomOrExteriorMajor);
                            }

                            if (!item.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.BottomOrExteriorMinor);
                            }
                        }

                    }, "Create Area Reinforcement");
                }
                catch (Exception ex)
                {
                    Log.Exception("Vasalási hiba", ex);
                    continue;
                }
            }
        }

        /// <summary>
        /// Same steps as ImportRebar_AreaInLinear, with the regio's wall or floor as the host.
        /// </summary>
        private void ImportRebar_AreaInRegio(AxVasalasAdat vasAdat, AxRegioAdat regio)
        {
            Autodesk.Revit.DB.Document doc = FActiveDocument;
            Element entity = regio.Representation;

            if (entity == null)
                throw new InvalidDataException("Betöltő nem találta meg a régiót!");

            Element el = new FilteredElementCollector(doc).OfCategory(c_AreaReinforcementCategory).FirstOrDefault();
            var at = el?.Id;

            foreach (int areaReinforcementId in vasAdat.ContourReinforcementIds)
            {
                Log.Info($"ImportRebar_AreaInRegio found. ContourReinforcementId:{areaReinforcementId}");
                TRegioRebarDescriptor regioRebarDescriptor = vasAdat.RebarDescriptors[areaReinforcementId];
                try
                {
                    doc.InTransaction(trans =>
                    {
                        if (at == null)
                            at = AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);

                        var normal = (XYZ)vasAdat.FMatrix.dirX();
                        var subXAxis = (XYZ)vasAdat.FMatrix.dirY();
                        var diameter = 0.008;
                        RebarBarType rebarBarType = null;
                        ElementId elementId = ElementId.InvalidElementId;

                        if (regioRebarDescriptor.RebarDescriptorDirections.Count > 0)
                        {
                            diameter = regioRebarDescriptor.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
                            rebarBarType = ElroLia_CreateBarType(vasAdat.MaterialQuality, diameter);

                            AreaReinforcement ar = AreaReinforcement.Create(doc,
                                              entity, normal, at, rebarBarType.Id, elementId);

                            if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd1"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.TopOrInteriorMajor);
                            }

                            if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.TopOrInteriorMinor);
                            }

                            if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.BottomOrExteriorMajor);
                            }

                            if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
                            {
                                ar.SetLayerActive(false, AreaReinforcementLayerType.BottomOrExteriorMinor);
                            }
                        }

                    }, "Create Area Reinforcement");
                }
                catch (Exception ex)
                {
                    Log.Exception("Vasalási hiba", ex);
                    continue;
                }
            }
        }

        /// <summary>
        /// Clearing only the document reference is enough: rebar_types_list then reloads the list
        /// on its next call.
        /// </summary>
        public void ElroLia_Clear_BarTypeList()
        {
            document_of_all_rebar_types = null;
        }

        /// <summary>
        /// The Synchronized attribute locks the instance, so concurrent callers cannot reload the
        /// shared list at the same time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private IList<RebarBarType> rebar_types_list()
        {
            if (all_rebar_types == null || document_of_all_rebar_types == null ||
                document_of_all_rebar_types != FActiveDocument)
            {
                document_of_all_rebar_types = FActiveDocument;
                all_rebar_types = new FilteredElementCollector(FActiveDocument).OfClass(typeof(RebarBarType))
                    .ToElements().Cast<RebarBarType>().ToList();
            }

            return all_rebar_types;
        }

        public static string ElroLia_BarType_Name_format = "ElroLia_BarType_{0}_fi{1:0.000}";
        /// <summary>
        /// Looks up a bar type named from material, diameter and hook angle, and creates it when it
        /// is missing. Creation needs an open transaction, which the regio and area callers
        /// provide.
        /// </summary>
        public RebarBarType ElroLia_CreateBarType(string _materialName, double _diameter, double hookAngle = 0)
        {
            var name = ElroLia_BarType_Name_format.F(_materialName, _diameter);
            if (hookAngle > 0)
            {
                name += "_hook" + hookAngle.ToString();
            }
            RebarBarType ret = ElroLia_GetBarType(name);
            if (ret == null)
            {
                // Diameters are stored in feet, and the bend diameters are twice the bar diameter;
                // for 0.012 m this gives 0.03937 ft and 0.07874 ft.
                var modifier = 2.0;
                ret = RebarBarType.Create(FActiveDocument);
                ret.Name = name;
                var conv = RevitExtensionClass.Convert_MeterToFeet(_diameter);
                ret.BarNominalDiameter = conv;
                ret.BarModelDiameter = conv;
                ret.StandardBendDiameter = modifier * conv;
                ret.StandardHookBendDiameter = modifier * conv;
                ret.StirrupTieBendDiameter = modifier * conv;
                ret.MaximumBendRadius = 1 * conv;
                // With a hook angle, a new hook type is created and the bar's hook length for it
                // is set to five bar diameters.
                if (hookAngle > 0)
                {
                    RebarHookType hook = RebarHookType.Create(FActiveDocument, 2.356194490192345, 1);  // 135 fok
                    ret.SetHookLength(hook.Id, conv * 5);
                }
                // The new type is added to the cached list, so later lookups find it without
                // collecting the document again.
                rebar_types_list().Add(ret);
            }
            return ret;
        }

        /// <summary>
        /// Matches names exactly and case-sensitively and ignores cached types whose elements are
        /// no longer valid.
        /// </summary>
        public RebarBarType ElroLia_GetBarType(string _name)
        {
            return rebar_types_list().FirstOrDefault(rebar_type => rebar_type.IsValidObject && rebar_type.Name.Equals(_name));
        }
    }
}
