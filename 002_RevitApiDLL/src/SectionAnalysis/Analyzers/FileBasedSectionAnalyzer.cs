/*
 * Finds section data for a Revit family instance by one of two routes. Instances with an
 * ImportedFromAxis parameter are answered from their own parameters: either a complete stored
 * type, sub type and name, or a list of dimension parameters read from the instance. Other
 * instances are answered from a comma-separated .txt file that sits beside the saved family file.
 * Each such file is parsed once and cached in the shared ExportToAxis.SectionDb, keyed by family
 * path, so later instances of the same family reuse it. Missing input and caught exceptions end in
 * a null result.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Data;


namespace RevitApiDLL.SectionAnalysis.Analyzers
{
    public class FileBasedSectionAnalyzer : ISectionAnalyzer
    {
        private readonly ExportToAxis _exportObj;
        private readonly FamilyInstance _instance;

        public FileBasedSectionAnalyzer(ExportToAxis exportObj, FamilyInstance instance)
        {
            _exportObj = exportObj ?? throw new ArgumentNullException(nameof(exportObj));
            _instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Returns null for anything that is not a FamilyInstance, for families that cannot be
        /// edited, and whenever no route yields a section; the outer catch also turns any thrown
        /// exception into null.
        /// </summary>
        public SectionAnalysisResult Analyze(Element element)
        {
            if (!(element is FamilyInstance instance))
                return null;

            try
            {
                // Get the family symbol used by the instance
                Family family = instance.Symbol?.Family;
                if (family == null || !family.IsEditable)
                    return null;

                // Open the family document in edit mode
                Document familyDoc = _exportObj.ActiveDocument.Document.EditFamily(family);

                // Get the file path directly from the Document.PathName property
                string filePath = familyDoc.PathName;
                familyDoc.Close(false);

                // Get the family instance name
                string instanceName = instance.Name;

                // Skip if no file path available (unsaved family) or if path is on a network drive
                if ((string.IsNullOrEmpty(filePath) || IsNetworkPath(filePath)) &&
                    instance.LookupParameter("ImportedFromAxis") == null)
                {
                    return null;
                }

                if (instance.LookupParameter("ImportedFromAxis") != null)
                {
                    bool isImportedFromAxis = true;
                    bool userSelected = false;
                    // Double bool, Imported AND user selected.

                    int mainType;
                    string subType, sectionName;
                    string sTypeParamName, sTypeSubTypeParamName, sNameParamName;

                    // A TaperingElement parameter selects the names with the _1 suffix; if any of
                    // the three chosen parameters is missing, LookupParameter returns null, the
                    // call throws and the outer catch returns null.
                    if (instance.LookupParameter("TaperingElement") != null)
                    {
                        sTypeParamName = "AxisSectionType_1";
                        sTypeSubTypeParamName = "AxisSectionSubType_1";
                        sNameParamName = "AxisSectionName_1";
                    }
                    else
                    {
                        sTypeParamName = "AxisSectionType";
                        sTypeSubTypeParamName = "AxisSectionSubType";
                        sNameParamName = "AxisSectionName";
                    }

                    mainType = instance.LookupParameter(sTypeParamName).AsInteger();
                    subType = instance.LookupParameter(sTypeSubTypeParamName).AsString();
                    sectionName = instance.LookupParameter(sNameParamName).AsString();

                    // A complete stored selection, such as type 2 with a non-empty sub type and
                    // name, is returned as a user selection with no dimension parameters; a type
                    // of -1 or an empty sub type or name falls through to the dimension list.
                    if (mainType > -1 && !string.IsNullOrEmpty(subType) && !string.IsNullOrEmpty(sectionName))
                    {
                        userSelected = true;

                        int axisType = mainType;
                        string axisSubType = subType;
                        string axisName = sectionName;

                        return new SectionAnalysisResult(null, null,
                            false,
                            default(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape),
                            isImportedFromAxis, userSelected, axisType, axisSubType, axisName);
                    }

                    Parameter parList = instance.LookupParameter("AxisParamsList");
                    if (parList == null)
                        return null;

                    // AxisParamsList holds parameter names separated by commas; names the instance
                    // lacks are skipped, so the result may hold fewer entries than the list.
                    string[] paramNames = parList.AsString().Split(',');

                    SectionParameters sectionPars = new SectionParameters();
                    foreach (string paramName in paramNames)
                    {
                        Parameter param = instance.LookupParameter(paramName);
                        // Convert Axis meters to mm for Revit.
                        if (param != null)
                        {
                            // Each value is the parameter's raw double multiplied by
                            // MathUtils.c_FeetToMm, and no entry is marked as a section name.
                            SectionParameter sectionPar = new SectionParameter
                            {
                                IsSectionName = false, Name = paramName, Value = param.AsDouble() * MathUtils.c_FeetToMm,
                                Valid = true
                            };
                            sectionPars.Parameters.Add(sectionPar);
                        }
                    }

                    return new SectionAnalysisResult(sectionPars, null,
                        false,
                        default(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape),
                        isImportedFromAxis, userSelected, mainType, subType, sectionName);
                }


                // Check if file exists
                if (!File.Exists(filePath))
                {
                    return null;
                }

                // Without a shared SectionDb the file route is skipped and null is returned.
                if (_exportObj.SectionDb != null)
                {
                    // On a cache miss the data file is the family path with its extension
                    // replaced, e.g. Beam.rfa becomes Beam.txt; its first line is the header and
                    // each following line becomes one record built against the header's flags and
                    // names.
                    if (!_exportObj.SectionDb.HasItem(filePath, out var fileData))
                    {
                        var fileNameCsv = Path.ChangeExtension(filePath, ".txt");

                        // If file does not exist, bail out.
                        if (!File.Exists(fileNameCsv))
                            return null;

                        using (StreamReader readFile = new StreamReader(fileNameCsv))
                        {
                            string headerLine = readFile.ReadLine();
                            fileData = new SectionDataFile(filePath, ProcessFileHeader(headerLine));

                            while (readFile.Peek() >= 0)
                            {
                                string line = readFile.ReadLine();
                                SectionParameters fileData2 =
                                    new SectionParameters(fileData.Header.NeededParams, fileData.Header.ParamNames,
                                        line);
                                fileData.AddSection(fileData2);
                            }

                            // The file is cached only once all of its lines are read, so an
                            // exception while reading leaves no partial entry.
                            _exportObj.SectionDb.Add(fileData);
                        }
                    }

                    try
                    {
                        // Records are matched on their first field against the instance name; no
                        // match, or an exception such as one from a file with no data lines, gives
                        // null.
                        SectionParameters sectionItem = fileData[instanceName];
                        if (sectionItem != null)
                        {
                            return new SectionAnalysisResult(sectionItem, null,
                                false, default(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape), false);
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Paths that start with a slash or backslash, which includes UNC paths like
        /// \\server\share, count as network paths without a drive lookup; otherwise the root, e.g.
        /// D:\ for D:\Fam\Beam.rfa, is checked with DriveInfo.
        /// </summary>
        public static bool IsNetworkPath(string path)
        {
            if (path.StartsWith("/") || path.StartsWith("\\"))
                return true;

            string rootPath = Path.GetPathRoot(path);
            DriveInfo di = new DriveInfo(rootPath);
            return di.DriveType == DriveType.Network;
        }

        /// <summary>
        /// Splits on commas without trimming, so every field, empty ones included, is passed on to
        /// FileHeader.
        /// </summary>
        private static FileHeader ProcessFileHeader(string header)
        {
            var charSeparators = new char[] {','};
            string[] headerSplit = header.Split(charSeparators);
            return new FileHeader(headerSplit);
        }
    }
}
