/*
 * Builds structural families in a Revit family document and places their instances in the active
 * project, working from member records (fSzerkelem) or region records (fRegioAdat) held by the
 * import object. A creator is set up by one of the Init overloads, which choose the source record
 * and a sanitized family name. CreateElement_METHOD1 or CreateElement_METHOD2 then builds a sweep,
 * swept blend, footing extrusion or mass wall from a template copied into a temp folder, saves it
 * as an .rfa and returns its path. CreateAndInsertLineartItem later loads such a family and places
 * one column or beam instance per member, with an analytical member, material, offsets, bend
 * angle, optional footing and rebar. The shared state is the current source record and
 * _family_name, so Init must run before any create call that reads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.Structure;

using Document = Autodesk.Revit.DB.Document;

using System.Security.Cryptography;

namespace RevitApiDLL
{
    /// <summary>
    /// One instance can serve many members. Each Init call replaces the source record and the
    /// family name, so the result of a create call depends on the last Init. Only a creator built
    /// with First set prepares the template folder.
    /// </summary>
    internal class FamilyInstanceCreator
    {
        // Constants
        private readonly string _path = System.IO.Path.Combine(
            System.IO.Path.GetTempPath(), StringConst.elroLiaRevitExport);
        
        /// <summary>
        /// Templates are joined with this extension and prototype families with c_Rfa_Ext.
        /// </summary>
        private const string c_Family_Template_Ext = ".rft"; // Revit Family Template
        private const string c_Rfa_Ext = ".rfa"; // Revit Family 

        /// <summary>
        /// Shared tolerance for every floating comparison in this class: rounding radii, section
        /// widths, direction components, eccentricity equality and the bend angle. A magnitude
        /// below it counts as zero.
        /// </summary>
        private const double FTOL = 1e-05;

        /// <summary>
        /// Base names of the four templates kept in _path. CreateElementFamily picks the column,
        /// beam or foundation one by structural type. The wall one is used only by
        /// CreateElementForWall, and CopyTemplates does not refresh it.
        /// </summary>
        private const string c_Family_Template_Name_Wall = "wall_2024";
        private const string c_Family_Template_Name_Column = "col_2024";
        private const string c_Family_Template_Name_Beam = "beam_2024";
        private const string c_Family_Template_Name_Found = "found_2024";

        /// <summary>
        /// Prototype family names, joined with c_Rfa_Ext under the Templates\Prototypes folder by
        /// GetPreconstructedFamilyType. Each shape has a beam and a column variant, and the R0,
        /// Ri0, Ro0 and REQT variants are chosen there by the Rr1, Rr2 and Rt tests.
        /// </summary>
        private const string c_Family_Template_Name_Column_Pre_Rect = "rect_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_Rect = "rect_beam_2024";

        private const string c_Family_Template_Name_Column_Pre_I = "I_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_I = "I_beam_2024";
        private const string c_Family_Template_Name_Column_Pre_I_R0 = "I_col_r0_2024";
        private const string c_Family_Template_Name_Beam_Pre_I_R0 = "I_beam_r0_2024";

        private const string c_Family_Template_Name_Column_Pre_Pipe = "Pipe_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_Pipe = "Pipe_beam_2024";
        
        private const string c_Family_Template_Name_Column_Pre_L = "L_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_L = "L_beam_2024";
        private const string c_Family_Template_Name_Column_Pre_L_Ri0 = "L_col_ri0_2024";
        private const string c_Family_Template_Name_Beam_Pre_L_Ri0 = "L_beam_ri0_2024";
        private const string c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 = "L_col_ri0_ro0_2024";
        private const string c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 = "L_beam_ri0_ro0_2024";
        private const string c_Family_Template_Name_Column_Pre_L_Ro0 = "L_col_ro0_2024";
        private const string c_Family_Template_Name_Beam_Pre_L_Ro0 = "L_beam_ro0_2024";

        private const string c_Family_Template_Name_Column_Pre_O = "O_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_O = "O_beam_2024";

        private const string c_Family_Template_Name_Column_Pre_Rhss = "RHSS_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_Rhss = "RHSS_beam_2024";
        private const string c_Family_Template_Name_Column_Pre_Rhss_R0 = "RHSS_col_r0_2024";
        private const string c_Family_Template_Name_Beam_Pre_Rhss_R0 = "RHSS_beam_r0_2024";
        private const string c_Family_Template_Name_Column_Pre_Rhss_REQT = "RHSS_col_reqt_2024";
        private const string c_Family_Template_Name_Beam_Pre_Rhss_REQT = "RHSS_beam_reqt_2024";

        private const string c_Family_Template_Name_Column_Pre_T = "T_col_2024";
        private const string c_Family_Template_Name_Beam_Pre_T = "T_beam_2024";
        private const string c_Family_Template_Name_Column_Pre_T_R0 = "T_col_r0_2024";
        private const string c_Family_Template_Name_Beam_Pre_T_R0 = "T_beam_r0_2024";

        // Fields: contour of structural Element or Region
        private SzerkelemAdat fSzerkelem;
        /// <summary>
        /// At most one of fSzerkelem and fRegioAdat is set at a time. Each Init overload clears the
        /// other one, and the name-only overload clears both. Log messages and transaction names
        /// read them with null-conditional access because either may be null.
        /// </summary>
        private AxRegioAdat fRegioAdat;

        // Family name as passed in by caller or assigned in Init
        private string _family_name = StringConst.element;

        /// <summary>
        /// Debug-level channel. CreateElementFamily logs each built element at Info level and the
        /// saved path at Debug level.
        /// </summary>
        protected readonly Logger Log = Logger.GetChannel("FamilyInstanceCreator", eLogLevel.Debug);

        // Own fields
        private readonly ImportFromAxis fImportObject;
        /// <summary>
        /// Path characters reported by the runtime, plus '*' and '/'. The array is built once in
        /// the constructor, and every Init overload replaces each of these characters in the family
        /// name with '_'.
        /// </summary>
        private readonly char[] invalidPathChars;
        /// <summary>
        /// Used only by FindAxisSubType, to look up the subtype name written into the family
        /// parameters.
        /// </summary>
        private readonly AxisSections axissections;

        // Methods
        public FamilyInstanceCreator(ImportFromAxis importobject, bool First)
        {
            // The import object supplies sections, vertices, levels, materials, the active
            // document and the Revit application to every method below.
            fImportObject = importobject;

            // Only a creator built with First set creates the temp folder and refreshes the
            // templates. Later creators, including the SzerkelemAdat constructor, which passes
            // false, rely on that having run once.
            if (First)
            {
                if (!Directory.Exists(_path))
                {
                    Directory.CreateDirectory(_path);
                }
                CopyTemplates();
            }

            // Array.Resize copies the runtime list into an array two slots longer, and the last
            // two slots then receive '*' and '/'.
            invalidPathChars = System.IO.Path.GetInvalidPathChars();
            // tweak: added all of these to invalidpath chars
            Array.Resize(ref invalidPathChars, invalidPathChars.Length + 2);
            invalidPathChars[invalidPathChars.Length - 2] = '*';
            invalidPathChars[invalidPathChars.Length - 1] = '/';

            axissections = new AxisSections();
        }

        /// <summary>
        /// Chains to the main constructor without template copying, then binds the member record at
        /// once through Init.
        /// </summary>
        public FamilyInstanceCreator(SzerkelemAdat szerkelem, ImportFromAxis importobject) : this(importobject, false)
        {
            Init(szerkelem);
        }

        public void Init(SzerkelemAdat szerkelem)
        {
            fSzerkelem = szerkelem;
            fRegioAdat = null; 
            
            // The family name comes from the section records at FSzelv1 and FSzelv2. When both
            // indices match, the name is that one section's name; otherwise the two names are
            // joined with '_', e.g. sections named A and B give "A_B".
            if (fSzerkelem.FSzelv1 == fSzerkelem.FSzelv2)
            {
                this._family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name;
            }
            else
            {
                this._family_name = fImportObject.FAxSections[fSzerkelem.FSzelv1].Name
                    + "_" + fImportObject.FAxSections[fSzerkelem.FSzelv2].Name;
            }
            // Each listed character is replaced in turn. For example, a section name "HEA/200"
            // becomes "HEA_200", because '/' was added to the list in the constructor.
            foreach (var invalidfilechar in invalidPathChars)
            {
                this._family_name = this._family_name.Replace(invalidfilechar, '_');
            }
        }

        /// <summary>
        /// Maps a section record and a structural type to a prototype .rfa under the assembly's
        /// Templates\Prototypes folder. When it returns true, fileName holds the chosen path; when
        /// it returns false, fileName is left as passed in.
        /// </summary>
        private static bool GetPreconstructedFamilyType(RSzelvenyRec szelvenyRec, StructuralType tipus, ref string fileName)
        {
            eSzelvenyAlak szelvenyalak = szelvenyRec.RTipus;
            if (true || szelvenyalak == eSzelvenyAlak.SzAlakEgyedi) return false;
            string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Templates\Prototypes";
            // In every case below, StructuralType.Beam takes the beam prototype and any other type
            // takes the column one.
            switch (szelvenyalak)
            {
                case eSzelvenyAlak.SzAlakTeglalap:
                    fileName = tipus == StructuralType.Beam ? 
                        Path.Combine(path, c_Family_Template_Name_Beam_Pre_Rect + c_Rfa_Ext) :
                        Path.Combine(path, c_Family_Template_Name_Column_Pre_Rect + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlakI:
                    if (Math.Abs(szelvenyRec.Rr1) < FTOL)
                    { // No rounding
                        fileName = tipus == StructuralType.Beam ? 
                            Path.Combine(path, c_Family_Template_Name_Beam_Pre_I_R0 + c_Rfa_Ext) :
                            Path.Combine(path, c_Family_Template_Name_Column_Pre_I_R0 + c_Rfa_Ext);
                    }
                    else
                    {
                        fileName = tipus == StructuralType.Beam ? 
                            Path.Combine(path, c_Family_Template_Name_Beam_Pre_I + c_Rfa_Ext) :
                            Path.Combine(path, c_Family_Template_Name_Column_Pre_I + c_Rfa_Ext);
                    }
                    return true;
                case eSzelvenyAlak.SzAlakT:
                    if (Math.Abs(szelvenyRec.Rr1) < FTOL)
                    { // No rounding
                        fileName = tipus == StructuralType.Beam ? 
                            Path.Combine(path, c_Family_Template_Name_Beam_Pre_T_R0 + c_Rfa_Ext) :
                            Path.Combine(path, c_Family_Template_Name_Column_Pre_T_R0 + c_Rfa_Ext);
                    }
                    else
                    {
                        fileName = tipus == StructuralType.Beam ? 
                            Path.Combine(path, c_Family_Template_Name_Beam_Pre_T + c_Rfa_Ext) :
                            Path.Combine(path, c_Family_Template_Name_Column_Pre_T + c_Rfa_Ext);
                    }
                    return true;
                case eSzelvenyAlak.SzAlakZart:
                    // Closed shapes test Rr1 against Rt first. When they match within FTOL the
                    // REQT prototype wins, even if both are zero. Only after that is Rr1 tested on
                    // its own for the R0 prototype.
                    if (Math.Abs(szelvenyRec.Rr1 - szelvenyRec.Rt) < FTOL)
                    { // No linear wall thickness
                        fileName = tipus == StructuralType.Beam ? 
                            Path.Combine(path, c_Family_Template_Name_Beam_Pre_Rhss_REQT + c_Rfa_Ext) :
                            Path.Combine(path, c_Family_Template_Name_Column_Pre_Rhss_REQT + c_Rfa_Ext);
                    }
                    else
                    {
                        if (Math.Abs(szelvenyRec.Rr1) < FTOL)
                        { // No rounding
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_Rhss_R0 + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_Rhss_R0 + c_Rfa_Ext);
                        }
                        else
                        {
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_Rhss + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_Rhss + c_Rfa_Ext);
                        }
                    }
                    return true;
                case eSzelvenyAlak.SzAlakKor:
                    fileName = tipus == StructuralType.Beam ? 
                        Path.Combine(path, c_Family_Template_Name_Beam_Pre_O + c_Rfa_Ext) :
                        Path.Combine(path, c_Family_Template_Name_Column_Pre_O + c_Rfa_Ext);
                    return true;
                case eSzelvenyAlak.SzAlakL:
                    // L shapes use two tests. Rr1 and Rr2 both zero give Ri0_Ro0; Rr1 zero alone
                    // gives Ro0; Rr2 zero alone gives Ri0; neither zero gives the plain L
                    // prototype.
                    if (Math.Abs(szelvenyRec.Rr1) < FTOL)
                    { // No main rounding
                        if (Math.Abs(szelvenyRec.Rr2) < FTOL)
                        {  // No tip rounding either
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_L_Ri0_Ro0 + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_L_Ri0_Ro0 + c_Rfa_Ext);
                        }
                        else
                        { // Main rounding only
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_L_Ro0 + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_L_Ro0 + c_Rfa_Ext);
                        }
                    }
                    else
                    { // We have main rounding
                        if (Math.Abs(szelvenyRec.Rr2) < FTOL)
                        {  // No tip rounding
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_L_Ri0 + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_L_Ri0 + c_Rfa_Ext);
                        }
                        else
                        {
                            fileName = tipus == StructuralType.Beam ? 
                                Path.Combine(path, c_Family_Template_Name_Beam_Pre_L + c_Rfa_Ext) :
                                Path.Combine(path, c_Family_Template_Name_Column_Pre_L + c_Rfa_Ext);
                        }
                    }
                    return true;
                case eSzelvenyAlak.SzAlakGyuru:
                    fileName = tipus == StructuralType.Beam ? 
                        Path.Combine(path, c_Family_Template_Name_Beam_Pre_Pipe + c_Rfa_Ext) :
                        Path.Combine(path, c_Family_Template_Name_Column_Pre_Pipe + c_Rfa_Ext);
                    return true;
            }
            // Any shape without a case, such as U or C, returns false and leaves fileName
            // untouched.
            return false;
        }

        public void Init(AxRegioAdat regioAdat)
        {
            fRegioAdat = regioAdat;
            fSzerkelem = null;


            // Region families are named from the region id, e.g. FRegioId 17 gives "Region_17".
            _family_name = "Region_" + fRegioAdat.FRegioId;


            foreach (var invalidfilechar in invalidPathChars)
            {
                this._family_name = this._family_name.Replace(invalidfilechar, '_');
            }
        }

        public void Init(string name)
        {
            // This is the group of instances that are in the Revit project already
            fSzerkelem = null;
            fRegioAdat = null;

            // The name is kept as given, apart from the character replacement below. With both
            // records cleared, code that reads fSzerkelem or fRegioAdat needs one of the other
            // overloads first.
            _family_name = name;

            foreach (var invalidfilechar in invalidPathChars)
            {
                this._family_name = this._family_name.Replace(invalidfilechar, '_');
            }
        }

        /// <summary>
        /// Compares two files by their MD5 digests, hashing each file with its own MD5 instance and
        /// stream. Both files must exist, since File.OpenRead throws otherwise.
        /// </summary>
        private static bool FilesAreEqual(string fileA, string fileB)
        {
            byte[] aHash;
            byte[] bHash;
            using (MD5 md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(fileA))
                {
                    aHash = md5.ComputeHash(stream);
                }
            }
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(fileB))
                {
                    bHash = md5.ComputeHash(stream);
                }
            }

            // The digests are compared byte by byte after a length check. A single differing byte
            // makes Any true, and the result false.
            return (aHash.Length == bHash.Length) && !aHash.Where((t, i) => t != bHash[i]).Any();
        }

        /// <summary>
        /// Refreshes the column, beam and foundation templates in _path from the templates folder
        /// next to the executing assembly.
        /// </summary>
        void CopyTemplates()
        {
            // Copy rfts if not exist
            string templatePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + StringConst.templatesFolder;
            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }

            string columnFilename = Path.Combine(_path, c_Family_Template_Name_Column + c_Family_Template_Ext);
            string columnFilenameTemplate = Path.Combine(templatePath, c_Family_Template_Name_Column + c_Family_Template_Ext);
            // A copy is made when the target is missing or its hash differs from the shipped
            // template. File.Exists short-circuits first, so FilesAreEqual never opens a missing
            // target. Overwrite is true, so a stale copy is replaced.
            if (!File.Exists(columnFilename) || !FilesAreEqual(columnFilename, columnFilenameTemplate))
                System.IO.File.Copy(columnFilenameTemplate, columnFilename, true);

            string beamFilename = Path.Combine(_path, c_Family_Template_Name_Beam + c_Family_Template_Ext);
            string beamFilenameTemplate = Path.Combine(templatePath, c_Family_Template_Name_Beam + c_Family_Template_Ext);
            if (!File.Exists(beamFilename) || !FilesAreEqual(beamFilename, beamFilenameTemplate))
                System.IO.File.Copy(beamFilenameTemplate, beamFilename, true);

            string foundationFilename = Path.Combine(_path, c_Family_Template_Name_Found + c_Family_Template_Ext);
            string foundationFilenameTemplate = Path.Combine(templatePath, c_Family_Template_Name_Found + c_Family_Template_Ext);
            if (!File.Exists(foundationFilename) || !FilesAreEqual(foundationFilename, foundationFilenameTemplate))
                System.IO.File.Copy(foundationFilenameTemplate, foundationFilename, true);
        }

        // Model lines are drawn one by one to build the references of the mass wall extrusion
        private static ModelCurve MakeLine(Document doc, XYZ p, XYZ q, XYZ norm)
        {
            Line geomLine = Line.CreateBound(p, q);
            // The sketch plane passes through the end point q with the given normal, so the line
            // lies in it only when p to q is perpendicular to that normal. Each call creates a new
            // sketch plane.
            Plane geomPlane = Plane.CreateByNormalAndOrigin(norm, q);
            SketchPlane sketch = SketchPlane.Create(doc, geomPlane);
            return doc.FamilyCreate.NewModelCurve(geomLine, sketch);
        }


        [Obsolete("Nincs tesztelve")]
        private string CreateElementForWall()
        {
            Log.Warning("CreateElementForWall method should not be used");

            // Opens a new family document from the wall template in _path. fRegioAdat must have
            // been set by Init(AxRegioAdat), because its contours, matrix and thickness are read
            // below.
            string wallFilename = Path.Combine(_path, c_Family_Template_Name_Wall + c_Family_Template_Ext);
            Document fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(wallFilename);   

            // The global contours are scaled through Multiply with the factor ConvMToFoot(1). A
            // null or empty result returns an empty string instead of a path.
            CurveArrArray curves = RevitCurveArrArrayExtension.Multiply(fRegioAdat.FGlobContours, MathUtils.ConvMToFoot(1), true);
            if (curves == null || curves.Size == 0) return "";

            fdoc.InTransaction((t) =>
            {
                // Create a mass class next...
                ReferenceArray refArray = new ReferenceArray();

                // only one external offset boundary allowed, I'm afraid
                CurveArray src = curves[0];
                // Only the first loop, curves[0], is used. Each of its edges becomes a model
                // curve, and that curve's reference feeds the extrusion profile, so refArray
                // follows the loop order.
                int boundaryCount = src.Size;

                Vector3 normal = fRegioAdat.FMatrix.dirZ();
                XYZ normXYZ = new XYZ(normal.x, normal.y, normal.z);
                // THICKNESS IS IN THE MATRIX ORIGIN ELEMENT, THIS ASSUMES ELROLIA IS USING A COS MATRIX
                double height = MathUtils.ConvMToFoot(fRegioAdat.FVastagsag);

                for (int i = 0; i < boundaryCount; i++)
                {
                    XYZ p = src[i].GetEndPoint(0);
                    XYZ q = src[i].GetEndPoint(1);

                    // ABSOLUTELY INDISPENSABLE
                    var modelCurve = MakeLine(fdoc, p, q, normXYZ);
                    refArray.Append(modelCurve.GeometryCurve.Reference);
                }
                // The solid form extrudes along the region's local Z times the thickness converted
                // with ConvMToFoot. For example, a thickness of 0.3 gives ConvMToFoot(0.3) along
                // that normal.
                fdoc.FamilyCreate.NewExtrusionForm(true, refArray, normXYZ.Multiply(height));

            }, "Create Mass Wall", new WarningSwallowerImport());

            // Saved to the temp path root as _family_name plus .rfa, overwriting any earlier file
            // of that name. The document is then closed without saving again, and the path is
            // returned for loading.
            string wallpath = Path.Combine(System.IO.Path.GetTempPath(), _family_name + c_Rfa_Ext);
            fdoc.SaveAs(wallpath, new SaveAsOptions { OverwriteExistingFile = true });
            fdoc.Close(false);

            return wallpath;
        }

        /// <summary>
        /// Builds a column, beam or footing family from the matching template in _path and returns
        /// the saved .rfa path. Any other structural type returns an empty string.
        /// </summary>
        private string CreateElementFamily(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint)
        {
            string fileName = "";
            // True only for footings. It steers the transaction below away from fSzerkelem, which
            // may be null when a footing is built for a region.
            bool alaptest = false;

            switch (structuralType)
            {
                case StructuralType.Column:
                    fileName = Path.Combine(_path, c_Family_Template_Name_Column + c_Family_Template_Ext);
                    break;
                case StructuralType.Beam:
                    fileName = Path.Combine(_path, c_Family_Template_Name_Beam + c_Family_Template_Ext);
                    break;
                case StructuralType.Footing:
                    fileName = Path.Combine(_path, c_Family_Template_Name_Found + c_Family_Template_Ext);
                    alaptest = true;
                    break;
                default:
                    return "";
            }

            // The using block disposes the family document even when an exception leaves early.
            // The normal path closes it explicitly after saving.
            using (Document fdoc = fImportObject.FCommandData.Application.Application.NewFamilyDocument(fileName))
            {
                if (structuralType == StructuralType.Footing)
                {
                    Log.Info(StringConst.createFootingElem + $" RegioId:{fRegioAdat?.FRegioId}");
                }
                else
                {
                    Log.Info(StringConst.createStrucElem + $" SzerkelemId:{fSzerkelem?.FSzerkelemId}");
                }

                string tipstr = "";

                fdoc.InTransaction((doc) =>
                {
                    Element typeElem = null;
                    // The || short-circuits for footings, so fSzerkelem is not read then. Straight
                    // members and all other geometry kinds both end in CreateSweep, which itself
                    // chooses between a sweep and a swept blend, so the branch really separates
                    // only footings.
                    if (alaptest || fSzerkelem.FVonalGeomRec.RVonalGeomTip == eVonalGeomTip.VgtEgyenes)
                    {
                        // NO TAPERING
                        if (!alaptest)
                        {
                            typeElem = this.CreateSweep(fdoc, structuralType == StructuralType.Column);
                            tipstr = structuralType == StructuralType.Column ? StringConst.col : StringConst.beam;
                        }
                        else
                        {
                            // The footing height is multiplied by 1000 because CreateExtrusion
                            // converts thickness with ConvMmToFoot but the sides with ConvMToFoot;
                            // e.g. a height of 0.6 becomes 600 before conversion. Both sides use
                            // RNodalSupportWidth, which gives a square base.
                            typeElem = CreateExtrusion(
                                fdoc,
                                fImportObject.FDefSupportParameters.RNodalSupportHeight*1000, 
                                fImportObject.FDefSupportParameters.RNodalSupportWidth, 
                                fImportObject.FDefSupportParameters.RNodalSupportWidth
                            );
                        }
                    }
                    else
                    {
                        // TAPERING
                        typeElem = this.CreateSweep(fdoc, structuralType == StructuralType.Column);
                        tipstr = structuralType == StructuralType.Column ? StringConst.col : StringConst.beam;
                    }

                    // Footings get no section dimensions
                    if (!alaptest) this.CreateDimensions(fdoc, fSzerkelem.FSzelv1, fSzerkelem.FSzelv2);

                }, StringConst.createStrucElem + $" SzerkelemId:{ fSzerkelem?.FSzerkelemId}");
                

                // Save the result
                string outPath = Path.Combine(Path.GetTempPath(), _family_name + tipstr + c_Rfa_Ext);
                // tipstr appends the column or beam marker, so a column and a beam built from the
                // same sections get separate files. Footings keep it empty.
                Log.Debug("Save NewFamilyDocument: " + outPath);

                // Overwrites an earlier file with the same name. The returned path is what callers
                // store and later load in CreateAndInsertLineartItem.
                fdoc.SaveAs(outPath, new SaveAsOptions { OverwriteExistingFile = true });
                fdoc.Close(false);

                return outPath;
            }
        }

        /// <summary>
        /// Only a region with NonStructural type takes the mass-wall route; everything else goes to
        /// CreateElementFamily. symbolName is always returned empty here.
        /// </summary>
        public string CreateElement_METHOD1(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out string symbolName)
        {
            symbolName = "";
            // The following code creates a new Wall Family Document from the
            // mass wall.rft template file, creates a new extrusion form with a
            // rectangular profile, and saves the result to a temp folder on disk:

            if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
            {
                return CreateElementForWall();
            }

            return CreateElementFamily(structuralType, StartPoint, EndPoint); ;
        }

        /// <summary>
        /// Works like METHOD1, but for beams and columns it first asks GetPreconstructedFamilyType
        /// for a prototype file. preFab and symbolName report which route was taken.
        /// </summary>
        public string CreateElement_METHOD2(StructuralType structuralType, XYZ StartPoint, XYZ EndPoint, out bool preFab, out string symbolName)
        {
            // The following code creates a new Wall Family Document from the
            // mass wall.rft template file, creates a new extrusion form with a
            // rectangular profile, and saves the result to a temp folder on disk:

            symbolName = "";
            preFab = false;

            if (fRegioAdat != null && structuralType == StructuralType.NonStructural)
            {
                return CreateElementForWall();
            }

            string fname = "";
            if (structuralType == StructuralType.Beam || structuralType == StructuralType.Column)
            {
                symbolName = "";
                // The prototype is chosen from the start section's record only.
                if (GetPreconstructedFamilyType(fImportObject.FAxSections[fSzerkelem.FSzelv1].Szelvenyrec, structuralType, ref fname))
                {
                    // A family in the import object's Families list whose name equals the file's
                    // base name is reused. Otherwise the file is loaded into the active document,
                    // which sets family through the out parameter.
                    Family family = fImportObject.Families.Where((Element fam) => fam.Name == Path.GetFileNameWithoutExtension(fname)).Select((fam) => fam as Family).FirstOrDefault();
                    if (family == null)
                    {
                        fImportObject.FActiveDocument.LoadFamily(fname, out family);
                    }
                    if (family != null)
                    {
                        ISet<ElementId> idset = family.GetFamilySymbolIds();
                        if (idset.Count > 0)
                        {
                            // symbolName receives the name of the first symbol id the family
                            // reports. An empty id set, or an element that is not a FamilySymbol,
                            // leaves it empty.
                            FamilySymbol actsymbol = family.Document.GetElement(idset.First()) as FamilySymbol;
                            if (actsymbol != null)
                            {
                                symbolName = actsymbol.Name;
                            }
                        }
                    }
                    // preFab is set whenever a prototype file was chosen, even if no family came
                    // back. The returned path is then the prototype file, not a saved temp family.
                    preFab = true;
                }
                else
                {
                    fname = CreateElementFamily(structuralType, StartPoint, EndPoint);
                }
            }
            else
            {
                // Every other type, footings included, gets a built family.
                fname = CreateElementFamily(structuralType, StartPoint, EndPoint);
            }
            return fname;
        }

        /// <summary>
        /// Builds the section's local frame for a member running from sp to ep. The first vector is
        /// the unit bar axis, and the other two depend on whether Rw1T is at least Rw2T within
        /// FTOL.
        /// </summary>
        private static Matrix3x3 GetLocalTransform(XYZ sp, XYZ ep, RSzelvenyRec szelveny)
        {
            XYZ barVec = ep.Subtract(sp).Normalize();
            Vector3 bar = new Vector3 { x = barVec.X, y = barVec.Y, z = barVec.Z };
            // A bar pointing straight up (z within FTOL of 1) uses fixed axes: X then Y when Rw1T
            // >= Rw2T, otherwise Y then -X, a quarter turn. Columns are passed lower point first,
            // so a vertical column always reaches this branch.
            if (Math.Abs(bar.z - 1) < FTOL)
                return Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < FTOL || szelveny.Rw1T > szelveny.Rw2T
                    ? new Matrix3x3(bar, new Vector3 { x = 1, y = 0, z = 0 }, new Vector3 { x = 0, y = 1, z = 0 })
                    : new Matrix3x3(bar, new Vector3 { x = 0, y = 1, z = 0 }, new Vector3 { x = -1, y = 0, z = 0 });

            // For other directions, global up goes through ProjectToPlaneN with the bar, is
            // normalised, and then combined by cross products. For a horizontal bar (1,0,0) with
            // projected up (0,0,1), the first form gives (0,1,0) and (0,0,1), and the second gives
            // (0,0,1) and (1,0,0)×(0,0,1) = (0,-1,0).
            Vector3 upDir = new Vector3 { x = 0, y = 0, z = 1 };
            Vector3 projectedUp = upDir.ProjectToPlaneN(bar);

            projectedUp.Normalize();
            return Math.Abs(szelveny.Rw1T - szelveny.Rw2T) < FTOL || szelveny.Rw1T > szelveny.Rw2T
                ? new Matrix3x3(bar, projectedUp.Cross(bar), projectedUp)
                : new Matrix3x3(bar, projectedUp, bar.Cross(projectedUp));
        }

        /// <summary>
        /// Looks for a FamilySymbol of any family in the active document whose name matches
        /// exactly. On a hit it is written to symbol and true is returned; on a miss symbol is left
        /// unchanged. Every call collects all symbols again.
        /// </summary>
        private bool VanIlyenNevuSymbol(string nev, ref FamilySymbol symbol)
        {
            var symbols = new FilteredElementCollector(fImportObject.FActiveDocument).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();

            foreach (var candidate in symbols.Where(candidate => candidate.Name == nev))
            {
                symbol = candidate;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places the instances of every member that uses the family file in adatValue. It creates
        /// and changes elements without opening a transaction itself, so Revit needs one open on
        /// the active document.
        /// </summary>
        internal void CreateAndInsertLineartItem(StructuralType structuralType, SzerkelemSzotar.RKey adatKey, SzerkelemSzotar.RValue adatValue)
        {
            // Members match on FamilyFileName and on FIsColumn agreeing with the type. Column
            // takes only column members and Beam only non-column ones; any other type matches none
            // and returns after the warning.
            var szerkelemJellemzok = fImportObject.FAxSzerkelemek.Values.Where((szerkelemAdat) => szerkelemAdat.FamilyFileName == adatValue.FileName && ((structuralType == StructuralType.Column && szerkelemAdat.FIsColumn) || (!szerkelemAdat.FIsColumn && structuralType == StructuralType.Beam))).ToList();
            if (szerkelemJellemzok.Count == 0)
            {
                Log.Warning($"Missing {structuralType} Instance for {adatKey} Family.");
                return;
            }

            // The family is looked up by the file's base name among the loaded families before it
            // is loaded from disk.
            Family family = fImportObject.Families.Where((Element fam) => fam.Name == Path.GetFileNameWithoutExtension(adatValue.FileName)).Select((fam) => fam as Family).FirstOrDefault();
            if (family == null)
            {
                Log.Debug($"Load Family for {adatKey} from: {adatValue.FileName}");
                if (fImportObject.FActiveDocument.LoadFamily(adatValue.FileName, out family))
                {
                }
            }
            if (family == null)
            {
                Log.Warning($"Missing Family for {adatKey} ");
                return;
            }

            // The section shape comes from the first matching member's start section and is set
            // once for the whole family.
            family.StructuralSectionShape = ImportFromAxis.SzelvenyAlak_To_StructuralSectionShape(fImportObject.FAxSections[szerkelemJellemzok[0].FSzelv1].Szelvenyrec.RTipus);
            
            // The family's first symbol is activated, since Revit places no instance of an
            // inactive symbol. If there is no symbol, the whole family is skipped.
            FamilySymbol actsymbol = family.Document.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
            if (actsymbol != null)
            {
                if (!actsymbol.IsActive)
                    actsymbol.Activate();
            }
            else
            {
                Log.Warning($"Missing FamilySymbol for {adatKey} ");
                return;
            }

            foreach (var szerkelemAdat in szerkelemJellemzok)
            {
                // Each early skip still advances the progress counter once for that member.
                if (szerkelemAdat.Skipped)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }
                
                // A member that already has a Representation was placed earlier and is not placed
                // a second time.
                if (szerkelemAdat.Representation != null)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }

                // Only straight and arc geometry is placed.
                if (szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtIv && 
                    szerkelemAdat.FVonalGeomRec.RVonalGeomTip != eVonalGeomTip.VgtEgyenes)
                {
                    fImportObject.Form.IncActualProgress();
                    continue;
                }

                Log.Info($"CreateAndInsertLineartItem SzerkelemId:{szerkelemAdat.FSzerkelemId}");


                if (adatValue.PreFabricated)
                {
                    // Prefabricated families get one type per section pair; e.g. base name P with
                    // sections 3 and 5 gives "P_3_5". An existing type of that name is reused,
                    // otherwise the current actsymbol is duplicated. actsymbol then keeps the
                    // chosen type for the following members.
                    string symbLonname = adatValue.SymbolBaseName + "_" + szerkelemAdat.FSzelv1.ToString() + "_" + szerkelemAdat.FSzelv2.ToString();
                    if (!VanIlyenNevuSymbol(symbLonname, ref actsymbol))
                        actsymbol = actsymbol.Duplicate(symbLonname) as FamilySymbol;
                    if (!actsymbol.IsActive)
                        actsymbol.Activate();
                    SzelvenyPrototipusbol szelvenyTulajdonsagok = new SzelvenyPrototipusbol(fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec, fImportObject.FAxSections[szerkelemAdat.FSzelv2].Szelvenyrec, structuralType == StructuralType.Column);
                    List<Tuple<string, double>> paramterek = szelvenyTulajdonsagok.SzelvenyParameterek();
                    if (paramterek != null)
                    {
                        foreach (var tul in paramterek)
                        {
                            // Each returned pair is a parameter name and a value. The value goes
                            // through ConvMToFoot, only the first parameter of that name is set,
                            // and names the type lacks are skipped.
                            IList<Parameter> paramList = actsymbol.GetParameters(tul.Item1);
                            if (paramList.Any()) paramList[0].Set(MathUtils.ConvMToFoot(tul.Item2));
                        }
                    }
                }

                AxMaterial symbAlloymaterial = fImportObject.FAxMaterials[szerkelemAdat.FAnyagSz];

                #region Anyagjellemzők beállítása

                int iVertexRec1 = szerkelemAdat.FVonalGeomRec.R1;
                int iVertexRec2 = szerkelemAdat.FVonalGeomRec.R2;

                // The end points come from FVertices at the geometry record's two indices,
                // converted with ConvMToFootPoint.
                XYZ PointA = MathUtils.ConvMToFootPoint(fImportObject.FVertices[iVertexRec1]);
                XYZ PointB = MathUtils.ConvMToFootPoint(fImportObject.FVertices[iVertexRec2]);


                FamilyInstance famIpar = null;
                Curve curveIpar = null;
                AnalyticalMember famAzonsag = null;

                // The member's own matrix, used both for the eccentricities and for the section
                // rotation further down.
                var transMat = szerkelemAdat.FMatrix;

                switch (szerkelemAdat.FVonalGeomRec.RVonalGeomTip)
                {
                    case eVonalGeomTip.VgtEgyenes:
                        if (structuralType == StructuralType.Column)
                        {
                            // For straight non-rib columns with unequal end eccentricities, each
                            // local eccentricity is multiplied by 1000, converted with
                            // ConvMmToFoot, taken to global with LocToGlob and added to its end
                            // point, which tilts the axis itself. Equal eccentricities are handled
                            // later by moving the placed instance.
                            if (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc)
                            {
                                if (!szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2, FTOL))
                                {
                                    var exc1 = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.X * 1000), 
                                                       MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Y * 1000), 
                                                       MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Z * 1000));
                                    var exc2 = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.X * 1000),
                                                       MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.Y * 1000),
                                                       MathUtils.ConvMmToFoot(szerkelemAdat.FExc2.Z * 1000));
                                    transMat.LocToGlob(ref exc1);
                                    transMat.LocToGlob(ref exc2);
                                    PointA = PointA.Add(exc1);
                                    PointB = PointB.Add(exc2);
                                    // Deal with cases when column is flipped so that geometry surpasses lower Z values, causes problems with exc1/2 consistency
                                }
                            }
                            // Column curves run from the lower to the higher end, while beams keep
                            // the member's A to B direction.
                            if (PointA.Z <= PointB.Z)
                            {
                                curveIpar = Line.CreateBound(PointA, PointB);
                            }
                            else
                            {
                                curveIpar = Line.CreateBound(PointB, PointA);
                            }
                        }
                        else
                        {
                            curveIpar = Line.CreateBound(PointA, PointB);
                        }
                        break;
                    case eVonalGeomTip.VgtIv:
                        // Arc members get their curve from the geometry record itself.
                        curveIpar = fImportObject.CurveFromGeomRec(szerkelemAdat.FVonalGeomRec);
                        break;
                }
                

                // Set the 1st axis-axis, the coordinate system determines the mutual 23-22-33 axes
                XYZ barVec = PointB.Subtract(PointA).Normalize();
                // slanted is true when the A to B direction has an X or Y component above FTOL;
                // for arcs this is the chord between the end points. For example, (0.1, 0, 0.995)
                // is slanted, while (0, 0, 1) is not.
                bool slanted = Math.Abs(barVec.X) > FTOL || Math.Abs(barVec.Y) > FTOL;

                // The level defaults to the first level. FSzintIndex is used only when it lies in
                // 1 through Count-1, so 0 and out-of-range values both fall back. Beams and the
                // column level parameters use FindByIndex instead.
                Level level1 = fImportObject.FAxLevels[0].Level;
                if (szerkelemAdat.FSzintIndex > 0 && szerkelemAdat.FSzintIndex < fImportObject.FAxLevels.Count)
                {
                    level1 = fImportObject.FAxLevels[szerkelemAdat.FSzintIndex].Level;
                }
                // This material id goes to the analytical member, while the physical instance gets
                // the material chosen in the Material region.
                ElementId matID = fImportObject.GetMaterialByAnyagindex(szerkelemAdat.FAnyagSz);

                if (structuralType == StructuralType.Column)
                {
                    // Slanted columns are placed by a point at their lower end and get their curve
                    // later under Orientations. Vertical columns are placed directly on the curve.
                    if (slanted)
                    {
                        if (PointA.Z <= PointB.Z)
                        {
                            famIpar = fImportObject.FActiveDocument.Create.NewFamilyInstance(PointA, actsymbol, level1, structuralType);
                        }
                        else
                        {
                            famIpar = fImportObject.FActiveDocument.Create.NewFamilyInstance(PointB, actsymbol, level1, structuralType);
                        }
                    }
                    else
                    {
                        famIpar = fImportObject.FActiveDocument.Create.NewFamilyInstance(curveIpar, actsymbol, level1, structuralType);
                    }
                    // Representation is stored at once, which also marks the member as done for
                    // later calls.
                    szerkelemAdat.Representation = famIpar;
                    
                    // Create analytical member
                    famAzonsag = AnalyticalMember.Create(fImportObject.FActiveDocument, curveIpar);
                    famAzonsag.StructuralRole = AnalyticalStructuralRole.StructuralRoleColumn;

                    // Analytical/Physical
                    famAzonsag.SectionTypeId = famIpar.GetTypeId();
                    famAzonsag.MaterialId = matID;
                    
                    szerkelemAdat.AnalyticalRepresentation = famAzonsag;

                    // Set Association - MUST FOR ANALYTICAL (SECTION) ROTATION TO WORK!
                    AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument)
                         .AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id,  szerkelemAdat.Representation.Id);
                }
                else if (structuralType == StructuralType.Beam)
                {
                    // Insert Folded beam or Girder

                    famIpar = fImportObject.FActiveDocument.Create.NewFamilyInstance(curveIpar, actsymbol, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level, structuralType);
                    szerkelemAdat.Representation = famIpar;
                    // Joins at both ends, 0 and 1, are disallowed, so Revit does not trim or
                    // extend the beam toward its neighbours and the imported end points are kept.
                    StructuralFramingUtils.DisallowJoinAtEnd(famIpar, 0);
                    StructuralFramingUtils.DisallowJoinAtEnd(famIpar, 1);

                    // Create analytical member next to the physical one
                    famAzonsag = AnalyticalMember.Create(fImportObject.FActiveDocument, curveIpar);
                    famAzonsag.StructuralRole = AnalyticalStructuralRole.StructuralRoleBeam;

                    // Analytical/Physical
                    famAzonsag.SectionTypeId = famIpar.GetTypeId();
                    szerkelemAdat.AnalyticalRepresentation = famAzonsag;

                    famAzonsag.MaterialId = matID;

                    // Set Association - MUST FOR ANALYTICAL (SECTION) ROTATION TO WORK!
                    AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(fImportObject.FActiveDocument)
                                                          .AddAssociation(szerkelemAdat.AnalyticalRepresentation.Id, szerkelemAdat.Representation.Id);
                }
                else
                {
                    throw new NotSupportedException($"structuralType:{structuralType}");
                }

                #region Material

                ElementId symbMatID = null;
                // The material comes from the assigned material when the record is not set to
                // create a new one and a material is assigned; otherwise ToMaterial supplies it.
                if (!symbAlloymaterial.CreateNewMaterial && symbAlloymaterial.AssignedMaterial != null)
                {
                    symbMatID = symbAlloymaterial.AssignedMaterial.Id;
                }
                else
                {
                    symbMatID = symbAlloymaterial.ToMaterial().Id;
                }
                famIpar.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, symbMatID);


                #endregion

                #region Orientations

                // Set ends, dimensions, set regio levels
                if (structuralType == StructuralType.Beam)
                {
                    famIpar.ElroLia_ModifyParameter(BuiltInParameter.BEAM_V_JUSTIFICATION, 1);
                    famIpar.ElroLia_ModifyParameter(BuiltInParameter.BEAM_H_JUSTIFICATION, 3);
                }
                else
                {
                    // Slanted columns are special
                    if (slanted)
                    {
                        // Slanted columns get the slanted-column type value, and their location
                        // curve is replaced by curveIpar, so the point-placed instance takes the
                        // full axis.
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.SLANTED_COLUMN_TYPE_PARAM, 2);
                        Location loc = famIpar.Location;
                        LocationCurve lc = loc as LocationCurve;
                        if (lc != null)
                        {
                            lc.Curve = curveIpar;
                        }
                    }
                    else
                    {
                        // Vertical columns take the member's level as both base and top and carry
                        // their height as offsets. With level elevation 10 and vertex Z values 10
                        // and 22, d1 = 0 and d2 = 12, so top is 12 and bottom is 0. The raw
                        // vertices are used here, not the shifted PointA and PointB.
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM,  fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Id);
                        double levelValue = fImportObject.FAxLevels.FindByIndex(szerkelemAdat.FSzintIndex).Level.Elevation;
                        double d1 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[iVertexRec1]).Z - levelValue;
                        double d2 = MathUtils.ConvMToFootPoint(fImportObject.FVertices[iVertexRec2]).Z - levelValue;
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_ELEVATION_AT_TOP, d2 > d1 ? d2 : d1);
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_ELEVATION_AT_BOTTOM, d2 < d1 ? d2 : d1);
                    }
                }

                #endregion Orientations

                #region Inner rotation

                Matrix3x3 localTransformMat;

                if (structuralType == StructuralType.Column) 
                {
                    // Columns pass the lower end first, matching the curve order chosen above.
                    localTransformMat = PointA.Z <= PointB.Z ? GetLocalTransform(PointA, PointB, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec) : GetLocalTransform(PointB, PointA, fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
                }
                else
                {
                    // Only straight beams are handled here
                    if (curveIpar is Line)
                    {
                        // Straight beams use their curve ends directly, in A to B order.
                        localTransformMat = GetLocalTransform(curveIpar.GetEndPoint(0), curveIpar.GetEndPoint(1), fImportObject.FAxSections[szerkelemAdat.FSzelv1].Szelvenyrec);
                    }
                    else
                    {
                        // Arc beams reach this point only after their instance exists; the rest of
                        // their setup is skipped and the loop goes on with the next member.
                        Log.Warning($"Only LINE beams supported, yet! SzerkelemId:{szerkelemAdat.FSzerkelemId}");
                        fImportObject.Form.IncActualProgress();
                        continue;
                    }
                }

                // Apply eccentricities
                if (szerkelemAdat.FBorda && szerkelemAdat.FVanBordaExc || (!szerkelemAdat.FBorda && szerkelemAdat.FVanRudExc))
                {
                    // Only the Z components of the two eccentricities are used, both for beams and
                    // for rib columns.
                    double size1 = szerkelemAdat.FExc1.Z;
                    double size2 = szerkelemAdat.FExc2.Z;
                    if (structuralType == StructuralType.Beam)
                    {
                        // Beams, set justification, set offsets
                        if (Math.Abs(size1 - size2) < FTOL)
                        {
                            famIpar.ElroLia_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 0d);
                            famIpar.ElroLia_ModifyParameter(BuiltInParameter.Z_OFFSET_VALUE, MathUtils.ConvMToFoot(size1));
                        }
                        else
                        {
                            // Tapered beams like in test-05 
                            famIpar.ElroLia_ModifyParameter(BuiltInParameter.YZ_JUSTIFICATION, 1);
                            // When FLokX is 1, the start and end offsets keep their sign;
                            // otherwise both are negated. Sizes 0.1 and 0.2 give ConvMToFoot(0.1)
                            // and ConvMToFoot(0.2), or ConvMToFoot(-0.1) and ConvMToFoot(-0.2).
                            if (szerkelemAdat.FLokX == 1) // Sweep position
                            {

                                famIpar.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(size1));
                                famIpar.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(size2));
                            }
                            else
                            {
                                famIpar.ElroLia_ModifyParameter(BuiltInParameter.START_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-size1));
                                famIpar.ElroLia_ModifyParameter(BuiltInParameter.END_Z_OFFSET_VALUE, MathUtils.ConvMToFoot(-size2));
                            }
                        }

                    }
                    else
                    {
                        // Columns: complicated shifting of bodies...
                        if (szerkelemAdat.FBorda)
                        {
                            // Ribs use their first connected region and fall back to the second
                            // one when the first is zero. Index 0 or a region not found skips the
                            // rest of this member.
                            int iRegio = szerkelemAdat.FKapcsRegio1 > 0 ? szerkelemAdat.FKapcsRegio1 : szerkelemAdat.FKapcsRegio2;

                            if (iRegio == 0)
                            {
                                continue;
                            }

                            if (fImportObject.FAxRegiok.TryGetValue(iRegio, out AxRegioAdat regio))
                            {
                                // A rib column is moved along the region's local Z by size1, the
                                // converted Z part of the start eccentricity.
                                Vector3 regiodirz = regio.FMatrix.dirZ();
                                XYZ regioVec = new XYZ(regiodirz.x, regiodirz.y, regiodirz.z);

                                famIpar.Location.Move(regioVec.Multiply(MathUtils.ConvMToFoot(size1)));
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                            // RUDAK (modern) - V2013 rajzcsomó esetére - mert másképp nem jön be...
                            if (szerkelemAdat.FExc1.IsAlmostEqualTo(szerkelemAdat.FExc2, FTOL))
                        {
                            // Non-rib columns move the whole instance only when both
                            // eccentricities match; unequal ones were already added to the end
                            // points before placement. The vector is multiplied by 1000, converted
                            // with ConvMmToFoot and taken to global with LocToGlob.
                            XYZ excVec = new XYZ(MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.X * 1000), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Y * 1000), MathUtils.ConvMmToFoot(szerkelemAdat.FExc1.Z * 1000));
                            transMat.LocToGlob(ref excVec);
                            famIpar.Location.Move(excVec);
                        }
                    }
                }

                // Rotation, get global unit z-vector (later y) as viewed from local system and rotate it according to atan2 argument
                bool inSectionPlane;
                {
                    // Unit vectors of the bar
                    Vector3 localUnitY = transMat.dirY();
                    // localUnitZ is used only in the in-plane test; the angle comes from
                    // localUnitY alone.
                    Vector3 localUnitZ = transMat.dirZ();

                    // Global transformations move them...or don't do anything
                    localTransformMat.GlobToLoc(ref localUnitY);
                    // GlobToLoc expresses the bar's own axes in the frame from GetLocalTransform,
                    // so the x component is the part along the member.
                    localTransformMat.GlobToLoc(ref localUnitZ);

                    // Bend angle is set only when both of the bar's own y and z axes lie in the
                    // section plane, with no component along the member axis. Otherwise the bend
                    // angle and the support footing are skipped; the later steps of this member still run.
                    inSectionPlane = Math.Abs(localUnitY.x) < FTOL && Math.Abs(localUnitZ.x) < FTOL;

                    // Now we have how it appears when looking at +x from the cross section local system
                    double angle = 0;
                    // The four tests pick the quadrant of localUnitY in the y-z plane. For
                    // example, (0, 0.6, 0.8) gives acos(0.6) ≈ 0.927, and (0, 0.6, -0.8) gives
                    // -0.927. (0, 0, 1) gives π - acos(0) = π/2, and (0, -0.6, -0.8) gives π +
                    // acos(0.6) ≈ 4.069.
                    if (localUnitY.y >= FTOL && localUnitY.z >= FTOL) angle = Math.Acos(localUnitY.y);
                    if (localUnitY.y < FTOL && localUnitY.z >= FTOL) angle = Math.PI - Math.Acos(-localUnitY.y);
                    if (localUnitY.y < FTOL && localUnitY.z < FTOL) angle = Math.PI + Math.Acos(-localUnitY.y);
                    if (localUnitY.y >= FTOL && localUnitY.z < FTOL) angle = -Math.Acos(localUnitY.y);

                    if (inSectionPlane && Math.Abs(angle) > FTOL && curveIpar is Line)
                    {
                        // The bend angle is written negated, and only for straight members whose
                        // angle exceeds FTOL.
                        famIpar.ElroLia_ModifyParameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, -angle);
                    }
                }

                #endregion Inner rotation

                #region Handle bottom elevation problems 

                // A support footing is created under the lower end of the member, in the same
                // in-section-plane case as the bend angle.
                if (inSectionPlane && szerkelemAdat.FKellTamaszAla)
                {
                    // The footing goes under the lower end, using the member's material index.
                    // This same creator instance is passed along as an argument.
                    fImportObject.DefAlaptestPontAlap(PointA.Z <= PointB.Z ? PointA : PointB, this, szerkelemAdat.FAnyagSz, false);
                }

                #endregion Handle bottom elevation problems

                if (structuralType == StructuralType.Column)
                {
                    CsukloRec alsocsuklo = PointA.Z <= PointB.Z ? szerkelemAdat.KezdoCsuklo : szerkelemAdat.VegCsuklo;
                    CsukloRec felsocsuklo = PointA.Z <= PointB.Z ? szerkelemAdat.VegCsuklo : szerkelemAdat.KezdoCsuklo;
                }
                else
                {
                    CsukloRec startejoint = szerkelemAdat.KezdoCsuklo;
                    CsukloRec endejoint = szerkelemAdat.VegCsuklo;
                }

                #endregion
                
                #region interfacadat

                // Rebar is imported only when the framing-system node exists in the form's tree
                // and is checked. Each linear rebar record whose ElementID equals this member's id
                // is then imported.
                TreeNode geometriaCsomopontNode = fImportObject.FindNodeOfType(BuiltInCategory.OST_StructuralFramingSystem);
                if (geometriaCsomopontNode != null && geometriaCsomopontNode.Checked)
                {
                    var mindenvasalas = fImportObject.FAxVasalasok.Where((v) => v.ElementType == eElementType.Linear && v.ElementID == szerkelemAdat.FSzerkelemId);
                    foreach (var vasrec in mindenvasalas)
                    {
                        fImportObject.ImportRebar_InSzerkelem(vasrec, true);
                    }
                }
                #endregion interfacadat
                // Progress advances once for each member that ran through to the end.
                fImportObject.Form.IncActualProgress();
            }

        }

        /// <summary>
        /// Returns the start section's contours scaled by ConvMToFoot(1). An empty set, or any
        /// empty loop, throws with the loop index and the count in the message.
        /// </summary>
        private CurveArrArray GetStartContours()
        {
            CurveArrArray contours = fImportObject.FAxSections[fSzerkelem.FSzelv1].ContoursFromSection(null, 0, false, MathUtils.ConvMToFoot(1));
            if (contours.Size == 0) throw new Exception("Profil START contour missing!");
            for (int j = 0; j < contours.Size; j++)
            {
                CurveArray loop = contours[j];
                if (loop.Size == 0) throw new Exception($"Profil START contour loop is empty! LoopIndex{j} in array:{contours.Size}");
            }
            return contours;
        }
        /// <summary>
        /// Applies the same checks to the end section at FSzelv2.
        /// </summary>
        private CurveArrArray GetEndContours()
        {
            CurveArrArray contours = fImportObject.FAxSections[fSzerkelem.FSzelv2].ContoursFromSection(null, 0, false, MathUtils.ConvMToFoot(1));
            if (contours.Size == 0) throw new Exception("Profil END contour missing!");
            for (int j = 0; j < contours.Size; j++)
            {
                CurveArray loop = contours[j];
                if (loop.Size == 0) throw new Exception($"Profil END contour loop is empty! LoopIndex{j} in array:{contours.Size}");
            }
            return contours;
        }
        /// <summary>
        /// Returns the first element of the class whose Name equals targetName exactly. LINQ First
        /// throws InvalidOperationException when nothing matches.
        /// </summary>
        private static Element FindElement(Document doc, System.Type targetType, string targetName)
        {
            return new FilteredElementCollector(doc)
                .OfClass(targetType)
                .First<Element>(e => e.Name.Equals(targetName));
        }
        /// <summary>
        /// Makes a swept blend between the start and end section profiles along a fixed path. It
        /// runs inside the caller's transaction, without the sub-transaction that CreateSweep uses.
        /// </summary>
        private SweptBlend CreateBlentSweep(Document doc, bool oszlop)
        {
            // Start cross section - as end cross section comprises multiple curve loops, this is handled as a contour sweep path
            CurveArrArray startcurvearrarray = GetStartContours();
            // END CROSS SECTION
            CurveArrArray endcurvearrarray = GetEndContours();

            CurveLoopsProfile profile1 = doc.Application.Create.NewCurveLoopsProfile(startcurvearrarray);
            CurveLoopsProfile profile2 = doc.Application.Create.NewCurveLoopsProfile(endcurvearrarray);

            Curve pathCurve;
            Plane pathcurveplane;

            // Path case analysis
            if (!oszlop) 
            {
                // The beam path lies on the X axis from -1500 to 1500 before ConvMmToFoot, 3000
                // units centred on the origin, sketched in the XY plane.
                pathCurve = Line.CreateBound(
                    new XYZ(MathUtils.ConvMmToFoot(1500 * -1), 0, 0),
                    new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0)
                );
                pathcurveplane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            }
            else
            {
                // The column path rises on the Z axis from 0 to 4000 before ConvMmToFoot, sketched
                // in the plane with normal X.
                pathCurve = Line.CreateBound(
                    new XYZ(0, 0, 0),
                    new XYZ(0, 0, MathUtils.ConvMmToFoot(4000))
                );
                pathcurveplane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
            }
            SketchPlane pathPlane = SketchPlane.Create(doc, pathcurveplane);
            // profile1 is passed as the bottom profile at the path start and profile2 as the top
            // profile at its end.
            SweptBlend blend = doc.FamilyCreate.NewSweptBlend(
                true,  // solid blend, not void
                pathCurve,
                pathPlane,
                profile1,
                profile2
            );
            

            Log.Debug($"SweptBlend created as ElementID:{blend.Id}");
            return blend; 
        }


        /// <summary>
        /// Creates a solid sweep of the section along the member axis;
        /// members with different start and end sections get a swept blend instead.
        /// </summary>
        private Element CreateSweep(Document doc, bool oszlop)  
        {
            // Differing start and end sections go to CreateBlentSweep; the rest of the method
            // sweeps one section along the whole path.
            if (fSzerkelem.FSzelv1 != fSzerkelem.FSzelv2)
            {
                return CreateBlentSweep(doc, oszlop);
            }

            // Start cross section
            
            CurveArrArray startcurvearrarray = GetStartContours();

            // Path: Major axis of the column/beam, line will never rotate so don't overthink it, enough to adjust system with respect to this
            Plane plane;
            CurveArray curves = new CurveArray();

            // The path and plane match CreateBlentSweep: ±1500 along X for beams and 0 to 4000
            // along Z for columns, both before ConvMmToFoot.
            if (!oszlop) 
            {
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
                Line line = Line.CreateBound(
                    new XYZ(MathUtils.ConvMmToFoot(1500 * -1), 0, 0),
                    new XYZ(MathUtils.ConvMmToFoot(1500), 0, 0)
                );
                curves.Append(line);
            }
            else
            {
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero);
                Line line = Line.CreateBound(
                    new XYZ(0, 0, 0),
                    new XYZ(0, 0, MathUtils.ConvMmToFoot(4000))
                );
                curves.Append(line);
            }
            Sweep sweep = null;

            // The sweep is made in a sub-transaction of the caller's transaction and is read back
            // through the captured variable once it ends.
            doc.InSubTransaction((trans) =>
            {
                SketchPlane sketch = SketchPlane.Create(doc, plane);

                // All start loops go into one profile, so inner loops such as the hole of a closed
                // section are kept.
                CurveLoopsProfile myProfile = doc.Application.Create.NewCurveLoopsProfile(startcurvearrarray);

                

                // THIS WONT WORK FOR PRISMATIC COLUMNS WITH CROSS SECTION THICKER IN ONE DIRECTION,
                // BETTER TO PUT PROFILE CENTRE POINTS ON THE X-AXIS AS XZ PLANE IS OTHERWISE USELESS TO YOU FOR ALIGNMENT ON MAJOR AXIS
                // THIS CAN GIVE ROOM FOR HAVING EXC POINTS OUTSIDE THE COLUMN AND MORE INTUITIVE LEFT PROFILE PLACEMENT BY USER
                sweep = doc.FamilyCreate.NewSweep(
                    true,  // solid sweep, not void
                    curves,
                    sketch,
                    myProfile,
                    0, 
                    ProfilePlaneLocation.Start
                );

                Log.Debug($"Sweep created as ElementID:{sweep.Id}");
            }, $"CreateSweep RegioId:{fRegioAdat?.FRegioId} SzerkelemId:{fSzerkelem?.FSzerkelemId}");
            return sweep;
        }

        /// <summary>
        /// REVIT requires and returns DIMENSIONS IN FOOT ALWAYS!!!
        /// </summary>
        /// <param name="thickness">Height in mm</param>
        /// <param name="a_side">Length of the first edge in m</param>
        /// <param name="b_side">Length of the second edge in m</param>
        /// <returns></returns>
        private static Extrusion CreateExtrusion(Document doc, double thickness, double a_side, double b_side)
        {
            FamilyItemFactory factory = doc.FamilyCreate;
            SketchPlane sketch = null;
            CurveArrArray curveArrayArray = new CurveArrArray();
            CurveArray curveArray = new CurveArray();

            // The rectangle is centred on the origin, with a_side along X and b_side along Y. For
            // example, a_side = b_side = 1.2 gives corners at ±0.6 before ConvMToFootPoint.
            XYZ point0 = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2, -b_side / 2, 0));
            XYZ point1 = MathUtils.ConvMToFootPoint(new XYZ( a_side / 2, -b_side / 2, 0));
            XYZ point2 = MathUtils.ConvMToFootPoint(new XYZ( a_side / 2,  b_side / 2, 0));
            XYZ point3 = MathUtils.ConvMToFootPoint(new XYZ(-a_side / 2,  b_side / 2, 0));

            // ELTE CLOSED
            curveArray.Append(Line.CreateBound(point0, point1));
            // The four edges chain point0→1→2→3→0, so the single loop is closed, as an extrusion
            // profile needs.
            curveArray.Append(Line.CreateBound(point1, point2));
            curveArray.Append(Line.CreateBound(point2, point3));
            curveArray.Append(Line.CreateBound(point3, point0));

            curveArrayArray.Append(curveArray);


            // thickness goes through ConvMmToFoot, unlike the sides, which go through
            // ConvMToFootPoint.
            double height = MathUtils.ConvMmToFoot(thickness);

            // The sketch plane is found by name among the template's sketch planes. FindElement
            // throws if the template has none of that name.
            sketch = FindElement(doc, typeof(SketchPlane), StringConst.refLevel) as SketchPlane;

            return factory.NewExtrusion(true, curveArrayArray, sketch, height);
        }

        /// <summary>
        /// Looks up the subtype name of a section by its name and main shape
        /// </summary>
        private string FindAxisSubType(string Name, eSzelvenyAlak MainType)
        {
            // Translates the main shape to its integer code and asks axissections for the subtype
            // filed under that code and name.
            return axissections.GetSubtypeOfName(Name, SzelvenyAlak_To_FoTipus(MainType));
        }

        /// <summary>
        /// ONLY HEREIN TAKES FOTIPUS INTO ACCOUNT, IN ALL OTHER CASES SzelvenyAlak is used!
        /// Because of FoTipus, no template specific values here:
        ///     "FT_INGE"=29 originally
        ///     #define  SZ_ELTE_NYIT_UJ 18
        ///     #define  SZ_ELTE_ZART_UJ 19
        /// </summary>
        private static int SzelvenyAlak_To_FoTipus(eSzelvenyAlak MainType)
        {
            // Shapes without a listed code, including the five grouped at the end, return -1.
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
                    // Metszetek lesznek belőle
                case eSzelvenyAlak.SzAlakFelKor:
                case eSzelvenyAlak.SzAlakVfSokszog:
                case eSzelvenyAlak.SzAlakNemSzimmI:
                case eSzelvenyAlak.SzAlak2I:
                case eSzelvenyAlak.SzAlakDoboz:
                default:
                    return -1;
            }
        }

        private void CreateDimensions(Document doc, int szelv1, int szelv2)
        {
            // Adds the section parameters to the family document, which must already be inside a
            // transaction. One section writes unsuffixed names; two sections write each set with
            // _1 and _2 suffixes plus a taper flag.
            if (szelv1 == szelv2)
            {
                double[] geoms = new double[0];

                // SectionParams fills geoms through ref with one value per returned name, so
                // geoms[i] belongs to paramnames[i]. A null name list adds nothing.
                string[] paramnames = fImportObject.FAxSections[szelv1].SectionParams(ref geoms);

                if (paramnames == null) return;

                // ADD REPORT PARAMETER FOR SECTION OPTION FOR CHECKING
                FamilyParameter paramAxisParamsList = doc.FamilyManager.AddParameter(StringConst.axisParamList,
                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                // The names are also stored as one comma-joined text, e.g. names h and b give
                // "h,b".
                doc.FamilyManager.Set(paramAxisParamsList, string.Join(",", paramnames));

                FamilyParameter paramImportStatus = doc.FamilyManager.AddParameter(StringConst.importedFromAxis,
                                        GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                // Yes/No parameters are set with 1 for yes.
                doc.FamilyManager.Set(paramImportStatus, 1);

                FamilyParameter paramName = doc.FamilyManager.AddParameter(StringConst.axisSectionName,
                                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramName, fImportObject.FAxSections[szelv1].Name);

                FamilyParameter paramType = doc.FamilyManager.AddParameter(StringConst.axisSectionType,
                                        GroupTypeId.General, SpecTypeId.Int.Integer, true);
                // The integer code comes from SzelvenyAlak_To_FoTipus and may be -1 for unlisted
                // shapes.
                doc.FamilyManager.Set(paramType, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));

                var subtypename = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);
                FamilyParameter paramSubType = doc.FamilyManager.AddParameter(StringConst.axisSectionSubType,
                                        GroupTypeId.General, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramSubType, subtypename);

                int idx = 0;
                // Select is lazy, so each AddParameter runs as the loop reaches it and the new
                // parameter is set right away. idx keeps geoms aligned with the names, and each
                // value goes through ConvMToFoot as a length.
                foreach (var fp in paramnames.Select(paramnev => doc.FamilyManager.AddParameter(paramnev,
                        GroupTypeId.Geometry, SpecTypeId.Length, true)))
                {
                    doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(geoms[idx]));
                    idx++;
                }
            }
            else
            {
                double[] geoms = new double[0];

                string[] paramnames = fImportObject.FAxSections[szelv1].SectionParams(ref geoms);

                if (paramnames == null) return;
                // Suffixing keeps the two sections' parameters apart; e.g. h becomes h_1 here and
                // h_2 for the end section.
                for (int i = 0; i < paramnames.Length; i++)
                {
                    paramnames[i] = paramnames[i] + "_1";
                }

                // ADD REPORT PARAMETER FOR SECTION OPTION FOR CHECKING
                FamilyParameter paramAxisParamsList = doc.FamilyManager.AddParameter(StringConst.axisParamList1,
                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramAxisParamsList, string.Join(",", paramnames));

                // The imported flag is added once and covers both sections.
                FamilyParameter paramImportStatus = doc.FamilyManager.AddParameter(StringConst.importedFromAxis,
                                        GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                doc.FamilyManager.Set(paramImportStatus, 1);

                FamilyParameter paramTaperStatus = doc.FamilyManager.AddParameter(StringConst.taperingElement,
                                        GroupTypeId.General, SpecTypeId.Boolean.YesNo, true);
                doc.FamilyManager.Set(paramTaperStatus, 1);
                
                FamilyParameter paramName = doc.FamilyManager.AddParameter(StringConst.axisSectionName1,
                                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramName, fImportObject.FAxSections[szelv1].Name);

                FamilyParameter paramType = doc.FamilyManager.AddParameter(StringConst.axisSectionType1,
                                        GroupTypeId.General, SpecTypeId.Int.Integer, true);
                doc.FamilyManager.Set(paramType, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus));
                
                var subtypename = FindAxisSubType(fImportObject.FAxSections[szelv1].Name, fImportObject.FAxSections[szelv1].Szelvenyrec.RTipus);
                FamilyParameter paramSubtype = doc.FamilyManager.AddParameter(StringConst.axisSectionSubType1,
                                        GroupTypeId.General, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramSubtype, subtypename);
                
                int idx = 0;
                foreach (var fp in paramnames.Select(paramnev => doc.FamilyManager.AddParameter(paramnev,
                        GroupTypeId.Geometry, SpecTypeId.Length, true)))
                {
                    doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(geoms[idx]));
                    idx++;
                }

                // geoms is reset before the end section is read. If that section returns null, the
                // start section's parameters stay and the end set is left out.
                geoms = new double[0];
                paramnames = fImportObject.FAxSections[szelv2].SectionParams(ref geoms);
                if (paramnames == null) return;
                for (int i = 0; i < paramnames.Length; i++)
                {
                    paramnames[i] = paramnames[i] + "_2";
                }

                // ADD REPORT PARAMETER FOR SECTION OPTION FOR CHECKING
                paramAxisParamsList = doc.FamilyManager.AddParameter(StringConst.axisParamList2,
                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramAxisParamsList, string.Join(",", paramnames));

                paramName = doc.FamilyManager.AddParameter(StringConst.axisSectionName2,
                                        GroupTypeId.Text, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramName, fImportObject.FAxSections[szelv2].Name);

                paramType = doc.FamilyManager.AddParameter(StringConst.axisSectionType2,
                                        GroupTypeId.General, SpecTypeId.Int.Integer, true);
                doc.FamilyManager.Set(paramType, SzelvenyAlak_To_FoTipus(fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus));

                subtypename = FindAxisSubType(fImportObject.FAxSections[szelv2].Name, fImportObject.FAxSections[szelv2].Szelvenyrec.RTipus);

                paramSubtype = doc.FamilyManager.AddParameter(StringConst.axisSectionSubType2,
                                        GroupTypeId.General, SpecTypeId.String.Text, true);
                doc.FamilyManager.Set(paramSubtype, subtypename);

                idx = 0;
                // The end section's lengths are added and set the same lazy way, with idx
                // restarted at zero.
                foreach (var fp in paramnames.Select(paramnev => doc.FamilyManager.AddParameter(paramnev,
                        GroupTypeId.Geometry, SpecTypeId.Length, true)))
                {
                    doc.FamilyManager.Set(fp, MathUtils.ConvMToFoot(geoms[idx]));
                    idx++;
                }
            }
        }
    }
}
