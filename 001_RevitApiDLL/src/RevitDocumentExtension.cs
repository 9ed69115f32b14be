/*
 * Extension methods on Revit documents that look up materials, levels and rebar containers, wrap
 * model changes in transactions, sub-transactions and sketch-edit scopes, and hold a few sample
 * edits. InTransaction is the core: InSketchEdit runs its action through it and ChangeElementColor
 * uses it, and both fall back to the shared DefaultFailuresPreprocessor when no preprocessor is
 * given. The wrappers commit on success. On an exception they roll back whatever is still open and
 * rethrow a wrapping exception whose inner exception holds the cause. ReadXYZ reads three doubles
 * in X, Y, Z order, the same order WriteXYZ writes them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using System.IO;

namespace RevitApiDLL
{

    /// <summary>
    /// Static so that its methods can be called as extensions on Document, BinaryReader and
    /// RebarContainer.
    /// </summary>
    public static class RevitDocumentExtension
	{
		/// <summary>
		/// Logging channel shared by every method in this class.
		/// </summary>
		public static Logger Log = Logger.GetChannel("RevitDocExt.", eLogLevel.Info);
        /// <summary>
        /// Single shared preprocessor that InTransaction and InSketchEdit substitute whenever the
        /// caller passes null.
        /// </summary>
        public static readonly IFailuresPreprocessor DefaultFailuresPreprocessor = new WarningSwallowerImport();

        #region Materials

        /// <summary>
        /// Collects every Material instance in the document, excluding element types, into a new
        /// list that the caller may change; the list is empty when the document has none.
        /// </summary>
        public static IList<Autodesk.Revit.DB.Material> ElroLia_GetMaterials(this Document doc)
		{
			FilteredElementCollector FilteredElementCollector = new FilteredElementCollector(doc);
			return new List<Autodesk.Revit.DB.Material>(FilteredElementCollector
				.WhereElementIsNotElementType()
				.OfClass(typeof(Autodesk.Revit.DB.Material))
				.ToElements()
				.Cast<Autodesk.Revit.DB.Material>());
		}

		public static Autodesk.Revit.DB.Material ElroLia_GetMaterial(this Document doc, string _materialName)
		{
            // Loads every material and returns the first whose name matches exactly, with case
            // counted; returns null when none matches.
            return ElroLia_GetMaterials(doc).Where(m => m.Name == _materialName).FirstOrDefault();
        }
        #endregion

        #region Structural
        /// <summary>
        /// Returns every Level in the document in collector order, or an empty list if there are
        /// none.
        /// </summary>
        public static List<Level> ElroLia_GetLevels(this Document doc)
		{
			List<Level> cList = new List<Level>();

			FilteredElementCollector collector = new FilteredElementCollector(doc);

			IList<Element> cLevels = collector.OfClass(typeof(Level)).ToElements();

			foreach (Element f in cLevels)
			{
				cList.Add(f as Level);
            }

			return cList;
		}


        /// <summary>
        /// Edits a sketch. The id must resolve to a Sketch element, otherwise a
        /// NullReferenceException naming the id is thrown before any scope opens. The scope is
        /// started first, then the action runs inside an InTransaction, and only after that
        /// transaction has committed is the scope committed with the same preprocessor.
        /// </summary>
        public static void InSketchEdit(this Document document, 
            ElementId elementId, 
            Action<Transaction, Sketch> action,
            String name="SketchEdit", 
            IFailuresPreprocessor failurePreprocessor = null)
		{
            if (document == null)
            {
                throw new ArgumentNullException("Document parameter can't be null!");
            }

			Element e = document.GetElement(elementId);
        	if(e is Sketch sketch) {
				using (SketchEditScope newSketchEditScope = new SketchEditScope(document, name))
                {
                    // The null fallback is resolved here so that the nested transaction and the
                    // scope commit share one preprocessor.
                    if (failurePreprocessor == null) failurePreprocessor = DefaultFailuresPreprocessor;
                    newSketchEditScope.Start(elementId);

                    try
					{
						InTransaction(document, (trans) =>
						{
								Log.Debug("Start SketchEdit:" + name );
								action(trans, sketch);

						}, "Transaction of " + name, failurePreprocessor);
						newSketchEditScope.Commit(failurePreprocessor);
					}
					catch (Exception  ex)
					{
						
						// A failure in the action, the transaction or the scope commit ends up
						// here. The scope is cancelled only if it is still active, then the error
						// is rethrown wrapped with the sketch name, keeping the original as the
						// inner exception.
						Log.Warning("Cancel SketchEdit:"+ name);
						if (newSketchEditScope.IsActive)
						{
                            Log.Warning("IsActive SketchEdit:" + name);
                            newSketchEditScope.Cancel();
						}
						
						throw new Exception("Cancel SketchEdit:" + name,ex);
					}
                    finally
                    {
                        Log.Info("Commited SketchEdit:" + name);
                    }
                }

			} else throw new NullReferenceException(String.Format("Invalid sketchId:{0}",elementId));

		}
        /// <summary>
        /// Runs action inside a new named transaction and commits it. The preprocessor is attached
        /// to the options before Start, and the same options are passed to Commit. If the action
        /// commits or rolls back by itself, HasEnded is true, so the commit branch is skipped and
        /// the exception below is thrown. The catch then finds the transaction ended and rethrows
        /// it as "Error Transaction" with its status.
        /// </summary>
        public static void InTransaction(this Document document,
            Action<Transaction> action,
            string name = "TR",
            IFailuresPreprocessor failurePreprocessor = null)
        {
            if (document == null)
            {
                throw new ArgumentNullException("Document parameter can't be null!");
            }
            Document refToDocument = document;
            using (var transaction = new Transaction(document, name))
            {
                try
                {
                    Log.Debug("Init Transaction:" + name);
                    if (failurePreprocessor == null) failurePreprocessor = DefaultFailuresPreprocessor;

                    // The options are configured before Start so that the preprocessor is in
                    // effect for the commit below.
                    Autodesk.Revit.DB.FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
                    failureHandlingOptions.SetFailuresPreprocessor(failurePreprocessor);

                    Log.Debug("Start Transaction:" + name);
                    transaction.Start();

                    Log.Debug("Invoke Transaction:" + name);
                    action(transaction);

                    if (document != refToDocument)
                    {
                        throw new ArgumentException("Not allowed to change of document parameter!");
                    }

                    Log.Debug("Committing Transaction:" + name);
                    // Commits only a transaction that the action left open; any status other than
                    // Committed falls through to the exception.
                    if (transaction.HasStarted() && !transaction.HasEnded() )
                    {
                        if (transaction.Commit(failureHandlingOptions) == TransactionStatus.Committed)
                        {
                            Log.Debug("Committed Transaction:" + name);
                            return;
                        }
                    }

                    throw new Exception($"Problem at commit transaction State:{transaction.GetStatus()}");
                }
                catch (Exception ex)
                {
                    Log.Debug($"Error Transaction:{name}  State:{transaction.GetStatus()}");
                    // An exception from the action leaves the transaction open, so it is rolled
                    // back and wrapped as "RollBacked Transaction"; a transaction that has already
                    // ended is only wrapped as "Error Transaction".
                    if (transaction.HasStarted() && !transaction.HasEnded())
                    {
                        Log.Debug($"RollBack Transaction:{name} ");
                        transaction.RollBack();
                        throw new Exception("RollBacked Transaction:" + name, ex);
                    }
                    else throw new Exception($"Error Transaction:{name}  State:{transaction.GetStatus()}", ex);
                }
                finally
                {
                    if (refToDocument != document)
                    {
                        Log.Warning($"Unexpected change of argumentum document:{document}");
                        document = refToDocument;
                    }
                }

            }
        }

        /// <summary>
        /// Follows the same commit and rollback pattern as InTransaction but for a SubTransaction,
        /// which Revit allows only inside a transaction already started on the document. No failure
        /// preprocessor is involved, and the sub-transaction itself has no name, so name appears
        /// only in logs and exception messages.
        /// </summary>
        public static void InSubTransaction(this Document document, 
            Action<SubTransaction> action,
            String name="TR")
        {
            if (document == null)
            {
                throw new ArgumentNullException("Document parameter can't be null!");
            }
            Document refToDocument = document;
            using (var subTransaction = new SubTransaction(document))
            {
                try
                {
                    Log.Debug("Start SubTransaction:" + name);
                    subTransaction.Start();

                    Log.Debug("Invoke SubTransaction:" + name);
                    action(subTransaction);
                    if (document != refToDocument)
                    {
                        throw new ArgumentException("Not allowed to change document parameter!");
                    }
                    Log.Debug("Comminting SubTransaction:" + name);
                    if (subTransaction.HasStarted() && !subTransaction.HasEnded() )
                    {
                        if (subTransaction.Commit() == TransactionStatus.Committed)
                        {
                            Log.Debug("Commit SubTransaction:" + name);
                            return;
                        }
                    }

                    throw new Exception("Problem at commit subtransaction");
                }
                catch (Exception ex)
                {
                    // Rolls back a sub-transaction that is still open, for example when the action
                    // threw; one the action already ended is only wrapped as "Error
                    // SubTransaction".
                    if (subTransaction.HasStarted() && !subTransaction.HasEnded())
                    {
                        subTransaction.RollBack();
                        Log.Debug("RollBack SubTransaction:" + name);
                        throw new Exception("RollBack SubTransaction:" + name, ex);
                    }
                    Log.Debug("Error SubTransaction:" + name);
                    throw new Exception("Error SubTransaction:" + name, ex);
                }
                finally
                {
                    if (refToDocument != document)
                    {
                        Log.Warning($"Unexpected change of argumentum document:{document}");
                        document = refToDocument;
                    }
                }
            }
        }


        
        /// <summary>
        /// Removes the area reinforcement system and returns the ids of the individual rebars Revit
        /// creates in its place; as a model change it must run inside an open transaction.
        /// </summary>
        public static IList<ElementId> ExplodeRebarSystem(this Document doc, AreaReinforcement _areaReinforcement)
        {
            return AreaReinforcement.RemoveAreaReinforcementSystem(doc, _areaReinforcement);
        }
#endregion

        #region RebarContainer
        /// <summary>
        /// Shorthand with an empty prefix; with the default empty name nothing is logged.
        /// </summary>
        public static XYZ ReadXYZ(this BinaryReader reader, string name="")
            => reader.ReadXYZ("", name);

        /// <summary>
        /// Reads three doubles as X, Y and Z, so each call consumes 24 bytes and must match
        /// WriteXYZ's order. A name of length zero skips the debug line, and the call throws if the
        /// stream ends before the third double.
        /// </summary>
        public static  XYZ ReadXYZ(this BinaryReader reader,string prefix, string name)
        {
            
            XYZ cXYZ = new XYZ(reader.ReadDouble(),
                reader.ReadDouble(),
                reader.ReadDouble());
            if (name.Length > 0) Log.Debug( $"{prefix}.ReadXYZ({name})=>" +
                $"[ {cXYZ.X:f4} ; {cXYZ.Y:f4} ; {cXYZ.Z:f4} ]");

            return cXYZ;
        }


        /// <summary>
        /// Creates a RebarContainer hosted by element. Without a type, a new default
        /// RebarContainerType is created, which adds a type to the document, and its id is used.
        /// PresentItemsAsSubelements is switched on before return. This needs an open transaction.
        /// </summary>
        public static RebarContainer CreateRebarContainer(this Document document,
            Element element,
            RebarContainerType rebarContainerType=null)
        {
            //description says
            // "create RebarContainer with some default parameters and set the PresentItemsAsSubelements to true."

            ElementId elementId = rebarContainerType==null ? RebarContainerType.
                CreateDefaultRebarContainerType(document): rebarContainerType.Id;

           
            RebarContainer rebarContainer = RebarContainer.Create(document, element, elementId);

            rebarContainer.PresentItemsAsSubelements = true;

            return rebarContainer;
        }



        /// <summary>
        /// Scans every non-type element of the document and keeps the RebarContainers whose host id
        /// has the same long value as element's id; returns an empty list when none are hosted
        /// there.
        /// </summary>
        public static IList<RebarContainer> GetRebarContainer(this Document document,
            Element element)
        {
            long elemId = element.Id.Value;

            var minimalRebarBarTypeCollector
              = new FilteredElementCollector(document);

            var rebarContainers = minimalRebarBarTypeCollector.WhereElementIsNotElementType()
                .Where(item => {
                    if (item is RebarContainer rc)
                    {
                        return rc.GetHostId().Value == elemId;
                    }
                    else return false;
                });

            return rebarContainers.Cast<RebarContainer>().ToList();
        }

         /// <summary>
         /// Appends one bar item to container along the straight line between the beam's
         /// location-curve end points. The line is offset by 0.5 internal units with the X axis as
         /// reference vector and hooked at both ends with hookType. It is then laid out as 10 bar
         /// positions over an array length of 1.5, including the first and last bars.
         /// </summary>
         [Obsolete("csak egyenes gerendákra működik biztosan!")]
        public static void Test_AddItemsToRebarContainer(this RebarContainer container, 
            FamilyInstance beam, 
            RebarBarType barType,
            RebarHookType hookType)
        {
            var curve = (beam.Location as LocationCurve);

            XYZ p1 = curve.Curve.GetEndPoint(0);
            XYZ p2 = curve.Curve.GetEndPoint(1);
            Line line = Line.CreateBound(p1, p2);

            XYZ cover_normal = new XYZ(1, 0, 0);

            Curve offset2 = line.CreateOffset(0.5, cover_normal);

            IList<Curve> list = new List<Curve>();
            list.Add(offset2);

            RebarContainerItem item = container.AppendItemFromCurves(RebarStyle.Standard, barType,
             hookType, hookType, cover_normal, list,  RebarHookOrientation.Right, RebarHookOrientation.Left, 
             true,  //This indicates if the straight bar items have hooks.
             true); // This parameter is ignored when StraightBarItem is used  

            // AppendItemFromCurves may return null, in which case no layout is set.
            if (item != null)
            {
                // Items may be created with layout different from Fixed Number.
                // Use the SetLayoutAsFixedNumber() instead to handle such cases.
                item.SetLayoutAsFixedNumber(10, 1.5, true, true, true);
            }
        }

        #endregion

        #region Elements

        /// <summary>
        /// Sets the element's projection line colour in the active view only, leaving other views
        /// unchanged. It opens its own transaction through InTransaction with the default
        /// preprocessor, so it is meant to be called while no other transaction is open on the
        /// document.
        /// </summary>
        public static void ChangeElementColor(
                this Document doc,
                ElementId id,
                Color color)
        {
            var ogs = new OverrideGraphicSettings();
            ogs.SetProjectionLineColor(color);
            doc.InTransaction((trans)=> {
                doc.ActiveView.SetElementOverrides(id, ogs);
            }, "Change Element Color", null);
        }
        

        #endregion

        #region Revit API Element Change


        /// <summary>
        /// Example rotating column
        /// </summary>
        /// <param name="element"></param>
        public static void  Example_RotateColumn(this Document document , Element element)
        {
            // Rotates element by 60 degrees about a vertical axis through (10, 20) in internal
            // units; the caller must have a transaction open.
            XYZ point1 = new XYZ(10, 20, 0);
            XYZ point2 = new XYZ(10, 20, 30);
            Autodesk.Revit.DB.Line axis = Autodesk.Revit.DB.Line.CreateBound(point1, point2);
            double radian = System.Math.PI / 3; // 60 Degrees
            ElementTransformUtils.RotateElement(document, element.Id, axis, radian);
        }



        /// <summary>
        /// Example Moving column
        /// </summary>
        /// <param name="document"></param>
        /// <param name="column"></param>
        public static void Example_MoveColumn(this Document document , FamilyInstance column)
        {
            // Translates the column by the vector (10, 20, 30) rather than moving it to that
            // point, so a column at Z = 0 reports a new Z of 30. The location is read again after
            // the move so the dialog shows the updated point. This needs an open transaction.
            LocationPoint columnPoint = column.Location as LocationPoint;
            XYZ originalColumnLocation = columnPoint.Point;
            XYZ point2 = new XYZ(10, 20, 30);
            ElementTransformUtils.MoveElement(document, column.Id, point2);
            columnPoint = column.Location as LocationPoint;
            XYZ endColumnLocation = columnPoint.Point;
            string info = "Original Z location: " + originalColumnLocation.Z.ToString() +
              "\nNew Z location: " + endColumnLocation.Z.ToString();
            TaskDialog.Show("Revit", info);
        }

        #endregion
    }

}
