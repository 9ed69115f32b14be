/*
 * Builds structural families for imported members, regions and footings, then places instances of
 * them in the active Revit document. The constructor called with First set copies the family
 * templates into a temp folder. An Init overload then picks the current member, region or plain
 * name and derives the family file name from it. CreateElement_METHOD1 and CreateElement_METHOD2
 * open a family document from a template, model a sweep, swept blend or box extrusion, add section
 * parameters, save an .rfa to the temp folder and return its path. CreateAndInsertLineartItem
 * loads such a family and places one instance per matching member, with its analytical member,
 * material, offsets, rotation, optional footing and rebar. fSzerkelem, fRegioAdat and _family_name
 * are shared state that each Init call overwrites, and CreateNodalFoundation calls Init itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionAnalysis.Utilities.Extensions;
using Parameter = Autodesk.Revit.DB.Parameter;

namespace RevitApiDLL
{
	/// <summary>
	///     Egyben szerkezeti elem Family létrehozó is....
	///
	/// </summary>
	internal class FamilyInstanceCreator
	{
		/// <summary>
		/// File extensions used to build template and family paths; each base name below gets one
		/// of them appended.
		/// </summary>
		private const string c_Family_Template_Ext = ".rft";
		private const string c_Rfa_Ext = ".rfa";
		/// <summary>
		/// Base names of the template files that CopyTemplates copies from the assembly's Templates
		/// folder into _path and that CreateElementFamily opens. The wall name is used only by
		/// CreateElementForWall.
		/// </summary>
		private const string c_Family_Template_Name_Wall = "wall_2026";
		private const string c_Family_Template_Name_Column = "col_2026";
		private const string c_Family_Template_Name_Beam = "beam_2026";
		private const string c_Family_Template_Name_Found = "found_2026";

		// Prototypok a gyorsaításhoz
		private const string c_Family_Template_Name_Column_Pre_Rect = "rect_col_2026";
		/// <summary>
		/// Beam and column prototype family names, resolved under Templates\Prototypes next to the
		/// assembly by GetPreconstructedFamilyType. Each shape has a beam variant and a column
		/// variant.
		/// </summary>
		private const string c_Family_Template_Name_Beam_Pre_Rect = "rect_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_I = "I_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_I = "I_beam_2026";

		/// <summary>
		/// Variants for profiles whose corner radii are zero; GetPreconstructedFamilyType picks
		/// them when Rr1 or Rr2 falls below 0.00001.
		/// </summary>
		private const string c_Family_Template_Name_Column_Pre_I_R0 = "I_col_r0_2026";
		private const string c_Family_Template_Name_Beam_Pre_I_R0 = "I_beam_r0_2026";
		private const string c_Family_Template_Name_Column_Pre_Pipe = "Pipe_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_Pipe = "Pipe_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_L = "L_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_L = "L_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_L_Ri0 = "L_col_ri0_2026";
		private const string c_Family_Template_Name_Beam_Pre_L_Ri0 = "L_beam_ri0_2026";
		private const string c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2026";
		private const string c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2026";
		private const string c_Family_Template_Name_Column_Pre_L_Ro0 = "L_col_ro0_2026";
		private const string c_Family_Template_Name_Beam_Pre_L_Ro0 = "L_beam_ro0_2026";
		private const string c_Family_Template_Name_Column_Pre_O = "O_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_O = "O_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_Rhss = "RHSS_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_Rhss = "RHSS_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_Rhss_R0 = "RHSS_col_r0_2026";
		private const string c_Family_Template_Name_Beam_Pre_Rhss_R0 = "RHSS_beam_r0_2026";
		private const string c_Family_Template_Name_Column_Pre_Rhss_REQT = "RHSS_col_reqt_2026";
		private const string c_Family_Template_Name_Beam_Pre_Rhss_REQT = "RHSS_beam_reqt_2026";
		private const string c_Family_Template_Name_Column_Pre_T = "T_col_2026";
		private const string c_Family_Template_Name_Beam_Pre_T = "T_beam_2026";
		private const string c_Family_Template_Name_Column_Pre_T_R0 = "T_col_r0_2026";
		private const string c_Family_Template_Name_Beam_Pre_T_R0 = "T_beam_r0_2026";

		/// <summary>
		/// Member currently being processed; Init(SzerkelemAdat) sets it, and the other Init
		/// overloads clear it to null.
		/// </summary>
		private SzerkelemAdat fSzerkelem;
		/// <summary>
		/// Region currently being processed; only Init(AxRegioAdat) leaves it non-null, and that
		/// alone lets the wall path run.
		/// </summary>
		private AxRegioAdat fRegioAdat;
		/// <summary>
		/// Import context that supplies sections, vertices, levels, materials, the active document,
		/// the progress form and the Revit application.
		/// </summary>
		private readonly ImportFromAxis fImportObject;
		/// <summary>
		/// Per-user temp folder that holds the copied .rft templates. Saved .rfa files go straight
		/// into the temp folder instead.
		/// </summary>
		private readonly string _path = Path.Combine(Path.GetTempPath(), "ElroLia_Revit_Export");
		/// <summary>
		/// Base of the saved .rfa file name, cleaned of invalid path characters by every Init
		/// overload.
		/// </summary>
		private string _family_name = "Element";
		/// <summary>
		/// Characters that Init replaces with '_' in family names: the platform's invalid path
		/// characters plus '*' and '/'.
		/// </summary>
		private readonly char[] invalidPathChars;
		private readonly AxisSections axissections;
		protected readonly Logger Log = Logger.GetChannel(nameof(FamilyInstanceCreator), eLogLevel.Debug);

		/// <summary>
		/// First is true only for the instance that has to prepare the template folder. Instances
		/// built with the second constructor pass false and rely on an earlier First instance
		/// having copied the templates.
		/// </summary>
		public FamilyInstanceCreator(ImportFromAxis importobject, bool First)
		{
			fImportObject = importobject;
			if (First)
			{
				if (!Directory.Exists(_path)) Directory.CreateDirectory(_path);
				// Templates have to be in _path before any CreateElementFamily call, because
				// NewFamilyDocument opens them from there.
				CopyTemplates();
			}
			invalidPathChars = Path.GetInvalidPathChars();
			// Grows the array by two slots so '*' and '/' also get replaced. For example, a
			// section named "HEA/200" becomes the family name "HEA_200".
			Array.Resize(ref invalidPathChars, invalidPathChars.Length + 2);
			invalidPathChars[invalidPathChars.Length - 2] = '*';
			invalidPathChars[invalidPathChars.Length - 1] = '/';
			axissections = new AxisSections();
		}

		/// <summary>
		/// Builds an instance for one member without copying templates, then runs Init for that
		/// member straight away.
		/// </summary>
		public FamilyInstanceCreator(SzerkelemAdat szerkelem, ImportFromAxis importobject) : this(importobject, false)
		{
			Init(szerkelem);
		}

		/// <summary>
		/// Sets the member as current and names its family after its sections. Equal start and end
		/// sections give one name, such as "IPE200". A tapered member joins both names, such as
		/// "IPE200_IPE300". fRegioAdat is cleared so the wall path cannot run for a member.
		/// </summary>
		public void Init(SzerkelemAdat szerkelem)
		{
			fSzerkelem = szerkelem;
			fRegioAdat = null;



			// Both indices must be valid keys of FAxSections, or the lookup throws.
			if (fSzerkelem.FSzelv1 == fSzerkelem.FSzelv2)
			{
				_family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name;
			}
			else
			{
				_family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name + "_" +
							   fImportObject.FAxSections[fSzerkelem.FSzelv2].Name;
			}

			foreach (var c in invalidPathChars)
				_family_name = _family_name.Replace(c, '_');
		}

		/// <summary>
		/// Makes a region current and names its family "Region_" plus the region id, for example
		/// "Region_12". Clearing fSzerkelem means member-based methods must not be called until the
		/// next Init(SzerkelemAdat).
		/// </summary>
		public void Init(AxRegioAdat regioAdat)
		{
			fRegioAdat = regioAdat;
			fSzerkelem = null;
			_family_name = "Region_" + fRegioAdat.FRegioId.ToString();

			foreach (var c in invalidPathChars)
				_family_name = _family_name.Replace(c, '_');
		}

		/// <summary>
		/// Sets a free family name with no member or region. CreateNodalFoundation uses this before
		/// building a footing family, so both earlier Init states are lost after that call.
		/// </summary>
		public void Init(string name)
		{
			fSzerkelem = null;
			fRegioAdat = null;
			_family_name = name;

			foreach (var c in invalidPathChars)
				_family_name = _family_name.Replace(c, '_');
		}

		/// <summary>
		/// Looks up a ready-made prototype .rfa for the section's shape. It returns true and writes
		/// the path into fileName when the shape has a prototype. It returns false, leaving
		/// fileName untouched, for custom shapes (SzAlakEgyedi), for unlisted shapes, or when
		/// prototypesDisabled is true. Beams get the beam variant; every other structural type gets
		/// the column variant.
		/// </summary>
		private static bool GetPreconstructedFamilyType(RSzelvenyRec szelvenyRec, StructuralType tipus, ref string fileName)
		{
			var alak = szelvenyRec.RTipus;
			var prototypesDisabled = true;
			if (prototypesDisabled || alak == eSzelvenyAlak.SzAlakEgyedi) return false;

			// The prototype folder is resolved relative to the executing assembly, so the
			// prototypes have to ship beside the DLL.
			var prototypeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Templates\\Prototypes";
			var isBeam = tipus == StructuralType.Beam;
			switch (alak)
			{
				case eSzelvenyAlak.SzAlakTeglalap:
					fileName = isBeam
						? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_Rect + c_Rfa_Ext)
						: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_Rect + c_Rfa_Ext);
					return true;

				case eSzelvenyAlak.SzAlakI:
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_I_R0 + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_I_R0 + c_Rfa_Ext);
					}
					else
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_I + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_I + c_Rfa_Ext);
					}
					return true;

				case eSzelvenyAlak.SzAlakT:
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_T_R0 + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_T_R0 + c_Rfa_Ext);
					}
					else
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_T + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_T + c_Rfa_Ext);
					}
					return true;

				case eSzelvenyAlak.SzAlakZart:
					// The closed-section check runs first: when Rr1 equals the wall thickness Rt
					// within 0.00001, that prototype wins even if both are zero. Only after it
					// does a zero Rr1 select the r0 variant.
					if (Math.Abs(szelvenyRec.Rr1 - szelvenyRec.Rt) < 0.00001)
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_Rhss_REQT + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_Rhss_REQT + c_Rfa_Ext);
					}
					else if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_Rhss_R0 + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_Rhss_R0 + c_Rfa_Ext);
					}
					else
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_Rhss + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_Rhss + c_Rfa_Ext);
					}
					return true;

				case eSzelvenyAlak.SzAlakKor:
					fileName = isBeam
						? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_O + c_Rfa_Ext)
						: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_O + c_Rfa_Ext);
					return true;

				case eSzelvenyAlak.SzAlakL:
					// An L section has two radii, which give four combinations. Rr1 and Rr2 both
					// zero selects ri0_ro0, only Rr1 zero selects ro0, only Rr2 zero selects ri0,
					// and neither zero selects the plain L.
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						if (Math.Abs(szelvenyRec.Rr2) < 0.00001)
						{
							fileName = isBeam
								? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 + c_Rfa_Ext)
								: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 + c_Rfa_Ext);
						}
						else
						{
							fileName = isBeam
								? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_L_Ro0 + c_Rfa_Ext)
								: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_L_Ro0 + c_Rfa_Ext);
						}
					}
					else if (Math.Abs(szelvenyRec.Rr2) < 0.00001)
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_L_Ri0 + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_L_Ri0 + c_Rfa_Ext);
					}
					else
					{
						fileName = isBeam
							? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_L + c_Rfa_Ext)
							: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_L + c_Rfa_Ext);
					}
					return true;

				case eSzelvenyAlak.SzAlakGyuru:
					fileName = isBeam
						? Path.Combine(prototypeDir, c_Family_Template_Name_Beam_Pre_Pipe + c_Rfa_Ext)
						: Path.Combine(prototypeDir, c_Family_Template_Name_Column_Pre_Pipe + c_Rfa_Ext);
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Reports two files as equal when their MD5 hashes match byte for byte. Both files are
		/// read in full, and a missing file makes File.OpenRead throw.
		/// </summary>
		private static bool FilesAreEqual(string fileA, string fileB)
		{
			byte[] hashA;
			byte[] hashB;
			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(fileA))
				{
					hashA = md5.ComputeHash(stream);
				}
			}
			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(fileB))
				{
					hashB = md5.ComputeHash(stream);
				}
			}

			// MD5 hashes always have the same length, so this check only guards the index into
			// hashB in the next line.
			if (hashA.Length != hashB.Length) return false;
			return !hashA.Where((t, i) => t != hashB[i]).Any();
		}

		/// <summary>
		/// Copies the column, beam and footing templates from the assembly's Templates folder into
		/// _path. A file is overwritten only when it is missing or its hash differs, so an
		/// unchanged template is not copied again on each run.
		/// </summary>
		private void CopyTemplates()
		{
			var sourceDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Templates";
			if (!Directory.Exists(_path)) Directory.CreateDirectory(_path);

			foreach (var templateName in new[] { c_Family_Template_Name_Column, c_Family_Template_Name_Beam, c_Family_Template_Name_Found })
			{
				var target = Path.Combine(_path, templateName + c_Family_Template_Ext);
				var source = Path.Combine(sourceDir, templateName + c_Family_Template_Ext);
				if (!File.Exists(target) || !FilesAreEqual(target, source))
					File.Copy(source, target, true);
			}
		}

		/// <summary>
		/// Adds a model line from p to q in a family document, on a new sketch plane through q with
		/// normal norm. The line has to lie in that plane, so norm must be perpendicular to q minus
		/// p.
		/// </summary>
		private static ModelCurve MakeLine(Document doc, XYZ p, XYZ q, XYZ norm)
		{
			var line = Line.CreateBound(p, q);
			var pl = Plane.CreateByNormalAndOrigin(norm, q);
			var sketchPlane = SketchPlane.Create(doc, pl);
			return doc.FamilyCreate.NewModelCurve(line, sketchPlane);
		}

		/// <summary>
		/// Builds a mass family for a region by extruding its first contour loop along the region's
		/// normal by the region thickness. It returns the saved path, or "" when the region has no
		/// contours.
		/// </summary>
		[Obsolete("Nincs tesztelve")]
		private string CreateElementForWall()
		{
			Log.Warning("CreateElementForWall method should not be used");
			var Templ = Path.Combine(_path, c_Family_Template_Name_Wall + c_Family_Template_Ext);
			var fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(Templ);
			// Scales the global contours from metres to feet. Only loop 0 is used later, so inner
			// loops such as openings are not modelled.
			var curves = fRegioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1), true);
			if (curves == null || curves.Size == 0) return "";

			fdoc.InTransaction(delegate (Transaction t)
			{
				var sketch = new ReferenceArray();
				var crvs = curves.get_Item(0);
				var jmax = crvs.Size;
				var norm = fRegioAdat.FMatrix.dirZ();
				var normXYZ = new XYZ(norm.x, norm.y, norm.z);
				// FVastagsag is taken as metres and converted to feet; the extrusion vector is the
				// unit normal scaled by this length.
				var thickness = MathUtils.ConvMToFoot(fRegioAdat.FVastagsag);
				for (var j = 0; j < jmax; j++)
				{
					var p = crvs.get_Item(j).GetEndPoint(0);
					var q = crvs.get_Item(j).GetEndPoint(1);
					var dl = MakeLine(fdoc, p, q, normXYZ);
					// NewExtrusionForm needs references to real model curves, so every contour
					// edge first becomes a model line through MakeLine.
					sketch.Append(dl.GeometryCurve.Reference);
				}
				var form = fdoc.FamilyCreate.NewExtrusionForm(true, sketch, normXYZ.Multiply(thickness));
			}, "Create Mass Wall"
			  ,
			 new WarningSwallower());

			// The file goes straight into the temp folder, for example Region_12.rfa, overwriting
			// any earlier file with the same name.
			var temppath = Path.Combine(Path.GetTempPath(), _family_name + c_Rfa_Ext);
			fdoc.SaveAs(temppath, new SaveAsOptions { OverwriteExistingFile = true });
			fdoc.Close(false);
			return temppath;
		}

		/// <summary>
		/// Creates a new family document from the template for the structural type, models its
		/// body, adds section parameters for members, saves it and returns the path. Types other
		/// than column, beam and footing return "" before any document is opened.
		/// </summary>
		private string CreateElementFamily(StructuralType structuralType, XYZ startPoint, XYZ endPoint)
		{
			string Templ;
			var tipstr = "";
			var alaptest = false;
			switch (structuralType)
			{
				case StructuralType.Column:
					Templ = Path.Combine(_path, c_Family_Template_Name_Column + c_Family_Template_Ext);
					break;

				case StructuralType.Beam:
					Templ = Path.Combine(_path, c_Family_Template_Name_Beam + c_Family_Template_Ext);
					break;

				case StructuralType.Footing:
					Templ = Path.Combine(_path, c_Family_Template_Name_Found + c_Family_Template_Ext);
					alaptest = true;
					break;

				default:
					return "";
			}
			// The using block disposes the family document, so the saved file path is the only
			// result that outlives this method.
			using (var fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(Templ))
			{
				if (structuralType == StructuralType.Footing)
				{
					string msg = "Create structural footing element";
					Log.Info(msg + $" RegioId:{fRegioAdat?.FRegioId}");
				}
				else
				{
					string msg = "Create structural linear element";
					Log.Info(msg + $" SzerkelemId:{fSzerkelem?.FSzerkelemId}");
				}

				fdoc.InTransaction(delegate (Transaction doc)
				{
					Element element = null;
					// alaptest is tested first, so footings, whose Init(string) left fSzerkelem
					// null, never dereference it. Members that are not straight get the same
					// straight sweep as straight ones.
					if (alaptest || fSzerkelem.FVonalGeomRec.RVonalGeomTip == eVonalGeomTip.VgtEgyenes)
					{
						if (!alaptest)
						{
							element = CreateSweep(fdoc, structuralType == StructuralType.Column);
							tipstr = structuralType == StructuralType.Column
								? "_col"
								: "_beam";
						}
						else
						{
							// The footing box takes its height in millimetres and its sides in
							// metres, because CreateExtrusion converts them with different
							// helpers. For example, a support height of 0.5 m is passed as 500,
							// and a width of 1.0 m gives corners at ±0.5 m.
							element = CreateExtrusion(fdoc, fImportObject.FDefSupportParameters.RNodalSupportHeight * 1000, fImportObject.FDefSupportParameters.RNodalSupportWidth, fImportObject.FDefSupportParameters.RNodalSupportWidth);
						}
					}
					else
					{
						element = CreateSweep(fdoc, structuralType == StructuralType.Column);
						tipstr = structuralType == StructuralType.Column
							? "_col"
							: "_beam";
					}

					// Section parameters are only added for members; a footing family gets none.
					if (!alaptest) CreateDimensions(fdoc, fSzerkelem.FSzelv1, fSzerkelem.FSzelv2);


				}, $"Create structural linear element SzerkelemId:{fSzerkelem?.FSzerkelemId}");

				// tipstr keeps beam and column families of the same section apart. For example,
				// IPE200 gives IPE200_beam.rfa and IPE200_col.rfa, while a footing has no suffix.
				var path = Path.Combine(Path.GetTempPath(), _family_name + tipstr + c_Rfa_Ext);
				Log.Debug($"Save NewFamilyDocument: {path}");
				fdoc.SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });
				fdoc.Close(false);
				return path;
			}
		}

		/// <summary>
		/// Returns the path of a region wall family, or of a newly built member or footing family.
		/// symbolName is always returned empty here.
		/// </summary>
		public string CreateElement_METHOD1(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint,
			out string symbolName)
		{
			symbolName = "";
			// The wall path needs both a current region and NonStructural. Any other combination
			// builds a structural family.
			if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
				return CreateElementForWall();

			return CreateElementFamily(structuralType, StartPoint, EndPoint);
		}

		/// <summary>
		/// Like CreateElement_METHOD1, but for beams and columns it first tries a prototype family.
		/// When a prototype file is chosen, the family is loaded into the active document if
		/// needed, symbolName receives its first type's name, preFab is set to true and the
		/// prototype path is returned in place of a new family. Beams and columns require a prior
		/// Init(SzerkelemAdat), because fSzerkelem is read here.
		/// </summary>
		public string CreateElement_METHOD2(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out bool preFab, out string symbolName)
		{
			symbolName = "";
			preFab = false;
			if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
				return CreateElementForWall();

			var filename = "";
			if (structuralType == StructuralType.Beam || structuralType == StructuralType.Column)
			{
				symbolName = "";

				if (GetPreconstructedFamilyType(fImportObject.FAxSections[fSzerkelem.FSzelv1].Szelvenyrec, structuralType, ref filename))
				{
					// Families already loaded are matched by the prototype's file name without its
					// extension. This keeps the same prototype from being loaded twice.
					var family = fImportObject.Families.Where(fam => (fam as Family).Name == Path.GetFileNameWithoutExtension(filename)).Select(fam => fam as Family).FirstOrDefault();
					if (family == null)
					{
						fImportObject.FActiveDocument.LoadFamily(filename, out family);
					}

					if (family != null)
					{
						var symbolIDs = family.GetFamilySymbolIds();
						if (symbolIDs.Count > 0)
						{
							var oneTypeSym = family.Document.GetElement(symbolIDs.First()) as FamilySymbol;
							if (oneTypeSym != null)
							{
								symbolName = oneTypeSym.Name;
							}
						}
					}
					preFab = true;
					return filename;
				}
			}
			return CreateElementFamily(structuralType, StartPoint, EndPoint);
		}

		/// <summary>
		/// Builds a local frame for a member running from sp to ep. b is the unit axis, and the two
		/// cross-section axes are swapped and flipped depending on whether Rw1T is at least Rw2T.
		/// Columns are passed lower end first, so a vertical column arrives with b = (0,0,1).
		/// </summary>
		private static Matrix3x3 GetLocalTransform(XYZ sp, XYZ ep, RSzelvenyRec szelveny)
		{
			var zt = ep.Subtract(sp).Normalize();
			Vector3 b, d, e;
			b.x = zt.X;
			b.y = zt.Y;
			b.z = zt.Z;

			// A vertical axis pointing up has no usable projection of global Z, so fixed global X
			// and Y axes are used instead. When Rw1T is smaller, the axes are swapped and X is
			// negated.
			if (Math.Abs(b.z - 1) < 0.00001)
			{
				if ((Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 0.00001) | (szelveny.Rw1T > szelveny.Rw2T))
				{
					Vector3 yt, xt;
					yt.x = 0;
					yt.y = 1;
					yt.z = 0;

					xt.x = 1;
					xt.y = 0;
					xt.z = 0;
					return new Matrix3x3(b, xt, yt);
				}
				else
				{
					Vector3 yt, xt;
					yt.x = 0;
					yt.y = 1;
					yt.z = 0;

					xt.x = -1;
					xt.y = 0;
					xt.z = 0;
					return new Matrix3x3(b, yt, xt);
				}
			}
			else
			{
				d.x = 0;
				d.y = 0;
				d.z = 1;
				// e is global Z processed by ProjectToPlaneN with the axis b, then normalized; it
				// serves as the local y axis.
				e = d.ProjectToPlaneN(b);
				e.Normalize();
				// For example, if e comes out as (0,0,1) for a beam along (1,0,0), then yt × b
				// gives xt = (0,1,0). In the other branch, b × yt gives (0,-1,0) and the two axes
				// swap places.
				if ((Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 0.00001) | (szelveny.Rw1T > szelveny.Rw2T))
				{
					var yt = e;
					var xt = yt.Cross(b);
					return new Matrix3x3(b, xt, yt);
				}
				else
				{
					var yt = e;
					var xt = b.Cross(yt);
					return new Matrix3x3(b, yt, xt);
				}
			}
		}

		/// <summary>
		/// Finds the first FamilySymbol in the active document whose name matches nev exactly, from
		/// any family. It returns true and writes the match to symbol. When nothing matches, it
		/// returns false and leaves symbol unchanged.
		/// </summary>
		private bool VanIlyenNevuSymbol(string nev, ref FamilySymbol symbol)
		{
			var collector = new FilteredElementCollector(fImportObject.FActiveDocument);
			var FamilySymbols = collector.OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
			foreach (var symbq in FamilySymbols.Where(symbq => symbq.Name == nev))
			{
				symbol = symbq;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Places every beam or column that uses the family file in adatValue.FileName. It loads
		/// the family when needed, creates physical and analytical members, and sets material,
		/// offsets, rotation, optional footing and rebar. It modifies the active document, so the
		/// caller has to have a transaction open there. The progress form is advanced once per
		/// member on every path that reaches the end of the loop or one of its skip branches.
		/// </summary>
		internal void CreateAndInsertLineartItem(StructuralType structuralType, SzerkelemSzotar.RKey adatKey, SzerkelemSzotar.RValue adatValue)
		{
			// Members are matched by family file name and by their column flag, so a column family
			// is never used for a beam.
			var SzerkelemekFiltered = fImportObject.FAxSzerkelemek.Values.Where((szerkelemAdat) => szerkelemAdat.FamilyFileName == adatValue.FileName
							  && ((szerkelemAdat.FIsColumn == true && structuralType == StructuralType.Column)
							  || (szerkelemAdat.FIsColumn == false && structuralType == StructuralType.Beam))
								).ToList();

			if (SzerkelemekFiltered.Count == 0)
			{
				Log.Warning($"Missing {structuralType} Instance for {adatKey} Family.");
				return;
			}

			var family = fImportObject.Families.Where(fam => (fam as Family).Name == Path.GetFileNameWithoutExtension(adatValue.FileName)).Select(fam => fam as Family).FirstOrDefault();
			if (family == null)
			{
				Log.Debug($"Load Family for {adatKey} from: {adatValue.FileName}");
				fImportObject.FActiveDocument.LoadFamily(adatValue.FileName, out family);
			}

			if (family == null)
			{
				Log.Warning($"Missing Family for {adatKey} ");
				return;
			}

			// The section shape of the first matching member's start section is applied to the
			// whole family.
			family.StructuralSectionShape = ImportFromAxis.SzelvenyAlak_To_StructuralSectionShape(fImportObject.FAxSections[SzerkelemekFiltered[0].FSzelv1].Szelvenyrec.RTipus);
			// The family's first type serves as the base type. For prefabricated families it may
			// be swapped for a duplicated, renamed type further down.
			var oneTypeSym = family.Document.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
			if (oneTypeSym != null)
			{
				if (oneTypeSym.IsActive == false)
					oneTypeSym.Activate();
			}
			else
			{
				Log.Warning($"Missing FamilySymbol for {adatKey} ");
				return;
			}

			// Members that are skipped, already placed (Representation set), or neither straight
			// nor arc only advance the progress form. Because of the Representation check, a
			// repeated call does not place the same member twice.
			foreach (var SzerkelemAdat in SzerkelemekFiltered)
			{
				if (SzerkelemAdat.Skipped)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}
				if (SzerkelemAdat.Representation != null)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}
				if (SzerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtIv && SzerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtEgyenes)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}
				Log.Info($"CreateAndInsertLineartItem SzerkelemId:{SzerkelemAdat.FSzerkelemId}");

				if (adatValue.PreFabricated)
				{
					// Type name for one start and end section pair, for example base "I_beam" with
					// sections 3 and 5 gives "I_beam_3_5". Members with the same pair share one
					// type.
					string symbolName = adatValue.SymbolBaseName + "_" + SzerkelemAdat.FSzelv1.ToString() + "_" + SzerkelemAdat.FSzelv2.ToString();
					if (!VanIlyenNevuSymbol(symbolName, ref oneTypeSym))
					{
						// oneTypeSym carries over between loop iterations, so a later member's new
						// type is duplicated from the previous member's type. The parameters below
						// then overwrite the values it inherited.
						oneTypeSym = oneTypeSym.Duplicate(symbolName) as FamilySymbol;
					}

					if (oneTypeSym.IsActive == false)
						oneTypeSym.Activate();

					var prefabsection = new SzelvenyPrototipusbol(fImportObject.FAxSections[SzerkelemAdat.FSzelv1].Szelvenyrec, fImportObject.FAxSections[SzerkelemAdat.FSzelv2].Szelvenyrec, ((structuralType == StructuralType.Column) ? true : false));
					var paramlist = prefabsection.SzelvenyParameterek();
					if (paramlist != null)
					{
						foreach (var param in paramlist)
						{
							var parameters = oneTypeSym.GetParameters(param.Item1);
							// Each prototype parameter value is given in metres and stored in
							// feet. Names the type lacks are ignored.
							if (parameters.Any()) parameters[0].Set(MathUtils.ConvMToFoot(param.Item2));
						}
					}
				}

				var adatMatReq = fImportObject.FAxMaterials[SzerkelemAdat.FAnyagSz];
				var ii = SzerkelemAdat.FVonalGeomRec.R1;
				var jj = SzerkelemAdat.FVonalGeomRec.R2;
				// Vertex coordinates are stored in metres; sp and ep are the member ends converted
				// to feet.
				var sp = MathUtils.ConvMToFootPoint(fImportObject.FVertices[ii]);
				var ep = MathUtils.ConvMToFootPoint(fImportObject.FVertices[jj]);

				FamilyInstance instance = null;
				Curve line = null;
				AnalyticalMember analyticalPhohem = null;

				var geomMatrix = SzerkelemAdat.FMatrix;
				switch (SzerkelemAdat.FVonalGeomRec.RVonalGeomTip)
				{
					case eVonalGeomTip.VgtEgyenes:
						if (structuralType == StructuralType.Column)
						{
							if (!SzerkelemAdat.FBorda)
							{
								if (SzerkelemAdat.FVanRudExc)
								{
									// For a column whose end eccentricities differ, the ends
									// themselves are shifted before the line is built. FExc values
									// are metres; they are multiplied by 1000 and converted from
									// millimetres to feet, then rotated to global with the member
									// matrix. Equal eccentricities are handled later by moving the
									// placed instance.
									if (!SzerkelemAdat.FExc1.IsAlmostEqualTo(SzerkelemAdat.FExc2, 0.00001))
									{

										var vexc1 = new XYZ(MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.X * 1000.0),
																MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.Y * 1000.0),
																MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.Z * 1000.0));
										var vexc2 = new XYZ(MathUtils.ConvMmToFoot(SzerkelemAdat.FExc2.X * 1000.0),
																MathUtils.ConvMmToFoot(SzerkelemAdat.FExc2.Y * 1000.0),
																MathUtils.ConvMmToFoot(SzerkelemAdat.FExc2.Z * 1000.0));
										geomMatrix.LocToGlob(ref vexc1);
										geomMatrix.LocToGlob(ref vexc2);
										sp = sp.Add(vexc1);
										ep = ep.Add(vexc2);
									}

								}
							}
							// Column lines always run from the lower end to the upper one,
							// matching the order used for the local frame and for the footing
							// point.
							line = sp.Z <= ep.Z ? Line.CreateBound(sp, ep) : Line.CreateBound(ep, sp);
						}
						else
						{
							line = Line.CreateBound(sp, ep);
						}
						break;

					case eVonalGeomTip.VgtIv:
						// Arc members take their curve from the geometry record, while sp and ep
						// stay the chord ends used for dir.
						line = fImportObject.CurveFromGeomRec(SzerkelemAdat.FVonalGeomRec);
						break;
				}

				var dir = ep.Subtract(sp).Normalize();
				// Any horizontal component of the axis counts as slanted. For example, ends
				// (0,0,0) and (1,0,3) give dir.X ≈ 0.32, so the column is placed as slanted.
				var isRotated = Math.Abs(dir.X) > 0.00001 || Math.Abs(dir.Y) > 0.00001;

				// Level 0 is the default; a member's own level index is only used when it lies
				// between 1 and Count-1.
				var adatSzint = fImportObject.FAxLevels[0].Level;
				if ((SzerkelemAdat.FSzintIndex > 0) && (SzerkelemAdat.FSzintIndex < fImportObject.FAxLevels.Count))
				{
					adatSzint = fImportObject.FAxLevels[SzerkelemAdat.FSzintIndex].Level;
				}

				switch (structuralType)
				{
					case StructuralType.Column:

						// Ferde oszlop
						if (isRotated == true)
						{
							// A slanted column is first placed as a point at its lower end. Its
							// location curve is replaced with the real line further down, once the
							// slanted column type has been set.
							instance = fImportObject.FActiveDocument.Create.NewFamilyInstance(sp.Z <= ep.Z ? sp : ep, oneTypeSym, adatSzint, StructuralType.Column);
						}
						// Egyenes oszlop
						else
						{
							instance = fImportObject.FActiveDocument.Create.NewFamilyInstance(line, oneTypeSym, adatSzint, structuralType);
						}

						// Representation Objektum
						SzerkelemAdat.Representation = instance;

						// Szerkezeti modell objektum
						analyticalPhohem = AnalyticalMember.Create(fImportObject.FActiveDocument, line);
						// Each physical member gets an analytical member along the same curve,
						// with the same type and material. The two are then linked through the
						// association manager.
						analyticalPhohem.StructuralRole = AnalyticalStructuralRole.StructuralRoleColumn;
						analyticalPhohem.SectionTypeId = instance.GetTypeId();
						analyticalPhohem.MaterialId = fImportObject.GetMaterialByAnyagindex(SzerkelemAdat.FAnyagSz);

						SzerkelemAdat.AnalyticalRepresentation = analyticalPhohem;

						AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument).AddAssociation(SzerkelemAdat.AnalyticalRepresentation.Id, SzerkelemAdat.Representation.Id);

						break;

					case StructuralType.Beam:
						// Gerenda
						instance = fImportObject.FActiveDocument.Create.NewFamilyInstance(line, oneTypeSym, fImportObject.FAxLevels.FindByIndex(SzerkelemAdat.FSzintIndex).Level, structuralType);

						// Representation Objektum
						SzerkelemAdat.Representation = instance;

						// Ízkötések letiltása
						StructuralFramingUtils.DisallowJoinAtEnd(instance, 0);
						// Joins are disallowed at both beam ends (indices 0 and 1), so Revit does
						// not trim or extend the beam at its ends.
						StructuralFramingUtils.DisallowJoinAtEnd(instance, 1);

						// Szerkezeti modell objektum
						analyticalPhohem = AnalyticalMember.Create(fImportObject.FActiveDocument, line);
						analyticalPhohem.StructuralRole = AnalyticalStructuralRole.StructuralRoleBeam;
						analyticalPhohem.SectionTypeId = instance.GetTypeId();
						analyticalPhohem.MaterialId = fImportObject.GetMaterialByAnyagindex(SzerkelemAdat.FAnyagSz);
						SzerkelemAdat.AnalyticalRepresentation = analyticalPhohem;

						AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument).AddAssociation(SzerkelemAdat.AnalyticalRepresentation.Id, SzerkelemAdat.Representation.Id);

						break;

					default:
						// Only Column and Beam reach this switch, because the member filter above
						// keeps no other type.
						throw new NotSupportedException($"structuralType:{structuralType}");
				}

				// The material already assigned to the import material is used unless a new
				// material is requested or none is assigned. In that case ToMaterial supplies it.
				if ((!(adatMatReq).CreateNewMaterial) && ((adatMatReq).AssignedMaterial != null))
				{
					instance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, (adatMatReq).AssignedMaterial.Id);
				}
				else
				{
					instance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, (adatMatReq).ToMaterial().Id);
				}

				if (structuralType == StructuralType.Beam)
				{
					instance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH, 1);
					instance.ElroLia_ModifyParameter(BuiltInParameter.START_END_EXTENSION, 3);
				}
				else
				{
					if (isRotated == true)
					{
						// The slanted column type must be set before the location curve is
						// replaced; otherwise the curve could not run along the tilted axis.
						instance.ElroLia_ModifyParameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM, 2);
						var locationCurveXX = instance.Location as LocationCurve;
						if (locationCurveXX != null) locationCurveXX.Curve = line;
					}
					else
					{
						instance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(SzerkelemAdat.FSzintIndex).Level.Id);
						instance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(SzerkelemAdat.FSzintIndex).Level.Id);
						// Level elevation and the vertex Z values are both in feet, so the offsets
						// are relative to the member's level. For example, an elevation of 3 m
						// with ends at 3 m and 6 m gives a base offset of 0 and a top offset of 3
						// m in feet, whichever end comes first.
						var dsz = fImportObject.FAxLevels.FindByIndex(SzerkelemAdat.FSzintIndex).Level.Elevation;
						var ob1 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[ii]).Z - dsz;
						var ob2 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[jj]).Z - dsz;
						instance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, (ob2 > ob1) ? ob2 : ob1);
						instance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, (ob2 < ob1) ? ob2 : ob1);
					}
				}

				Matrix3x3 matloc;

				if (structuralType == StructuralType.Column)
				{
					// The column frame is always built from the lower end to the upper one, so it
					// agrees with the line direction above.
					matloc = sp.Z <= ep.Z
						  ? GetLocalTransform(sp, ep, fImportObject.FAxSections[SzerkelemAdat.FSzelv1].Szelvenyrec)
						  : GetLocalTransform(ep, sp, fImportObject.FAxSections[SzerkelemAdat.FSzelv1].Szelvenyrec);
				}
				else
				{
					if (line is Line)
					{
						matloc = GetLocalTransform(line.GetEndPoint(0), line.GetEndPoint(1), fImportObject.FAxSections[SzerkelemAdat.FSzelv1].Szelvenyrec);
					}
					else
					{
						// Arc beams reach this point only after their instance exists; the rest of
						// their setup is skipped and the loop goes on with the next member.
						Log.Warning($"Only LINE beams supported, yet! SzerkelemId:{SzerkelemAdat.FSzerkelemId}");
						fImportObject.Form.IncActualProgress();
						continue;
					}
				}

				// Eccentricity is taken from the rib flag (FVanBordaExc) for ribs and from the
				// member flag (FVanRudExc) otherwise. Only the local Z components are used for
				// beams.
				if (((SzerkelemAdat.FBorda == true && SzerkelemAdat.FVanBordaExc == true))
					 || ((SzerkelemAdat.FBorda == false && SzerkelemAdat.FVanRudExc == true)))
				{
					var fexc1 = SzerkelemAdat.FExc1.Z;
					var fexc2 = SzerkelemAdat.FExc2.Z;
					if (structuralType == StructuralType.Beam)
					{
						// Equal end eccentricities become a single Z offset. Different ones become
						// separate start and end offsets, negated when FLokX is not 1.
						if (Math.Abs(fexc1 - fexc2) < 0.00001)
						{
							instance.ElroLia_ModifyParameter(BuiltInParameter.Y_JUSTIFICATION, 0.0);
							instance.ElroLia_ModifyParameter(BuiltInParameter.Z_OFFSET_VALUE, MathUtils.ConvMToFoot(fexc1));
						}
						else
						{
							instance.ElroLia_ModifyParameter(BuiltInParameter.Y_JUSTIFICATION, 1);
							if (SzerkelemAdat.FLokX == 1)
							{
								instance.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(fexc1));
								instance.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(fexc2));
							}
							else
							{
								instance.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-fexc1));
								instance.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-fexc2));
							}
						}
					}
					else
					{
						if (SzerkelemAdat.FBorda == true)
						{
							// A rib column is moved along the normal of its first linked region,
							// or the second when the first id is not positive. If neither region
							// is found, the remaining steps for this member are skipped.
							int regioToUse = SzerkelemAdat.FKapcsRegio1 > 0 ? SzerkelemAdat.FKapcsRegio1 : SzerkelemAdat.FKapcsRegio2;
							if (regioToUse != 0 && fImportObject.FAxRegiok.TryGetValue(regioToUse, out var aggAREgio))
							{
								var dirXX = aggAREgio.FMatrix.dirZ();
								var augNormXYZose = new XYZ(dirXX.x, dirXX.y, dirXX.z);
								var orixGorbe = instance.Location;
								orixGorbe.Move(augNormXYZose.Multiply(MathUtils.ConvMToFoot(fexc1)));
							}
							else
							{
								continue;
							}
						}
						else
						{
							// A non-rib column with equal end eccentricities is moved as a whole.
							// Unequal ones were already applied to sp and ep before the line was
							// built.
							if (SzerkelemAdat.FExc1.IsAlmostEqualTo(SzerkelemAdat.FExc2, 0.00001))
							{
								var vexc1 = new XYZ(MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.X * 1000.0),
														MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.Y * 1000.0),
														MathUtils.ConvMmToFoot(SzerkelemAdat.FExc1.Z * 1000.0));
								geomMatrix.LocToGlob(ref vexc1);
								var orixGorbe = instance.Location;
								orixGorbe.Move(vexc1);
							}
						}
					}
				}

				var ix1Glob = geomMatrix.dirY();
				var kz1Glob = geomMatrix.dirZ();

				// The member's own Y and Z directions are expressed in the local frame, to find
				// how far the cross-section is turned about the axis.
				matloc.GlobToLoc(ref ix1Glob);
				matloc.GlobToLoc(ref kz1Glob);

				// The angle is only derived when both directions have no local x component. Only
				// in that case can a footing be created under the lower end.
				if ((Math.Abs(ix1Glob.x) < 0.00001) && (Math.Abs(kz1Glob.x) < 0.00001))
				{
					var angle = 0.0;
					// Quadrant cases turn ix1Glob's y and z into an angle. For example, (0,1,0)
					// gives 0, (0,0,1) gives π/2, and (0,-1,0) gives π.
					if (ix1Glob.y >= 0.00001 && ix1Glob.z >= 0.00001) angle = Math.Acos(ix1Glob.y);
					if (ix1Glob.y < 0.00001 && ix1Glob.z >= 0.00001) angle = Math.PI - Math.Acos(-ix1Glob.y);
					if (ix1Glob.y < 0.00001 && ix1Glob.z < 0.00001) angle = Math.PI + Math.Acos(-ix1Glob.y);
					if (ix1Glob.y >= 0.00001 && ix1Glob.z < 0.00001) angle = -Math.Acos(ix1Glob.y);

					// The negated angle, in radians, is written only for straight members and only
					// when it is not zero.
					if ((Math.Abs(angle) > 0.00001) && (line is Line) == true)
					{
						instance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, -angle);
					}

					// Ha van talapzat...
					if (SzerkelemAdat.FKellTamaszAla)
						CreateNodalFoundation((sp.Z <= ep.Z ? sp : ep).Divide(MathUtils.ConvMToFoot(1)), false);
				}

				if (structuralType == StructuralType.Column)
				{
					var csuklo1Rec = sp.Z <= ep.Z ? SzerkelemAdat.KezdoCsuklo : SzerkelemAdat.VegCsuklo;
					var csuklo2Rec = sp.Z <= ep.Z ? SzerkelemAdat.VegCsuklo : SzerkelemAdat.KezdoCsuklo;
				}
				else
				{
					var csuklo1Rec = SzerkelemAdat.KezdoCsuklo;
					var csuklo2Rec = SzerkelemAdat.VegCsuklo;
				}

				// Rebar is imported only when the reinforcement tree node exists and is checked.
				var node = fImportObject.FindNodeOfType(BuiltInCategory.OST_PathRein);
				// Without a checked reinforcement node in the tree, this member's rebar import
				// is skipped and the loop goes on with the next member.
				if (node == null || !node.Checked)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}

				// Acél hozzáadása a szerkezeti elemhez
				foreach (var rebar in fImportObject.FAxVasalasok.Where(v => v.ElementType == AxVasalasAdat.eElementType.RETEG && v.ElementID == SzerkelemAdat.FSzerkelemId))
				{
					// Only reinforcement entries of type RETEG that belong to this member's id are
					// imported.
					fImportObject.ImportRebar_InSzerkelem(rebar, true);
				}
				fImportObject.Form.IncActualProgress();
			}
		}

		/// <summary>
		/// Returns the start section's contours scaled from metres to feet. It throws when there
		/// are no loops or any loop is empty, so the sweep methods never get an empty profile.
		/// </summary>
		private CurveArrArray GetStartContours()
		{
			var startContours = fImportObject.FAxSections[fSzerkelem.FSzelv1].ContoursFromSection(null, 0, false, MathUtils.ConvMToFoot(1));
			if (startContours.Size == 0) throw new Exception("Profil START contour missing!");
			for (var i = 0; i < startContours.Size; i++)
			{
				var curveArr = startContours.get_Item(i);
				if (curveArr.Size == 0)
				{
					throw new Exception($"Profil START contour loop is empty! LoopIndex{i} in array:{startContours.Size}");
				}
			}
			return startContours;
		}

		/// <summary>
		/// Same as GetStartContours but for the end section FSzelv2; only blended sweeps need it.
		/// </summary>
		private CurveArrArray GetEndContours()
		{
			var endContours = fImportObject.FAxSections[fSzerkelem.FSzelv2].ContoursFromSection(null, 0, false, MathUtils.ConvMToFoot(1));
			if (endContours.Size == 0) throw new Exception("Profil END contour missing!");
			for (var i = 0; i < endContours.Size; i++)
			{
				var curveArr = endContours.get_Item(i);
				if (curveArr.Size == 0)
				{
					throw new Exception($"Profil END contour loop is empty! LoopIndex{i} in array:{endContours.Size}");
				}
			}
			return endContours;
		}

		/// <summary>
		/// Returns the first element of the given class with exactly the given name. First throws
		/// InvalidOperationException when nothing matches.
		/// </summary>
		private static Element FindElement(Document doc, Type targetType, string targetName)
		{
			return new FilteredElementCollector(doc)
			   .OfClass(targetType)
			   .First<Element>(e => (e.Name.Equals(targetName)));
		}

		/// <summary>
		/// Builds a tapered body by blending the start section profile into the end section profile
		/// along a fixed path. The path is a 3000 mm line along X for beams and a 4000 mm line up Z
		/// for columns.
		/// </summary>
		private SweptBlend CreateBlentSweep(Document doc, bool oszlop)
		{
			var startContours = GetStartContours();
			var endContours = GetEndContours();

			var profile_0 = doc.Application.Create.NewCurveLoopsProfile(startContours);
			var profile_L = doc.Application.Create.NewCurveLoopsProfile(endContours);

			// Az Y tengely mentén állíthatóak be az elemek hossztengelyei
			Curve path;
			Plane sketchPlaneNormal;
			if (!oszlop)
			{
				path = Line.CreateBound(new XYZ(-MathUtils.ConvMmToFoot(1500), 0, 0), new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0));
				sketchPlaneNormal = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
			}
			else
			{
				path = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0, MathUtils.ConvMmToFoot(4000)));
				sketchPlaneNormal = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
			}
			var profilePlane = SketchPlane.Create(doc, sketchPlaneNormal);

			// Unlike CreateSweep, this runs directly in the caller's transaction, with no
			// sub-transaction.
			var sb = doc.FamilyCreate.NewSweptBlend(true, path, profilePlane, profile_0, profile_L);
			Log.Debug($"SweptBlend created as ElementID:{sb.Id}");
			return sb;
		}

		/// <summary>
		/// Builds the member body as a solid sweep of the start section along the same fixed path
		/// as CreateBlentSweep. It delegates to CreateBlentSweep when the start and end sections
		/// differ.
		/// </summary>
		private Element CreateSweep(Document doc, bool oszlop)
		{
			if (fSzerkelem.FSzelv1 != fSzerkelem.FSzelv2)
				return CreateBlentSweep(doc, oszlop);

			var startContours = GetStartContours();

			Plane sketchPlaneNormal;
			var path = new CurveArray();
			if (!oszlop)
			{
				sketchPlaneNormal = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
				path.Append(Line.CreateBound(new XYZ(-MathUtils.ConvMmToFoot(1500), 0, 0), new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0)));
			}
			else
			{
				sketchPlaneNormal = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
				path.Append(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0, MathUtils.ConvMmToFoot(4000))));
			}

			Sweep sweep = null;

			doc.InSubTransaction(delegate (SubTransaction trans)
			{
				var profilePlane = SketchPlane.Create(doc, sketchPlaneNormal);
				var profile = doc.Application.Create.NewCurveLoopsProfile(startContours);

				// Profile loop index 0 and ProfilePlaneLocation.Start place the profile at the
				// start of the path.
				sweep = doc.FamilyCreate.NewSweep(true, path, profilePlane, profile, 0, ProfilePlaneLocation.Start);
				Log.Debug($"Sweep created as ElementID:{sweep.Id}");
			}, $"CreateSweep RegioId:{fRegioAdat?.FRegioId} SzerkelemId:{fSzerkelem?.FSzerkelemId}");

			return sweep;
		}

		/// <summary>
		/// Builds a solid box on the "Ref. Level" sketch plane, centred on the origin. Its sides
		/// a_side by b_side are given in metres, and its thickness in millimetres.
		/// </summary>
		private static Extrusion CreateExtrusion(Document doc, double thickness, double a_side, double b_side)
		{
			var creator = doc.FamilyCreate;

			SketchPlane sPlane = null;
			var sketchArray = new CurveArrArray();
			var sketchSegment = new CurveArray();

			// For example, a_side = b_side = 1.0 gives corners at ±0.5 m, converted to feet,
			// joined into one closed loop.
			XYZ pnt1 = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2.0, -b_side / 2.0, 0));
			XYZ pnt2 = MathUtils.ConvMToFootPoint(new XYZ(a_side / 2.0, -b_side / 2.0, 0));
			XYZ pnt3 = MathUtils.ConvMToFootPoint(new XYZ(a_side / 2.0, b_side / 2.0, 0));
			XYZ pnt4 = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2.0, b_side / 2.0, 0));

			sketchSegment.Append(Line.CreateBound(pnt1, pnt2));
			sketchSegment.Append(Line.CreateBound(pnt2, pnt3));
			sketchSegment.Append(Line.CreateBound(pnt3, pnt4));
			sketchSegment.Append(Line.CreateBound(pnt4, pnt1));
			sketchArray.Append(sketchSegment);
			var thicknessFeet = MathUtils.ConvMmToFoot(thickness);

			// Your Family must have Ref. Level datumplane.
			sPlane = FindElement(doc, typeof(SketchPlane), "Ref. Level") as SketchPlane;

			return creator.NewExtrusion(true, sketchArray, sPlane, thicknessFeet);
		}

		/// <summary>
		/// Returns the sub-type text for a section name, using the integer code that
		/// SzelvenyAlak_To_FoTipus gives for its shape.
		/// </summary>
		private string FindAxisSubType(string Name, eSzelvenyAlak MainType)
		{
			return axissections.GetSubtypeOfName(Name, SzelvenyAlak_To_FoTipus(MainType));
		}

		/// <summary>
		/// Places a default nodal footing, sized from the import's default support parameters, at p
		/// in metres.
		/// </summary>
		internal void CreateNodalFoundation(XYZ p, bool eltolassal = true)
		{
			CreateNodalFoundation(p, fImportObject.FDefSupportParameters.RNodalSupportHeight, fImportObject.FDefSupportParameters.RNodalSupportWidth, eltolassal);
		}

		/// <summary>
		/// Reuses or builds a footing family keyed by its width and places one instance at p, or
		/// height lower when eltolassal is true. p, height and width are in metres.
		/// </summary>
		internal void CreateNodalFoundation(XYZ p, double height, double width, bool eltolassal = true)
		{
			Document doc = fImportObject.FActiveDocument;

			var loc = p.AsFeet();
			// eloc is the point lowered by the footing height. For example, p at z = 0 with height
			// 0.5 gives z = -0.5 m before conversion.
			var eloc = p.Add(new XYZ(0, 0, -height)).AsFeet();

			// Width in millimetres with three decimals; for example, 0.8 m gives "800.000". Group
			// separators and the decimal sign follow the current culture.
			string namebase = $"def_foundation_ Width={width * 1000:N3} mm";
			var collector = new FilteredElementCollector(doc);
			var fams = collector.OfClass(typeof(Family));
			var expectedFamily = fams.Where(fam => (fam as Family)?.Name == namebase).Select(fam => fam as Family).FirstOrDefault();
			if (expectedFamily == null)
			{
				// Init(string) sets the saved file name and clears the current member and region
				// state. Any later member or region call on this instance needs a fresh Init.
				Init(namebase);
				string path = CreateElement_METHOD2(StructuralType.Footing, loc, eloc, out bool _, out string _);
				doc.LoadFamily(path, out expectedFamily);
			}

			if (expectedFamily == null) return;

			var symbol = expectedFamily.Document.GetElement(expectedFamily.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
			if (symbol != null)
			{
				if (symbol.IsActive == false)
					symbol.Activate();

				// The footing is placed without a level; eltolassal chooses between the lowered
				// point and the given point.
				var inst = doc.Create.NewFamilyInstance(eltolassal ? eloc : loc, symbol, StructuralType.Footing);
			}
			else
			{
				Log.Warning("Missing family symbol:" + namebase);
			}
		}

		/// <summary>
		/// Maps section shapes to integer type codes stored in the AxisSectionType parameter and
		/// used for the sub-type lookup. Any shape not listed returns -1.
		/// </summary>
		private static int SzelvenyAlak_To_FoTipus(eSzelvenyAlak MainType)
		{
			switch (MainType)
			{
				case eSzelvenyAlak.SzAlakEgyedi: return 29;
				case eSzelvenyAlak.SzAlakI: return 0;
				case eSzelvenyAlak.SzAlakU: return 1;
				case eSzelvenyAlak.SzAlakL: return 2;
				case eSzelvenyAlak.SzAlakGyuru: return 3;
				case eSzelvenyAlak.SzAlakKor: return 4;
				case eSzelvenyAlak.SzAlakTeglalap: return 5;
				case eSzelvenyAlak.SzAlakC: return 6;
				case eSzelvenyAlak.SzAlakZ: return 7;
				case eSzelvenyAlak.SzAlakS: return 8;
				case eSzelvenyAlak.SzAlakJ: return 9;
				case eSzelvenyAlak.SzAlakT: return 10;
				case eSzelvenyAlak.SzAlakZart: return 11;
				case eSzelvenyAlak.SzAlak2L: return 12;
				case eSzelvenyAlak.SzAlakKiekeltI: return 15;
				case eSzelvenyAlak.SzAlak2UOpened: return 18;
				case eSzelvenyAlak.SzAlak2UClosed: return 19;
				default: return -1;
			}
		}

		/// <summary>
		/// Adds type parameters describing the section or sections to a family document. It has to
		/// run inside an open transaction on that document, as it does inside CreateElementFamily.
		/// </summary>
		private void CreateDimensions(Document doc, int szelv1, int szelv2)
		{
			if (szelv1 == szelv2)
			{
				// SectionParams fills adatszelv with values in metres, matched by index to the
				// returned names. When it returns null, no parameters are added at all.
				var adatszelv = new double[0];
				var paramsNamesArray = fImportObject.FAxSections[szelv1].SectionParams(ref adatszelv);
				if (paramsNamesArray == null) return;

				// Paraméterlista definiálása
				var paramlist = doc.FamilyManager.AddParameter("AxisParamsList", GroupTypeId.Text,
					SpecTypeId.String.Text, true);

				// Stores the parameter names as one comma-joined list, for example "h,b,tw".
				doc.FamilyManager.Set(paramlist, String.Join(",", paramsNamesArray));

				// Importált szelvény annotációs paraméter
				var impFromAxis = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General,
					SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(impFromAxis, 1);

				var axSecName = doc.FamilyManager.AddParameter("AxisSectionName", GroupTypeId.Text,
					SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axSecName, fImportObject.FAxSections[szelv1].Name);

				var axsectype = doc.FamilyManager.AddParameter("AxisSectionType", GroupTypeId.General,
				   SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(axsectype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

				var axsectypestr = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);

				var axsectypesub = doc.FamilyManager.AddParameter("AxisSectionSubType", GroupTypeId.General,
				   SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axsectypesub, axsectypestr);

				var i = 0;
				// One length parameter per section value, converted from metres to feet. adatszelv
				// must hold at least as many values as there are names.
				foreach (var fp in paramsNamesArray.Select(paramnev =>
					doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(adatszelv[i]));
					i++;
				}
			}
			else
			{
				//Talás esetén...
				var adatszelv = new double[0];
				// Tapered members get two sets of parameters with suffixes _1 and _2, while
				// ImportedFromAxis and TaperingElement are added only once. For example, "h"
				// becomes "h_1" and "h_2".
				var paramsNamesArray = fImportObject.FAxSections[szelv1].SectionParams(ref adatszelv);
				if (paramsNamesArray == null) return;

				for (int ii = 0; ii < paramsNamesArray.Length; ii++)
				{
					paramsNamesArray[ii] = paramsNamesArray[ii] + "_1";
				}

				// Paraméterlista definiálása
				var paramlist = doc.FamilyManager.AddParameter("AxisParamsList_1", GroupTypeId.Text,
					SpecTypeId.String.Text, true);

				doc.FamilyManager.Set(paramlist, String.Join(",", paramsNamesArray));

				var impFromAxis = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General,
					SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(impFromAxis, 1);

				var tatszam = doc.FamilyManager.AddParameter("TaperingElement", GroupTypeId.General,
					SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(tatszam, 1);

				var axSecName = doc.FamilyManager.AddParameter("AxisSectionName_1", GroupTypeId.Text,
					SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axSecName, fImportObject.FAxSections[szelv1].Name);

				var axsectype = doc.FamilyManager.AddParameter("AxisSectionType_1", GroupTypeId.General,
				   SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(axsectype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

				var axsectypestr = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);

				var axsectypesub = doc.FamilyManager.AddParameter("AxisSectionSubType_1", GroupTypeId.General,
				   SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axsectypesub, axsectypestr);

				var i = 0;
				foreach (var fp in paramsNamesArray.Select(paramnev =>
					doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(adatszelv[i]));
					i++;
				}

				adatszelv = new double[0];
				paramsNamesArray = fImportObject.FAxSections[szelv2].SectionParams(ref adatszelv);
				// If the end section yields no names, only the start section's parameters end up
				// in the family.
				if (paramsNamesArray == null) return;
				for (int ii = 0; ii < paramsNamesArray.Length; ii++)
				{
					paramsNamesArray[ii] = paramsNamesArray[ii] + "_2";
				}

				// Paraméterlista definiálása
				paramlist = doc.FamilyManager.AddParameter("AxisParamsList_2", GroupTypeId.Text,
					SpecTypeId.String.Text, true);

				doc.FamilyManager.Set(paramlist, String.Join(",", paramsNamesArray));

				axSecName = doc.FamilyManager.AddParameter("AxisSectionName_2", GroupTypeId.Text,
					SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axSecName, fImportObject.FAxSections[szelv2].Name);

				axsectype = doc.FamilyManager.AddParameter("AxisSectionType_2", GroupTypeId.General,
				   SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(axsectype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus));

				axsectypestr = FindAxisSubType(fImportObject.FAxSections[szelv2].Name, fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus);

				axsectypesub = doc.FamilyManager.AddParameter("AxisSectionSubType_2", GroupTypeId.General,
				   SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(axsectypesub, axsectypestr);

				i = 0;
				foreach (var fp in paramsNamesArray.Select(paramnev =>
					doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(adatszelv[i]));
					i++;
				}
			}
		}
	}
}
