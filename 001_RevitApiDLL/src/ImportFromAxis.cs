/*
 * Imports a binary structural model file into the active Revit document in three stages, which a
 * caller must run in this order. PreRead opens the file and reads the version, project info,
 * quantities and workflow GUIDs, and it leaves the stream open. Read continues from that stream
 * position, fills the vertex, line, level, section, material, linear, region, support,
 * reinforcement, hinge and rebar-material stores, and then closes the file. PushToRevit prepares
 * the target document and shows the material and workflow dialogs. It then builds levels, walls,
 * floors, beams, columns, foundations and reinforcement from those stores, and reports progress
 * and failures through the shared form. Element types, material ids and rebar bar types created on
 * the way are cached, so later regions and bars with equal keys reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.REX.Framework;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;

using RevitApiDLL;
using RevitApiDLL.Resources;
using REX.Geometry;
using Autodesk.Revit.DB.Analysis;

namespace RevitApiDLL
{
	/// <summary>
	/// Holds the whole parsed model between Read and PushToRevit. The import methods read the Ax*
	/// stores and write each created Revit element back onto its region or linear record as
	/// Representation, and later steps such as openings and reinforcement depend on that.
	/// </summary>
	public class ImportFromAxis
	{
		public Logger Log = Logger.GetChannel("ImportFromAxis", eLogLevel.Debug);

		private readonly string _fFilename;
		internal ExternalCommandData FCommandData;
		/// <summary>
		/// Opened by PreRead and kept open until Read closes it, so Read only works after a
		/// successful PreRead on the same instance.
		/// </summary>
		private System.IO.FileStream _file;
		/// <summary>
		/// When set, PrepareProject always builds a fresh document, whatever import type is
		/// requested.
		/// </summary>
		private readonly bool _onlyImport;
		internal ProjectInfoImport FProjectInfo;
		internal Quantities FQuantities;

		/// <summary>
		/// Maps a key of structural type and two section indices to one generated family file and
		/// the ids of every linear element sharing it. Read creates it empty, PushToRevit fills it,
		/// and its files are deleted when PushToRevit ends.
		/// </summary>
		public SzerkelemSzotar FSzerkelemSzotar;
	/// <summary>
	/// The wall, floor and wall-foundation type caches below are keyed by material element id,
	/// layer width in feet and a foundation flag. PushToRevit empties them before regions are
	/// imported.
	/// </summary>
	private readonly WallTypes _walltypes;
	private readonly FloorTypes _floortypes;
	private WallType _walltypeStatic;
	    private readonly WallFoundationTypes _wallfoundationtypes;

		/// <summary>
		/// CreateNewDoc replaces this when a new project is made, so every method takes the
		/// document from this field when it starts.
		/// </summary>
		public Document FActiveDocument;
		private readonly UIDocument _fUiDocument;
		public Command FCommandInterFace;

		public MyMainForm Form;

		public Dictionary<string, Material> Materials { get; private set; } = null;

		/// <summary>
		/// The vertex, line, level, section and material stores reserve slot 0 for a placeholder
		/// added in Read. File indices starting at 1 therefore address their entries directly.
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

		public double Epsilon;
		public string Project = "";
		public string Designer = "";
		public string Comment = "";
		public System.Drawing.Bitmap PreviewImage;

		/// <summary>
		/// Highest file version this reader accepts, and PreRead rejects newer files. Older files
		/// skip the sections they lack: workflow GUIDs need version 3, hinges need 6, and
		/// reinforcements and rebar materials need 7.
		/// </summary>
		private const int c_FileVersion = 7;
		private int _fReadVersion = c_FileVersion;
		internal WorkFlow WorkFlow;

        internal DefaultSupportParameters FDefSupportParameters;
		/// <summary>
		/// Family elements of the active document. CreateNewDoc refreshes this, and PushToRevit
		/// rebuilds it when it is still null.
		/// </summary>
		internal FilteredElementCollector Families = null;

		/// <summary>
		/// Level list filled lazily for FindNearestLevel. CreateNewDoc resets it to null, so the
		/// next lookup collects the levels of the new document.
		/// </summary>
		private IEnumerable<Level> _levelsInProject;

		private Color vasColor = new Color(200, 0, 0);

		/// <summary>
		/// Teszteléshez készítettem ezt a konstruktort.
		/// Warning !!!! The default constructor doesn't set the document. The revit dependent functions don't work!!!
		/// </summary>
		/// <param name="filename">The filename what should be imported.</param>
		public ImportFromAxis(string filename)
		{
			_fFilename = filename;
		}

		/// <summary>
		/// A null UI document leaves FActiveDocument, Families and the level list unset. The three
		/// type caches are still created, with that null document.
		/// </summary>
		public ImportFromAxis(ExternalCommandData command,
			Command revitCommandIntf,
			UIDocument document, string filename, double epsilon, MyMainForm form,
			bool onlyImport, DefaultSupportParameters defSupportParams)
		{
			Form = form;
            Epsilon = epsilon;
			_onlyImport = onlyImport;
			FCommandData = command;
			FCommandInterFace = revitCommandIntf;

			if (document != null)
			{
				_fUiDocument = document;
				FActiveDocument = document.Document;
				Families = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Family));
				_levelsInProject = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level)).Cast<Level>();
			}

			_walltypes = new WallTypes(FActiveDocument);
			_floortypes = new FloorTypes(FActiveDocument);
			_wallfoundationtypes = new WallFoundationTypes(FActiveDocument);

			FDefSupportParameters = defSupportParams;
			_fFilename = filename;

			// Creates the folder under the roaming application data directory when it does not
			// exist yet.
			string import_log_path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ElroLia");
			if (!System.IO.Directory.Exists(import_log_path)) System.IO.Directory.CreateDirectory(import_log_path);

			// WorkFlow is built here because PreRead may already load imported GUIDs into it,
			// before any document work starts.
			WorkFlow = new WorkFlow(null, this);
		}

		public UIApplication GetApplication()
		{
			return FCommandData.Application;
		}

		#region --- Beolvasás ---

		/// <summary>
		/// A felesleges adatok elolvasása
		/// </summary>
		/// <returns>Sikeres volt-e a beolvasás.</returns>
		public bool PreRead()
		{
			try
			{
				// The stream allows other readers and writers and is not closed here, because Read
				// continues from the position this method leaves.
				_file = new System.IO.FileStream(_fFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read,
					System.IO.FileShare.ReadWrite);
				// Strings are decoded as UTF-16 through Encoding.Unicode, and the first value in
				// the stream is the file version.
				BinaryReader sw = new BinaryReader(_file, System.Text.Encoding.Unicode);

				_fReadVersion = sw.ReadInt32();

				// Versions up to 7 are read. A version 8 file, for example, sets erVersionError
				// and returns false without reading any further.
				if (_fReadVersion <= c_FileVersion)
				{
					FProjectInfo = new ProjectInfoImport();
					FProjectInfo.LoadFromStream(sw, "ProjectInfo", _fReadVersion);
					PreviewImage = FProjectInfo.ScreenShot;
					Project = FProjectInfo.Project;
					Designer = FProjectInfo.Engineer;
					Comment = FProjectInfo.Annotation;
					FQuantities = new Quantities();
					FQuantities.LoadFromStream(sw, _fReadVersion);
					// The quantities fill the form's import tree. The checked category nodes of
					// that tree later decide, through FindNodeOfType, which element kinds
					// PushToRevit builds.
					FQuantities.SetTreeView(Form.ImportTreeView);
					if (_fReadVersion >= 3)
						WorkFlow.LoadImportedGuids(sw, "WorkFlow", _fReadVersion);
				}
				else
				{
					Form.ImportState = ImportResult.erVersionError;
					return false;
				}

				return true;
			}
			catch (Exception emsg)
			{
				// Any failure here, including a missing file, is logged and reported as
				// erPreReadError.
				Log.Exception("PreRead", emsg);
				Form.ImportState = ImportResult.erPreReadError;
				return false;
			}
		}

		/// <summary>
		/// A tényleges beolvasás.
		/// </summary>
		/// <returns>Sikeres volt-e a beolvasás.</returns>
		public bool Read()
		{
			try
			{
				Log.Debug("Read start");
				// A new reader over the same _file picks up exactly where PreRead stopped. Every
				// section below must be read in the file's order, because each lambda consumes its
				// bytes from this shared stream.
				BinaryReader sw = new BinaryReader(_file, System.Text.Encoding.Unicode);

				// When the project location's basis is not the identity, GlobToLoc with that basis
				// transforms every imported vertex after slot 0. An identity basis skips the loop
				// entirely.
				var projectLocation = Utils.GetProjectLocationTransform(FActiveDocument);
				var matrix = new Matrix3x3(projectLocation.BasisX, projectLocation.BasisY, projectLocation.BasisZ);

				//IMPORT VERTICES
				FVertices.Clear();
				// Slot 0 is the placeholder origin, so the transform loop starts at 1 and the
				// labels use index + 1 to match the file's numbering.
				FVertices.Add(new XYZ(0, 0, 0));
				FVertices.LoadFromStream(sw, "XYZs", _fReadVersion,
					(int index) => RevitDocumentExtension.ReadXYZ(sw, $"XYZ[{index + 1}]"));
				if (!matrix.IsIdentity())
				{
					for(int i = 1; i < FVertices.Count; i++)
					{
						FVertices[i] = matrix.GlobToLoc(FVertices[i]);
					}					
				}

                //IMPORT LINES
                FLines.Clear();
				// Placeholder line at slot 0. Lines address the vertex store through R1 and R2, as
				// CurveFromGeomRec shows, so vertices must be loaded first.
				FLines.Add(new VonalGeomRec(this));
				FLines.LoadFromStream(sw, "vonal", _fReadVersion,
					(int index) => VonalGeomRec.CreateFromStream(this, sw, $"Vonal[{index + 1}]", _fReadVersion));

                //IMPORT LEVELS (BASE + ELROLIA LEVELS)
                FAxLevels.Clear();
				// Slot 0 is the base level at elevation 0, and the file's levels follow from slot
				// 1.
				FAxLevels.Add(new AxLevelData(StringConst.baseLevel, 0.0));
				FAxLevels.LoadFromStream(sw, "Levels", _fReadVersion, (int index) =>
				{
					// Elevations are stored in metres and converted to feet here. The ID is read
					// only to move the stream past it and is not kept.
					string bName = sw.ReadString($"Level[{index}]", "Name");
					double bElevation = sw.ReadDouble($"Level[{index}]", "z").ConvMToFoot();
					int bId = sw.ReadInt32($"Level[{index}]", "ID");
					return new AxLevelData(bName, bElevation);
				});

				//IMPORT SECTIONS
				FAxSections.Clear();
				// Empty section at slot 0, matching the other placeholder slots.
				FAxSections.Add(new AxSection());
				FAxSections.LoadFromStream(sw, "Sections", _fReadVersion,
					(int index) => AxSection.CreateFromStream(sw, $"Section[{index + 1}]", _fReadVersion, true));

				//CREATE BASE LINEAR ITEM DICTIONARY (FAxSzerkelemek)
                FSzerkelemSzotar = new SzerkelemSzotar(this);

                //IMPORT MATERIALS				
                FAxMaterials.Clear();
                // Default material at slot 0. File materials therefore get indices from 1, which
                // is why index + 1 is passed on, and GetMaterialByAnyagindex treats 0 as no
                // material.
                FAxMaterials.Add(AxMaterial.Create(this));
                FAxMaterials.LoadFromStream(sw, "AxMaterials", _fReadVersion,
                    (int index) => AxMaterial.CreateFromStream(this, sw, $"AxMaterial[{index}]", _fReadVersion, index + 1));

                //IMPORT AXISLINEARS
                FAxSzerkelemek.Clear();
				// Linears and regions are keyed by the id passed to the lambda rather than by
				// position, and they have no placeholder. The ImportRebar_* methods look them up
				// by the reinforcement's ElementID.
				FAxSzerkelemek.LoadFromStream(sw, "Linears", _fReadVersion,
					(int key) => SzerkelemAdat.CreateFromStream(this, sw, $"Szerkelem[{key}]", _fReadVersion, key));

				//IMPORT AXISREGIOS
				FAxRegiok.Clear();
				FAxRegiok.LoadFromStream(sw, "Regios", _fReadVersion,
					(int key) => AxRegioAdat.CreateFromStream(this, sw, $"Regio[{key}]", _fReadVersion, key));

				//IMPORT AXISSUPPORTS
				FAxTamaszok.Clear();
				FAxTamaszok.LoadFromStream(sw, "Supports", _fReadVersion,
					(int index) => AxTamaszAdat.CreateFromStream(this, sw, $"Tamasz[{index}]", _fReadVersion));

				//IMPORT AXISREINFORCEMENTS
				if (_fReadVersion >= 7)
				{
				    FAxVasalasok.Clear();
					FAxVasalasok.LoadFromStream(sw, "Reinforcements", _fReadVersion, (int index) =>
					{
						// Before the first reinforcement the file holds a 64-bit total. It is read
						// and discarded only to keep the stream aligned for the items that follow.
						if (index == 0) sw.ReadInt64("Vasalások", "StreamTotal");
						return AxVasalasAdat.CreateFromStream(this, sw, $"Vasalás[{index}]", _fReadVersion);
					});
				}

				//IMPORT AXISHINGES
				if (_fReadVersion >= 6)
				{
					FAxElmentiCsuklok.Clear();
					FAxElmentiCsuklok.LoadFromStream(sw, "Hinge", _fReadVersion,
						(int index) => AxElmentiCsuklo.CreateFromStream(this, sw, $"Csuklo[{index}]", _fReadVersion));
				}

				//IMPORT AXISREBARMATERIAL
				if (_fReadVersion >= 7)
				{
                    FAxRebarMaterials.Clear();
					FAxRebarMaterials.LoadFromStream(sw, "AxRebarMaterials", _fReadVersion,
						(int index) => AxRebarMaterial.CreateFromStream(sw, $"AxRebarMaterial[{index}]", _fReadVersion));
				}

				// The file is closed on both the success and the failure path. From here on the
				// importer works only from the in-memory stores.
				_file.Close();
				return true;
			}
			catch (Exception emsg)
			{
				Log.Exception("Read()", emsg);
				Form.ImportState = ImportResult.erReadError;
				_file.Close();
				return false;
			}

		}

		#endregion

		#region --- Feldolgozás ---
		/// <summary>
		/// Maps the file's section shape to a Revit section shape by numeric enum value. U and C
		/// share one value, as do Z and S, and any shape not listed falls to the value marked
		/// user-defined.
		/// </summary>
		internal static StructuralSectionShape SzelvenyAlak_To_StructuralSectionShape(eSzelvenyAlak szAlak)
		{
			switch (szAlak)
			{
				case eSzelvenyAlak.SzAlakI: return (StructuralSectionShape)6;
				case eSzelvenyAlak.SzAlakU: return (StructuralSectionShape)20;
				case eSzelvenyAlak.SzAlakC: return (StructuralSectionShape)20;
				case eSzelvenyAlak.SzAlakL: return (StructuralSectionShape)23;
				case eSzelvenyAlak.SzAlakGyuru: return (StructuralSectionShape)5;
				case eSzelvenyAlak.SzAlakKor: return (StructuralSectionShape)13;
				case eSzelvenyAlak.SzAlakTeglalap: return (StructuralSectionShape)2;
				case eSzelvenyAlak.SzAlakZ: return (StructuralSectionShape)25;
				case eSzelvenyAlak.SzAlakS: return (StructuralSectionShape)25;
				case eSzelvenyAlak.SzAlakT: return (StructuralSectionShape)19;
				case eSzelvenyAlak.SzAlakZart: return (StructuralSectionShape)14;
				case eSzelvenyAlak.SzAlakKiekeltI: return (StructuralSectionShape)16;
				case eSzelvenyAlak.SzAlakKereszt: return (StructuralSectionShape)34;
				default:
					return (StructuralSectionShape) 30; //userdefined
			}
		}

		/// <summary>
		/// Collects every non-type element whose category carries material quantities. The
		/// EimpOverWrite case of PrepareProject deletes exactly this set.
		/// </summary>
		private static List<ElementId> GetAllModelElements(Document doc)
		{
			var modelElements = new FilteredElementCollector(doc).WhereElementIsNotElementType();
			return modelElements
				.Where(e => e.Category != null && e.Category.HasMaterialQuantities)
				.Select(e => e.Id)
				.ToList();
		}

	/// <summary>
	/// Létrehozza a modellt.
	/// </summary>
		/// <returns>Sikeres volt-e a modell létrehozása.</returns>
		public bool PushToRevit(eImportType importType)
		{
			Document doc = FActiveDocument;
			// Without command data no Revit application can be reached, so the call ends with
			// erUnkownError.
			if (FCommandData != null)
			{
				try
				{
					Autodesk.Revit.ApplicationServices.Application currApp = FCommandData.Application.Application;

					// The project must be ready before anything else. For a new document
					// CreateNewDoc replaces FActiveDocument, and every later step reads that
					// field.
					if (!PrepareProject(importType, currApp))
					{
						Form.ImportState = ImportResult.erProjectPreparation;
						return false;
					}

					// A cancelled material dialog stops the import before any element is created.
					// ImportMaterials has already set the import state in that case.
					if (!ImportMaterials()) return false;

					// For a refresh of a workflow-compatible file, the user first chooses how
					// ambiguous and missing elements are treated. Elements from the earlier import
					// are then collected and compared, and the ones to be modified are deleted so
					// the steps below rebuild them.
					if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
					{
						WorkFlowParams paramForm = new WorkFlowParams();
						paramForm.ShowDialog();
						WorkFlow.AmbiguousCase = paramForm.AmbiguousCase;
						WorkFlow.CompareType = paramForm.CompareType;
						WorkFlow.NotFoundElement = paramForm.NotFoundElement;
						WorkFlow.CollectExistingElements();
						if (WorkFlow.HasElementsToDelete)
						{
							// Elements missing from the new file are either all deleted, or kept.
							// When they are kept, the ImportNew choice still calls
							// DeleteEverything(true), and every remaining delete mark is then
							// turned back to unchanged.
							if (WorkFlow.NotFoundElement == NotFoundElementTask.DeletThem)
							{
								if (!WorkFlow.DeleteEverything(false)) MessageBox.Show("Errors during removal of elements.", Resources.strings.Error,
									MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
							else
							{
								if (WorkFlow.AmbiguousCase == TaskAtAmbiguousCase.ImportNew)
								{
									if (!WorkFlow.DeleteEverything(true)) MessageBox.Show("Errors during removal of elements.", Resources.strings.Error,
										MessageBoxButtons.OK, MessageBoxIcon.Stop);
								}

								WorkFlow.ChangeAllFromDeleteToUnchanged();
							}
						}

						// Régi elemek kigyűjtése
						WorkFlow.CompareModifiedElements();
						WorkFlow.DeleteElementsToBeModified();
					}

					// Needed when the constructor received no document. CreateNewDoc also sets
					// this field.
					if (Families == null)
						Families = new FilteredElementCollector(doc).OfClass(typeof(Family));

					// Forces the rebar bar-type cache to reload on its next use, since the active
					// document may differ from the previous import.
					ElroLia_Clear_BarTypeList();

					doc = FActiveDocument;
					try
					{
						// Supports are turned into linear elements first, so the loop below also
						// builds families for them.
						TamaszokSzerkelemmeAlakitasa();
					
						var itemCreator = new FamilyInstanceCreator(this, true);

						Form.ResetActualProgress(FAxSzerkelemek.Values.Count);

						// One family file is generated per distinct key, and later linears with
						// the same type and sections only record their id. For example, three
						// beams with sections 4 and 4 produce one file and an id list of three.
						foreach (SzerkelemAdat szerkelemAdat in FAxSzerkelemek.Values)
						{
							StructuralType lineartype = szerkelemAdat.FIsColumn ? StructuralType.Column : StructuralType.Beam;
							var key = new SzerkelemSzotar.RKey(lineartype, szerkelemAdat.FSzelv1, szerkelemAdat.FSzelv2);
							Log.Debug($"Creating linear profiled items. SzerkelemId:{szerkelemAdat.FSzerkelemId} Key:{key}");
							// A failure for one linear is logged as critical and the loop
							// continues. The finally block advances the progress bar in every
							// case.
							try
							{
								if (FSzerkelemSzotar.TryGetValue(key, out var value))
								{
									szerkelemAdat.FamilyFileName = value.FileName;
									szerkelemAdat.PrefabFamily = value.PreFabricated;
									value.FSzerkelemIdList.Add(szerkelemAdat.FSzerkelemId);
									continue;
								}

								itemCreator.Init(szerkelemAdat);
								XYZ p1 = FVertices[szerkelemAdat.FVonalGeomRec.R1];
								XYZ p2 = FVertices[szerkelemAdat.FVonalGeomRec.R2];
								value.FileName = itemCreator.CreateElement_METHOD2(lineartype, p1, p2,
									out value.PreFabricated, out value.SymbolBaseName);
								value.Type = lineartype;
								value.FSzerkelemIdList = new List<int> { szerkelemAdat.FSzerkelemId };
								FSzerkelemSzotar.Add(key, value);

                                /*Set filename value into szerkelemAdat*/
                                szerkelemAdat.FamilyFileName = value.FileName;
                                szerkelemAdat.PrefabFamily = value.PreFabricated;
								Log.Debug($"Linear profiled items created. SzerkelemId:{szerkelemAdat.FSzerkelemId} Key:{key}");
							}
							catch (Exception e)
							{
								Log.Critical(
									$"Problem at creating linear profiled items. SzerkelemId:{szerkelemAdat.FSzerkelemId} Key:{key} Detail:{e}");
							}
							finally
							{
								Form.IncActualProgress();
							}
						}
                        _walltypeStatic = new FilteredElementCollector(doc).OfClass(typeof(WallType))
                            .Cast<WallType>().FirstOrDefault(x => x.Kind == WallKind.Basic);
					}
					finally
					{
						Form.IncMainProgress();
					}

					try
					{
						// Levels come before regions and foundations, because those read the Level
						// that ImportLevels stores on each FAxLevels entry.
						ImportLevels();

					}
					catch (Exception e)
					{
						Log.Exception("ImportReinforcements(Szintek, anyagok)", e);
						return false;
					}

					// The type caches start empty for the region and support steps that follow.
					_floortypes.Clear();
					_walltypes.Clear();
					_wallfoundationtypes.Clear();

					try
					{
						ImportRegios();
					}
					catch (Exception e)
					{
						Log.Exception("ImportRegios(födémek, falak)", e);
						Form.ImportState = ImportResult.erUnkownError;
						return false;
					}

					// Beams and columns are placed from the dictionary entries built above. Their
					// failures are logged per entry and never stop the import.
					ImportBeams();
					ImportColumns();

					bool modellRes = true;

					try
					{
						// ImportFoundations runs only when ImportFoundationSlabs returns true. An
						// exception from either method ends the import with false.
						modellRes = ImportFoundationSlabs() && ImportFoundations();
					}
					catch (Exception e)
					{
						Log.Exception(StringConst.importingSupportElements, e);
						return false;
					}
					// Reinforcement comes after the regions, because ImportRebar_InRegio hosts its
					// bars on each region's Representation.
					if (FAxVasalasok.Count > 0)
					{
						ImportReinforcements(importType);
					}

					try
					{
						// GUIDs are written onto the newly created elements so a later refresh can
						// match them. A failure here is only logged.
						doc.InTransaction(trans =>
						{
							if (!WorkFlow.InjectWorkFlowGuidOfNewElements())
							{
								throw new Exception("Failed to InjectWorkFlowGuidOfNewElements");
							}
						}, StringConst.importingWorkFlowGuid);
					}
					catch (Exception e)
					{
						Log.Exception("Import WorkFlow", e);
					}

					// Végül az oszlopok eltolásainak nullázása
					try
					{
						// Two column parameters, given by numeric id, are set to 0 on every
						// architectural and structural column in the document. This includes
						// columns that existed before this import.
						doc.InTransaction(trans =>
						{
							var elements = Utils.GetStructuralElements(
								in doc, new[] {BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns});

							foreach (Element elem in elements)
							{
								elem.ElroLia_ModifyParameter((BuiltInParameter)(-1002558), 0);
								elem.ElroLia_ModifyParameter((BuiltInParameter)(-1002557), 0);
							}
						}, "Modfiy column offsets");
					}
					catch (Exception e)
					{
						Log.Exception("Failed to Modfiy column offsets", e);
						return false;
					}

					// The results window appears only in the same refresh case that opened the
					// workflow dialog.
					if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible) 
						WorkFlow.ShowWorkFlowResults();
					return true;
				}
				finally
				{
					// Generated family files are deleted on every exit path, including the early
					// returns and exceptions above.
					FSzerkelemSzotar.Deletefiles();
				}
			}

			Form.ImportState = ImportResult.erUnkownError;
			return false;
		}

		private bool PrepareProject(eImportType importType, Autodesk.Revit.ApplicationServices.Application app)
		{
			Document doc = FActiveDocument;
			// With _onlyImport set, importType is ignored and the import always starts from a
			// fresh document.
			if (_onlyImport)
			{
				CreateNewDoc(app);
				return true;
			}

			switch (importType)
			{
				case eImportType.EimpCreateNew:
					// The current project is saved before it is replaced. A document never saved
					// gets a Save As dialog with an overwrite warning, a saved one is saved in
					// place, and a read-only one is left as is.
					if (!doc.IsReadOnlyFile)
					{
						if (string.IsNullOrEmpty(doc.PathName))
						{
							_fUiDocument.SaveAs(new UISaveAsOptions() { ShowOverwriteWarning = true });
						}
						else
						{
							doc.Save();
						}
					}
					CreateNewDoc(app);
					break;
				case eImportType.EimpOverWrite:
					try
					{
						// Model elements are unpinned and then deleted in one transaction. Any
						// exception makes the preparation fail and is logged.
						doc.InTransaction((trans) =>
						{
							var elemsToDelete = GetAllModelElements(doc);
							Utils.Unpin(elemsToDelete, doc);
							doc.Delete(elemsToDelete);
						}, StringConst.clearProject);

					}
					catch (Exception e)
					{
						Log.Exception("PrepareProject(OverWrite) ", e);
						return false;
					}
					break;
				case eImportType.EimpRefresh:
					// A refresh keeps the document as it is, and WorkFlow later decides what gets
					// replaced.
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(importType), importType, null);
			}

			return true;
		}

		public bool IsFileLocked(string filePath)
		{
			// Opens the file and closes it at once. Only an IOException whose low 16 HRESULT bits
			// equal 32 or 33 counts as locked. Any other IOException, such as a missing file,
			// gives false, so a name that does not exist yet counts as free.
			try
			{
				using (File.Open(filePath, FileMode.Open)) { }
			}
			catch (IOException e)
			{
				var errorCode = Marshal.GetHRForException(e) & ((1 << 16) - 1);
				return errorCode == 32 || errorCode == 33;
			}

			return false;
		}

		private string CreateNextAvailableFilename(string namebase)
		{
			// Tries namebase.rvt, then namebase_0001.rvt, namebase_0002.rvt and so on, and returns
			// the first name that is not locked. For example, with tempFile.rvt and
			// tempFile_0001.rvt open in Revit, it returns tempFile_0002.rvt.
			int i = 1;
			var projectName = namebase + ".rvt";
			while (IsFileLocked(projectName))
			{
				projectName = $"{namebase}_{i:0000}.rvt";
				i++;
			}

			return projectName;
		}

        private void DeleteTempFiles()
        {
            // Deletes only the .rvt files in TEMP whose full path contains tempFile and which can
            // be opened. Files still held open by Revit are kept.
            var projectsInTemp = Directory.GetFiles(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty).Where(p => p.Contains("tempFile") && p.EndsWith(".rvt"));
            var unlockedFiles = projectsInTemp.Where(f => !IsFileLocked(f));

            foreach (var file in unlockedFiles)
            {
                File.Delete(file);
            }
        }

		private void CreateNewDoc(Autodesk.Revit.ApplicationServices.Application app)
		{
			// A blank project from the default template is saved to a free temp file, closed, and
			// reopened through the UI so that it becomes the active document. Only after that can
			// FActiveDocument be taken from ActiveUIDocument.
			Document doc = FCommandData.Application.Application.NewProjectDocument(FCommandData.Application.Application.DefaultProjectTemplate);
            // Old unlocked temp projects are removed before a name is chosen, so the search below
            // finds the lowest free name again.
            DeleteTempFiles();
		    var projectTempName =
				//tempFile_0000.rvt
				CreateNextAvailableFilename(Path.Combine(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty, "tempFile"));

			// IsFileLocked treats an existing but unlocked file as free, so the chosen name may
			// already exist on disk and must be overwritable.
			SaveAsOptions options = new SaveAsOptions { OverwriteExistingFile = true };
			doc.SaveAs(projectTempName, options);
			doc.Close(false);
			UIApplication currentUiApp = new UIApplication(app);
			currentUiApp.OpenAndActivateDocument(projectTempName);

			FActiveDocument = FCommandData.Application.ActiveUIDocument.Document;
			// The per-document caches are reset so they are collected again from the new document.
			_levelsInProject = null;
			Families = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Family));
		}

		/// <summary>
		/// Reuses a level only when its elevation equals elev exactly, because CompareTo == 0
		/// allows no tolerance. On a match lev is overwritten; otherwise it is left unchanged.
		/// </summary>
		private bool HasLavelOf(double elev, ref Level lev)
		{
			var collector = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));

			foreach (var level in collector.Cast<Level>().Where(level => level.Elevation.CompareTo(elev) == 0))
			{
				lev = level;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Exact, case-sensitive name match. level is null when no level matches.
		/// </summary>
		private bool HasLavelOfName(string name, out Level level)
		{
			var collector = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
			level = collector.Cast<Level>().Where(_level => String.Compare(_level.Name, name, StringComparison.Ordinal) == 0).FirstOrDefault();
			return level != null;
		}

		private void ImportLevels()
		{
			try
			{
				// Everything runs in one transaction. Any exception is rewrapped as "Failed to
				// load levels", and PushToRevit then stops.
				FActiveDocument.InTransaction(doc =>
				{
					// The first floor-plan view family type is used for the new plan views. When
					// there is none, levels are created without a plan view.
					var collector = new FilteredElementCollector(FActiveDocument)
						.OfClass(typeof(ViewFamilyType))
						.Select(elem => new { elem, type = elem as ViewFamilyType })
						.Where(a => a.type.ViewFamily == ViewFamily.FloorPlan)
						.Select(a => a.type).ToArray();

					ViewFamilyType viewFamilyType = collector.FirstOrDefault();
					if (FAxLevels.Count > 0)
					{
						Form.ResetActualProgress(FAxLevels.Count);

						// Walks from the last index down to slot 0, the base level. A level whose
						// elevation already exists in the project is reused through the ref
						// argument, so no second level is made at that height.
						for (int i = FAxLevels.Count - 1; i >= 0; i--)
						{
							Log.Info($"Import Level:{i}");
							AxLevelData axLevel = FAxLevels.FindByIndex(i);

							if (!HasLavelOf(axLevel.Elevation, ref axLevel.Level))
							{
								Level newLevel = Level.Create(FActiveDocument, axLevel.Elevation);

								if (axLevel.Name != "")
								{
									String uniqueName = axLevel.Name;
									// Picks a free name by adding _1, _2 and so on. With Floor 1
									// and Floor 1_1 present, the new level becomes Floor 1_2. An
									// empty name keeps Revit's default name.
									for (int j = 1; HasLavelOfName(uniqueName, out var _); j++)
										uniqueName = $"{axLevel.Name}_{j}";

									newLevel.Name = uniqueName;
								}

								axLevel.Level = newLevel;

								if (viewFamilyType != null)
									axLevel.Floorplan = ViewPlan.Create(FActiveDocument, viewFamilyType.Id, newLevel.Id);
							}

							Form.IncActualProgress();

						}
					}

					// Main progress advances once for the whole level step.
					Form.IncMainProgress();
				}, "Importing levels and materials");

			}
			catch (Exception e)
			{
				throw new Exception("Failed to load levels", e);
			}


		}

		private void ImportRegios()
		{
			// imported records the regions already built, so a region appearing twice is built
			// only once. Openings are cut only into built regions.
			var imported = new List<AxRegioAdat>();
			bool importEmbedded = false;

			Form.ResetActualProgress(FAxRegiok.Count);

			foreach (AxRegioAdat regioAdat in FAxRegiok.Values)
			{
				try
				{
					if (!imported.Contains(regioAdat))
					{
						// Only non-embedded walls become walls. The skip test reads FIsWall ||
						// (FAgyazott && !importEmbedded), so with importEmbedded false both
						// embedded walls and embedded slabs are skipped here.
						// ImportFoundationSlabs later builds the embedded non-wall regions, and
						// every other region becomes a slab.
						if (regioAdat.FIsWall && !regioAdat.FAgyazott)
						{
							ImportWall(regioAdat);
						}
						else
						{
							if (regioAdat.FIsWall || regioAdat.FAgyazott && !importEmbedded)
								continue;

							ImportSlab(regioAdat);
						}

						imported.Add(regioAdat);
					}

					if (imported.Contains(regioAdat))
						CreateRegioOpening(regioAdat);
				}
				catch (Exception e)
				{
					// A failing region is logged and the remaining regions still run.
					Log.Exception($"Problem at creating regio. RegioId:{regioAdat.FRegioId}", e);
				}
				finally
				{
					Form.IncActualProgress();
				}
			}

			Form.IncMainProgress();
		}

		private void ImportColumns()
		{
			// Runs only when the Structural Columns node of the import tree exists and is checked.
			// Otherwise the method just advances main progress.
			var columnCategory = FindNodeOfType(BuiltInCategory.OST_StructuralColumns);
			if (columnCategory == null || columnCategory.Checked == false)
			{
				Form.IncMainProgress();
				return;
			}

			Form.ResetActualProgress(FQuantities.ColumnCount);
			Log.Info($"ImportColumns count:{FQuantities.ColumnCount}");

			var itemCreator = new FamilyInstanceCreator(this, false);

			// Entries are copied to a list before the loop. Each column gets its own transaction,
			// so a failing entry is logged as a warning and the rest still run.
			foreach (var entry in FSzerkelemSzotar.Dict.Where(entry => entry.Value.Type == StructuralType.Column).ToList())
			{
				try
				{
					FActiveDocument.InTransaction(doc =>
					{
						itemCreator.CreateAndInsertLineartItem(StructuralType.Column, entry.Key, entry.Value);
					}, $"Importing column Key:{entry.Key} FileName:{entry.Value.FileName}");
				}
				catch (Exception e)
				{
					Log.Warning($"Failed to import Column Key:{entry.Key} SzerkelemID:({entry.Value.FSzerkelemIdList}) Detail:{e}");
				}
			}

			Form.IncMainProgress();
		}

		/// <summary>
		/// Same as ImportColumns for beam entries, gated on the Structural Framing node.
		/// </summary>
		private void ImportBeams()
		{
			var beamCategory = FindNodeOfType(BuiltInCategory.OST_StructuralFraming);
			if (beamCategory == null || beamCategory.Checked == false)
			{
				Form.IncMainProgress();
				return;
			}

			Form.ResetActualProgress(FQuantities.BeamCount);
			Log.Info($"ImportBeams count:{FQuantities.BeamCount}");

			var itemCreator = new FamilyInstanceCreator(this, false);

			foreach (var entry in FSzerkelemSzotar.Dict.Where(entry => entry.Value.Type == StructuralType.Beam).ToList())
			{
				try
				{
					FActiveDocument.InTransaction(doc =>
					{
						itemCreator.CreateAndInsertLineartItem(StructuralType.Beam, entry.Key, entry.Value);
					}, $"Importing beam Key:{entry.Key} FileName:{entry.Value.FileName}");
				}
				catch (Exception e)
				{
					Log.Warning($"Failed to import Beam Key:{entry.Key} SzerkelemID:({entry.Value.FSzerkelemIdList}) Detail:{e}");
				}
			}

			Form.IncMainProgress();
		}

		/// <summary>
		/// Groups regions by level index, with one group for each distinct FSzintIndex value.
		/// </summary>
		private IEnumerable<IGrouping<int, AxRegioAdat>> RegiokCsoportositasa()
		{
			return FAxRegiok.Values.GroupBy(x => x.FSzintIndex, x => x);
		}

		public ElementId GetMaterialByAnyagindex(int anyagindex)
		{
			Material mat = null;

			// Indices of 0 or below, or above FAxMaterials.Count, return null, so slot 0 stands
			// for no material.
			if (anyagindex <= 0 || anyagindex > FAxMaterials.Count) return null; //default material ??

			AxMaterial axmat = FAxMaterials[anyagindex];
			// The Revit material is created once per AxMaterial. The first call converts it,
			// stores the result and clears CreateNewMaterial, so later calls for the same index
			// return the same element id. A material assigned in the dialog without
			// CreateNewMaterial is used as it is.
			if (!axmat.CreateNewMaterial && axmat.AssignedMaterial != null)
			{
				mat = axmat.AssignedMaterial;
			}
			else
			{
				mat = axmat.ToMaterial();
				axmat.AssignedMaterial = mat;
				axmat.CreateNewMaterial = false;
			}

			return mat?.Id;
		}

		/// <summary>
		/// Builds a single structural layer with the given thickness in feet and the given
		/// material, with no end cap.
		/// </summary>
		private CompoundStructure CreateCompoundStructure(ElementId matId, double vastagsag)
		{
			CompoundStructure structure = CompoundStructure.CreateSingleLayerCompoundStructure(
				MaterialFunctionAssignment.Structure, vastagsag, matId);
			structure.EndCap = EndCapCondition.NoEndCap;
			return structure;
		}

		private FloorType FindOrCreateFloorType(int anyagIndex, double layerWidth, bool isFoundation)
		{
			Document doc = FActiveDocument;

			var matId = GetMaterialByAnyagindex(anyagIndex);
			string matName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";

			// The cache key combines the material element id, the layer width in feet and the
			// foundation flag, so slabs of the same material and thickness share one type.
			var key = _floortypes.Key(matId.Value, layerWidth, isFoundation);

			FloorType floortype = null;

			// A cached type that has since been deleted from the document is dropped here and
			// recreated below.
			if (_floortypes.HasTypeOf(key, out var elem) && elem != null)
			{
				if (!elem.IsValidObject)
				{
					_floortypes.RemoveTypeOf(key); //drop deleted elements
					elem = null;
				}
				else
				{
					floortype = elem as FloorType;
				}
			}

			if (floortype == null)
			{
				try
				{
					// Duplicates the default non-foundation floor type under a name built from the
					// key and the current cache count, then gives it a single-layer structure. On
					// failure this method logs and returns null rather than throwing, and
					// ImportSlab turns that null into an exception.
					doc.InTransaction((trans) =>
					{
						floortype = doc.GetElement(Floor.GetDefaultFloorType(doc, false)) as FloorType;
						string floorName = key.ToString($"Structural floor from ElroLia_{_floortypes.Count}");
						floortype = floortype.Duplicate(floorName) as FloorType;
						floortype.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
						_floortypes.AddTypeOf(key, floortype);
					}, $"CreateFloorType KEY:{key}");
				}
				catch (Exception e)
				{
					Log.Critical($"Problem at creating floortype. Detail:{e}");
					return null;
				}
			}

			return floortype;
		}

		/// <summary>
		/// Létrehozza a falat vagy födémen az AxRegioAdat-ban megadottakkal.
		/// </summary>
		/// <param name="regioAdat"></param>
		private void CreateRegioOpening(AxRegioAdat regioAdat)
		{
			var doc = FActiveDocument;

			// The region must already be built, because ImportWall or ImportSlab sets
			// Representation.
			if (regioAdat == null) throw new Exception("Region must be set!");
			if (regioAdat.Representation == null) throw new Exception("Region must exists before opening!");


			// Contour 0 is the outer boundary and each further loop is a hole, so holes exist only
			// when there are at least two loops. The contours are in metres and are scaled to feet
			// here.
			var kontur2 = regioAdat.FGlobContours;
			if (kontur2.Size > 1)
			{
				CurveArrArray kontur = RevitCurveArrArrayExtension.Multiply(kontur2, MathUtils.ConvMToFoot(1.0), true);

				var ugyanrajzsik = regioAdat.Representation as Element;
				var ugyanfal = ugyanrajzsik as Wall;
				if (ugyanfal != null)
				{
					// With this flag false the NewOpening branch runs. The sketch branch would
					// instead draw each hole, projected onto the wall's sketch plane, as model
					// curves inside a sketch edit.
					var sketchInsteadOfCreateOpeningMethod = false;
					if (!regioAdat.FIsWall)
						Log.Warning("Wall detected, but IsWall flag is false.");
					Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{kontur.Size - 1})");

					try
					{
						if (sketchInsteadOfCreateOpeningMethod)
						{
							//ALTERNATIVE METHOD USING SKETCH
							var sketchId = ugyanfal.SketchId;

							if (ugyanfal.SketchId == ElementId.InvalidElementId)
							{
								doc.InTransaction((trans) =>
								{
									var sketch = ugyanfal.CreateProfileSketch();
									sketchId = sketch.Id;
								}, $" wall.CreateProfileSketch. RegioID:{regioAdat.FRegioId}");
							}

							//sketchId is claculated/created in an other transaction, 
							//because doc.geteleme<sketchid> failed in the doc.inSketchEdit method
							doc.InSketchEdit(sketchId, (trans, sketch) =>
							{
								Plane plane = sketch.SketchPlane.GetPlane();
								Log.Debug($"Region curve in SketchPlane plane for regionID:{regioAdat.FRegioId}");
								if (sketch.Profile.IsEmpty)
								{
									throw new ArgumentNullException("sketch.Profile.IsEmpty");
								}
								Log.LogCurve(sketch.Profile[0]);

								for (int hole = 1; hole < kontur.Size; hole++)
								{
									// Subsequent kontours are close loops and interprets as holes in the first loop.
									CurveArray hole2 = kontur[hole].ProjectToPlane(plane, 1.0);
									if (hole2.Size > 0)
									{
										Log.Debug($"{hole}. Hole curve in regionID:{regioAdat.FRegioId}");
										Log.LogCurve(hole2);
										doc.Create.NewModelCurveArray(hole2, sketch.SketchPlane);
									}
									else
									{
										Log.Warning($"{hole}. Hole curve missing in regionID:{regioAdat.FRegioId}");
									}
								}
							}, $"Import opening in wall(InSketchEdit). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType()}");
						}
						else
						{
							doc.InTransaction((trans) =>
							{
								for (int hole = 1; hole < kontur.Size; hole++)
								{
									try
									{
										CurveArray holeCurves = kontur[hole];

										// Wall openings are made from two diagonal corners, so
										// only four-sided holes are handled; another hole is
										// skipped.
										if (holeCurves.Size != 4)
										{
											Log.Warning($"Revit2024 supports rectangle hole in wall, only (hole:{hole} size:{holeCurves.Size})");
											continue;
										}

										// The opening is the box spanned by the start of curve 0
										// and the start of curve 2, which are the opposite corners
										// of a four-sided loop.
										var extraElem = doc.Create.NewOpening(ugyanfal, holeCurves[0].GetEndPoint(0), holeCurves[2].GetEndPoint(0));
									}
									catch (Exception e)
									{
										Log.Exception("Opening failed, hope diappeared.", e);
									}
								}
							}, $"Import opening in wall(NewOpening). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType()}");
						}
					}
					catch (Exception e)
					{
						Log.Exception("Some hole diappeared, too.", e);
					}
				}
				else
				if (regioAdat.Representation is Floor ||
					regioAdat.Representation is Ceiling ||
					regioAdat.Representation is RoofBase)
				{
					Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{kontur.Size - 1})");

					try
					{
						// All holes share one transaction, but each hole is tried on its own, so a
						// failure loses only that hole.
						doc.InTransaction((trans) =>
						{
							for (int hole = 1; hole < kontur.Size; hole++)
							{
								try
								{
									CurveArray subHole = kontur[hole];
									var opening = doc.Create.NewOpening(regioAdat.Representation, subHole, true);
								}
								catch (Exception e)
								{
									Log.Exception("Opening failed, hope diappeared.", e);
								}
							}
						}, "Try to draw as simple curveArray");
					}
					catch (Exception e)
					{
						Log.Exception("Some hole diappeared, too.", e);
					}
				}
				else
				{
					// Any other element kind is refused, and ImportRegios catches and logs the
					// exception.
					throw new ArgumentException(
						"Not supported Opening Revit object: " + regioAdat.Representation.GetType().Name);
				}

				try
				{
					// Holes are also cut into the analytical panel when there is one. A failure
					// here only logs a warning and keeps the physical openings.
					if (regioAdat.AnalyticalRepresentation != null)
					{
						doc.InTransaction(trans =>
						{
							for (int hole = 1; hole < kontur.Size; hole++)
							{
								var holeBnd = kontur[hole].ElroLia_AsCurveLoop();
								Log.Debug($"{hole}. Hole curve in regionID(Analytical):{regioAdat.FRegioId}");
								Log.LogCurve(holeBnd);
								var op =
									AnalyticalOpening.Create(doc, holeBnd, regioAdat.AnalyticalRepresentation.Id);
							}
						}, "TR");
					}
				}
				catch (Exception e)
				{
					Log.Warning(
						$"Failed to import Analytical Opening RegioID:{regioAdat.FRegioId}  Detail:{e}");
				}
			}
		}

		private void ImportSlab(AxRegioAdat regioAdat)
		{
			var doc = FActiveDocument;
			// A skipped region creates nothing and leaves Representation null.
			if (regioAdat.Skipped)
			{
				Log.Warning($"ImportSlab Regio skipped:{regioAdat.FRegioId}");
				return;
			}

			Log.Info($"ImportSlab RegioId:{regioAdat.FRegioId}");

				try
				{
					var matrix = regioAdat.CalcTransform();
					var normVect = matrix.dirZ();

					// The level comes from ImportLevels, which must already have run.
					var level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;

					if (regioAdat.FGlobContours.Size < 1)
					{
						return; //exit, missing contour
					}
					// The outer contour is projected onto a horizontal plane through its first
					// tessellated point and scaled to feet. This gives Floor.Create a flat
					// boundary.
					var firstPoint = regioAdat.FGlobContours[0][0].Tessellate()[0];
					var plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, firstPoint);

					Log.LogCurve(regioAdat.FGlobContours[0]);
                    var kontur = regioAdat.FGlobContours[0].ProjectToPlane(
                        plane,
						MathUtils.ConvMToFoot(1.0)).ElroLia_AsCurveLoop();
					Log.LogCurve(kontur);

					double layerWidth = regioAdat.FVastagsag.ConvMToFoot();
					var floorType = FindOrCreateFloorType(regioAdat.FAnyagIndex, layerWidth, false);

					if (floorType == null)
					{
						throw new Exception("Can't identify floorType.");
					}

					var curveLoops = new List<CurveLoop>();
					curveLoops.Add(kontur);
					Floor floor = null;

					double slope = 0;
					// Only a horizontal region with variable thickness takes the sloped path.
					// Every other region gets a flat floor on its level.
					if (regioAdat.FValtVast && regioAdat.IsHorizontal()) //Döntött válatozó rétegvastagságú tábla
					{
						Log.Debug("Változó vastagságú régió");

						try
						{
							doc.InTransaction(trans =>
							{
								var newName = floorType.Name + " Variable layerwidth for regio_" +
								              regioAdat.FRegioId.ToString();

								// 1. Egyedi típus létrehozása és paraméter beállítása
								floorType = floorType.Duplicate(newName) as FloorType;

								// Layer 0 is marked variable so the slab shape editor can vary the
								// thickness. The type is duplicated per region so this change does
								// not reach other floors that share the cached type. If the
								// duplication fails, the cached type is used unchanged.
								var floorTypeCompStruct = floorType.GetCompoundStructure();
								floorTypeCompStruct.EndCap = EndCapCondition.NoEndCap;
								floorTypeCompStruct.VariableLayerIndex = 0;
								floorType.SetCompoundStructure(floorTypeCompStruct);
							}, "TR");
						}
						catch (Exception e)
						{
							Log.Critical($"Problem at changing width region. Detail:{e}");
						}

						// The slope arrow starts at the thickness record's first point, moved
						// along the region normal by Rv[0] and converted to feet. It points along
						// the thickness frame's Y axis crossed with the normal, flattened onto the
						// XY plane.
						var vastMatrix = regioAdat.FVastRec.CalcTransform(regioAdat.FMatrix);
						var slopeDirection = vastMatrix.dirY().Cross(normVect);
						XYZ slopeOrigin = new XYZ(
								regioAdat.FVastRec.Rp.Rp1[0], regioAdat.FVastRec.Rp.Rp1[1], regioAdat.FVastRec.Rp.Rp1[2])
							.Add((XYZ)normVect.Multiply(regioAdat.FVastRec.Rv[0]))
							.Multiply(UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters));
						slopeDirection.z = 0;
						Line slopeLine = Line.CreateBound(slopeOrigin, slopeOrigin.Add((XYZ)slopeDirection));
						slope = regioAdat.FVastRec.GetSlope();

						try
						{
							doc.InTransaction(trans =>
							{
								floor = Floor.Create(doc, curveLoops, floorType.Id, level.Id, true, slopeLine, slope);
								floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(regioAdat.GetLowestPoint().Z);
								// The document is regenerated before the shape editor is enabled,
								// so the new floor's geometry exists first.
								doc.Regenerate();
								floor.GetSlabShapeEditor().Enable();
							}, "TR");

							SlabShapeEditor slabShapeEditor = floor.SlabShapeEditor;
							SlabShapeVertexArray slabVertices = slabShapeEditor.SlabShapeVertices;
							// A floor whose shape editor has no vertices is treated as a failure
							// and rethrown with the region id.
							if (slabVertices.IsEmpty)
							{
								throw new ArgumentNullException("Missing slope array");
							}
							SlabShapeVertex firstVertex = slabVertices[0];
							SlabShapeVertexType vertexType = firstVertex.VertexType;
							XYZ vertexPosition = firstVertex.Position;
						}
						catch (Exception e)
						{
							throw new Exception($"Problem at Creating horizontal floor. RegioId:{regioAdat.FRegioId}", e);
						}
					}
					else
					{
						try
						{
							doc.InTransaction(trans =>
							{
								floor = Floor.Create(doc, curveLoops, floorType.Id, level.Id);
							}, "TR");
						}
						catch (Exception e)
						{
							throw new Exception($"Problem at Creating floor. RegioId:{regioAdat.FRegioId}", e);
						}
					}

					if (floor == null) throw new Exception($"Floor.Create RegioId:{regioAdat.FRegioId}");

					regioAdat.Representation = floor;

					var lowestPoint = regioAdat.GetLowestPoint();

					// The offset is half the thickness times sqrt(1 + slope²), which is the
					// vertical extent of a sloped layer, plus the lowest point in feet, minus the
					// level elevation. Take a slab 0.2 m thick (0.656 ft) with slope 0.75: that
					// gives 0.328 × 1.25 = 0.410 ft. With its lowest point at 3 m (9.843 ft) on a
					// level at 9.843 ft, h is 0.410 ft.
					var h = layerWidth / 2 * Math.Sqrt(1 + slope * slope) +
					               lowestPoint.Z.ConvMToFoot() - level.Elevation;

					try
					{
						doc.InTransaction(trans =>
						{
							floor.ElroLia_ModifyParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM,
								h);

							// A second floor parameter, given by numeric id, is set to true in the
							// same transaction. A failure here only logs a warning.
							floor.ElroLia_ModifyParameter((BuiltInParameter)(-1001954), true);
						}, $"floor.ElroLia_ModifyParameter RegioId:{regioAdat.FRegioId}");
					}
					catch (Exception e)
					{
						Log.Warning($"Problem at setting level of floor Detail:{e}");
					}

					try
					{
						// The analytical panel uses the unprojected outer contour in feet and is
						// linked to the physical floor through the association manager. Any
						// failure rethrows, and ImportRegios logs it.
						doc.InTransaction((trans) =>
						{
							Log.Debug($"Create AnalyticalPanel of regio:{regioAdat.FRegioId}");
							var curveloop =
								regioAdat.FGlobContours[0].Multiply(MathUtils.ConvMToFoot(1.0), true)
									.ElroLia_AsCurveLoop();
							Log.LogCurve(curveloop);
							AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, curveloop);
							analyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleFloor;
							// Given in feet, as the wall panel's thickness.
							analyticalPanel.Thickness = regioAdat.FVastagsag.ConvMToFoot();
							analyticalPanel.MaterialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);

							regioAdat.AnalyticalRepresentation = analyticalPanel;

							AnalyticalToPhysicalAssociationManager associationManager =
								AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(
									doc);
							associationManager.AddAssociation(regioAdat.AnalyticalRepresentation.Id,
								regioAdat.Representation.Id);
						}, $"AnalyticalPanel of regio:{regioAdat.FRegioId}");

					}
					catch (Exception e)
					{
						throw new Exception(
							$"Problem at Creating AnalyticalPanel for floor  RegioId:{regioAdat.FRegioId}", e);
					}
				}
				catch (Exception e)
				{
					throw new Exception($"Import Slab RegioId:{regioAdat.FRegioId}",	e);
				}
		}

		private Level FindNearestLevel(double elevation)
		{
			if (_levelsInProject == null)
			{
				_levelsInProject = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level)).Cast<Level>();

			}
			// Linear search for the smallest absolute elevation difference. A tie keeps the first
			// level found, and with no levels the result is null. For levels at 0, 10 and 20 ft
			// and an elevation of 13 ft, the 10 ft level is returned.
			var tmp = double.MaxValue;
			Level l = null;
			foreach (var lvl in _levelsInProject)
			{
				var difference = Math.Abs(lvl.Elevation - elevation);
				if (difference >= tmp)
					continue;
				tmp = difference;
				l = lvl;
			}

			return l;
		}


		private WallType FindOrCreateWallType(int anyagIndex, double layerWidth, bool isFoundation)
		{
			Document doc = FActiveDocument;

			var matId = GetMaterialByAnyagindex(anyagIndex);
			string matName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";

			var key = _walltypes.Key(matId.Value, layerWidth, isFoundation);

			WallType walltype = null;
			if (_walltypes.HasTypeOf(key, out var elem) && elem != null)
			{
				if (!elem.IsValidObject)
				{
					_walltypes.RemoveTypeOf(key); //drop deleted elements
					elem = null;
				}
				else
				{
					walltype = elem as WallType;
				}
			}

			// Unlike FindOrCreateFloorType, a failure to create the type throws with the wall name
			// instead of returning null. Cached entries deleted from the document are dropped
			// first, as for floors.
			if (walltype == null)
			{
				var wallName = key.ToString($"Structural wall from ElroLia_{_walltypes.Count}");
				try
				{
					doc.InTransaction((trans) =>
					{
						walltype = doc.ElroLia_GetDefaultWallType();

						walltype = (walltype.Duplicate(wallName) as WallType);

						walltype.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));

						_walltypes.AddTypeOf(key, walltype);
					}, "TR");

				}
				catch (Exception e)
				{
					throw new Exception("Problem at Creating wallType WallName:" + wallName, e);
				}
			}

			return walltype;
		}

		private void ImportWall(AxRegioAdat regioAdat)
		{
			Document doc = FActiveDocument;
			if (regioAdat.Skipped)
			{
			    return;
			}

		    Log.Info($"ImportWall RegioId:{regioAdat.FRegioId}");

            // Contours are scaled from metres to feet, and only loop 0 becomes the wall profile.
            // Its near-vertical edges are straightened before Wall.Create.
            CurveArrArray kontur = RevitCurveArrArrayExtension.Multiply(regioAdat.FGlobContours, MathUtils.ConvMToFoot(1.0), true);
			if (kontur.Size == 0)
			{
				return;
			}
			IList<Curve> curvelist = new List<Curve>();
			foreach (Curve curve in kontur[0]) curvelist.Add(curve);
			FixAlmostverticalLines(ref curvelist);

            var level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;
            var layerWidth = regioAdat.FVastagsag.ConvMToFoot();
            var materialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);
            var wallType = FindOrCreateWallType(regioAdat.FAnyagIndex, layerWidth, false);

            if (wallType == null) throw new Exception("Can't identify wallType.");

            Wall wall = null;

            try
            {
                doc.InTransaction((trans) =>
                {
                    // The wall is created from the profile and marked structural. The level and
                    // offsets set next anchor it.
                    wall = Wall.Create(doc, curvelist, wallType.Id, level.Id, true);
                }, "TR");

            }
            catch (Exception e)
            {
                throw new Exception($"Problem at Creating wall  RegioId:{regioAdat.FRegioId}", e);
            }

            if (wall == null) throw new Exception("Wall.Create");

            regioAdat.Representation = wall;

            if (!wall.IsValidObject)
                return;

            try
            {
                doc.InTransaction((trans) =>
                {
                    // Joins are switched off at both ends, so Revit does not extend or trim the
                    // imported wall against its neighbours.
                    WallUtils.DisallowWallJoinAtEnd(wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(wall, 1);

                    wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, level.Id);

                    XYZ tenger = MathUtils.ConvMToFootPoint(regioAdat.GetLowestPoint());

                    // The base offset is the lowest point in feet minus the level elevation. A
                    // lowest point at 3.5 m (11.483 ft) on a level at 10 ft gives 1.483 ft.
                    var alLencse = tenger.Z - level.Elevation;
                    wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, alLencse);

                    XYZ upSzint = MathUtils.ConvMToFootPoint(regioAdat.GetHighestPoint());
                    // The top is tied to the level nearest the highest point, plus the remaining
                    // difference. With no level found, the top is left unconnected by an invalid
                    // element id.
                    Level ocs = FindNearestLevel(upSzint.Z);
                    if (ocs != null)
                    {
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_HEIGHT_TYPE, ocs.Id);
                        var levelEltolas = upSzint.Z - ocs.Elevation;
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_TOP_OFFSET, levelEltolas);
                    }
                    else
                    {
                        wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_HEIGHT_TYPE, new ElementId(-1L));
                    }

                    //ModifyAnalytical

                    var analyticalPanel = AnalyticalPanel.Create(doc, kontur[0].ElroLia_AsCurveLoop());
                    // The analytical panel follows the full outer loop in feet, with the region's
                    // thickness and material, and is associated with the physical wall.
                    analyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleWall;
                    analyticalPanel.Thickness = layerWidth;
                    analyticalPanel.MaterialId = materialId;

                    regioAdat.AnalyticalRepresentation = analyticalPanel;

                    AnalyticalToPhysicalAssociationManager associationManager =
                        AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
                    associationManager.AddAssociation(regioAdat.AnalyticalRepresentation.Id, regioAdat.Representation.Id);

                }, "TR");
            }
            catch (Exception e)
            {
                throw new Exception($"Problem at Creating wall params.  RegioId:{regioAdat.FRegioId}", e);
            }
        }

        private bool ImportWallsOfLevel(IGrouping<int, AxRegioAdat> csoport)
		{
			// All non-embedded walls of one level group are built inside one transaction. Any
			// exception is logged and false is returned, and the caller then leaves that group out
			// of its imported list.
			try
			{
				FActiveDocument.InTransaction(trans =>
				{
					foreach (var regioAdat in csoport.Where(regioAdat => regioAdat.FIsWall && !regioAdat.FAgyazott))
					{
						ImportWall(regioAdat);
					}
				}, "Importing walls of level #" + csoport.Key);

				return true;
			}
			catch (Exception e)
			{
				Log.Warning($"Problem at creating walls of level. Detail:{e}");
			}

			return false;
		}

		/// <summary>
		/// Gated on the Walls node. Each level group from RegiokCsoportositasa counts as one
		/// progress step.
		/// </summary>
		private void ImportWallsByLevelId(IEnumerable<IGrouping<int, AxRegioAdat>> csoportok, List<AxRegioAdat> imported)
		{
			var wallCategory = FindNodeOfType(BuiltInCategory.OST_Walls);
			if (wallCategory == null || wallCategory.Checked == false)
			{
				Form.IncMainProgress();
				return;
			}

			if (csoportok != null)
			{
				var csoportTomb = csoportok.ToArray();
				Form.ResetActualProgress(csoportTomb.Length);
				foreach (var csoport in csoportTomb)
				{
					if (ImportWallsOfLevel(csoport)) imported.AddRange(csoport);
					Form.IncActualProgress();
				}
			}

			Form.IncMainProgress();
		}

		private FloorType FindOrCreateFoundationSlabType(int anyagIndex, double layerWidth)
		{
			Document doc = FActiveDocument;

			var matId = GetMaterialByAnyagindex(anyagIndex);
			string matName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";

			// The foundation flag is true here, so a foundation slab never shares a cached type
			// with an ordinary floor of the same material and width. A failure to create the type
			// throws.
			var key = _floortypes.Key(matId.Value, layerWidth,true);

			FloorType floortype = null;

			if (_floortypes.HasTypeOf(key, out var elem) && elem != null)
			{
				if (!elem.IsValidObject)
				{
					_floortypes.RemoveTypeOf(key); //drop deleted elements
					elem = null;
				}
				else
				{
					floortype = elem as FloorType;
				}
			}

			if (floortype == null)
			{
				string floorName = key.ToString($"Structural FoundationSlab from ElroLia_{_floortypes.Count}");
				Log.Debug("CreateFoundationSlabType(" + floorName + ")");
				try
				{
					doc.InTransaction((trans) =>
					{
						floortype = doc.GetElement(Floor.GetDefaultFloorType(doc, false)) as FloorType;
						floortype = floortype.Duplicate(floorName) as FloorType;

						floortype.SetCompoundStructure(
							CreateCompoundStructure(matId, layerWidth));
						_floortypes.AddTypeOf(key, floortype);

					}, "CreateFoundationSlabType");
				}
				catch (Exception e)
				{
					throw new Exception("Problem at creating FoundationSlabType. FloorName:" + floorName, e);
				}
			}

			return floortype;
		}

		/// <summary>
		/// Alaptestek importálása födémként.
		/// </summary>
		/// <returns>Sikeres volt-e a Alaptestek importálása.</returns>
		private bool ImportFoundationSlabs()
		{
			var doc = FActiveDocument;
			{
				// Runs only when both the tree node for the category given by numeric id and the
				// Floors node are checked. Otherwise it returns true without creating anything.
				var rebarcategory = FindNodeOfType((BuiltInCategory)(-2009641));
				if (rebarcategory == null || rebarcategory.Checked == false)
				{
					Form.IncMainProgress();
					return true;
				}

				var floorCategory = FindNodeOfType(BuiltInCategory.OST_Floors);
				if (floorCategory == null || floorCategory.Checked == false)
				{
					Form.IncMainProgress();
					return true;
				}
			}

			{

				Form.ResetActualProgress(FAxRegiok.Count);

				// Handles exactly the embedded non-wall regions that ImportRegios skipped.
				// Exceptions are not caught per region, so one failure ends the loop and reaches
				// the catch in PushToRevit, which stops the import.
				foreach (var keyValue in FAxRegiok.Where(regioAdat => regioAdat.Value.FIsWall == false && regioAdat.Value.FAgyazott == true))
				{
					try
					{
						AxRegioAdat regioAdat = keyValue.Value;
						Log.Info($"ImportFoundationSlab ElementId:{regioAdat.FRegioId}");

						Vector3 normVect = regioAdat.FMatrix.dirZ();

						Level level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;

						// Contours are projected onto the XY plane at the level elevation, flagged
						// when the region is not horizontal, and scaled to feet. Only loop 0 forms
						// the floor boundary.
						CurveArrArray kontur = RevitCurveArrArrayExtension.ProjectOnXY(regioAdat.FGlobContours, MathUtils.ConvMToFoot(1.0), !regioAdat.IsHorizontal(), level.Elevation.ConvFeetToMetres());
						if (kontur.Size == 0) continue;

						CurveArray csucs = kontur[0];
						Plane refPlane = null;
						double slope = 0;
						XYZ axis = null;
						regioAdat.CalcSlopeAndAxis(ref refPlane, ref slope, ref axis);
						// An infinite slope means a vertical plane, which cannot be a floor, so
						// that region is skipped.
						if (double.IsPositiveInfinity(slope))
							continue;

						// The slope arrow is the region normal crossed with the reference plane
						// normal, turned to point upward, flattened and normalised. A zero result,
						// as for parallel normals, falls back to the X axis. The arrow starts at
						// the axis point's X and Y at the level elevation, in feet.
						Vector3 refVect = new Vector3 { x = refPlane.Normal.X, y = refPlane.Normal.Y, z = refPlane.Normal.Z };
						Vector3 startpoint = new Vector3 { x = axis.X, y = axis.Y, z = level.Elevation.ConvFeetToMetres() }.Multiply(MathUtils.ConvMToFoot(1.0));
						refVect = normVect.Cross(refVect);
						if (refVect.z < 0) refVect.Negate();
						refVect.z = 0;
						refVect.Normalize();
						if (Math.Abs(refVect.Length()) < 1e-5) refVect.x = 1;

						XYZ p1 = new XYZ(startpoint.x, startpoint.y, startpoint.z);
						XYZ p2 = p1.Add(new XYZ(refVect.x, refVect.y, refVect.z));
						Line line = Line.CreateBound(p1, p2);

						double floorHeight = regioAdat.FVastagsag.ConvMToFoot();

						FloorType floorType = FindOrCreateFoundationSlabType(regioAdat.FAnyagIndex, floorHeight);

						Floor floor = null;

						CurveLoop[] curveLoop =
						{
							new CurveLoop()
						};

						foreach (Curve curve in csucs) curveLoop[0].Append(curve);

						doc.InTransaction((trans) =>
						{
							// The floor is created sloped along that line by the slope from
							// CalcSlopeAndAxis. A null result skips the region.
							floor = Floor.Create(doc, curveLoop, floorType.Id, level.Id, true, line, slope);
						}, $"FoundationSlabs FloorCreate RegioID:{regioAdat.FRegioId}");

						if (floor == null)
						{
							continue;
						}

						regioAdat.Representation = floor;

						doc.InTransaction((trans) =>
						{
							AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, curveLoop[0]);
							analyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleFloor;
							analyticalPanel.Thickness = regioAdat.FVastagsag.ConvMToFoot();
							analyticalPanel.MaterialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);

							regioAdat.AnalyticalRepresentation = analyticalPanel;
						}, $"Creating AnalyticalPanel for FoundationSlab.RegioId:{regioAdat.FRegioId}");

						// Holes are cut from the unprojected contours in feet, from loop 1 onward.
						// A failure is logged as critical, and the next hole is still tried.
						kontur = RevitCurveArrArrayExtension.Multiply(regioAdat.FGlobContours, MathUtils.ConvMToFoot(1.0), true);

						for (int i = 1; i < kontur.Size; i++)
						{
							CurveArray hole = kontur[i];
							// The opening is cut in its own transaction, like the analytical
							// opening below.
							try
							{
								doc.InTransaction((trans) =>
								{
									doc.Create.NewOpening(floor, hole, true);
								}, "FoundationSlab opening");
							}
							catch (Exception e)
							{
								Log.Critical($"Problem at creating opening for FoundationSlab. Detail:{e}");
							}
							try
							{
								doc.InTransaction((trans) =>
								{
									AnalyticalOpening analyticalOpening = AnalyticalOpening.Create(doc, hole.ElroLia_AsCurveLoop(), floor.Id);
								}, "TR");
							}
							catch (Exception e)
							{
								Log.Critical($"Problem at creating AnalyticalOpening for FoundationSlab. Detail:{e}");
							}
						}

						// The height offset is the axis point's height in feet minus the level
						// elevation. An axis at −1.5 m (−4.921 ft) on a level at 0 ft gives −4.921
						// ft.
						var levelOffset = axis.Z.ConvMToFoot() -
									  FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level.Elevation;
						//Write paramenters
						doc.InTransaction((trans) =>
						{
							floor.ElroLia_ModifyParameter(
								BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM,
								levelOffset);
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
		}


		/// <summary>
		/// Returns the first region whose FRegioId matches, optionally only among walls, by a
		/// linear scan. The result is null when nothing matches.
		/// </summary>
		private AxRegioAdat RegionWithIndex(int id, bool onlyIfWall)
		{
			if (onlyIfWall)
			{
				return FAxRegiok.Values.FirstOrDefault(regioAdat => regioAdat.FRegioId == id && regioAdat.FIsWall == true);
			}
			else
			{
				return FAxRegiok.Values.FirstOrDefault(regioAdat => regioAdat.FRegioId == id);
			}
		}

		/// <summary>
		/// A vonal geometria alapján létrehoz egy revit-görbét:
		/// visszdatja egy vonal-hez tartozó REVIT beli görbe objektumot.
		/// </summary>
		/// <param name="vgr"></param>
		/// <returns></returns>
		public Curve CurveFromGeomRec(VonalGeomRec vgr)
		{
			// Both endpoints come from the vertex store in metres and are converted to feet. R1
			// and R2 index FVertices directly.
			XYZ geom1 = MathUtils.ConvMToFootPoint(FVertices[vgr.R1]);
			XYZ geom2 = MathUtils.ConvMToFootPoint(FVertices[vgr.R2]);

			switch (vgr.RVonalGeomTip)
			{
				case eVonalGeomTip.VgtEgyenes:
					return Line.CreateBound(new XYZ(geom1.X, geom1.Y, geom1.Z),
						new XYZ(geom2.X, geom2.Y, geom2.Z));
				case eVonalGeomTip.VgtIv:
					XYZ kp = MathUtils.ConvMToFootPoint(vgr.RKp);

					double radius = geom1.DistanceTo(kp);
					// A start and end within 1e-5 ft of each other mean a full circle. Its X axis
					// points from the centre to the start, its Y axis is the arc normal crossed
					// with that, and it sweeps from 0 to 2π.
					if (geom1.IsAlmostEqualTo(geom2, 1e-5))
					{
						XYZ uj_x = geom1.Subtract(kp).Normalize();
						XYZ uj_y = vgr.RNormV.CrossProduct(uj_x);
						return Arc.Create(kp, radius, 0.0, 2 * Math.PI, uj_x, uj_y);
					}

					XYZ v1 = geom1.Subtract(kp); //radius1
					XYZ v2 = geom2.Subtract(kp); //radius2
					// The third point lies on the bisector of the two radii, flipped when the arc
					// sweeps more than pi, which picks the correct side. A half circle's radii
					// cancel, so its third point lies a quarter turn on about the normal.
					XYZ felezo = v1.Add(v2);
					if (felezo.IsZeroLength()) felezo = vgr.RNormV.CrossProduct(v1);
					// Take a centre at the origin, radius r, start (r,0,0) and end (0,r,0). The
					// bisector is (r,r,0), so with RAlfa = π/2 the third point is
					// (0.707r,0.707r,0). With RAlfa = 3π/2 it becomes (−0.707r,−0.707r,0), and the
					// arc goes the long way round.
					XYZ pontbol = felezo.Normalize().Multiply((vgr.RAlfa <= Math.PI) ? radius : -radius).Add(kp);
					return Arc.Create(geom1, geom2, pontbol);
				// Ellipses, Bézier curves and unknown kinds give null, and CreateWallUnderCurve
				// then returns no wall for them.
				case eVonalGeomTip.VgtEllipszis:
					return null;
				case eVonalGeomTip.VgtBezier:
					return null;
				default:
					return null;
			}
		}

		private Wall CreateWallUnderCurve(Curve curve, WallType wallType, ElementId levelid)
		{
			// A null curve, or a line whose direction has a Z component above 1e-5, returns null,
			// so only level lines get a wall.
			if (curve == null) return null;

			// Csak vízszintes vonal vagy vízszintes síkú ív alá hozunk létre falat
			if (curve is Line)
			{
				Line line = curve as Line;
				if (Math.Abs(line.Direction.Z) > 1e-5)
					return null;
			}
			else if (curve is Arc)
			{
				Arc arc = curve as Arc;
				if (Math.Abs(arc.Normal.Z) - 1 > 1e-5)
					return null;
			}

			Document doc = FActiveDocument;
			Wall wall = null;
			try
			{
				doc.InTransaction((trans) =>
				{
					// The wall is created 1 ft high with no offset, unflipped and structural.
					// Callers set the real base offset and height afterwards.
					wall = Wall.Create(doc, curve, wallType.Id, levelid, 1, 0, false, true);
				}, "CreateWallUnderCurve");
			}
			catch (Exception e)
			{
				throw new Exception("Problem at creating Wall under curve.", e);
			}
			return wall;
		}

        /// <summary>
        /// Older variant that opens no transaction of its own. It builds the wall with the default
        /// type, swaps in a cached duplicate keyed by material id 0, and sets the width on each
        /// layer from the first core layer onward.
        /// </summary>
        [Obsolete]
		private Wall CreateWallUnderCurve(Curve curve, double width, ElementId levelid, bool isFoundation)
		{
			if (curve == null) return null;

			// Csak vízszintes vonal vagy vízszintes síkú ív alá hozunk létre falat
			if (curve is Line)
			{
				Line line = curve as Line;
				if (Math.Abs(line.Direction.Z) > 1e-5)
					return null;
			}
			else if (curve is Arc)
			{
				Arc arc = curve as Arc;
				if (Math.Abs(arc.Normal.Z) - 1 > 1e-5)
					return null;
			}

			Wall wall = Wall.Create(FActiveDocument, curve, levelid, true);

			double layerWidth = width.ConvMToFoot();

			var key = _walltypes.Key(0L, layerWidth, isFoundation);
			if (!_walltypes.HasTypeOf(key, out var walltype))
			{
				var wallName = key.ToString($"Support wall from ElroLia_{_walltypes.Count}");
				walltype = wall.WallType.Duplicate(wallName) as WallType;
				_walltypes.AddTypeOf(key, walltype);
			}

			wall.WallType = walltype as WallType;

			if (wall.WallType == null) return wall;

			CompoundStructure newCStructure = wall.WallType.GetCompoundStructure();

			int layerIndex = newCStructure.GetFirstCoreLayerIndex();
			var layers = newCStructure.GetLayers();
			foreach (CompoundStructureLayer item in layers)
			{
				newCStructure.SetLayerWidth(layerIndex, layerWidth);
				layerIndex++;
			}

			wall.WallType.SetCompoundStructure(newCStructure);

			return wall;
		}

		private WallFoundationType FindOrCreateFoundationType(int anyagIndex, double layerWidth, bool isFoundation)
		{
			Document doc = FActiveDocument;
			var matId = GetMaterialByAnyagindex(anyagIndex);
			string anyagName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex_{anyagIndex}";

			// Uses the same cache pattern as for walls and floors, starting from the default wall
			// foundation type. The compound structure is set through HostObjAttributes, and a
			// failure to create the type throws with its name.
			var key = _wallfoundationtypes.Key(matId.Value, layerWidth, isFoundation);
			Log.Debug($"Find FoundationType KEY:{key}");
			WallFoundationType wallfoundationtype = null;

			if (_wallfoundationtypes.HasTypeOf(key, out var elem) && elem != null)
			{
				if (!elem.IsValidObject)
				{
					_wallfoundationtypes.RemoveTypeOf(key); //drop deleted elements (typeID)
					elem = null;
				}
				else
				{
					wallfoundationtype = elem as WallFoundationType;
				}
			}

			if (wallfoundationtype == null)
			{
				string wallTypeName = key.ToString($"Foundation from ElroLia_{_wallfoundationtypes.Count}");
				Log.Debug("CreateFoundationType:" + wallTypeName);
				try
				{
					doc.InTransaction((trans) =>
					{
						wallfoundationtype = doc.ElroLia_GetDefaultWallFoundationType();
						wallfoundationtype = wallfoundationtype.Duplicate(wallTypeName) as WallFoundationType;
						(wallfoundationtype as HostObjAttributes).SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
						_wallfoundationtypes.AddTypeOf(key, wallfoundationtype);
					}, "CreateFoundationType");

				}
				catch (Exception e)
				{
					throw new Exception("Problem at creating wallfoundationtype. wallTypeName:" + wallTypeName, e);
				}
			}
			return wallfoundationtype;
		}

		/// <summary>
		/// Places a wall foundation of the given type under the wall in its own transaction. A
		/// failure is rethrown with the wall id.
		/// </summary>
		private WallFoundation CreateFoundationUnderWall(WallFoundationType foundationtype, ElementId wallid)
		{
			WallFoundation wallFoundation = null;
			try
			{
				FActiveDocument.InTransaction((trans) =>
				{
					wallFoundation = WallFoundation.Create(FActiveDocument, foundationtype.Id, wallid);
				}, "CreateFoundationUnderWall");

			}
			catch (Exception e)
			{
				throw new Exception($"Problem at creating CreateFoundationUnderWall. wallid:{wallid.Value}", e);
			}
			return wallFoundation;
		}

        /// <summary>
        /// Older variant keyed by material id 0. When no cached type matches, it duplicates the
        /// given type and sets a width parameter, given by numeric id, to the width in feet.
        /// </summary>
        [Obsolete]
		private void CreateFoundationUnderWall(Element foundationtype, double width, ElementId wallid)
		{
			if (foundationtype == null) return;

			var layerWidth = width.ConvMToFoot();
			var key = _wallfoundationtypes.Key(0L, layerWidth, true);

			if (!_wallfoundationtypes.HasTypeOf(key, out var elem))
			{
				var wallTypeName = key.ToString($"Default generated support from ElroLia_{_wallfoundationtypes.Count}");
				elem = (foundationtype as WallFoundationType)?.Duplicate(wallTypeName) as WallFoundationType;
				elem.ElroLia_ModifyParameter((BuiltInParameter)(-1001562), layerWidth);
				_wallfoundationtypes.AddTypeOf(key, elem);
			}

			WallFoundation.Create(FActiveDocument, elem?.Id, wallid);
		}

		/// <summary>
		/// Alaptestek importálása.
		/// </summary>
		/// <returns>Sikeres volt-e a Alaptestek importálása.</returns>
		private bool ImportFoundations()
		{
			Document doc = FActiveDocument;

			{
				// Gated on the same numeric category node as ImportFoundationSlabs. An unchecked
				// node returns true at once.
				var rebarcategory = FindNodeOfType((BuiltInCategory)(-2009641));
				if (rebarcategory == null || rebarcategory.Checked == false)
				{
					Form.IncMainProgress();
					return true;
				}
			}
			TreeNode wallcategory = FindNodeOfType(BuiltInCategory.OST_Walls);
			// When the Walls node is checked, supports with associated geometry get a generated
			// wall and footing through DefAlapTestVonalmentiAlap2023.
			bool alwaysCreateWall = wallcategory != null && wallcategory.Checked;

			var itemCreator = new FamilyInstanceCreator(this, false);

			Form.ResetActualProgress(FAxTamaszok.Count);

			foreach (var tamasz in FAxTamaszok)
			{
				try
				{
					if (tamasz.isPontSzeruTamasz)
					{
						// A point support gets a footing only when it has associated geometry and
						// a real node index above 0; it sits under the support column, at the node
						// lowered by the lower geometry's height (the vertex is still in metres).
						if (tamasz.AsszocGeom.RDef && tamasz.CspIndex > 0)
						{
							DefAlaptestPontAlap(FVertices[tamasz.CspIndex] + new XYZ(0, 0, -tamasz.AsszocGeom.RAlsoGeom.RMagassag), itemCreator, 1, true);
						}
						else
						{
							Log.Warning($"Not implemented nodesupport: CsptIndex:{tamasz.CspIndex}");
						}
					}
					else if (tamasz.AsszocGeom.RDef & alwaysCreateWall) // Automatikus létrehozása
					{
						DefAlapTestVonalmentiAlap2023(tamasz);
					}
					else
					{
						int lineIndex = tamasz.VonalIndex;
						// Otherwise the support's line index must lie between 1 and FLines.Count,
						// or the support is skipped.
						if (lineIndex <= 0 || lineIndex > FLines.Count) continue;


						int rid1 = tamasz.RegioIndex1;
						int rid2 = tamasz.RegioIndex2;
						AxRegioAdat reg1 = RegionWithIndex(rid1, true);
						AxRegioAdat reg2 = RegionWithIndex(rid2, true);

						// Wall regions are tried first, and a built wall gets a footing of the
						// default linear support width under it. Only when neither region index
						// names a wall is any region used, and a wall is then generated along the
						// support line.
						if (reg1 != null || reg2 != null)
						{
							AxRegioAdat wallRegio = reg1 ?? reg2;

							//wall has contour, generate foundation under it
							Wall w = wallRegio.Representation as Wall;

							if (w != null)
							{
								double layerWidth = FDefSupportParameters.RLinearSupportWidth.ConvMToFoot();

								var wallFoundationType = FindOrCreateFoundationType(wallRegio.FAnyagIndex, layerWidth, true);
								CreateFoundationUnderWall(wallFoundationType, w.Id);
							}
						}
						else
						{
							//wall not has contour, generate foundation from suport contour

							reg1 = RegionWithIndex(rid1, false);
							reg2 = RegionWithIndex(rid2, false);

							if (reg1 != null || reg2 != null)
							{
								AxRegioAdat regio = reg1 ?? reg2;

								Curve startcurve = CurveFromGeomRec(FLines[lineIndex]);
								WallType walltype = FindOrCreateWallType(regio.FAnyagIndex, tamasz.AsszocGeom.RAlsoGeom.RFalSzelesseg.ConvMToFoot(), false);

								Wall wall = CreateWallUnderCurve(startcurve, walltype, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
								if (wall == null) continue;

								try
								{
									doc.InTransaction((trans) =>
									{
										//WALL PARAMETERS
										wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT,
											FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
										//VAR-startcurve is a line or arc

										XYZ v = (startcurve.IsBound) ? startcurve.GetEndPoint(0) : startcurve.Tessellate()[0];
										// The base offset puts the wall bottom one support height
										// below the line's start point. For a start at 0 ft, a
										// level at 0 ft and a support height of 0.8 m (2.625 ft),
										// the offset is −2.625 ft and the wall is 2.625 ft high,
										// so its top reaches the line.
										double lvlOffset = v.Z - FAxLevels.FindByIndex(regio.FSzintIndex).Level.Elevation -
														   FDefSupportParameters.RLinearSupportHeight.ConvMToFoot();

										wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, lvlOffset);

										wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, FDefSupportParameters.RLinearSupportHeight.ConvMToFoot());
									}, "TR");

								}
								catch (Exception e)
								{
									Log.Warning($"Problem at creating Simple Foundation. Detail:{e}");
									continue;
								}

								//WALL FOUNDATION
								double layerWidth = (tamasz.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension).ConvMToFoot();
								WallFoundationType wallFoundationType = FindOrCreateFoundationType(regio.FAnyagIndex, layerWidth, true);

								CreateFoundationUnderWall(wallFoundationType, wall.Id);

							}
						}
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

		internal void DefAlaptestPontAlap(XYZ p, FamilyInstanceCreator itemCreator, int anyagindex, bool eltolassal)
		{
			Document doc = FActiveDocument;

			// p is in metres here and the nodal height is subtracted before any conversion, so p2
			// lies one support height below p.
			XYZ p2 = p.Add(new XYZ(0, 0, -FDefSupportParameters.RNodalSupportHeight));
			
			// The family name carries the width in millimetres, formatted with N3 in the current
			// culture. A width of 1.2 gives 1,200.000 under an English culture. A family already
			// loaded with that name is reused.
			string namebase = $"{StringConst.defFoundation} Width={FDefSupportParameters.RNodalSupportWidth * 1000:N3}";

			FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));
			var family = collector.Where(fam => (fam as Family)?.Name == namebase)
					.Select(fam => fam as Family).FirstOrDefault();

			if (family == null)
			{
			    // Otherwise a footing family is generated between p and p2 and loaded from the
			    // file it returns.
			    itemCreator.Init(namebase);

				    string name = itemCreator.CreateElement_METHOD2(StructuralType.Footing, p, p2,
			    		out bool preFabricated, out string familySymbolBaseName);

				    doc.LoadFamily( name, out family);
			}

			if (family == null) return;

			System.Collections.Generic.ICollection<ElementId> familySymbolIds = family.GetFamilySymbolIds();
			// The family's first symbol is activated if needed and placed as a footing. It goes at
			// p2 converted to feet, or at p unconverted when eltolassal is false.
			var familySymbol = family.Document.GetElement(familySymbolIds.FirstOrDefault()) as FamilySymbol;
			if (familySymbol != null)
			{
				if (!familySymbol.IsActive) familySymbol.Activate();

				doc.Create.NewFamilyInstance(eltolassal ? MathUtils.ConvMToFootPoint(p2) : p, familySymbol, StructuralType.Footing);
			}
			else
			{
				Log.Warning("Missing family symbol:" + namebase);
			}
		}

		
		internal bool DefAlapTestVonalmentiAlap(AxTamaszAdat tamaszAdat)
		{
			Document doc = FActiveDocument;

			return true;
		}

		internal void DefAlapTestVonalmentiAlap2023(AxTamaszAdat tamaszAdat)
		{
			Document doc = FActiveDocument;

			int lineIndex = tamaszAdat.VonalIndex;
			if (lineIndex <= 0 || lineIndex > FLines.Count) return;

			int rid1 = tamaszAdat.RegioIndex1;
			int rid2 = tamaszAdat.RegioIndex2;
			// The support's two region indices are tried in order, for any kind of region. The
			// first one found supplies material and level, and with neither found the support is
			// skipped.
			AxRegioAdat reg1 = RegionWithIndex(rid1, false);
			AxRegioAdat reg2 = RegionWithIndex(rid2, false);
			AxRegioAdat regio = reg1 ?? reg2;
			if (regio == null) return; // no region nothing to do

			Wall wall = regio.Representation as Wall;
			WallType wallType = null;
			// An existing wall representation is reused. Otherwise a wall is generated along the
			// support line.
			if (wall != null)
			{
				wallType = doc.GetElement(wall.GetTypeId()) as WallType;
			}
			else
			{
				Curve startcurve = CurveFromGeomRec(FLines[lineIndex]);
				wallType = FindOrCreateWallType(regio.FAnyagIndex, tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg.ConvMToFoot(), false);
				wall = CreateWallUnderCurve(startcurve, wallType, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
				if (wall == null) return;
				try
				{
					doc.InTransaction((trans) =>
					{
						wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
						// With h the lower geometry's height, a base offset of −h and a height of
						// h put the generated wall directly below the level. For h = 0.8 m the
						// base offset is −2.625 ft and the height 2.625 ft.
						wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, -tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag.ConvMToFoot());
						wall.ElroLia_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag.ConvMToFoot());
					}, "ImportFoundations params");
				}
				catch (Exception e)
				{
					Log.Warning($"Problem at creating params of Foundation. Detail:{e}");
				}

			}


			//to both case
			double layerWidth = ((tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension)).ConvMToFoot();
			// The footing width is the wall width plus the extension on each side, as in
			// ImportFoundations, for both the reused and the generated wall.
			WallFoundationType wallFoundationType = FindOrCreateFoundationType(regio.FAnyagIndex, layerWidth, true);

			CreateFoundationUnderWall(wallFoundationType, wall.Id);
		}

		[Obsolete("Az ablak megoldja magának")]
		private void HasznaltAnyagokKeresese()
		{
			Form.ResetActualProgress(0);

			// Marks every material index used by a region or a linear element. Each unused
			// material from index 1 on then gets FIndex 0. The array holds one flag per stored
			// material, slot 0 included.
			var hasAnyag = Enumerable.Repeat(false, FAxMaterials.Count).ToArray();

			foreach (var keyValue in FAxRegiok)
			{
				hasAnyag[keyValue.Value.FAnyagIndex] = true;
			}

			foreach (var szerkelemAdat in FAxSzerkelemek)
			{
				hasAnyag[szerkelemAdat.Value.FAnyagSz] = true;
			}

			for (int i = 1; i < hasAnyag.Length; i++)
			{
				if (!hasAnyag[i])
				{
					FAxMaterials[i].FIndex = 0;
				}
			}

			Form.IncMainProgress();
		}

        private void TamaszokSzerkelemmeAlakitasa()
		{
			{
				// Gated on the same numeric category node as the foundation steps.
				var rebarcategory = FindNodeOfType((BuiltInCategory)(-2009641));
				if (rebarcategory == null || rebarcategory.Checked == false)
				{
					Form.IncMainProgress();
					return;
				}
			}

			Form.ResetActualProgress(FAxTamaszok.Count);
			for (int i = 0; i < FAxTamaszok.Count; i++)
			{
				// Supports that convert to a linear element are added with negative ids by
				// position: the support at position 0 gets −1 and the one at position 4 gets −5.
				// PushToRevit runs this before its family loop, so these linears get families too.
				SzerkelemAdat sz = FAxTamaszok[i].AtalakitasSzerkelemme();
				if (sz != null)
				{
					sz.FSzerkelemId = -1 - i;
					FAxSzerkelemek.Add(sz);
				}

				Form.IncActualProgress();
			}

			Form.IncMainProgress();
		}

		private static void FixAlmostverticalLines(ref IList<Curve> curves)
		{
			// Works only when every curve is a line. Otherwise the profile is left unchanged.
			if (curves.Any(curve => curve is Line == false)) return;
			List<XYZ> pontok = new List<XYZ>(curves.Count);
			bool needsCorr = false;
			foreach (Curve curve in curves)
			{
				XYZ irany = (curve as Line)?.Direction;
				if (irany == null) continue;
				// eredmeny is the absolute cosine of the line's angle to vertical. Lines within
				// 1e-9 of vertical, or more than 1e-2 away, keep their start point, and only the
				// ones in between are straightened. For (0,0,0) to (0.01,0,3), 1 − 0.9999944 ≈
				// 5.6e-6, so that line is corrected.
				double eredmeny = Math.Abs(irany.DotProduct(XYZ.BasisZ));
				IList<XYZ> vp = curve.IsBound
					? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) }
					: curve.Tessellate();

				//Soronként:
				XYZ p1 = vp[0];
				//már függőleges vagy nem közel függőleges vonal-->befogadjuk
				if (Math.Abs(1 - eredmeny) < 1e-9 || Math.Abs(1 - eredmeny) > 1e-2)
				{
					pontok.Add(p1);
					continue;
				}

				//ha idáig eljutottunk, akkor a vonal közel függőleges
				XYZ p2 = vp[vp.Count - 1];
				// The new start point takes the end point's X and Y at the start's Z, because the
				// len offset is replaced by z. The line therefore becomes exactly vertical, and in
				// the example the start moves to (0.01,0,0).
				double len = curve.Length;
				double z = p1.Z;
				irany = irany.Z > 0 ? XYZ.BasisZ.Multiply(-len) : XYZ.BasisZ.Multiply(len);
				XYZ p = p2.Add(irany);
				p = new XYZ(p.X, p.Y, z);
				pontok.Add(p);
				needsCorr = true;
			}

			// When no line needed correcting, the input list is returned unchanged.
			if (needsCorr == false) return;

			//List<XYZ>-ből list<Line>-hoz
			List<Curve> lista = pontok.Select((t, i) => Line.CreateBound(t, pontok[i < (pontok.Count - 1) ? i + 1 : 0])).Cast<Curve>().ToList();

			// The profile is rebuilt as a closed polygon of the collected start points, with the
			// last line running back to the first. A moved start point therefore also moves the
			// end of the previous line.
			curves = lista;
		}

		private bool ImportMaterials()
		{
			// The material dialog runs before any element is created. Any result other than OK
			// records erUserStopAtMaterials, and PushToRevit stops. Main progress advances either
			// way.
			var mi = new ImportMaterialSetting(this);
			mi.FillLists();
			bool siker = mi.ShowDialog() == DialogResult.OK;
			if (siker == false) Form.ImportState = ImportResult.erUserStopAtMaterials;
			Form.IncMainProgress();
			return siker;
		}

		/// <summary>
		/// Megkeresi az import fában az adott kategóriához tartozó node-ot.
		/// </summary>
		/// <param name="category">Milyen kategóriát keresünk.</param>
		/// <returns>A kategória node-ja.</returns>
		public TreeNode FindNodeOfType(BuiltInCategory category)
		{
			// Flattens the tree under the first root node and returns the first node whose Tag,
			// cast to BuiltInCategory, matches. Nodes without a Tag are ignored, and null means
			// the category is absent.
			List<TreeNode> nodes = new List<TreeNode>();
			MyMainForm.GetAllNodes(Form.ImportTreeView.Nodes[0], nodes);

			return nodes.Where(node => node.Tag != null)
				.FirstOrDefault(node => (BuiltInCategory)node.Tag == category);
		}

		/// <summary>
		/// Vasak importálása.
		/// </summary>
		private void ImportReinforcements(eImportType importType)
		{
			// Gated on the tree node of the category given by numeric id.
			var rebarcategory = FindNodeOfType((BuiltInCategory)(-2009016));

			if (rebarcategory == null || rebarcategory.Checked == false)
			{
				Form.IncMainProgress();
				return;
			}

			Form.ResetActualProgress(FAxVasalasok.Count);

			foreach (var vasalas in FAxVasalasok)
			{

				Form.IncActualProgress();

				// Only region reinforcements are built here. Linear ones are passed over, and
				// virtual beams are only logged.
				if (vasalas.ElementType == eElementType.Region)
					ImportRebar_InRegio(vasalas, true);
				else if(vasalas.ElementType == eElementType.Linear)
					continue;
				else if (vasalas.ElementType == eElementType.VirtualBeam)
					Log.Warning("Nincs megoldva a virtuális rúd kezelése. ID=" + vasalas.ElementID);
			}
			Log.Info($"ImportReinforcements finished");
		}

		/// <summary>
		/// Vasalásokat az oszlopokhoz/gerendákhoz igazítja.
		/// </summary>
		/// <param name="vasAdat"></param>
		/// <param name="useRebarDistribution">High performance/or CAD preciznes way.</param>
		public void ImportRebar_InSzerkelem(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
		{
			// The linear must already be built. Only columns and beams take bars; any other
			// structural type returns without creating any.
			SzerkelemAdat linear = FAxSzerkelemek[vasAdat.ElementID];
			if (linear.Representation == null)
				throw new InvalidDataException("Missing linear item representation!");
			Log.Debug($"Repredsentation Linear type:{linear.Representation.GetType()}");

			var fam = linear.Representation as FamilyInstance;

			if (fam.StructuralType == StructuralType.Column)
			{
				Log.Debug($"Column found. Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");

			}
			else if (fam.StructuralType == StructuralType.Beam)
			{
				Log.Debug($"Beam found.Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");
			}
			else
			{
				Log.Debug($"Any unknown linear element found. Type:{linear.Representation.GetType()} ID:{linear.Representation.Id}");
				return;
			}

			var entity = linear.Representation;

			// Area reinforcement is created first. Items whose contour belongs to an
			// area-reinforced descriptor are then left out below.
			ImportRebar_AreaInLinear(vasAdat, linear);

			foreach (var vasReteg in vasAdat.FVasalasRetegek)
			{
				foreach (var item in vasReteg.ItemList)
				{
					Log.Info($"Create rebar in vasLista.ID:{item.ID}");

					if (vasReteg.Contours.ContainsKey(item.ContourId))
					{
						var cont = vasReteg.Contours[item.ContourId];
						if (vasAdat.ContourReinforcementIds.Contains(cont.RebarDescriptorID))
						{
							Log.Debug($"AreaReinforcement skip contour reinforcement items. ContourId:{item.ContourId} RebarDescriptorID:{cont.RebarDescriptorID}");
							// Only this item is skipped; the rest of the layer goes on.
							continue;
						}
					}

					try
					{
						Document doc = FActiveDocument;
						RebarBarType rebarType = ElroLia_CreateBarType(item.MaterialQuality, item.Diameter);
						RebarHookType firstHook = null;
						RebarHookType lastHook = null;
						RebarHookOrientation firstOrientation = RebarHookOrientation.Left;
						RebarHookOrientation secondOrientation = RebarHookOrientation.Right;

						int count = item.MappedItemList.Count;
						// An item with no mapped positions ends the loop over the rest of this
						// layer's items.
						if (count < 1) break;

						XYZ avgVect = item.MappedItemList[0].Item2;
						VonalGeomRec vonal = linear.FVonalGeomRec;

						//Átlagosítás
						if (count > 1)
						{
							// With several positions, avgVect becomes their mean minus the line's
							// first point. With one position it is the line's first point itself.
							// It is used only for the single-bar normal further down.
							for (int i = 1; i < count; i++) avgVect += item.MappedItemList[i].Item2;
							avgVect *= 1.0 / count;
							avgVect -= vonal.Point1;
						}
						else
						{
							avgVect = vonal.Point1;
						}

						//Irányként a vonal irányt vesszük.
						XYZ iranyVect = vonal.Direction;

						XYZ mgIrVektor = null;
						XYZ firstPnt = null;
						int shapeId = 0;
						XYZ barDistVector = null;
						TReinforcementShape currRebarShape = null;

						Transform transform2 = Transform.Identity.Convert_MeterToFeet();

						int mapRow = 0;
						// Splits the positions into runs, each of which becomes one rebar set. The
						// first item fixes the shape and start and the second fixes the spacing
						// vector. Each later item continues the run only if the previous position
						// plus that spacing lies within one bar diameter of it, and a different
						// shape also ends the run. Positions y = 0, 0.15, 0.30 and then 0.45 with
						// z 0.1, at diameter 0.012, give a run of three, because the fourth misses
						// by 0.1.
						while (mapRow < count)
						{
							int n = 0;
							double distance = 0;
							for (; mapRow < count; mapRow++, n++)
							{
								var mappedItem = item.MappedItemList[mapRow];

								if (n == 0)
								{
									shapeId = mappedItem.Item1;
									currRebarShape = vasReteg.ReinforcementShapes[shapeId];

									firstPnt = mappedItem.Item2;
								}
								else if (useRebarDistribution && mappedItem.Item1 == shapeId)
								{
									if (n == 1) //dist:= distance as vector between 1st and 2nd.
									{
										barDistVector = mappedItem.Item2 - firstPnt;

										distance = barDistVector.GetLength().ConvMToFoot();
									}
									else if ((mgIrVektor + barDistVector - mappedItem.Item2).GetLength() > item.Diameter)
									{
										break; //from for-mapRow
									}
								}
								else //Alakváltás
								{
									break; //from for-mapRow
								}

								mgIrVektor = mappedItem.Item2;
							}


							var curves = currRebarShape.Curves;
							Log.Debug($"shapeID[{mapRow}]={shapeId} op:{firstPnt} type:{currRebarShape.GetType().Name}");

							if (curves.Count == 0)
							{
								Log.Warning($"SKIP invalid curve! rebarShapeId={shapeId}");
								// mapRow has already moved past this run, so continue goes on to
								// the next run rather than repeating this one.
								continue; //skipp invalid curve
							}

							var tmp = curves[0];
							XYZ ca, rp;
							if (tmp.IsBound)
							{
								ca = tmp.GetEndPoint(0);
								rp = tmp.GetEndPoint(1);
							}
							else
							{
								var tess = tmp.Tessellate();
								ca = tess[0];
								rp = tess[tess.Count - 1];
							}

							// The shape is translated so its first curve's start lies on the run's
							// first position. The transform also scales metres to feet, which is
							// why Origin is given in feet.
							transform2.Origin = (firstPnt - ca).AsFeet();
							curves = curves.CreateTransformed(transform2);

							// A run of several bars uses the spacing direction as the bar normal.
							// A single bar uses the line direction crossed with avgVect minus its
							// position.
							if (n > 1)
							{
								iranyVect = barDistVector.Normalize();
							}
							else
							{
								iranyVect = vonal.Direction.CrossProduct(avgVect - firstPnt).Normalize();
							}

							if (currRebarShape is TStirrup)
							{
								iranyVect = transform2.OfVector((currRebarShape as TStirrup).normal).Normalize();
								// Stirrups take their normal from the shape, moved into place, and
								// get newly created hook types at both ends with left orientation.
								firstHook = RebarHookType.Create(doc, 2.356194490192345, 5);
								firstOrientation = RebarHookOrientation.Left;
								lastHook = RebarHookType.Create(doc, 2.356194490192345, 5);
								secondOrientation = RebarHookOrientation.Left;
							}
							else if (currRebarShape is TAnyRebar &&
									 currRebarShape.RebarProfileType == eRebarProfilType.AreaRebar)
							{
								// An area-rebar shape ends the remaining runs of this item.
								break; //REGION SETTINGS ONLY
							}

							Log.Debug(
								$"Shape:{currRebarShape.GetType().Name}={shapeId} normal:{iranyVect} count:{curves.Count}");
							var rebarStyle = RebarStyle.Standard;
							Log.LogCurve(curves);
							Rebar rebar = Rebar.CreateFromCurves(doc, rebarStyle, rebarType,
								firstHook, lastHook, entity,
								iranyVect, curves, firstOrientation, secondOrientation, true, true);


							if (n > 1)
							{
								// The set is laid out at maximum spacing over the distance from
								// the first to the last position, including both end bars. In the
								// example the spacing is 0.15 m (0.492 ft) over 0.30 m (0.984 ft),
								// which gives three bars.
								double laDiff = (mgIrVektor - firstPnt).GetLength().ConvMToFoot();
								Log.Debug(
									$"{currRebarShape.GetType().Name}.ShapeId={shapeId} repeat:{n} times with distance:{distance}");

								var rsda = rebar.GetShapeDrivenAccessor();
								rsda.SetLayoutAsMaximumSpacing(distance, laDiff, true, true,
									true); // ! Has to be in feet (12inch = '1)
							}
							Log.Debug(
								$"New RebarItem ElementID:{rebar.Id} into SzerkelemID:{vasAdat.ElementID}");
						}


					}
					catch (Exception e)
					{
						Log.Exception("Vasalási hiba", e);
					}
				}
			}
		}

        private void ImportRebar_InRegio(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
        {
            Document doc = FActiveDocument;
            // The region is looked up by the reinforcement's ElementID. A region not yet built is
            // skipped with a warning, and only walls and floors take bars.
            AxRegioAdat regio = FAxRegiok[vasAdat.ElementID];

            if (regio.Representation == null)
            {
                Log.Warning($"Missing regio representation for vasAdat.ElementID:{vasAdat.ElementID}");
                return;
            }

            Element entity = regio.Representation;

            if (entity == null)
                throw new InvalidDataException("Betöltő nem találta meg a régiót!");

            if (entity is Wall)
            {
                Log.Info($"ImportRebar_InRegio RegioID:{regio.FRegioId} Wall.ElementId:{entity.Id}");
            }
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

            foreach (var vasReteg in vasAdat.FVasalasRetegek)
            {
                try
                {
                    // Each layer is built in one transaction. An exception from any item ends that
                    // layer and is logged, and the next layer still runs.
                    doc.InTransaction(trans =>
                    {
                        foreach (var item in vasReteg.ItemList)
                        {
                            Log.Info($"Create rebar in vasLista.ID:{item.ID}");
                            // A diameter below 1e-5 m is replaced by 0.008 m before the bar type
                            // is chosen.
                            if (item.Diameter < 1e-05)
                            {
                                Log.Warning($"fix Diameter:{item.Diameter} to fi8");
                                item.Diameter = 0.008;
                            }

                            if (vasReteg.Contours.ContainsKey(item.ContourId))
                            {
                                var cont = vasReteg.Contours[item.ContourId];
                                if (vasAdat.ContourReinforcementIds.Contains(cont.RebarDescriptorID))
                                {
                                    Log.Debug($"AreaReinforcement skip contour reinforcement items. ContourId:{item.ContourId} RebarDescriptorID:{cont.RebarDescriptorID}");
                                    continue;
                                }
                            }

                            RebarBarType rebarType = ElroLia_CreateBarType(item.MaterialQuality, item.Diameter);
                            RebarHookType firstHook = null;
                            RebarHookType lastHook = null;
                            RebarHookOrientation firstOrientation = RebarHookOrientation.Left;
                            RebarHookOrientation secondOrientation = RebarHookOrientation.Right;

                            int count = item.MappedItemList.Count;

                            XYZ direction = (XYZ)regio.FMatrix.dirZ();

                            XYZ firstPnt = null;
                            XYZ barDistVector = null;
                            XYZ refVect = null;
                            int shapeId = 0;
                            int n = 0;
                            double barDist = 0;
                            TReinforcementShape currRebarShape = null;
                            Transform transform2 = Transform.Identity.Convert_MeterToFeet();

                            int mapRow = 0;
                            // Runs are split as in ImportRebar_InSzerkelem: the same shape and a
                            // constant spacing, within one bar diameter.
                            while (mapRow < count)
                            {
                                string rowText = $"{mapRow}";
                                n = 0;
                                for (; mapRow < count; mapRow++, n++)
                                {
                                    var mappedItem = item.MappedItemList[mapRow];

                                    if (n == 0)
                                    {
                                        shapeId = mappedItem.Item1;
                                        currRebarShape = vasReteg.ReinforcementShapes[shapeId];
                                        firstPnt = mappedItem.Item2;
                                    }
                                    else if (useRebarDistribution && mappedItem.Item1 == shapeId)
                                    {
                                        if (n == 1)
                                        {
                                            barDistVector = mappedItem.Item2 - firstPnt;
                                            barDist = barDistVector.GetLength().ConvMToFoot();
                                        }
                                        else if ((refVect + barDistVector - mappedItem.Item2).GetLength() > item.Diameter)
                                        {
                                            break; //from for-mapRow
                                        }
                                    }
                                    else
                                    {
                                        break; //from for-mapRow
                                    }

                                    refVect = mappedItem.Item2;
                                }

                                if (n > 1) rowText += $"..{mapRow - 1}";
                                Log.Debug($"shapeID[{rowText}]={shapeId} op:{firstPnt} type:{currRebarShape.GetType().Name}" +
                                          (n > 1 ? $" repeat:{n} spacing:{barDist}" : ""));

                                var curves = currRebarShape.Curves;

                                if (curves.Count == 0)
                                {
                                    Log.Warning($"SKIP invalid curve! rebarShapeId={shapeId}");
                                    continue; //skipp invalid curve
                                }

                                var tmp = curves[0];
                                XYZ ca, rp;
                                if (tmp.IsBound)
                                {
                                    ca = tmp.GetEndPoint(0);
                                    rp = tmp.GetEndPoint(1);
                                }
                                else
                                {
                                    var tess = tmp.Tessellate();
                                    ca = tess[0];
                                    rp = tess[tess.Count - 1];
                                }

                                transform2.Origin = (firstPnt - ca).AsFeet();
                                curves = curves.CreateTransformed(transform2);

                                XYZ shapeVector = rp - ca;
                                // For a single bar the normal is the region normal crossed with
                                // the vector from the first curve's start to its end, taken in
                                // metres before scaling.
                                if (n > 1)
                                {
                                    double barDistLength = barDistVector.GetLength();
                                    direction = barDistVector.Multiply(1.0 / barDistLength);
                                }
                                else
                                {
                                    Vector3 normal = regio.FMatrix.dirZ();
                                    normal = normal.Cross((Vector3)shapeVector);
                                    direction = (XYZ)normal.Normal;
                                }

                                if (currRebarShape is TStirrup)
                                {
                                    direction = transform2.OfVector((currRebarShape as TStirrup).normal).Normalize();
                                    firstHook = RebarHookType.Create(doc, 2.356194490192345, 5);
                                    firstOrientation = RebarHookOrientation.Left;
                                    lastHook = RebarHookType.Create(doc, 2.356194490192345, 5);
                                    secondOrientation = RebarHookOrientation.Left;
                                }
                                else if (currRebarShape is TAnyRebar)
                                {
                                    // An area-rebar shape ends this item's runs. Extra,
                                    // opening-extra, hairpin and general rebar are built. Any
                                    // other profile type is dropped with a warning and also ends
                                    // the item.
                                    if (currRebarShape.RebarProfileType == eRebarProfilType.AreaRebar)
                                    {
                                        break; //REGION SETTINGS ONLY
                                    }
                                    else if (
                                        currRebarShape.RebarProfileType == eRebarProfilType.ExtraRebar
                                        ||
                                        currRebarShape.RebarProfileType == eRebarProfilType.OpeningExtraRebar ||
                                        currRebarShape.RebarProfileType == eRebarProfilType.Hairpin ||
                                        currRebarShape.RebarProfileType == eRebarProfilType.AnyRebar)
                                    {
                                        //Multiplane
                                    }
                                    else
                                    {
                                        Log.Warning($"{currRebarShape.GetType().Name}.ShapeId={shapeId} Rebar dropped!");
                                        break;
                                    }
                                }
                                Log.Debug($"{currRebarShape.GetType().Name}.ShapeId={shapeId} normal:{direction} count:{curves.Count}");
                                var rebarStyle = RebarStyle.Standard;
                                Log.LogCurve(curves);
                                Rebar rebar = Rebar.CreateFromCurves(doc, rebarStyle, rebarType,
                                    firstHook, lastHook, entity,
                                    direction, curves, firstOrientation, secondOrientation, true, true);


                                if (n > 1)
                                {
                                    double laDiff = (refVect - firstPnt).GetLength().ConvMToFoot();
                                    Log.Debug($"{currRebarShape.GetType().Name}.ShapeId={shapeId} repeat:{n} times with distance:{barDist}");

                                    var rsda = rebar.GetShapeDrivenAccessor();
                                    rsda.SetLayoutAsMaximumSpacing(barDist, laDiff, true, true,
                                        true); // ! Has to be in feet (12inch = '1)
                                }

                                Log.Debug($"New RebarItem ElementID:{rebar.Id} inserted into RegioID:{vasAdat.ElementID}");
                            }
                        }
                    }, "Create Regio Reinforcement");
                }
                catch (Exception e)
                {
                    Log.Exception("Vasalási hiba", e);
                }
            }
        }

		private void ImportRebar_AreaInLinear(AxVasalasAdat vasAdat, SzerkelemAdat linear)
		{
			Document doc = FActiveDocument;
			Element entity = linear.Representation;

			if (entity == null)
				throw new InvalidDataException("Betöltő nem találta meg a szerkelemet!");

			// Uses the first element of the area-reinforcement-type category, given by numeric id.
			// When there is none, a default type is created inside the first transaction and kept
			// for the following ids.
			Element areaReinforcementType = new FilteredElementCollector(doc).OfCategory((BuiltInCategory)(-2009003)).FirstOrDefault();
			ElementId areaReinforcementTypeId = areaReinforcementType?.Id;

			foreach (int id in vasAdat.ContourReinforcementIds)
			{
				Log.Info($"ImportRebar_AreaInLinear found. ContourReinforcementId:{id}");
				var rbRP = vasAdat.RebarDescriptors[id];
				try
				{
					doc.InTransaction(trans =>
					{

						if (areaReinforcementTypeId == null)
						{
							areaReinforcementTypeId = AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);

						}

						var main_dir = (XYZ)vasAdat.FMatrix.dirX();
						var cross_dir = (XYZ)vasAdat.FMatrix.dirY();

						RebarBarType rebarType = null;
						ElementId rebarHostId = ElementId.InvalidElementId;

						double diameter = 0.008;
						if (rbRP.RebarDescriptorDirections.Count > 0)
						{
							// Each contour descriptor with at least one direction yields one area
							// reinforcement along the reinforcement frame's X axis. Its bar type
							// comes from the first direction's diameter. A descriptor with no
							// directions creates nothing.
							diameter = rbRP.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
							rebarType = ElroLia_CreateBarType(vasAdat.MaterialQuality , diameter);
							var areaReinf = AreaReinforcement.Create(doc, entity, main_dir, areaReinforcementTypeId, rebarType.Id, rebarHostId);

							//TOPMmd1  -->TopMajor
							//TOPMmd2  -->TopMinor
							//BOTTOMMmd1 -->BottomMajor
							//BOTTOMMmd2  -->BottomMinor
							if(!rbRP.RebarDescriptorDirections.ContainsKey("TOPMmd1")) 
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.TopMajor);
							// Layers whose key is missing are switched off. A descriptor with only
							// TOPMmd1 and BOTTOMMmd1, for example, keeps the two major layers and
							// turns both minor layers off.
							if(!rbRP.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.TopMinor);
							if (!rbRP.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.BottomMajor);
							if (!rbRP.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.BottomMinor);
						}
					}, "Create Area Reinforcement");

				}
				catch (Exception e)
				{
					Log.Exception("Vasalási hiba",e);
				}
			}
		}

		/// <summary>
		/// Same as ImportRebar_AreaInLinear, but hosted on the region's wall or floor.
		/// </summary>
		private void ImportRebar_AreaInRegio(AxVasalasAdat vasAdat, AxRegioAdat regio)
		{
			Document doc = FActiveDocument;

			Element entity = regio.Representation;

			if (entity == null)
				throw new InvalidDataException("Betöltő nem találta meg a régiót!");

			Element areaReinforcementType = new FilteredElementCollector(doc).OfCategory((BuiltInCategory)(-2009003)).FirstOrDefault();
			ElementId areaReinforcementTypeId = areaReinforcementType?.Id;

			foreach (int id in vasAdat.ContourReinforcementIds)
			{
				Log.Info($"ImportRebar_AreaInRegio found. ContourReinforcementId:{id}");

				var rbRP = vasAdat.RebarDescriptors[id];
				try
				{
					doc.InTransaction(trans =>
					{

						if (areaReinforcementTypeId == null)
						{
							areaReinforcementTypeId = AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);

						}

						var main_dir = (XYZ)vasAdat.FMatrix.dirX();
						var cross_dir = (XYZ)vasAdat.FMatrix.dirY();

						RebarBarType rebarType = null;
						ElementId rebarHostId = ElementId.InvalidElementId;

						double diameter = 0.008;
						if (rbRP.RebarDescriptorDirections.Count > 0)
						{
							diameter = rbRP.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
							rebarType = ElroLia_CreateBarType(vasAdat.MaterialQuality, diameter);
							var areaReinf = AreaReinforcement.Create(doc, entity, main_dir, areaReinforcementTypeId, rebarType.Id, rebarHostId);

							//TOPMmd1  -->TopMajor
							//TOPMmd2  -->TopMinor
							//BOTTOMMmd1 -->BottomMajor
							//BOTTOMMmd2  -->BottomMinor
							if (!rbRP.RebarDescriptorDirections.ContainsKey("TOPMmd1"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.TopMajor);
							if (!rbRP.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.TopMinor);
							if (!rbRP.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.BottomMajor);
							if (!rbRP.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
								areaReinf.SetLayerActive(false, AreaReinforcementLayerType.BottomMinor);
						}
					}, "Create Area Reinforcement");

				}
				catch (Exception e)
				{
					Log.Exception("Vasalási hiba", e);
				}
			}
		}

		/// <summary>
		/// Cached bar types and the document they were collected from. rebar_types_list rebuilds
		/// the list when the document changes or after ElroLia_Clear_BarTypeList resets it.
		/// </summary>
		private IList<RebarBarType> all_rebar_types = null;
		private Document document_of_all_rebar_types = null;

        /// <summary>
        /// {0} is the material name and {1} the diameter in metres with three decimals.
        /// </summary>
        public static string ElroLia_BarType_Name_format = "ElroLia_BarType_{0}_fi{1:0.000}";

		public void ElroLia_Clear_BarTypeList()
		{
			document_of_all_rebar_types = null;
		}

		/// <summary>
		/// Synchronized locks on this instance, so two callers cannot rebuild the cache at the same
		/// time.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private IList<RebarBarType> rebar_types_list()
		{
			if (all_rebar_types == null || document_of_all_rebar_types == null || document_of_all_rebar_types != FActiveDocument)
			{
				document_of_all_rebar_types = FActiveDocument;
				all_rebar_types = new FilteredElementCollector(FActiveDocument).OfClass(typeof(RebarBarType)).ToElements().Cast<RebarBarType>().ToList();
			}
			return all_rebar_types;
		}

		public RebarBarType ElroLia_CreateBarType(string _materialName, double _diameter, double hookAngle = 0)
		{
			// Material B500 and diameter 0.012 give ElroLia_BarType_B500_fi0.012, with the decimal
			// separator taken from the culture. A positive hookAngle adds _hook and the angle.
			string _name = StringExtension.F(ElroLia_BarType_Name_format, _materialName, _diameter);
			if (hookAngle > 0)
			{
				_name += ("_hook" + hookAngle.ToString());
			}

			// A valid type with exactly that name is reused. Otherwise a new type is created.
			RebarBarType result = ElroLia_GetBarType(_name);
			if (result == null)
			{
				double BendDiameter_factor = 2;
				result = RebarBarType.Create(FActiveDocument);
				result.Name = _name;
				// The diameter in metres is stored in feet. The bend diameters are twice the bar
				// diameter, and the maximum bend radius equals it. For 0.012 m that gives 0.0394
				// ft and bends of 0.0787 ft.
				double _diameter_in_feet = _diameter.ConvMToFoot();
				result.BarNominalDiameter = _diameter_in_feet;
				result.BarModelDiameter = _diameter_in_feet;
				result.StandardBendDiameter = BendDiameter_factor * _diameter_in_feet;
				result.StandardHookBendDiameter = BendDiameter_factor * _diameter_in_feet;
				result.StirrupTieBendDiameter = BendDiameter_factor * _diameter_in_feet;
				result.MaximumBendRadius = 1.0 * _diameter_in_feet;
				if (hookAngle > 0)
				{
					RebarHookType hookType = RebarHookType.Create(FActiveDocument, 2.356194490192345, 1);
					// With a hook angle, a new hook type gets a hook length of five bar diameters.
					result.SetHookLength(hookType.Id, _diameter_in_feet * 5);
				}
				// The new type is added to the cached list, so the next lookup finds it without
				// collecting the types again.
				this.rebar_types_list().Add(result);
			}
			return result;
		}

		public RebarBarType ElroLia_GetBarType(string _name)
		{
			// Types deleted from the document are ignored, and names are compared
			// case-sensitively.
			return this.rebar_types_list().FirstOrDefault(rebar_type => rebar_type.IsValidObject && rebar_type.Name.Equals(_name));
		}

		#endregion --- Feldolgozás ---

	}
}
