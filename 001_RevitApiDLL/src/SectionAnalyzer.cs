/*
 * Works out the cross-section of a Revit structural element for export. It tries two sources:
 * REX's parametric section description first, and then either a comma-separated definition file
 * stored beside the family's file or parameters stored on the instance itself. Analyse drives the
 * sequence. AnalyseRex runs RexXsecAnalyis, which maps the REX section type to a Revit
 * StructuralSectionShape and fills one or two SectionParameters lists of named dimensions, and
 * AnalyseFile runs only when no shape was mapped. The outcome is left in public fields
 * (AnalysisResult, SectionTypeResult, FileAnalysisResultStart/End and the Axis* fields) for the
 * caller to read after Analyse returns. The REX converter and the cache of loaded definition files
 * both live on the shared ExportToAxis object, so later analyzers reuse them, while
 * GetSectionPoints separately turns the REX contour into Revit curves.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using REX.ContentGenerator.Converters;
using REX.Common.Geometry;
using REX.ContentGenerator.Geometry;
using REX.ContentGenerator.Families;

namespace RevitApiDLL
{
    class SectionAnalyzer
    {
        /// <summary>
        /// Equals 1 / 0.3048. REX contour coordinates are multiplied by it before Revit curves are
        /// built from them.
        /// </summary>
        private const double MetersToFeet = 3.280839895013123;

        private readonly Element _element;
        private readonly ExternalCommandData _commandData;
        private readonly ExportToAxis _exportObj;
        private readonly FamilyInstance _instance;
        /// <summary>
        /// Analyse overwrites this only on success, so it stays esrFailure when both the REX and
        /// the file analysis fail.
        /// </summary>
        public SectionAnalysisResultType AnalysisResult = SectionAnalysisResultType.esrFailure;
        /// <summary>
        /// ConvertSectionType sets this. It stays NotDefined for unmapped REX types or when no
        /// parametric description is found, and CreateAnalysisResult then adds no dimensions.
        /// </summary>
        public StructuralSectionShape SectionTypeResult = StructuralSectionShape.NotDefined;
        private REXSectionParamDimensions _dimensionsStart;
        /// <summary>
        /// Read only when the section is tapered.
        /// </summary>
        private REXSectionParamDimensions _dimensionsEnd;
        /// <summary>
        /// Filled by the REX analysis or, through the ref argument in Analyse, by AnalyseFile. For
        /// a completed user selection AnalyseFile leaves it untouched.
        /// </summary>
        public SectionParameters FileAnalysisResultStart;
        public SectionParameters FileAnalysisResultEnd;
        public bool Tapered;
        /// <summary>
        /// AnalyseFile sets this to true when the instance carries the importedFromAxis parameter.
        /// </summary>
        public bool AxisbolImportalva;
        public bool UserSelection;
        /// <summary>
        /// AnalyseFile reads these three from instance parameters. UserSelection becomes true only
        /// when the integer is -1 or more... specifically above -1, and both strings are non-empty.
        /// </summary>
        public int AxisFotipus = -1;
        public string AxisAltipus = "";
        public string AxisNev = "";
        /// <summary>
        /// _pathName is the family file path found through EditFamily. _sectionName is the instance
        /// name, used as the lookup key into a definition file.
        /// </summary>
        private string _pathName = "";
        private string _sectionName = "";

        public SectionAnalyzer(Element element, ExportToAxis exportObj, ExternalCommandData commandData, FamilyInstance instance)
        {
            this._exportObj = exportObj;
            this._commandData = commandData;
            this._element = element;
            this._instance = instance;
        }

        /// <summary>
        /// Sets SectionTypeResult from a REX section type. Several REX types share one shape: HEB,
        /// IPE and HEA all become IParallelFlange, and solid circles and polygons both become
        /// RoundBar. Null and the first four types listed leave SectionTypeResult as it was, which
        /// is NotDefined on a fresh analyzer.
        /// </summary>
        private void ConvertSectionType(ESectionType? start)
        {
            switch (start)
            {
                case ESectionType.ESemiCirc_Hollow:
                case ESectionType.EParallelogram:
                case ESectionType.ETrapezoid:
                case ESectionType.EUser:
                    break;
                case ESectionType.ECircular_Solid:
                    this.SectionTypeResult = StructuralSectionShape.RoundBar;
                    break;
                case ESectionType.ERectangular_Solid:
                    this.SectionTypeResult = StructuralSectionShape.RectangularBar;
                    break;
                case ESectionType.ERectangular_Hollow:
                    this.SectionTypeResult = StructuralSectionShape.RectangleHSS;
                    break;
                case ESectionType.ECircular_Hollow:
                    this.SectionTypeResult = StructuralSectionShape.PipeStandard;
                    break;
                case ESectionType.EL:
                    this.SectionTypeResult = StructuralSectionShape.LAngle;
                    break;
                case ESectionType.EI_HEB:
                case ESectionType.EI_IPE:
                case ESectionType.EI_HEA:
                    this.SectionTypeResult = StructuralSectionShape.IParallelFlange;
                    break;
                case ESectionType.ECros_RHS:
                    this.SectionTypeResult = StructuralSectionShape.StructuralTees;
                    break;
                case ESectionType.ECros_Cross:
                    this.SectionTypeResult = StructuralSectionShape.ZProfile;
                    break;
                case ESectionType.EPolygon:
                    this.SectionTypeResult = StructuralSectionShape.RoundBar;
                    break;
            }
        }

        private void CreateAnalysisResult(ref SectionParameters res, REXSectionParamDimensions @base)
        {
            if (res == null) res = new SectionParameters();
            else res.Parameters.Clear();
            switch (this.SectionTypeResult)
            {
                case StructuralSectionShape.RoundBar:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "D", Valid = true, Value = 1000 * @base.d });
                    break;
                case StructuralSectionShape.RectangularBar: //Tömör tégla profil
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    break;
                case StructuralSectionShape.RectangleHSS:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    // Wall thickness falls back to t when tw is not positive: tw = 0 and t = 0.005
                    // give tw = 5. Corner radii are written as 0.
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Valid = true, Value = 1000 * (@base.tw > 0 ? @base.tw : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Valid = true, Value = 0 });
                    break;
                case StructuralSectionShape.PipeStandard:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "D", Valid = true, Value = 1000 * @base.d });
                    // The pipe wall uses t, or the larger of tw and tf when t is not positive: t =
                    // 0, tw = 0.004 and tf = 0.006 give 6.
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "t", Valid = true, Value = 1000 * (@base.t > 0 ? @base.t : Math.Max(@base.tw, @base.tf)) });
                    break;
                case StructuralSectionShape.LAngle:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Valid = true, Value = 1000 * (@base.tw > 0 ? @base.tw : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Valid = true, Value = 1000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Valid = true, Value = 0 });
                    break;
                case StructuralSectionShape.CParallelFlange:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h + 2000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Valid = true, Value = 1000 * (@base.tw > 0 ? @base.tw : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Valid = true, Value = 1000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Valid = true, Value = 0 });
                    break;
                case StructuralSectionShape.IParallelFlange:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    // Overall height adds two flange thicknesses to h: h = 0.2 and tf = 0.01 give
                    // H = 200 + 20 = 220.
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h + 2000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Valid = true, Value = 1000 * (@base.tw > 0 ? @base.tw : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Valid = true, Value = 1000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Valid = true, Value = 0 });
                    break;
                case StructuralSectionShape.StructuralTees:
                    res.Parameters.Add(new SectionParameter { IsSectionName = true, Name = this._instance.Name, Valid = true, Value = 0 });
                    // A tee has one flange, so only one thickness is added: h = 0.2 and tf = 0.01
                    // give H = 210.
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Valid = true, Value = 1000 * @base.h + 1000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Valid = true, Value = 1000 * @base.b });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Valid = true, Value = 1000 * (@base.tw > 0 ? @base.tw : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Valid = true, Value = 1000 * (@base.tf > 0 ? @base.tf : @base.t) });
                    res.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Valid = true, Value = 0 });
                    break;
            }
        }

        /// <summary>
        /// Must run after the dimensions, Tapered and SectionTypeResult are set. The end list is
        /// built only for tapered sections, so otherwise FileAnalysisResultEnd keeps its previous
        /// value, which is null on a fresh analyzer.
        /// </summary>
        private void FillSectionParameters()
        {
            this.CreateAnalysisResult(ref FileAnalysisResultStart, this._dimensionsStart);
            if (this.Tapered)
            {
                this.CreateAnalysisResult(ref FileAnalysisResultEnd, this._dimensionsEnd);
            }
        }

        /// <summary>
        /// Builds the section outline in feet, with one CurveArray per REX contour loop. It creates
        /// its own converter for doc instead of the shared one. It returns null when the element
        /// has no parametric section, or when a circular section has no shape or no points.
        /// </summary>
        public CurveArrArray GetSectionPoints(Document doc)
        {
            var rvtConverter = new RVTFamilyConverter(doc, false);
            var family = rvtConverter.GetFamily(_element, ECategoryType.etCOLUMN);
            var paramFamily = family as REXFamilyType_ParamSection;
            var sectionDescription = paramFamily?.Parameters;
            if (sectionDescription == null) return null;
            var contour = sectionDescription.GetContour(true);
            double x0, y0, rot, dx, dy, skewX, skewY, scaleX, scaleY;
            contour.GetGeometryParams(out x0, out y0, out rot, out dx, out dy, out skewX, out skewY, out scaleX, out scaleY);
            contour.Translate(-dx, -dy);

            CurveArrArray crvArrArr = new CurveArrArray();
            // A solid circle becomes one full arc about the origin. Its radius is the distance of
            // the first contour point from the origin, converted to feet: a first point at (0.1,
            // 0, 0) gives a radius of about 0.328 ft.
            if (sectionDescription.SectionType == ESectionType.ECircular_Solid)
            {
                if (contour.Shape.Count == 0) return null;
                var pts = contour.Shape[0].GetPointList(true);
                if (pts == null || pts.Count == 0) return null;
                CurveArray crvArr = new CurveArray();
                XYZ bp = new XYZ(pts[0].x, pts[0].y, pts[0].z);
                Arc crv = Arc.Create(XYZ.Zero, bp.DistanceTo(XYZ.Zero) * MetersToFeet, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                crvArr.Append(crv);
                crvArrArr.Append(crvArr);
            }
            else
            {
                // Other shapes become polylines with one bound line per consecutive pair of
                // points. So n points give n−1 lines, and no segment is added from the last point
                // back to the first.
                foreach (var c in contour.Shape)
                {
                    var pts = c.GetPointList(true);
                    CurveArray crvArr = new CurveArray();
                    for (int i = 0; i < pts.Count - 1; i++)
                    {
                        var p0 = pts[i] * MetersToFeet;
                        var p1 = pts[i + 1] * MetersToFeet;
                        crvArr.Append(Line.CreateBound(new XYZ(p0.x, p0.y, p0.z), new XYZ(p1.x, p1.y, p1.z)));
                    }
                    crvArrArr.Append(crvArr);
                }
            }
            return crvArrArr;
        }

        /// <summary>
        /// Gets the REX description of the element as a column family and records its start
        /// dimensions, shape and taper flag before filling the parameter lists. The converter is
        /// created on first use and stored on _exportObj for later analyzers. A family that is not
        /// a parametric section gives a null description: ConvertSectionType(null) then changes
        /// nothing and Tapered keeps its value.
        /// </summary>
        private void RexXsecAnalyis()
        {
            if (this._exportObj.RexSectionConverter == null)
                this._exportObj.RexSectionConverter = new RVTFamilyConverter(this._commandData, true);
            var family = _exportObj.RexSectionConverter.GetFamily(this._element, ECategoryType.etCOLUMN);
            if (family == null) return;
            var paramFamily = family as REXFamilyType_ParamSection;
            var sectionDescription = paramFamily?.Parameters;
            this._dimensionsStart = sectionDescription?.Dimensions;
            var start = sectionDescription?.SectionType;
            this.ConvertSectionType(start);
            if (sectionDescription != null)
                this.Tapered = sectionDescription.Tapered;
            if (this.Tapered) this._dimensionsEnd = sectionDescription?.DimensionsEnd;
            this.FillSectionParameters();
        }

        /// <summary>
        /// Success means a shape was mapped, judged by comparing the enum's integer value with -1.
        /// Any exception from REX or the Revit API during the analysis counts as failure rather
        /// than propagating.
        /// </summary>
        private bool AnalyseRex()
        {
            try
            {
                this.RexXsecAnalyis();
                return (int)this.SectionTypeResult != -1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Splits the header at commas and lets FileHeader parse each field. A null header line, as
        /// from an empty file, makes Split throw, and AnalyseFile catches that.
        /// </summary>
        private static FileHeader ProcessFileHeader(string header)
        {
            char[] chars = { ',' };
            var headerData = header.Split(chars);
            return new FileHeader(headerData);
        }

        /// <summary>
        /// Paths that start with a slash or backslash, such as UNC paths, count as network paths
        /// without any further check. Otherwise the drive of the path root is asked for its type.
        /// </summary>
        public static bool IsNetworkPath(string path)
        {
            if (path.StartsWith("/") || path.StartsWith("\\")) return true;

            string root = System.IO.Path.GetPathRoot(path);
            DriveInfo driveInfo = new DriveInfo(root);
            return driveInfo.DriveType == DriveType.Network;
        }

        /// <summary>
        /// Produces the file-based result for the instance and reports whether one was found.
        /// Instances carrying importedFromAxis are read from their own parameters, either as a
        /// complete user selection (result left untouched) or as a list of dimension parameters.
        /// Other families need a .txt file with the same name beside the family file. Any exception
        /// ends in false.
        /// </summary>
        private bool AnalyseFile(ref SectionParameters result, ref bool axisbolImportalva, ref bool userSelection, ref int axisfotipus, ref string axisaltipus, ref string axisnev)
        {
            try
            {
                var family = this._instance.Symbol?.Family;
                if (family == null) return false;
                if (!family.IsEditable) return false;
                // Opens the family document to learn its file path and closes it again; families
                // saved nowhere or on the network are rejected unless imported from ElroLia.
                var famdoc = this._exportObj.ActiveDocument.Document.EditFamily(family);
                this._pathName = famdoc.PathName;
                famdoc.Close(false);
                this._sectionName = this._instance.Name;
                // Families with no saved path, or on a network path, are accepted only when they
                // carry the importedFromAxis parameter.
                if ((_pathName == "" || IsNetworkPath(_pathName)) && _instance.LookupParameter(StringConst.importedFromAxis) == null) return false;

                userSelection = false;
                SectionDataFile data = null;
                if (_instance.LookupParameter(StringConst.importedFromAxis) != null) //elég hogy ez létezzen
                {
                    axisbolImportalva = true;
                    string paramtype;
                    string paramsub;
                    string paramname;
                    // Instances that have the taperingElement parameter take their identifiers
                    // from the alternative set of parameter names.
                    if (_instance.LookupParameter(StringConst.taperingElement) != null)
                    {
                        paramtype = StringConst.axisSectionType1;
                        paramsub = StringConst.axisSectionSubType1;
                        paramname = StringConst.axisSectionName1;
                    }
                    else
                    {
                        paramtype = StringConst.axisSectionType;
                        paramsub = StringConst.axisSectionSubType;
                        paramname = StringConst.axisSectionName;
                    }
                    // If one of these parameters is missing, LookupParameter returns null and the
                    // call throws, which the outer catch turns into false.
                    axisfotipus = this._instance.LookupParameter(paramtype).AsInteger();
                    axisaltipus = this._instance.LookupParameter(paramsub).AsString();
                    axisnev = this._instance.LookupParameter(paramname).AsString();
                    if (axisfotipus > -1 && axisaltipus != "" && axisnev != "")
                    {
                        userSelection = true;
                        return true;
                    }

                    // axisParamList is a comma-separated list of parameter names. Each name that
                    // exists becomes a dimension converted from feet to millimetres, names with no
                    // parameter are skipped, and none is flagged as the section name.
                    var paramList = this._instance.LookupParameter(StringConst.axisParamList);
                    if (paramList == null) return false;
                    SectionParameters par = new SectionParameters();
                    string paramOrderList = paramList.AsString();
                    char[] chars = { ',' };
                    var paramsOrdered = paramOrderList.Split(chars);
                    foreach (var s in paramsOrdered)
                    {
                        var paramData = this._instance.LookupParameter(s);
                        if (paramData == null)
                        {
                            continue;
                        }
                        SectionParameter par2;
                        par2.IsSectionName = false;
                        par2.Name = s;
                        par2.Value = paramData.AsDouble() * MathUtils.c_FeetToMm;
                        par2.Valid = true;
                        par.Parameters.Add(par2);
                    }
                    result = par;
                    return true;
                }

                axisbolImportalva = false;
                // From here the section comes from the definition file. Loaded files are cached in
                // SectionDb by family path, so each file is parsed once.
                if (!File.Exists(_pathName)) return false;
                // When SectionDb is null nothing is loaded and data stays null, so the return
                // value depends on whatever result already held.
                if (this._exportObj.SectionDb != null && !this._exportObj.SectionDb.HasItem(this._pathName, out data))
                {
                    // The definition file's first line is the header, and each later line is one
                    // section record.
                    var defFile = Path.ChangeExtension(this._pathName, ".txt");
                    if (!File.Exists(defFile)) return false;
                    if (defFile == null) return false;
                    StreamReader defs = new StreamReader(defFile);
                    string headerLine = defs.ReadLine();
                    data = new SectionDataFile(_pathName, ProcessFileHeader(headerLine));
                    while (defs.Peek() >= 0)
                    {
                        string line = defs.ReadLine();
                        SectionParameters section = new SectionParameters(data.Header.NeededParams, data.Header.ParamNames, line);
                        data.AddSection(section);
                    }

                    this._exportObj.SectionDb.Add(data);
                    defs.Close();
                    try
                    {
                        // Lookup is by exact instance name. With no records at all the indexer
                        // throws, which is caught here and returns false.
                        result = data[_sectionName];
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (data != null)
                {
                    result = data[_sectionName];
                }

                // A name absent from the file gives null, and so false.
                return result != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the REX analysis first and the file analysis only if that fails, so a mapped REX
        /// shape always wins. AnalysisResult becomes esrRex, esrUserSelect or esrFile, and keeps
        /// esrFailure when both fail. AnalyseFile writes straight into the public fields through
        /// ref, so they can change even when it returns false.
        /// </summary>
        public void Analyse()
        {
            if (AnalyseRex())
            {
                this.AnalysisResult = SectionAnalysisResultType.esrRex;
            }
            else if (this.AnalyseFile(ref FileAnalysisResultStart, ref this.AxisbolImportalva, ref this.UserSelection, ref this.AxisFotipus, ref this.AxisAltipus, ref this.AxisNev))
            {
                if (this.AxisbolImportalva && this.UserSelection)
                {
                    this.AnalysisResult = SectionAnalysisResultType.esrUserSelect;
                    return;
                }
                this.AnalysisResult = SectionAnalysisResultType.esrFile;
            }
        }

    }
}
