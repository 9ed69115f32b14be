/*
 * Builds Revit family files for imported linear members, nodal footings and region walls, then
 * places and configures instances of them in the active document. An Init overload first chooses
 * the current source (a SzerkelemAdat, an AxRegioAdat or a bare name) and derives the file-safe
 * family name that the family builders save under. The constructor with First set copies the .rft
 * templates into a temp folder, and the builders read their templates from there.
 * CreateElement_METHOD1/METHOD2 return an .rfa path, either generated from section contours or
 * taken from a prototype. CreateAndInsertLineartItem later loads a family by that path and places
 * one instance per matching member, with its analytical member, levels, offsets, rotation,
 * releases and rebar. CreateNodalFoundation re-initializes the same object with a name, so it
 * replaces the shared source and name state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using RevitApiDLL.SectionAnalysis.Models;
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using static RevitApiDLL.SzerkelemSzotar;

namespace RevitApiDLL
{
	/// <summary>
	/// Keeps one source at a time: each Init overload replaces the fields that the previous one
	/// set, so callers must call Init again before creating the next member's family.
	/// </summary>
	class FamilyInstanceCreator
	{
		protected readonly Logger Log = Logger.GetChannel("FamilyInstanceCreator", eLogLevel.Debug);

		/// <summary>
		/// Templates are read with the .rft extension; generated and prototype families use .rfa.
		/// </summary>
		private const string c_Family_Template_Ext = ".rft";
		private const string c_Rfa_Ext = ".rfa";

		/// <summary>
		/// The column, beam and footing templates here are the ones CopyTemplates places in _path,
		/// where CreateElementFamily opens them.
		/// </summary>
		private const string c_Family_Template_Name_Wall = "wall_2025";
		private const string c_Family_Template_Name_Column = "col_2025";
		private const string c_Family_Template_Name_Beam = "beam_2025";
		private const string c_Family_Template_Name_Found = "found_2025";

		/// <summary>
		/// Each prototype has a beam and a column variant; GetPreconstructedFamilyType picks the
		/// suffixed ones by testing the section's radius fields against zero, or Rr1 against Rt,
		/// with a 0.00001 tolerance.
		/// </summary>
		private const string c_Family_Template_Name_Column_Pre_Rect = "rect_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_Rect = "rect_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_I = "I_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_I = "I_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_I_R0 = "I_col_r0_2025";
		private const string c_Family_Template_Name_Beam_Pre_I_R0 = "I_beam_r0_2025";
		private const string c_Family_Template_Name_Column_Pre_Pipe = "Pipe_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_Pipe = "Pipe_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_L = "L_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_L = "L_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_L_Ri0 = "L_col_ri0_2025";
		private const string c_Family_Template_Name_Beam_Pre_L_Ri0 = "L_beam_ri0_2025";
		private const string c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2025";
		private const string c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2025";
		private const string c_Family_Template_Name_Column_Pre_L_Ro0 = "L_col_ro0_2025";
		private const string c_Family_Template_Name_Beam_Pre_L_Ro0 = "L_beam_ro0_2025";
		private const string c_Family_Template_Name_Column_Pre_O = "O_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_O = "O_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_Rhss = "RHSS_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_Rhss = "RHSS_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_Rhss_R0 = "RHSS_col_r0_2025";
		private const string c_Family_Template_Name_Beam_Pre_Rhss_R0 = "RHSS_beam_r0_2025";
		private const string c_Family_Template_Name_Column_Pre_Rhss_REQT = "RHSS_col_reqt_2025";
		private const string c_Family_Template_Name_Beam_Pre_Rhss_REQT = "RHSS_beam_reqt_2025";
		private const string c_Family_Template_Name_Column_Pre_T = "T_col_2025";
		private const string c_Family_Template_Name_Beam_Pre_T = "T_beam_2025";
		private const string c_Family_Template_Name_Column_Pre_T_R0 = "T_col_r0_2025";
		private const string c_Family_Template_Name_Beam_Pre_T_R0 = "T_beam_r0_2025";


		/// <summary>
		/// After any Init call at most one of fSzerkelem and fRegioAdat is non-null;
		/// CreateElement_METHOD1/2 take the wall route only when fRegioAdat is set.
		/// </summary>
		private SzerkelemAdat fSzerkelem = null;
		private AxRegioAdat fRegioAdat = null;
		/// <summary>
		/// Copied .rft templates live in this subfolder of the temp directory, while generated .rfa
		/// files are saved directly in the temp directory.
		/// </summary>
		readonly string _path = Path.Combine(Path.GetTempPath(), "ElroLia_Revit_Export");
		/// <summary>
		/// Base file name of the next generated family; it stays "Element" until an Init call
		/// replaces it.
		/// </summary>
		string _family_name = "Element";

		ImportFromAxis fImportObject;

		// Don't strip extra filename chars, these are all valid in ElroLia
		char[] invalidPathChars;

		AxisSections axissections;

		/// <summary>
		/// Names the family after the member's start section, or start and end sections joined by
		/// "_" for a tapered member, e.g. sections "A1" and "B2" give "A1_B2". invalidPathChars is
		/// filled by the constructor, which the chained constructor runs before calling this.
		/// </summary>
		public void Init(SzerkelemAdat szerkelem)
		{
			fSzerkelem = szerkelem;
			fRegioAdat = null;
			if( (fSzerkelem.FSzelv1 == fSzerkelem.FSzelv2 ))
            {
				_family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name;
            }
            else
            {
				_family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name + "_" + fImportObject.FAxSections[fSzerkelem.FSzelv2].Name;

			}
			// Each character listed in invalidPathChars becomes '_', e.g. "A/B*C" turns into
			// "A_B_C".
			foreach (char invalidChar in invalidPathChars)
			{
				_family_name = _family_name.Replace(invalidChar, '_');
			}
		}

		/// <summary>
		/// On success sets fileName to a beam prototype when tipus is Beam and to a column
		/// prototype for any other type, all in Templates\Prototypes next to the executing
		/// assembly; on false fileName is left as it was.
		/// </summary>
		private static bool GetPreconstructedFamilyType(RSzelvenyRec szelvenyRec, StructuralType tipus, ref string fileName)
		{
			var alak = szelvenyRec.RTipus;
			bool komputeres_ellenorzes_test = true;
			// A false result makes CreateElement_METHOD2 generate the geometry through
			// CreateElementFamily instead of using a prototype.
			if (komputeres_ellenorzes_test || alak == eSzelvenyAlak.SzAlakEgyedi)
			{
				return false;
			}
			var TemplateDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Templates\\Prototypes");
			switch (alak)
			{
				case eSzelvenyAlak.SzAlakTeglalap:
					fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_Rect}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_Rect}{c_Rfa_Ext}");
					return true;
				case eSzelvenyAlak.SzAlakI:
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_I_R0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_I_R0}{c_Rfa_Ext}");
					}
					else
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_I}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_I}{c_Rfa_Ext}");
					}
					return true;
				case eSzelvenyAlak.SzAlakT:
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_T_R0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_T_R0}{c_Rfa_Ext}");
					}
					else
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_T}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_T}{c_Rfa_Ext}");
					}
					return true;
				case eSzelvenyAlak.SzAlakZart:
					// The Rr1 = Rt test runs before the zero-radius test, so a section with Rr1 =
					// Rt = 0 gets the reqt prototype, not the r0 one.
					if (Math.Abs(szelvenyRec.Rr1 - szelvenyRec.Rt) < 0.00001)
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_Rhss_REQT}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_Rhss_REQT}{c_Rfa_Ext}");
					}
					else if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_Rhss_R0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_Rhss_R0}{c_Rfa_Ext}");
					}
					else
					{
						fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_Rhss}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_Rhss}{c_Rfa_Ext}");
					}
					return true;
				case eSzelvenyAlak.SzAlakKor:
					fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_O}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_O}{c_Rfa_Ext}");
					return true;
				case eSzelvenyAlak.SzAlakL:
					// Four L variants: Rr1 and Rr2 both zero give ri0_ro0, only Rr1 zero gives
					// ro0, only Rr2 zero gives ri0, and neither zero gives the plain L prototype.
					if (Math.Abs(szelvenyRec.Rr1) < 0.00001)
					{
						if (Math.Abs(szelvenyRec.Rr2) < 0.00001)
						{
							fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_L_Ri0_Ro0}{c_Rfa_Ext}");
						}
						else
						{
							fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_L_Ro0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_L_Ro0}{c_Rfa_Ext}");
						}
					}
					else
					{
						if (Math.Abs(szelvenyRec.Rr2) < 0.00001)
						{
							fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_L_Ri0}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_L_Ri0}{c_Rfa_Ext}");
						}
						else
						{
							fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_L}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_L}{c_Rfa_Ext}");
						}
					}
					return true;
				case eSzelvenyAlak.SzAlakGyuru:
					fileName = tipus == StructuralType.Beam ? Path.Combine(TemplateDir, $"{c_Family_Template_Name_Beam_Pre_Pipe}{c_Rfa_Ext}") : Path.Combine(TemplateDir, $"{c_Family_Template_Name_Column_Pre_Pipe}{c_Rfa_Ext}");
					return true;
			}
			// Shapes without a case (U, C, Z and the others) have no prototype.
			return false;
		}

		/// <summary>
		/// A region's family is named from its id, e.g. FRegioId 12 gives "Region_12".
		/// </summary>
		public void Init(AxRegioAdat regioAdat)
		{
			fRegioAdat = regioAdat;
			fSzerkelem = null;
			_family_name = "Region_"+ fRegioAdat.FRegioId.ToString();
			foreach (char invalidChar in invalidPathChars)
			{
				_family_name = _family_name.Replace(invalidChar, '_');
			}
		}

		/// <summary>
		/// Clears both sources so the next family is built from the name alone;
		/// CreateNodalFoundation uses this for footings, where fSzerkelem stays null.
		/// </summary>
		public void Init(string name)
		{
			fSzerkelem = null;
			fRegioAdat = null;
			_family_name = name;
			foreach (char invalidChar in invalidPathChars)
			{
				_family_name = _family_name.Replace(invalidChar, '_');
			}
		}

		/// <summary>
		/// Compares the MD5 digests of two files; both files must exist, since File.OpenRead throws
		/// otherwise.
		/// </summary>
		private static bool FilesAreEqual(string fileA, string fileB)
		{
			byte[] hashA;
			byte[] hashB;
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = File.OpenRead(fileA))
			{
				hashA = md5.ComputeHash(stream);
			}
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = File.OpenRead(fileB))
			{
				hashB = md5.ComputeHash(stream);
			}
			if (hashA.Length != hashB.Length)
			{
				return false;
			}
			// True only when no index holds differing bytes in the two digests.
			return !hashA.Where((t, i) => t != hashB[i]).Any();
		}

		/// <summary>
		/// Copies the column, beam and footing templates from the Templates folder beside the
		/// assembly into _path; a copy is made only when the target is missing or its content
		/// differs, and it overwrites the old file.
		/// </summary>
		private void CopyTemplates()
		{
			string templateDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Templates";
			if (!Directory.Exists(_path))
			{
				Directory.CreateDirectory(_path);
			}
			foreach (string templateName in new[] { c_Family_Template_Name_Column, c_Family_Template_Name_Beam, c_Family_Template_Name_Found })
			{
				string target_fullPath = Path.Combine(_path, $"{templateName}{c_Family_Template_Ext}");
				string source_fullPath = Path.Combine(templateDir, $"{templateName}{c_Family_Template_Ext}");
				// The || short-circuits, so FilesAreEqual is called only when the target already
				// exists.
				if (!File.Exists(target_fullPath) || !FilesAreEqual(target_fullPath, source_fullPath))
				{
					File.Copy(source_fullPath, target_fullPath, true);
				}
			}
		}

		/// <summary>
		/// Only an instance created with First set prepares the temp template folder; instances
		/// built with false rely on an earlier one having done so.
		/// </summary>
		public FamilyInstanceCreator( ImportFromAxis importobject, bool First )
		{ 
			fImportObject = importobject;

			if( First )
			{
				if (!Directory.Exists(_path))
				{
					Directory.CreateDirectory(_path);
				}

				CopyTemplates();
			}

			invalidPathChars = Path.GetInvalidPathChars();
			// Grows the list by two slots for '*' and '/', a wildcard and a directory separator,
			// so that both are also replaced in family names.
			Array.Resize(ref invalidPathChars, invalidPathChars.Length + 2);
			invalidPathChars[invalidPathChars.Length - 2] = '*';
			invalidPathChars[invalidPathChars.Length - 1] = '/';

			axissections = new AxisSections();
		}

		/// <summary>
		/// Runs the main constructor without copying templates, so invalidPathChars exists before
		/// Init sanitizes the name.
		/// </summary>
		public FamilyInstanceCreator(SzerkelemAdat szerkelem, ImportFromAxis importobject) : this(importobject, false)
		{
			Init(szerkelem);
		}

		/// <summary>
		/// Creates a model line on a sketch plane through q with the given normal; p and q must lie
		/// in that plane for NewModelCurve to accept the line.
		/// </summary>
		private static ModelCurve MakeLine(Document doc, XYZ p, XYZ q, XYZ norm)
		{
			Line line = Line.CreateBound(p, q);
			Plane plane = Plane.CreateByNormalAndOrigin(norm, q);
			SketchPlane sk = SketchPlane.Create(doc, plane);
			return doc.FamilyCreate.NewModelCurve(line, sk);

		}

		[Obsolete("Nincs tesztelve")]
		string CreateElementForWall()
		{
			// The method also carries an Obsolete attribute; this warning goes to the log each
			// time it runs.
			Log.Warning("CreateElementForWall method should not be used");

			string wall_source_fullPath = Path.Combine(_path, $"{c_Family_Template_Name_Wall}{c_Family_Template_Ext}");

			Document fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(wall_source_fullPath);

			// The region's global contours are scaled from metres to feet before use.
			CurveArrArray crv_arr = fRegioAdat.FGlobContours.Multiply(1d.ConvMToFoot(), true) as CurveArrArray;
			// With no contour loops no family is saved and an empty path is returned.
			if (crv_arr == null || crv_arr.Size == 0)
			{
				return "";
			}

			fdoc.InTransaction(doc =>
			{
				ReferenceArray refs = new ReferenceArray();

				// Only the first loop becomes the form's profile, one model line per curve, and
				// their references feed the extrusion.
				CurveArray crvs = crv_arr.get_Item(0);
				int n = crvs.Size;
				Vector3 vz = fRegioAdat.FMatrix.dirZ();
				XYZ norm = new XYZ(vz.x, vz.y, vz.z);
				double th = fRegioAdat.FVastagsag.ConvMToFoot();
				for (int i = 0; i < n; i++)
				{
					XYZ p = crvs.get_Item(i).GetEndPoint(0);
					XYZ q = crvs.get_Item(i).GetEndPoint(1);

					var mc = MakeLine(fdoc, p, q, norm);

					refs.Append(mc.GeometryCurve.Reference);
				}

				// The solid form is extruded along the region's Z direction by its thickness, e.g.
				// FVastagsag 0.3 m gives about 0.984 ft.
				fdoc.FamilyCreate.NewExtrusionForm(true, refs, norm.Multiply(th));
			}, "Create Mass Wall", new WarningSwallower());

			// The wall family is saved as <temp>\<_family_name>.rfa, overwriting any earlier file,
			// and the family document is closed without saving again.
			string path = Path.Combine(Path.GetTempPath(), _family_name + c_Rfa_Ext);
			fdoc.SaveAs(path, new SaveAsOptions() { OverwriteExistingFile = true });
			fdoc.Close(false);

			return path;
		}

		/// <summary>
		/// Opens a new family document from the copied template that matches the structural type
		/// (any other type returns ""), builds its solid in one transaction and saves it as
		/// &lt;temp&gt;\&lt;_family_name&gt;&lt;suffix&gt;.rfa. Linear members get "_col" or
		/// "_beam" as suffix, footings none, e.g. "A1" as a column gives "A1_col.rfa".
		/// </summary>
		string CreateElementFamily(StructuralType structuralType, XYZ startPoint, XYZ endPoint)
		{
			var source_fullPath = "";
			var alaptest = false;
			switch (structuralType)
			{
				case StructuralType.Column:
					source_fullPath = Path.Combine(_path, $"{c_Family_Template_Name_Column}{c_Family_Template_Ext}");
					break;
				case StructuralType.Beam:
					source_fullPath = Path.Combine(_path, $"{c_Family_Template_Name_Beam}{c_Family_Template_Ext}");
					break;
				case StructuralType.Footing:
					source_fullPath = Path.Combine(_path, $"{c_Family_Template_Name_Found}{c_Family_Template_Ext}");
					// alaptest marks the footing case, in which fSzerkelem can be null after
					// Init(string).
					alaptest = true;
					break;
				default:
					return "";
			}

			using (Document fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(source_fullPath))
			{
				if (structuralType == StructuralType.Footing)
				{
					Log.Info($"Create structural footing element" +
						$" RegioId:{fRegioAdat?.FRegioId}");
				}
				else
				{
					Log.Info($"Create structural linear element" +
						$" SzerkelemId:{fSzerkelem?.FSzerkelemId}");
				}

				var tipstr = "";
				fdoc.InTransaction(doc =>
				{
					Element blendedform = null;
					// alaptest is tested first so that fSzerkelem is not read for footings;
					// straight and non-straight linear members end up with the same fixed-length
					// sweep.
					if (alaptest || fSzerkelem.FVonalGeomRec.RVonalGeomTip == SectionAnalysis.Models.eVonalGeomTip.VgtEgyenes)
					{
						if (!alaptest)
						{
							blendedform = CreateSweep(fdoc, (structuralType == Autodesk.Revit.DB.Structure.StructuralType.Column) ? true : false);
							tipstr = structuralType == Autodesk.Revit.DB.Structure.StructuralType.Column ? "_col" : "_beam";
						}
						else
						{
							// The height is multiplied by 1000 because CreateExtrusion reads its
							// thickness in millimetres, while it reads both sides in metres.
							blendedform = CreateExtrusion(fdoc,
									fImportObject.FDefSupportParameters.RNodalSupportHeight * 1000,
									fImportObject.FDefSupportParameters.RNodalSupportWidth,
									fImportObject.FDefSupportParameters.RNodalSupportWidth);
						}
					}
					else
					{
						blendedform = CreateSweep(fdoc, (structuralType == Autodesk.Revit.DB.Structure.StructuralType.Column) ? true : false);
						tipstr = structuralType == Autodesk.Revit.DB.Structure.StructuralType.Column ? "_col" : "_beam";
					}
					if (!alaptest)
					{
						// Section metadata and dimension parameters are added only to linear
						// member families, which always have a fSzerkelem.
						CreateDimensions(fdoc, fSzerkelem.FSzelv1, fSzerkelem.FSzelv2);
					}
				},
				"Create structural linear element" +
				$" SzerkelemId:{fSzerkelem?.FSzerkelemId}");

				string path = Path.Combine(Path.GetTempPath(), _family_name + tipstr + c_Rfa_Ext);
				Log.Debug("Save NewFamilyDocument: " + path);
				// Overwrites any earlier family of the same name; Close(false) discards the
				// in-memory document after the save.
				fdoc.SaveAs(path, new SaveAsOptions() { OverwriteExistingFile = true });
				fdoc.Close(false);

				return path;
				}

		}

		/// <summary>
		/// Sends regions with NonStructural type to the wall builder and everything else to the
		/// generated family; symbolName is always returned empty.
		/// </summary>
		public string CreateElement_METHOD1(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out string symbolName)
		{
			symbolName = "";
			if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
			{
				return CreateElementForWall();
			}
			else
			{
				return CreateElementFamily(structuralType, StartPoint, EndPoint);
			}
		}

		/// <summary>
		/// Like METHOD1, except that beams and columns with a prototype return the prototype path
		/// with preFab set, and symbolName receives the name of that family's first symbol.
		/// </summary>
		public string CreateElement_METHOD2(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out bool preFab, out string symbolName)
		{
			symbolName = "";
			preFab = false;
			if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
			{
				return CreateElementForWall();
			}
			string filename = "";
			// fSzerkelem must be set here because its start section is read; footings never reach
			// the prototype lookup since the type test fails first.
			if ((structuralType == StructuralType.Beam || structuralType == StructuralType.Column) && GetPreconstructedFamilyType(fImportObject.FAxSections[fSzerkelem.FSzelv1].Szelvenyrec, structuralType, ref filename))
			{
				symbolName = "";
				// A loaded family matches when its name equals the prototype's file name without
				// extension, e.g. ".../rect_beam_2025.rfa" matches "rect_beam_2025".
				Family newFamily = fImportObject.Families
							.Where(fam => (fam as Family).Name == System.IO.Path.GetFileNameWithoutExtension(filename))
							.Select(fam => fam as Family)
							.FirstOrDefault();
				// A prototype not yet in the project is loaded into the active document.
				if (newFamily == null)
				{
					fImportObject.FActiveDocument.LoadFamily(filename, out newFamily);
				}
				if (newFamily != null) {
					var symplist = newFamily.GetFamilySymbolIds();
					if (symplist.Count > 0)
					{
						if ((newFamily.Document.GetElement(symplist.First()) as FamilySymbol) is var symbol && symbol != null)
						{
							symbolName = symbol.Name;
						}
					}
				}
				// preFab is set whether or not a family was found; in that case symbolName stays
				// "".
				preFab = true;
				return filename;
            }
            return CreateElementFamily(structuralType, StartPoint, EndPoint);
		}

		/// <summary>
		/// Builds a member frame whose first axis runs from sp to ep; the other two axes are passed
		/// in an order that depends on whether Rw1T is at least Rw2T, e.g. Rw1T 0.2 and Rw2T 0.1
		/// take the first branch, 0.1 and 0.2 the second.
		/// </summary>
		private static Matrix3x3 GetLocalTransform(XYZ sp, XYZ ep, RSzelvenyRec szelveny)
		{

			XYZ dir = ep.Subtract(sp).Normalize();
			Vector3 vz = new Vector3() { x = dir.X, y = dir.Y, z = dir.Z };
			// Columns pass their lower end first, so a plumb column reaches this branch with
			// direction +Z and uses the global X and Y axes.
			if (Math.Abs(vz.z - 1.0) < 0.00001)
			{
				if(Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 0.00001 || szelveny.Rw1T > szelveny.Rw2T)
				{
					Vector3 vy = new Vector3() {x=0, y=1, z=0};
					Vector3 vx = new Vector3() { x = 1, y = 0, z = 0 };
					return new Matrix3x3(vz, vx, vy);
				}
				else
				{ 
					Vector3 vy = new Vector3() { x = 0, y = 1, z = 0 };
					Vector3 vx = new Vector3() { x = -1, y = 0, z = 0 };
					return new Matrix3x3(vz, vy, vx);
				}
			}
			else
			{
				// For any other direction the second axis comes from global Z via ProjectToPlaneN,
				// normalized, and the third from a cross product whose operand order flips its
				// sign between the two branches.
				Vector3 wy = new Vector3() { x = 0, y = 0, z = 1 };
				Vector3 vy = wy.ProjectToPlaneN(vz);
				vy.Normalize();
				if (Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < 0.00001 || szelveny.Rw1T > szelveny.Rw2T)
				{
					Vector3 vx = vy;
					Vector3 ux = vx.Cross(vz);
					return new Matrix3x3(vz, ux, vx);
				}
				else
				{
					Vector3 vx = vy;
					Vector3 ux = vz.Cross(vx);
					return new Matrix3x3(vz, vx, ux);
				}
			}
		}

		/// <summary>
		/// Searches every FamilySymbol in the active document, whatever its family, for an exact
		/// name match; the first match is written to symbol and true is returned, otherwise symbol
		/// is left unchanged.
		/// </summary>
		private bool VanIlyenNevuSymbol(string nev, ref FamilySymbol symbol )
		{
			var symbols = new FilteredElementCollector(fImportObject.FActiveDocument).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
			IEnumerable<FamilySymbol> niceSymbols = from symbq in symbols where symbq.Name == nev select symbq;
			foreach (FamilySymbol symb in niceSymbols)
			{
				symbol = symb;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Places every member whose FamilyFileName equals adatValue.FileName and whose FIsColumn
		/// matches the requested type, using one family loaded from that file. For each member it
		/// builds a physical instance and an associated AnalyticalMember, then sets material,
		/// levels, offsets, rotation, end releases and rebar.
		/// </summary>
		internal void CreateAndInsertLineartItem(StructuralType structuralType, RKey adatKey, RValue adatValue)
		{
			var szerkelemek = fImportObject.FAxSzerkelemek.Values.Where(szerkelemAdat =>
							szerkelemAdat.FamilyFileName == adatValue.FileName
							&& ((szerkelemAdat.FIsColumn && structuralType == StructuralType.Column) || (!szerkelemAdat.FIsColumn && structuralType == StructuralType.Beam))
							).ToList();
			// No matching member means nothing to place, so the family is not even loaded.
			if (szerkelemek.Count == 0)
			{
				Log.Warning($"Missing {structuralType} Instance for {adatKey} Family.");
				return;
			}
			// A family already in the project is found by its file name without extension before
			// any loading is tried.
			Family newFamily = fImportObject.Families
						.Where(fam => (fam as Family).Name == System.IO.Path.GetFileNameWithoutExtension(adatValue.FileName))
						.Select(fam => fam as Family)
						.FirstOrDefault();
			if (newFamily == null)
			{
				Log.Debug($"Load Family for {adatKey} from: {adatValue.FileName}");
				fImportObject.FActiveDocument.LoadFamily(adatValue.FileName, out newFamily);
			}
			if (newFamily == null)
			{
				Log.Warning($"Missing Family for {adatKey} ");
				return;
			}
			// The family's section shape comes from the first member's start section type and is
			// shared by all members placed from it.
			newFamily.StructuralSectionShape = ImportFromAxis.SzelvenyAlak_To_StructuralSectionShape(
					fImportObject.FAxSections[szerkelemek.FirstOrDefault().FSzelv1].Szelvenyrec.RTipus);
			// The family's first symbol is activated, because Revit places instances only of
			// active symbols.
			FamilySymbol newFamilySymbol = newFamily.Document.GetElement(newFamily.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
			if (newFamilySymbol != null)
			{
				if (!newFamilySymbol.IsActive)
				{
					newFamilySymbol.Activate();
				}
			}
			else
			{
				Log.Warning($"Missing FamilySymbol for {adatKey} ");
				return;
			}
			foreach (var szerkelemAdat in szerkelemek)
			{
				if (szerkelemAdat.Skipped)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}
				// A member that already has a Representation was placed earlier, so repeated calls
				// don't create duplicates.
				if( szerkelemAdat.Representation != null)
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}
				// Only arc and straight geometry can be placed; other kinds are skipped.
				if (szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtIv &&
					szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtEgyenes )
				{
					fImportObject.Form.IncActualProgress();
					continue;
				}

				Log.Info($"CreateAndInsertLineartItem SzerkelemId:{szerkelemAdat.FSzerkelemId}");
				if (adatValue.PreFabricated)
				{
					// Each start/end section pair gets its own symbol, e.g. base "rect_beam" with
					// sections 3 and 7 gives "rect_beam_3_7"; an existing symbol of that name is
					// reused.
					var newName = adatValue.SymbolBaseName + "_" + szerkelemAdat.FSzelv1.ToString() + "_" + szerkelemAdat.FSzelv2.ToString();
					if (!VanIlyenNevuSymbol(newName, ref newFamilySymbol))
					{
						// newFamilySymbol is not reset between members, so the duplicate is made
						// from the symbol that the previous member ended with.
						newFamilySymbol = newFamilySymbol.Duplicate(newName) as FamilySymbol;
					}
					if (!newFamilySymbol.IsActive)
					{
						newFamilySymbol.Activate();
					}
					// The prototype supplies (parameter name, value in metres) pairs; each value
					// goes, in feet, to the first symbol parameter of that name, and names the
					// symbol lacks are skipped.
					var prot = new SzelvenyPrototipusbol(
						fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec,
						fImportObject.FAxSections[szerkelemAdat.FSzelv2].Szelvenyrec, structuralType == StructuralType.Column);
					var erteklist = prot.SzelvenyParameterek();
					if (erteklist != null)
					{
						foreach (var elem in erteklist)
						{
							var pars = newFamilySymbol.GetParameters(elem.Item1);
							if (pars.Any())
							{
								pars[0].Set(elem.Item2.ConvMToFoot());
							}
						}
					}
				}
					AxMaterial axMat = fImportObject.FAxMaterials[szerkelemAdat.FAnyagSz];
				int r1 = szerkelemAdat.FVonalGeomRec.R1;
				int r2 = szerkelemAdat.FVonalGeomRec.R2;
				// End points come from the vertex table through R1 and R2 and are converted from
				// metres to feet.
				XYZ sp = fImportObject.FVertices[r1].ConvMToFootPoint();
				XYZ ep = fImportObject.FVertices[r2].ConvMToFootPoint();

				FamilyInstance newInstance = null;
				Curve newLine = null;
				AnalyticalMember newMember = null;
				// The member's own frame, used below to turn local eccentricities into global
				// offsets and for the rotation check.
				Matrix3x3 globalmatrix = szerkelemAdat.FMatrix;
				switch (szerkelemAdat.FVonalGeomRec.RVonalGeomTip)
				{
					case eVonalGeomTip.VgtEgyenes:
						if (structuralType == StructuralType.Column)
						{
							// Eccentricities are stored in metres: times 1000 gives millimetres,
							// then feet, e.g. 0.05 m becomes 50 mm, about 0.164 ft, before
							// LocToGlob turns it into a global offset.
							if (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc && !szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2))
							{
								// ha a két excentricitás más, akkor beillesztéssel kell rá kompenzálni ott
								XYZ exc1 = new XYZ((szerkelemAdat.FExc1.X * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc1.Y * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc1.Z * 1000).ConvMmToFoot());
								XYZ exc2 = new XYZ((szerkelemAdat.FExc2.X * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc2.Y * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc2.Z * 1000).ConvMmToFoot());
								globalmatrix.LocToGlob(ref exc1);
								globalmatrix.LocToGlob(ref exc2);
								sp = sp.Add(exc1);
								ep = ep.Add(exc2);
							}
							// Column lines always run from the lower to the higher end; beams keep
							// the sp→ep direction.
							newLine = (sp.Z <= ep.Z) ? Line.CreateBound(sp, ep) : Line.CreateBound(ep, sp);
						}
						else
						{
							newLine = Line.CreateBound(sp, ep);
						}
						break;
					case eVonalGeomTip.VgtIv:
						// Arcs are rebuilt from the geometry record, while sp and ep stay the raw
						// end vertices.
						newLine = fImportObject.CurveFromGeomRec(szerkelemAdat.FVonalGeomRec);
						break;
				}

				XYZ rVecz = ep.Subtract(sp).Normalize();
				// vertical is true when the direction has any X or Y component: (0, 0, 1) gives
				// false, (0.6, 0, 0.8) gives true.
				bool vertical = (Math.Abs(rVecz.X) > 0.00001) || (Math.Abs(rVecz.Y) > 0.00001);

				// Level 0 is the fallback; FSzintIndex is used only in the range 1 to Count-1, and
				// an out-of-range index also falls back to level 0.
				Level akt_level = fImportObject.FAxLevels[0].Level;
				if (szerkelemAdat.FSzintIndex > 0 && (szerkelemAdat.FSzintIndex < fImportObject.FAxLevels.Count))
				{
					akt_level = fImportObject.FAxLevels[szerkelemAdat.FSzintIndex].Level;
				}
				ElementId matid = fImportObject.GetMaterialByAnyagindex(szerkelemAdat.FAnyagSz);

				if (structuralType == StructuralType.Column)
				{
					if (vertical)
					{
						// When vertical is false the column is placed by its lower point on the
						// level; otherwise it is placed along the curve.
						newInstance = fImportObject.FActiveDocument.Create.NewFamilyInstance( (sp.Z <= ep.Z) ? sp : ep, newFamilySymbol, akt_level, structuralType);
					}
					else
					{
						newInstance = fImportObject.FActiveDocument.Create.NewFamilyInstance( newLine, newFamilySymbol, akt_level, structuralType);
					}
					szerkelemAdat.Representation = newInstance;
					// The analytical member reuses the physical curve, type and material, and the
					// association manager links it to the instance.
					newMember = AnalyticalMember.Create(fImportObject.FActiveDocument, newLine);

					newMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleColumn;
					newMember.SectionTypeId = newInstance.GetTypeId();
					newMember.MaterialId = matid;
					szerkelemAdat.AnalyticalRepresentation = newMember;

					AnalyticalToPhysicalAssociationManager associationMgr = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument);
					associationMgr.AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id, szerkelemAdat.Representation.Id);
				}
				else if (structuralType == StructuralType.Beam)
				{
					// Beams take their level through FindByIndex rather than the range check used
					// for columns.
					newInstance = fImportObject.FActiveDocument.Create.NewFamilyInstance(newLine, newFamilySymbol, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level, structuralType);
					szerkelemAdat.Representation = newInstance;
					// Megakadályozza, hogy összeálljanak a talán Y és Z irányba eltolt Column és a Beam végei
					StructuralFramingUtils.DisallowJoinAtEnd(newInstance, 0);
					StructuralFramingUtils.DisallowJoinAtEnd(newInstance, 1);

					newMember = AnalyticalMember.Create(fImportObject.FActiveDocument, newLine);

					newMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleBeam;
					newMember.SectionTypeId = newInstance.GetTypeId();
					newMember.MaterialId = matid;
					szerkelemAdat.AnalyticalRepresentation = newMember;

					AnalyticalToPhysicalAssociationManager associationMgr = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument);
					associationMgr.AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id, szerkelemAdat.Representation.Id);
				}
				else
				{
					// This throw is outside the try below, so it ends the whole loop.
					throw new NotSupportedException($"structuralType:{structuralType}");
				}

				// A newly created material uses the id from GetMaterialByAnyagindex; otherwise the
				// material already assigned to the AxMaterial is used.
				if (axMat.CreateNewMaterial)
				{
					newInstance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, matid);
				}
				else
				{
					newInstance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, axMat.AssignedMaterial.Id);
				}

				// Failures while setting these parameters are logged with the member id, and
				// processing of the same member goes on.
				try
				{
					if (structuralType == StructuralType.Beam)
					{
						newInstance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_STYLE, 1);
						newInstance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_FRAME_JOIN_STYLE, 3);
					}
					else
					{
						if (vertical)
						{
							// The location curve is set back to newLine after the slanted type is
							// changed.
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM, 2);
							if (newLine is Line newLineline)
							{
								((LocationCurve)newInstance.Location).Curve = newLineline;
							}
						}
						else
						{
							// Base and top both refer to the member's level, and the offsets are
							// the raw vertex heights above its elevation, e.g. a level at 3 m with
							// vertices at 3 m and 6 m gives a base offset of 0 and a top offset of
							// about 9.843 ft.
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
							double levelelev = fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Elevation;
							double zcoord1 = fImportObject.FVertices[r1].ConvMToFootPoint().Z - levelelev;
							double zcoord2 = fImportObject.FVertices[r2].ConvMToFootPoint().Z - levelelev;
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, (zcoord2 > zcoord1) ? zcoord2 : zcoord1);
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, (zcoord2 < zcoord1) ? zcoord2 : zcoord1);
						}
					}
				}
				catch (Autodesk.Revit.Exceptions.ArgumentException argumentException)
				{
					Log.Error($"CreateAndInsertLineartItem [ArgumentException] SzerkelemId:{szerkelemAdat.FSzerkelemId} ErrorMessage:{argumentException.Detailed()}");
				}
				catch (System.ArgumentException argumentException)
				{
					Log.Error($"CreateAndInsertLineartItem [ArgumentException] SzerkelemId:{szerkelemAdat.FSzerkelemId} ErrorMessage:{argumentException.Detailed()}");
				}
				catch (System.InvalidOperationException invalidOperationException)
				{
					Log.Error($"CreateAndInsertLineartItem [InvalidOperationException] SzerkelemId:{szerkelemAdat.FSzerkelemId} [ macro {"SetParamValue_AdAnyJelz"} ] TitleString: {invalidOperationException.Message}");
				}
				catch (Exception e)
				{
					Log.Error($"CreateAndInsertLineartItem [Exception] SzerkelemId:{szerkelemAdat.FSzerkelemId} ErrorMessage:{e.Detailed()}");
				}

				Matrix3x3 localMatrix;
				if (structuralType == StructuralType.Column)
				{
					// Columns build their frame from the lower end, matching the line direction
					// chosen earlier.
					localMatrix = sp.Z <= ep.Z ?
						GetLocalTransform(sp, ep, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec) :
						GetLocalTransform(ep, sp, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
				}
				else if (newLine is Line)
				{
					localMatrix = GetLocalTransform(newLine.GetEndPoint(0), newLine.GetEndPoint(1), fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
				}
				else
				{
					// Arc beams reach this point only after their instance exists; the rest of
					// their setup is skipped and the loop goes on with the next member.
					Log.Warning($"Only LINE beams supported, yet! SzerkelemId:{szerkelemAdat.FSzerkelemId}");
					fImportObject.Form.IncActualProgress();
					continue;
				}
				// An offset applies when an FBorda member has FVanBordaExc or any other member has
				// FVanRudExc.
				if ( ( szerkelemAdat.FBorda && szerkelemAdat.FVanBordaExc ) || (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc ) )
				{
					var z1 = szerkelemAdat.FExc1.Z;
					var z2 = szerkelemAdat.FExc2.Z;
					if (structuralType == StructuralType.Beam)
					{
						// Equal end Z eccentricities set one Z offset; unequal ones set separate
						// start and end offsets, negated unless FLokX is 1, e.g. z1 0.1 and z2 0.2
						// with FLokX 2 give -0.1 m and -0.2 m in feet.
						if( Math.Abs(z1 - z2) < 0.00001f )
						{
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 0.0);
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.Z_OFFSET_VALUE, z1.ConvMToFoot());
						}
						else
						{
							newInstance.ElroLia_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 1.0);
							if (szerkelemAdat.FLokX == 1)
							{
								newInstance.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, z1.ConvMToFoot());
								newInstance.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, z2.ConvMToFoot());
							}
							else
							{
								newInstance.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, (-z1).ConvMToFoot());
								newInstance.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, (-z2).ConvMToFoot());
							}
						}
					}
					else //Column
					{
						if (szerkelemAdat.FBorda)
						{
							// FKapcsRegio1 is used when positive, otherwise FKapcsRegio2; with no
							// known region the rest of this member's setup, including releases and
							// rebar, is skipped.
							int kapcstemplateid = (szerkelemAdat.FKapcsRegio1 > 0) ? szerkelemAdat.FKapcsRegio1 : szerkelemAdat.FKapcsRegio2;
							if (kapcstemplateid == 0 || !fImportObject.FAxRegiok.TryGetValue(kapcstemplateid, out var regioItem)) continue;

							Vector3 vz = regioItem.FMatrix.dirZ();
							XYZ normal_bydatadim = new XYZ(vz.x, vz.y, vz.z);
							Location locatt = newInstance.Location;
							// The instance is moved along the connected region's normal by z1,
							// converted to feet.
							locatt.Move(normal_bydatadim.Multiply(z1.ConvMToFoot()));
						}
						else
						{
							// Equal end eccentricities move the whole instance by their global
							// offset; unequal ones were already applied to sp and ep before the
							// line was built.
							if (szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2) )
							{
								XYZ additionaldim = new XYZ((szerkelemAdat.FExc1.X * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc1.Y * 1000).ConvMmToFoot(),
													(szerkelemAdat.FExc1.Z * 1000).ConvMmToFoot());
								globalmatrix.LocToGlob(ref additionaldim);
								Location locatt = newInstance.Location;
								locatt.Move(additionaldim);
							}
						}
					}
				}
				// The member's global Y and Z axes are expressed in the local frame to find its
				// bend angle about the member axis.
				Vector3 yAxisLoc = globalmatrix.dirY();
				Vector3 zAxisLoc = globalmatrix.dirZ();
				localMatrix.GlobToLoc(ref yAxisLoc);
				localMatrix.GlobToLoc(ref zAxisLoc);

				// Only when neither axis has an x component after conversion; the angle comes from
				// the y component by quadrant, e.g. (0, 0.5, 0.866) gives Acos(0.5) = π/3 and (0,
				// -0.5, 0.866) gives π - π/3 = 2π/3.
				if (Math.Abs(yAxisLoc.x) < 0.00001 && Math.Abs(zAxisLoc.x) < 0.00001)
				{
					var rotation = 0.0;
						 if (yAxisLoc.y >= 0.00001 && yAxisLoc.z >= 0.00001)
						rotation =  Math.Acos(yAxisLoc.y);
					else if (yAxisLoc.y < 0.00001 && yAxisLoc.z >= 0.00001)
						rotation = Math.PI - Math.Acos(-yAxisLoc.y);
					else if (yAxisLoc.y < 0.00001 && yAxisLoc.z < 0.00001)
						rotation =  Math.PI + Math.Acos(-yAxisLoc.y);
					else if (yAxisLoc.y >= 0.00001 && yAxisLoc.z < 0.00001)
						rotation = -Math.Acos(yAxisLoc.y);
					
					// The negated angle is written only for straight members and only when it is
					// not near zero.
					if (Math.Abs(rotation) > 0.00001 && newLine is Line)
					{
						newInstance.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, -rotation);
					}

					// The support is created only inside this axis check, so members that fail it
					// get no support here.
					if (szerkelemAdat.FKellTamaszAla)
					{
						// The support sits at the lower end, with no downward shift; sp and ep are in feet,
						// CreateNodalFoundation takes metres.
						CreateNodalFoundation((sp.Z <= ep.Z ? sp : ep).Divide(MathUtils.ConvMToFoot(1)), false);
					}
				}

				// Columns assign the lower end's release record by Z order; beams keep start and
				// end order. The second argument picks which end slot ImportStiffByType fills.
				CsukloRec z1_RK; // CsukloZ1RK
				CsukloRec z2_RK; // CsukloZ2RK
				if (structuralType == StructuralType.Column)
				{
					z1_RK = sp.Z <= ep.Z ? szerkelemAdat.KezdoCsuklo : szerkelemAdat.VegCsuklo;
					z2_RK = sp.Z <= ep.Z ? szerkelemAdat.VegCsuklo : szerkelemAdat.KezdoCsuklo;

					z1_RK.ImportStiffByType(newInstance, 4);
					z2_RK.ImportStiffByType(newInstance, 6);
				}
				else
				{
					z1_RK = szerkelemAdat.KezdoCsuklo;
					z2_RK = szerkelemAdat.VegCsuklo;

					z1_RK.ImportStiffByType(newInstance, 0);
					z2_RK.ImportStiffByType(newInstance, 1);
				}

				// Rebar is imported only when a Rebar node exists in the import tree and is
				// checked; otherwise the member's loop pass ends here.
				TreeNode vasalasitem = fImportObject.FindNodeOfType(BuiltInCategory.OST_Rebar);
				if (vasalasitem == null) continue;
				if (!vasalasitem.Checked) continue;

				// Rebar entries belong to this member when their ElementType is Szerkelem and
				// their ElementID equals its FSzerkelemId.
				foreach (var vasalo in fImportObject.FAxVasalasok.Where(v => v.ElementType == VasalasAdat.eElementType.Szerkelem && v.ElementID == szerkelemAdat.FSzerkelemId))
				{
					fImportObject.ImportRebar_InSzerkelem(vasalo, true);
				}
				fImportObject.Form.IncActualProgress();
			}
		}

		/// <summary>
		/// Contours of the start section, scaled from metres to feet; it throws when there are no
		/// loops or any loop has no curves, so sweep creation never gets an empty profile.
		/// </summary>
		CurveArrArray GetStartContours()
		{
			CurveArrArray anyagoldal1 = fImportObject.FAxSections[fSzerkelem.FSzelv1].ContoursFromSection( null, 0, false, 1d.ConvMToFoot());
			if (anyagoldal1.Size == 0)
			{
				throw new Exception("Profil START contour missing!");
			}
			for (int i = 0; i < anyagoldal1.Size; i++)
			{
				CurveArray tloop = anyagoldal1.get_Item(i);
				if (tloop.Size == 0)
				{
					throw new Exception($"Profil START contour loop is empty! LoopIndex{i} in array:{anyagoldal1.Size}");
				}
			}
			return anyagoldal1;
		}

		/// <summary>
		/// The same checks as GetStartContours, applied to the end section FSzelv2.
		/// </summary>
		CurveArrArray GetEndContours()
		{
			CurveArrArray anyagoldal2 = fImportObject.FAxSections[fSzerkelem.FSzelv2].ContoursFromSection(null, 0, false, 1d.ConvMToFoot());
			if (anyagoldal2.Size == 0)
			{
				throw new Exception("Profil END contour missing!");
			}
			for (int i = 0; i < anyagoldal2.Size; i++)
			{
				CurveArray tloop = anyagoldal2.get_Item(i);
				if (tloop.Size == 0)
				{
					throw new Exception($"Profil END contour loop is empty! LoopIndex{i} in array:{anyagoldal2.Size}");
				}
			}
			return anyagoldal2;
		}

		/// <summary>
		/// Returns the first element of the type with that exact name; First throws
		/// InvalidOperationException when none matches.
		/// </summary>
		static Element FindElement(Document doc, Type targetType, string targetName)
		{
			return new FilteredElementCollector(doc).OfClass(targetType).First<Element>(e => e.Name.Equals(targetName));
		}

		/// <summary>
		/// Tapered members get a swept blend from the start to the end profile. Beams sweep along X
		/// from -1500 mm to +1500 mm (3000 mm, about 9.843 ft) on the XY plane; columns sweep up Z
		/// from 0 to 4000 mm on the plane with normal X.
		/// </summary>
		SweptBlend CreateBlentSweep(Document doc, bool oszlop)
		{
			CurveArrArray anyagoldal1 = GetStartContours();
			CurveArrArray anyagoldal2 = GetEndContours();
			CurveLoopsProfile profile = doc.Application.Create.NewCurveLoopsProfile(anyagoldal1);
			CurveLoopsProfile profile2 = doc.Application.Create.NewCurveLoopsProfile(anyagoldal2);

			Curve path;
			Plane plane;
			if (!oszlop)  // beam
			{
				path = Line.CreateBound(new XYZ(-1500.0.ConvMmToFoot(), 0, 0), new XYZ(1500.0.ConvMmToFoot(), 0, 0));
				plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
			}
			else
			{
				path = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0, (4000.0.ConvMmToFoot())));
				plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
			}

			SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

			SweptBlend sb = doc.FamilyCreate.NewSweptBlend(true, path, sketchPlane, profile, profile2);
			Log.Debug($"SweptBlend created as ElementID:{sb.Id}");
			return sb;
		}

		/// <summary>
		/// Equal start and end sections give a plain sweep of one profile along the same fixed
		/// paths as CreateBlentSweep, built inside a sub-transaction with the profile at the path
		/// start.
		/// </summary>
		Element CreateSweep(Document doc, bool oszlop)
		{
			if (fSzerkelem.FSzelv1 != fSzerkelem.FSzelv2)
			{
				return CreateBlentSweep(doc, oszlop);
            }

            CurveArrArray anyagoldal1 = GetStartContours();
			CurveArray new_path = new CurveArray();
			Plane plane;
			if (!oszlop) // beam
			{
				plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
				new_path.Append( Line.CreateBound(new XYZ(-1500.0.ConvMmToFoot(), 0, 0), new XYZ(1500.0.ConvMmToFoot(), 0, 0)) );
			}
			else
			{
				plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
				new_path.Append(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0, (4000.0.ConvMmToFoot())) ) );
			}
			Sweep newsweep = null;
			doc.InSubTransaction( (trans) =>
			{ 
			SketchPlane sketchPlane = SketchPlane.Create(doc, plane);
			CurveLoopsProfile profile = doc.Application.Create.NewCurveLoopsProfile(anyagoldal1);
			newsweep = doc.FamilyCreate.NewSweep(true, new_path, sketchPlane, profile, 0, ProfilePlaneLocation.Start);
			Log.Debug($"Sweep created as ElementID:{newsweep.Id}");
			}, $"CreateSweep RegioId:{fRegioAdat?.FRegioId} SzerkelemId:{fSzerkelem?.FSzerkelemId}");
			return newsweep;
		}

		/// <summary>
		/// Extrudes a rectangle centred on the origin, a_side along X and b_side along Y, given in
		/// metres, by a thickness given in millimetres, on the template's "Ref. Level" sketch
		/// plane; e.g. 1.0 m sides put the corners at ±0.5 m, about ±1.640 ft.
		/// </summary>
		static Extrusion CreateExtrusion(Document doc, double thickness, double a_side, double b_side)
		{
			FamilyItemFactory fcreate = doc.FamilyCreate;
			SketchPlane sketch = null;
			CurveArrArray cacloops = new CurveArrArray();
			CurveArray caclooparr = new CurveArray();
			XYZ p1 = new XYZ(-a_side / 2, -b_side / 2, 0).ConvMToFootPoint();
			XYZ p2 = new XYZ(a_side / 2, -b_side / 2, 0).ConvMToFootPoint();
			XYZ p3 = new XYZ(a_side / 2, b_side / 2, 0).ConvMToFootPoint();
			XYZ p4 = new XYZ(-a_side / 2, b_side / 2, 0).ConvMToFootPoint();

			caclooparr.Append(Line.CreateBound(p1, p2));
			caclooparr.Append(Line.CreateBound(p2, p3));
			caclooparr.Append(Line.CreateBound(p3, p4));
			caclooparr.Append(Line.CreateBound(p4, p1));
			cacloops.Append(caclooparr);
			double extrdist = thickness.ConvMmToFoot();
			sketch = FindElement(doc, typeof(SketchPlane), "Ref. Level") as SketchPlane;
			return fcreate.NewExtrusion(true, cacloops, sketch, extrdist);
		}
		/// <summary>
		/// Looks up the section's subtype by name together with the integer code of its main shape.
		/// </summary>
		string FindAxisSubType(string Name, eSzelvenyAlak MainType)
		{
			return axissections.GetSubtypeOfName(Name, SzelvenyAlak_To_FoTipus(MainType));
		}

		/// <summary>
		/// Uses the default nodal support height and width from the import settings.
		/// </summary>
		internal void CreateNodalFoundation(XYZ p, bool eltolassal = true)
		{
			CreateNodalFoundation(p, fImportObject.FDefSupportParameters.RNodalSupportHeight, fImportObject.FDefSupportParameters.RNodalSupportWidth, eltolassal);
		}

		/// <summary>
		/// p is in metres: pLo is the node and pHi lies height lower, both converted to feet.
		/// Footing families are shared per width, e.g. width 0.8 gives "def_foundation_
		/// Width=800.000 mm" when the culture uses '.' as decimal separator.
		/// </summary>
		internal void CreateNodalFoundation(XYZ p, double height, double width, bool eltolassal = true)
		{
			Document thisDoc = fImportObject.FActiveDocument;
			XYZ pLo = p.AsFeet();
			XYZ pHi = p.Add(new XYZ(0, 0, -height)).AsFeet();

			String namebase = $"def_foundation_ Width={width * 1000:N3} mm";

			FilteredElementCollector families = new FilteredElementCollector(thisDoc).OfClass(typeof(Family));
			Family newFamily = families.
						Where(fam =>
							(fam as Family)?.Name == namebase
						).
						Select(fam => fam as Family).FirstOrDefault();
			if (newFamily == null)
			{
				// Init replaces the creator's source and family name, so a caller placing further
				// members must call Init again; the footing family is generated from the footing
				// template and saved as <temp>\<namebase>.rfa.
				Init(namebase);
				var filename = CreateElement_METHOD2(StructuralType.Footing, pLo, pHi, out var preFab, out var symbolName);
				// Revit names the loaded family after its file, so later calls find it through the
				// name lookup above instead of building it again.
				thisDoc.LoadFamily(filename, out newFamily);
			}
			if (newFamily == null)
			{
				return;
			}
			FamilySymbol symbol = newFamily.Document.GetElement(newFamily.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
			if (symbol != null)
			{
				if (!symbol.IsActive)
				{
					symbol.Activate();
				}
				// With eltolassal the footing is placed at pHi, one height below the node;
				// otherwise at the node itself.
				var fip = thisDoc.Create.NewFamilyInstance( eltolassal ? pHi :pLo, symbol, StructuralType.Footing);
			}
			else
			{
				Log.Warning("Missing family symbol:" + namebase);
				return;
			}
		}
		/// <summary>
		/// Maps each listed section shape to a fixed integer code, which is written into
		/// AxisSectionType and used for the subtype lookup; unlisted shapes give -1.
		/// </summary>
		private static int SzelvenyAlak_To_FoTipus(eSzelvenyAlak MainType)
		{
			switch (MainType)
			{
				case eSzelvenyAlak.SzAlakEgyedi:
					return 29;
				case eSzelvenyAlak.SzAlakI:
					return 0;
				case eSzelvenyAlak.SzAlakU:
					return 1;
				case eSzelvenyAlak.SzAlakL:
					return 2;
				case eSzelvenyAlak.SzAlakGyuru:
					return 3;
				case eSzelvenyAlak.SzAlakKor:
					return 4;
				case eSzelvenyAlak.SzAlakTeglalap:
					return 5;
				case eSzelvenyAlak.SzAlakC:
					return 6;
				case eSzelvenyAlak.SzAlakZ:
					return 7;
				case eSzelvenyAlak.SzAlakS:
					return 8;
				case eSzelvenyAlak.SzAlakJ:
					return 9;
				case eSzelvenyAlak.SzAlakT:
					return 10;
				case eSzelvenyAlak.SzAlakZart:
					return 11;
                case eSzelvenyAlak.SzAlak2L:
					return 12;
				case eSzelvenyAlak.SzAlakKiekeltI:
					return 15;
				case eSzelvenyAlak.SzAlak2UOpened:
					return 18;
				case eSzelvenyAlak.SzAlak2UClosed:
					return 19;
			}
			return -1;
		}

		/// <summary>
		/// Stores section metadata as family parameters. An untapered member gets a comma-joined
		/// name list, the ImportedFromAxis flag, section name, type code, subtype and one length
		/// parameter per section dimension. A tapered member gets each of these per end with _1 or
		/// _2 suffixes, plus TaperingElement; ImportedFromAxis is added once.
		/// </summary>
		void CreateDimensions(Document doc, int szelv1, int szelv2)
		{
			if (szelv1 == szelv2)
			{
				double[] Parameters = new double[0];
				// SectionParams returns the dimension names and fills Parameters through ref with
				// values in metres, paired by index.
				string[] ParamListe = fImportObject.FAxSections[szelv1].SectionParams(ref Parameters);
				if (ParamListe == null) return;
				FamilyParameter parameterparamlist = doc.FamilyManager.AddParameter("AxisParamsList", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterparamlist, string.Join(",", ParamListe));

				FamilyParameter parameterimport = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(parameterimport, 1);

				FamilyParameter parameterimportsectionname = doc.FamilyManager.AddParameter("AxisSectionName", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionname, fImportObject.FAxSections[szelv1].Name);

				FamilyParameter parameterimportsectiontype = doc.FamilyManager.AddParameter("AxisSectionType", GroupTypeId.General, SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(parameterimportsectiontype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

				var subtype = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);

				FamilyParameter parameterimportsectionsubtype = doc.FamilyManager.AddParameter("AxisSectionSubType", GroupTypeId.General, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionsubtype, subtype);

				int i = 0;
				// Select adds each parameter lazily as the loop reaches it, so adding and setting
				// alternate and i keeps the name and value indices together.
				foreach (FamilyParameter par in ParamListe.Select(paramnev => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(par, Parameters[i].ConvMToFoot());
					i++;
				}
			}
			else
			{
				double[] Parameters = new double[0];
				string[] ParamListe = fImportObject.FAxSections[szelv1].SectionParams(ref Parameters);
				if (ParamListe == null) return;
				// Suffixing keeps the two ends' parameters apart, e.g. "h" and "b" become "h_1"
				// and "b_1" here and "h_2" and "b_2" for the end section.
				for (int k = 0; k < ParamListe.Length; k++)
				{
					ParamListe[k] = ParamListe[k] + "_1";
				}

				FamilyParameter parameterparamlist = doc.FamilyManager.AddParameter("AxisParamsList_1", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterparamlist, string.Join( ",", ParamListe));

				FamilyParameter parameterimport = doc.FamilyManager.AddParameter("ImportedFromAxis", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(parameterimport, 1);

				FamilyParameter parametertapering= doc.FamilyManager.AddParameter("TaperingElement", GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
				doc.FamilyManager.Set(parametertapering, 1);

				FamilyParameter parameterimportsectionname = doc.FamilyManager.AddParameter("AxisSectionName_1", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionname, fImportObject.FAxSections[szelv1].Name);

				FamilyParameter parameterimportsectiontype = doc.FamilyManager.AddParameter("AxisSectionType_1", GroupTypeId.General, SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(parameterimportsectiontype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));
				var subtype = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);

				FamilyParameter parameterimportsectionsubtype = doc.FamilyManager.AddParameter("AxisSectionSubType_1", GroupTypeId.General, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionsubtype, subtype);

				int i = 0;
				foreach (FamilyParameter par in ParamListe.Select(paramnev => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(par, Parameters[i].ConvMToFoot());
					i++;
				}



				Parameters = new double[0];
				ParamListe = fImportObject.FAxSections[szelv2].SectionParams(ref Parameters);
				// A null list for the end section returns after the start-section parameters have
				// already been added.
				if (ParamListe == null) return;
				for (int k = 0; k < ParamListe.Length; k++)
				{
					ParamListe[k] = ParamListe[k] + "_2";
				}

				parameterparamlist = doc.FamilyManager.AddParameter("AxisParamsList_2", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterparamlist, string.Join(",", ParamListe));

				parameterimportsectionname = doc.FamilyManager.AddParameter("AxisSectionName_2", GroupTypeId.Text, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionname, fImportObject.FAxSections[szelv2].Name);

				parameterimportsectiontype = doc.FamilyManager.AddParameter("AxisSectionType_2", GroupTypeId.General, SpecTypeId.Int.Integer, true);
				doc.FamilyManager.Set(parameterimportsectiontype, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus));
				subtype = FindAxisSubType(fImportObject.FAxSections[szelv2].Name, fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus);

				parameterimportsectionsubtype = doc.FamilyManager.AddParameter("AxisSectionSubType_2", GroupTypeId.General, SpecTypeId.String.Text, true);
				doc.FamilyManager.Set(parameterimportsectionsubtype, subtype);

				i = 0;
				foreach (FamilyParameter par in ParamListe.Select(paramnev => doc.FamilyManager.AddParameter(paramnev, GroupTypeId.Geometry, SpecTypeId.Length, true)))
				{
					doc.FamilyManager.Set(par, Parameters[i].ConvMToFoot());
					i++;
				}
			}
		}
	}
}
