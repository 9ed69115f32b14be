using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using DataGridView = System.Windows.Forms.DataGridView;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;

namespace RevitApiDLL
{

    /// <summary>
    /// Workflow kezelőosztály
    /// </summary>
    public class WorkFlow
    {
        /// <summary>
        /// /Workflow exportot végző osztály
        /// </summary>
        private readonly ExportToAxis _exportObj;

        /// <summary>
        ///  /Workflow importot végző osztály
        /// </summary>
        private readonly ImportFromAxis _importObj;

        /// <summary>
        /// A a workflow paraméterek grupja
        /// </summary>
        private DefinitionGroup _workflowGroup;

        /// <summary>
        /// A a workflow paraméterek definiciok
        /// </summary>
        private Definition _workflowDefinition;

        /// <summary>
        /// ///Sharedparamfile
        /// </summary>
        private string _formerSharedParametersFile;


        /// <summary>
        /// /Existing elements in the project, key is the Workflow GUID, 
        /// </summary>
        private readonly Dictionary<string, Element> _existingElements;

        /// <summary>
        ///  /Imported elements from the file, key is Workflow guid, 
        /// </summary>
        private readonly Dictionary<string, RWorkFlowHelpRec> _importedElements;

        /// <summary>
        /// /Result of the comparison. Elements to do what ( add, delete, modify)
        ///  
        /// </summary>
        public readonly Dictionary<Element, JobAfterImport> JobsAfterImport;

        /// <summary>
        /// ///Az ambiguous elementek
        /// </summary>
        public readonly AmbiguousElements AmbiguousElements;

        /// <summary>
        /// A workflow kategóriák
        /// </summary>
        public List<BuiltInCategory> WorkFlowCategories;

        /// /We need it, because some element to modify can have more indexes. To delete then all of them(in SelectElementsToBeModified);
        //but the constant itemization is a mess in GetJobsAfterImport function
        public bool HasElementsToDelete;
        /// <summary>
        /// A komparálás módja
        /// </summary>
        public WorkFlowCompareType CompareType =
                WorkFlowCompareType.GeometryAndMaterial; // Default compare type. Only one type for now

        /// <summary>
        /// A komparálás ambigous eseteinek a kezelésének a módja
        /// </summary>
        public TaskAtAmbiguousCase AmbiguousCase = TaskAtAmbiguousCase.ImportNew;

        /// <summary>
        /// Ha az elem a fájlban van, de a modellben nincs: 
        /// 1 Vegye fel az új elemként
        /// 2 A modelben hagyja meglévő állapotában
        /// </summary>
        public NotFoundElementTask NotFoundElement = NotFoundElementTask.LeavUnchanged;

        /// <summary>
        /// Existing elements which are not in the import
        /// </summary>
        private bool IsNotImported(KeyValuePair<string, Element> exist)
        {
            return !_importedElements.ContainsKey(exist.Key);
        }



        //Needed for the functions which comes from the GUI(Menu and ribbon manager)

        /// <summary>
        /// WorkFlow stuff
        /// </summary>
        /// <param name="exportObj"></param>
        /// <param name="importObj"></param>
        public WorkFlow(ExportToAxis exportObj, ImportFromAxis importObj)
        {
            _exportObj = exportObj;
            _importObj = importObj;
            _workflowGroup = null;
            _workflowDefinition = null;
            _formerSharedParametersFile = "";
            //Needs to be parallel, as ExportWorkFlow can run without ImportWorkFlow
            if (_exportObj != null && _importObj != null || (_exportObj == null && _importObj == null)) throw new Exception(StringConst.unhandledcase);
            FillWorkFlowCategories();


            // The import-side dictionaries, the ambiguity list and the delete flag are created
            // only for import. On an export-only instance they stay null, so the compare and
            // delete methods are usable only after an import.
            if (_importObj != null)
            {
                _existingElements = new Dictionary<string, Element>();
                _importedElements = new Dictionary<string, RWorkFlowHelpRec>();

                JobsAfterImport = new Dictionary<Element, JobAfterImport>();
                AmbiguousElements = new AmbiguousElements();

                HasElementsToDelete = false;
            }


        }



        /// <summary>
        /// Set new elements workflow Guiding
        /// </summary>
        public void SetNewElemenetsWorkFlowGuid()
        {
            Transaction tr = new Transaction(_importObj.FActiveDocument);
            try
            {
                FailureHandlingOptions failureHandlingOptions = tr.GetFailureHandlingOptions();
                failureHandlingOptions.SetFailuresPreprocessor(new WarningSwallowerImport());
                tr.SetFailureHandlingOptions(failureHandlingOptions);
                tr.Start(StringConst.injectWorkFlowParams);
                foreach (var row in _importedElements)
                    if (row.Value.ElemTipus == EWorkFlowElementType.Member ||
                        row.Value.ElemTipus == EWorkFlowElementType.PlanarElement)
                    {
                        var helprec = row.Value;
                        foreach (int indexD in helprec.Indexek)
                        {
                            Element elem = helprec.Szerkelem()
                                ? _importObj.FAxSzerkelemek[indexD].Representation
                                : _importObj.FAxRegiok[indexD].Representation;
                            int index = helprec.Szerkelem()
                                ? _importObj.FAxSzerkelemek[indexD].IndexInImport
                                : _importObj.FAxRegiok[indexD].IndexInImport;
                            SetElementsWorkFlowGuid(index, elem, helprec.Szerkelem());
                        }
                    }
                tr.Commit();
            }
            catch (Exception)
            {
                tr.RollBack();
                throw;
            }
        }

        /// <summary>
        /// New element Workflow Guiding
        /// </summary>
        /// <param name="index"></param>
        /// <param name="elem"></param>
        /// <param name="linear"></param>
        public void SetElementsWorkFlowGuid(int index, Element elem, bool linear)
        {
            string guid = "";
            //Sometimes when we have square pillars(with one point) under 45 degrees, _importedelemen elem will be bigger with the same element(value).
            foreach (var item in _importedElements.Where(importData => importData.Value.Szerkelem() == linear &&
                                                                       Array.IndexOf(importData.Value.Indexek,
                                                                           index) > -1))
            {
                guid = item.Key;
                break;
            }
            // Elements whose import index appears in no imported record, and members left out of
            // the import (no element), get no guid and no job.
            if (guid == "" || elem == null) return;
            Guid paramGuid = new Guid(StringConst.workFlowParameterGuid);
            Parameter workFlowParam = elem.get_Parameter(paramGuid);

            if (workFlowParam == null)
                return;

            if (workFlowParam.IsReadOnly)
                return;

            if (workFlowParam.IsShared == false)
                return;

            string guidInParam = workFlowParam.AsString();
            // A guid that is already written is never overwritten. The first assignment to an
            // element wins.
            if (string.IsNullOrEmpty(guidInParam) == false)
                return;

            workFlowParam.Set(guid);

            //Adding the element and its properties to the Workflow jobs. This way, we will create the lists to delete and the to compare from from this data in
            //SelectElementsToBeModified

            WorkFlowType wft = WorkFlowType.New;

            // A job already keyed by the same import index and element kind is replaced rather
            // than duplicated. Its presence turns this element into a Modify job, otherwise it
            // counts as New.
            var elemToRemove=JobsAfterImport.Where(jobAfterImport => jobAfterImport.Value.Szerkelem ==
                                                                     linear &&
                                                                     jobAfterImport.Value.Importindex == index).Select(jobAfterImport => jobAfterImport.Key).FirstOrDefault();


           if(elemToRemove!=null)
            {
                JobsAfterImport.Remove(elemToRemove);
                wft = WorkFlowType.Modify;
            }

            // Dictionary.Add throws if the same element is already a key. The removal above only
            // covers jobs matched by import index, not by element.
            JobsAfterImport.Add(elem,
                new JobAfterImport
                {
                    Importindex = index,
                    Jobtype = wft,
                    Szerkelem = linear,
                    WorkFlowGuid = guid
                });
        }

        /// <summary>
        /// Imported elements to compare
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="prefix"></param>
        /// <param name="version"></param>
        public void LoadImportedGuids(BinaryReader reader, string prefix, int version)
        {
            uint count = reader.ReadUInt32(prefix, "guidCount");
            for (uint i = 0; i < count; i++)
            {
                string guid = reader.ReadString(prefix, "guid");
                RWorkFlowHelpRec helprec;
                // Files before format version 6 stored the element type as a boolean. It maps to 0
                // or 1 in the enum, so older files can only express those two types.
                if (version < 6)
                {
                    var elemtipus = reader.ReadBoolean(prefix, "ElemTipus");
                    helprec.ElemTipus = (EWorkFlowElementType)Convert.ToInt32(elemtipus);
                }
                else
                {
                    helprec.ElemTipus = (EWorkFlowElementType)reader.ReadByte(prefix, "ElemTipus");
                }

                uint elemszam = reader.ReadUInt32(prefix, "elemszam");
                // Each index takes at least one byte, so a count larger than the remaining stream
                // length can't be valid data. It is rejected before allocating the array. For
                // example, 1000 indexes with 200 bytes left throws.
                if (reader.BaseStream.CanSeek &&
                    elemszam > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new InvalidDataException(string.Format("Element count {0} exceeds the remaining data!", elemszam));
                helprec.Indexek = new int[elemszam];
                for (int e = 0; e < elemszam; e++)
                    try
                    {
                        uint tmp = reader.ReadUInt32(prefix, string.Format("helprec.Indexek[{0}]", e));
                        // Values above int.MaxValue can't be stored in the int array. The
                        // exception is caught below and logged, and that slot keeps its default 0.
                        if (tmp > int.MaxValue)
                            throw new System.IndexOutOfRangeException(string.Format("Index {0} is out of range!", e));
                        helprec.Indexek[e] = (int)tmp;
                    }
                    catch (Exception ex)
                    {
                        // A failed index read is logged, not rethrown, so the record is still
                        // added with the slots read so far.
                        reader.LogException("LoadImportedGuids", ex);
                    }

                // Add throws on a duplicate guid in the file. That aborts the whole load and
                // leaves the earlier records in place.
                _importedElements.Add(guid, helprec);
            }
        }

        /// <summary>
        ///Exported workflow elements to compare. This is the part which is different to the Public version. Exports its guids, created from the element Id, labcode,
        ///element index in the ifc file, and project base point X and Y
        ///
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="version"></param>
        /// <param name="prefix"></param>
        public void SaveExportedGuids(BinaryWriter writer, VersionRec version, string prefix)
        {
            Guid guid = new Guid(StringConst.workFlowParameterGuid);
            // The count written here must equal the number of records written by the loop below.
            // Both apply the same filter, which is a non-null shared parameter. When the export
            // isn't workflow compatible, only a zero count is written.
            int count = _exportObj.WorkFlowCompatible
                ? _exportObj.StaticalModels.OfType<ElementData>().Select(elem => elem.FElem.get_Parameter(guid))
                    .Count(param => param != null && param.IsShared)
                : 0;
            writer.WriteInt32(count, prefix, "Count");
            if (count == 0)
                return;

            count = 0;
            foreach (var elem in _exportObj.StaticalModels.OfType<ElementData>())
            {
                // The loop prefix counts every element, including skipped ones, so the bracket
                // numbers in the log can have gaps. The prefix affects only the labels, not the
                // data written.
                string loopPrefix = string.Format("{0}[{1}]", prefix, (++count));
                var param = elem.FElem.get_Parameter(guid);
                if (param == null || param.IsShared == false)
                    continue;
                string WorkFlow = param.AsString();

                writer.WriteString(elem.FId, loopPrefix, "FId");
                writer.WriteString(WorkFlow, loopPrefix, "val");
                // This trailing flag is written without a prefix label. It records whether the
                // element is linear, while the other fields use the labelled overloads.
                writer.Write(elem is LinearElementData);
            }
        }


        //------------------------------------


        //Workflow variable common for Import. This one is the compare.

        //Collecting the existing elements, from which we will create _existingElements and ambiguousElements dictionaries. 
        //This way we can classify the elements to Keep, Delete and Create. (JobsAfterImport)


        /// <summary>
        ///Collecteing the existing elements from the model and injects Workflow custom guid and AxisObject user id(1 if already exited before)
        /// </summary>
        public void CollectExistingElements()
        {
            Guid guid = new Guid(StringConst.workFlowParameterGuid);
            var structElems =
                Utils.GetStructuralElements(_importObj.FActiveDocument, WorkFlowCategories.ToArray());
            foreach (Element elem in structElems)
            {
                Parameter workFlow = elem.get_Parameter(guid);
                // Read-only, non-shared or empty workflow parameters leave an element out of the
                // comparison entirely. Such elements are neither kept nor deleted.
                if (workFlow == null || workFlow.IsReadOnly)
                    continue;
                if (workFlow.IsShared == false)
                    continue;
                string guidValue = workFlow.AsString();
                if (string.IsNullOrEmpty(guidValue))
                    continue;
                // If two model elements carry the same workflow guid, for example after copying an
                // element together with its parameter, the first one found is kept.
                if (_existingElements.ContainsKey(guidValue))
                    continue;
                _existingElements.Add(guidValue, elem);
            }

            // Classification needs the complete existing set, because the delete pass below looks
            // for guids that are missing from the import.
            ClassifyExistingElements();
        }


        /// <summary>
        /// The Process is: Classifying the existing elements based on the Guid of the element in the structmodul, and the Workflow guid(element id and lab code)
        /// If Elements exist, we put them to a dictionary with the json structure values. 
        /// If the guid is different, we do the same but collecting the ambigous elements too, so we will have two dictionaries with different json structures, which will contain
        /// all the information about the elements and the task needed. 
        /// </summary>
        private void ClassifyExistingElements()
        {
            Guid guid = new Guid(StringConst.workFlowParameterGuid);
            // Classify

            //These builds three dictionary
            foreach (var row in _importedElements)
            {
                // Only members and planar elements are compared. Any other imported type is
                // ignored here.
                if (row.Value.ElemTipus != EWorkFlowElementType.Member)
                    if (row.Value.ElemTipus != EWorkFlowElementType.PlanarElement)
                        continue;
                //Exists in import and existing model ->Compare elements

                if (_existingElements.TryGetValue(row.Key, out Element elemOrig) == false)
                    continue; //We will find the diff later in GetJobsAfterImport

                WorkFlowType wft = WorkFlowType.Modify;
                bool Ambigous = false;
                if (elemOrig is Wall wall)
                {
                    LocationCurve loc = wall.Location as LocationCurve;
                    if (loc != null)
                    {
                        Arc curv = loc.Curve as Arc;
                        // Curved (arc-based) walls are never compared geometrically. They become
                        // ambiguous, or kept with the old object when KeepOld is chosen.
                        if (curv != default(Arc))
                        {
                            //We only use axis for Curved walls, because of the imprecision afterwards in Revit
                            wft = AmbiguousCase == TaskAtAmbiguousCase.KeepOld
                                ? WorkFlowType.UnchangedWithOldAxisObject
                                : WorkFlowType.AmbiguousData;
                            Ambigous = true;

                            //We build the Jobs with the associational value of the headpoint of the Struct Modul.
                            //This is important.

                            if (AmbiguousCase == TaskAtAmbiguousCase.KeepOld)
                                //In unchanged and with old case, we dont import the AxisObject, therefore we will use the Axisobject from the modell
                                //Element will be duplicated only in the structmodell object.
                                foreach (var indx in row.Value.Indexek)
                                {
                                    // With KeepOld, every import record behind the curved wall is
                                    // skipped, so the imported copy is not created and the model's
                                    // wall stays.
                                    if (row.Value.Szerkelem())
                                        _importObj.FAxSzerkelemek[indx].Skipped = true;
                                    else
                                        _importObj.FAxRegiok[indx].Skipped = true;
                                }
                            else
                                //We duplicate in both cases, left as posssible request later.
                                HasElementsToDelete = true;
                        }
                    }
                }

                Parameter workFlow = elemOrig.get_Parameter(guid);
                if (workFlow == null)
                    continue;

                if (workFlow.IsShared == false)
                    continue;

                string guidInParam = workFlow.AsString();
                //Multiple indexes at the element i.e two points of the elements integrated, or sqaure columns. We look for guids, if changed. Here by one,because of the multiple indexes. 
                JobAfterImport field = new JobAfterImport
                {
                    Importindex = row.Value.Indexek[0],
                    Jobtype = wft,
                    Szerkelem = row.Value.Szerkelem(),
                    WorkFlowGuid = guidInParam
                };

                // Add throws if this model element already has a job.
                JobsAfterImport.Add(elemOrig, field);
                if (Ambigous)
                    AmbiguousElements.Data.Add(new AmbiguousElementRec { Element = field, Reason = AmbiguityReason.CurvedWall });
            }

            // Existing elements whose guid is absent from the import are marked for deletion.
            // Importindex 0 and the linear flag are placeholders that delete jobs never use.
            foreach (var existingData in _existingElements.Where(IsNotImported))
            {
                //Exists in existing model but not in import -> delete

                //Se index nem ad értéket WorkFlowitemek kapcsán, mert nem ebből kivesszük az elementet. Ellenben, delete feladatnál ElementId-k transaction indításánál
                JobsAfterImport.Add(existingData.Value, new JobAfterImport
                {
                    Importindex = 0,
                    Jobtype = WorkFlowType.Delete,
                    Szerkelem = false
                });
                HasElementsToDelete = true;
            }
        }

        /// <summary>
        /// Gets the right comparer for an element 
        /// </summary>
        /// <param name="elemOrig"></param>
        /// <param name="jobData"></param>
        private ElementComparer CreateComparer(Element elemOrig, JobAfterImport jobData)
        {
            // The linear flag picks which import list the index refers to. A wrong flag would
            // index the other list.
            if (jobData.Szerkelem)
                return new LinearElementComparer(elemOrig, _importObj.FAxSzerkelemek[jobData.Importindex], _importObj,
                    _importObj.FActiveDocument, this);
            else
                return new PlanarElementComparer(elemOrig, _importObj.FAxRegiok[jobData.Importindex], _importObj,
                    _importObj.FActiveDocument, this);
        }

        /// <summary>
        /// Comparing the modification of the already exited elements in the projet( diff, same, not sure) 
        /// </summary>
        public void CompareModifiedElements()
        {
            // The keys are copied first because the loop writes back to the dictionary.
            // JobAfterImport is a value type, so a changed copy has to be stored again.
            foreach (Element elemOrig in JobsAfterImport.Keys.ToList())
            {
                JobAfterImport importedJobData = JobsAfterImport[elemOrig];
                if (importedJobData.Jobtype != WorkFlowType.Modify)
                    continue;
                var comparer = CreateComparer(elemOrig, importedJobData);
                var result = comparer.Compare();
                switch (result)
                {
                    case CompareResult.Equal:
                        // An equal element keeps the model version. The import record is skipped
                        // so no duplicate is created.
                        if (importedJobData.Szerkelem)
                            _importObj.FAxSzerkelemek[importedJobData.Importindex].Skipped = true;
                        else
                            _importObj.FAxRegiok[importedJobData.Importindex].Skipped = true;
                        //Unchanged
                        importedJobData.Jobtype = WorkFlowType.Unchanged;
                        JobsAfterImport[elemOrig] = importedJobData;
                        break;
                    //Element can stay Modify with the following exceptions:DontKnow->keepOld, DontKnow-> JobsAfterImport set to Delete; at the end it is overwritten.
                    case CompareResult.DontKnow:
                        // An uncertain result with KeepOld behaves like Equal. In every DontKnow
                        // case the element is also listed as ambiguous, so the user can review it.
                        if (AmbiguousCase == TaskAtAmbiguousCase.KeepOld)
                        {
                            if (importedJobData.Szerkelem)
                                _importObj.FAxSzerkelemek[importedJobData.Importindex].Skipped = true;
                            else
                                _importObj.FAxRegiok[importedJobData.Importindex].Skipped = true;
                            //Unchanged
                            importedJobData.Jobtype = WorkFlowType.Unchanged;
                            JobsAfterImport[elemOrig] = importedJobData;
                        }

                        AmbiguousElementRec ambElem = new AmbiguousElementRec { Element = importedJobData, Reason = comparer.AmbiguityReason };
                        AmbiguousElements.Data.Add(ambElem);
                        break;
                    case CompareResult.Different:
                        break; //Do nothing, job already set
                }
            }
        }



        /// <summary>
        /// Delete from project elements( objects) that no longer exist in imported file 
        /// </summary>
        /// <param name="fromAmbiguousElements"></param>
        public bool DeleteEverything(bool fromAmbiguousElements)
        {
            List<ElementId> identifiedForDeletion =
                new List<ElementId>(JobsAfterImport.Keys.Count);
            if (fromAmbiguousElements == false)
                identifiedForDeletion.AddRange(JobsAfterImport.Where(jobAfterImport =>
                        jobAfterImport.Value.Jobtype == WorkFlowType.Delete)
                    .Select(jobAfterImport => jobAfterImport.Key).Select(elem => elem.Id));
            else
                foreach (AmbiguousElementRec ambElemRec in AmbiguousElements.Data)
                {
                    Element existingElement;
                    // Ambiguous entries are looked up in the model by their workflow guid. Entries
                    // whose guid has no model element are silently left out.
                    if (_existingElements.TryGetValue(ambElemRec.Element.WorkFlowGuid, out existingElement))
                        identifiedForDeletion.Add(existingElement.Id);
                }




            Transaction trans = new Transaction(_importObj.FActiveDocument);
            try
            {
                trans.Start(StringConst.deletingObjects);
                // Pinned elements are unpinned first, otherwise deleting them fails. Any failure
                // rolls back the whole batch and returns false.
                Utils.Unpin(identifiedForDeletion, _importObj.FActiveDocument);
                _importObj.FActiveDocument.Delete(identifiedForDeletion);
                trans.Commit();
                return true;
            }
            catch
            {
                trans.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Sets every element marked for deletion to unchanged.
        /// </summary>
        public void ChangeAllFromDeleteToUnchanged()
        {
            // The list is copied before assigning, because the dictionary can't be modified while
            // it is being enumerated.
            List<Element> elems = JobsAfterImport.Where(jobAfterImport => jobAfterImport.Value.Jobtype == WorkFlowType.Delete).Select(
                    jobAfterImport => jobAfterImport.Key)
                .ToList();
            foreach (var elem in elems)
            {
                var data = JobsAfterImport[elem];
                data.Jobtype = WorkFlowType.Unchanged;
                JobsAfterImport[elem] = data;
            }
        }
        /// <summary>
        /// Delete all Modify Elements from the project file, if the elements not equal to each other
        /// </summary>
        public bool DeleteElementsToBeModified()
        {
            List<ElementId> elemIds = new List<ElementId>(JobsAfterImport.Keys.Count);
            Guid guid = new Guid(StringConst.workFlowParameterGuid);
            //possible curv wall case for this workflow type, where we didnít want to delete the curved walls(WorkFlowType.UnchangedWithOldAxisObject) but the wrapping
            //element(in the projection will be) 
            var jobAfterImports = new List<Tuple<Element, JobAfterImport>>(JobsAfterImport.Keys.Count);
            // All Modify elements are deleted, but only those with a readable, non-empty shared
            // guid get their job's WorkFlowGuid refreshed. InjectWorkFlowGuidOfNewElements copies
            // that guid to the replacement.
            foreach (Element elem in JobsAfterImport.Keys)
            {
                var job = JobsAfterImport[elem];
                if (job.Jobtype != WorkFlowType.Modify)
                    continue;
                elemIds.Add(elem.Id);
                Parameter workFlow = elem.get_Parameter(guid);

                if (workFlow == null || workFlow.IsReadOnly || workFlow.IsShared == false)
                    continue;
                string guidCurr = workFlow.AsString();
                if (string.IsNullOrEmpty(guidCurr))
                    continue;
                job.WorkFlowGuid = guidCurr;
                jobAfterImports.Add(new Tuple<Element, JobAfterImport>(elem, job));
            }

            // The refreshed jobs are written back after enumeration, because assigning during the
            // foreach over Keys would throw.
            foreach (var jobAfterImport in jobAfterImports)
                JobsAfterImport[jobAfterImport.Item1] = jobAfterImport.Item2;

            // With nothing to delete, no transaction is opened and the call counts as success.
            if (elemIds.Count == 0)
                return true;


            Transaction trans = new Transaction(_importObj.FActiveDocument);
            try
            {
                trans.Start(StringConst.deletingObjects);
                Utils.Unpin(elemIds, _importObj.FActiveDocument);
                _importObj.FActiveDocument.Delete(elemIds);
                trans.Commit();
                return true;
            }
            catch
            {
                trans.RollBack();
                return false;
            }


        }

        /// <summary>
        /// Injecting Workflow guid to new elements
        /// </summary>
        public bool InjectWorkFlowGuidOfNewElements()
        {
            try
            {
                Guid guid = new Guid(StringConst.workFlowParameterGuid);
                // This writes parameters without its own transaction, so the caller must have one
                // open. Any exception returns false, and assignments made before it stay in the
                // transaction.
                foreach (var pair in JobsAfterImport.Values)
                {
                    if (pair.Jobtype == WorkFlowType.Unchanged || pair.Jobtype == WorkFlowType.Delete)
                        continue;
                    Element elem = pair.Szerkelem
                        ? _importObj.FAxSzerkelemek[pair.Importindex].Representation
                        : _importObj.FAxRegiok[pair.Importindex].Representation;
                    // A null representation means no new element was created, for example a
                    // skipped curved wall.
                    if (elem == null) //we jump over curv walls for now
                        continue;
                    Parameter workFlowParam = elem.get_Parameter(guid);

                    if (workFlowParam == null)
                        continue;
                    if (workFlowParam.IsReadOnly)
                        continue;
                    if (workFlowParam.IsShared == false)
                        continue;

                    string guidValue = workFlowParam.AsString();
                    // A guid already set is kept, so calling this twice doesn't change the value.
                    if (string.IsNullOrEmpty(guidValue) == false)
                        continue;
                    workFlowParam.Set(pair.WorkFlowGuid);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }



        private void FillWorkFlowCategories()
        {
            WorkFlowCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Roofs,
                BuiltInCategory.OST_Ramps,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralFoundation,
                BuiltInCategory.OST_AreaRein
            };
        }

        /// <summary>
        /// Exporting workflow parameter and define it in the Revit File
        /// </summary>
        public bool TryToInjectWorkFlowParamsToProject()
        {
            UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();
            // The user's shared parameter file is remembered before it is switched to the
            // plug-in's own file. RestoreFormerSharedParamsFile puts it back.
            _formerSharedParametersFile = uiApp.Application.SharedParametersFilename;
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (folderPath == null)
                return false;
            string paramPath = Path.Combine(folderPath, "SharedParameters.txt");

            if (File.Exists(paramPath) == false)
                return false;
            // This changes an application-wide setting. Every exit path after this point should be
            // followed by RestoreFormerSharedParamsFile.
            uiApp.Application.SharedParametersFilename = paramPath;
            DefinitionFile defFile = uiApp.Application.OpenSharedParameterFile();


            if (defFile.Groups.Any(group => group.Name == StringConst.workflowgroup))
            {
                _workflowGroup = defFile.Groups[StringConst.workflowgroup];

                foreach (Definition df in _workflowGroup.Definitions)
                {
                    if (df.Name != StringConst.workflowparameter)
                    {
                        continue;
                    }

                    _workflowDefinition = df;
                    break;
                }
            }

            if (_workflowGroup == null)
                return false;

            // A file that has the group but not the definition throws instead of returning false.
            // That separates a broken parameter file from a missing one.
            if (_workflowDefinition == null)
            {
                throw new System.NotSupportedException();
            }


            return true;
        }

        public void RestoreFormerSharedParamsFile()
        {
            // Null marks that the former file was already restored, so a second call does nothing.
            if (_formerSharedParametersFile == null)
                return;
            UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();
            uiApp.Application.SharedParametersFilename = _formerSharedParametersFile;
            _formerSharedParametersFile = null;
        }


        /// <summary>
        /// Up to this point creating workflow parameters( at the moment also come from the def file, but ready for data input)
        /// </summary>
        public bool TryToInjectProjectParameters()
        {
            // TryToInjectWorkFlowParamsToProject must have succeeded first.
            if (_workflowDefinition == null)
                return false;


            try
            {
                UIApplication uiApp = _exportObj != null ? _exportObj.GetApplication() : _importObj.GetApplication();


                Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document);
                try
                {
                    tr.Start(StringConst.injectProjectParams);
                    BindingMap map = uiApp.ActiveUIDocument.Document.ParameterBindings;
                    // If the parameter is already bound, there is nothing to do and it counts as
                    // success.
                    if (map.Contains(_workflowDefinition))
                    {
                        tr.RollBack();
                        return true;
                    }


                    if (uiApp.ActiveUIDocument.Document.IsReadOnlyFile)
                    {
                        tr.RollBack(); //It is not neccessary, but we wont to be consistent 
                        return false; //Readonly -> later
                    }

                    Categories cats = uiApp.ActiveUIDocument.Document.Settings.Categories;
                    CategorySet catSet = uiApp.Application.Create.NewCategorySet();
                    foreach (Category cat in WorkFlowCategories.Select(workFlowCategory => cats[workFlowCategory]).Where(cat => cat != null))
                        catSet.Insert(cat);

                    // When none of the workflow categories exist in the document, nothing is
                    // bound, yet the call still reports success.
                    if (catSet.Size == 0)
                    {
                        tr.RollBack();
                        return true;
                    }

                    InstanceBinding ib = uiApp.Application.Create.NewInstanceBinding(catSet);


                    bool res = map.Insert(_workflowDefinition, ib, BuiltInParameterGroup.PG_DATA);
                    tr.Commit();
                    if (res && _exportObj != null)
                    {
                        if (uiApp.ActiveUIDocument.Document.IsReadOnlyFile == false)
                        {
                            if (string.IsNullOrEmpty(uiApp.ActiveUIDocument.Document.PathName))
                            {
                                // On export, the document is saved so the new binding persists. An
                                // unsaved document asks the user for a path.
                                uiApp.ActiveUIDocument.SaveAs();
                            }
                            else
                            {
                                uiApp.ActiveUIDocument.Document.Save();
                            }
                        }
                        else
                        {
                            return false; //It contradict with previous if
                        }
                    }

                    return res;
                }
                catch (Exception)
                {
                    tr.RollBack();
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        //Selector function on the button click
        private void Select(SelectAfter selectAfter)
        {
            Selection unchangedSelection = _importObj.GetApplication().ActiveUIDocument.Selection;
            List<ElementId> selected = new List<ElementId>();
            if (selectAfter == SelectAfter.Ambiguous)
            {
                for (int i = 0; i < AmbiguousElements.Data.Count; i++)
                {
                    AmbiguousElementRec ambElem = AmbiguousElements.Data[i];
                    JobAfterImport jobData = ambElem.Element;
                    // Ambiguous entries select the newly imported representation, not the existing
                    // model element.
                    Element elem = jobData.Szerkelem
                        ? _importObj.FAxSzerkelemek[jobData.Importindex].Representation
                        : _importObj.FAxRegiok[jobData.Importindex].Representation;
                    if (elem == null)
                        continue;
                    selected.Add(elem.Id);
                }
            }
            else
            {
                // The SelectAfter values are matched against the WorkFlowType values by number, so
                // the two enums must keep matching numbers.
                var stype = (uint)selectAfter;
                selected.AddRange(JobsAfterImport.Select(jobAfterImport => new { jobAfterImport, id = (uint)jobAfterImport.Value.Jobtype })
                    .Where(a => stype == a.id).Select(a => a.jobAfterImport.Key.Id));
            }

            // The current selection is replaced only when something matched.
            if (selected.Any())
                unchangedSelection.SetElementIds(selected);
        }

        /// <summary>
        /// Window open for the chosen data, used from buttons
        /// </summary>
        public void ShowWorkFlowResults()
        {
            WorkFlowResult workFlowResult = new WorkFlowResult(this);
            workFlowResult.ShowDialog();
            SelectAfter selType = workFlowResult.SelectType;
            // Closing the dialog without a choice leaves the selection unchanged.
            if (selType == SelectAfter.Nothing)
                return;
            Select(selType);
        }


    }
}
