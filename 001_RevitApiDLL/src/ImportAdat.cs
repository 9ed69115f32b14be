/*
 * Abstract base for imported items, holding the owner, the item's IndexInImport and the
 * Skipped/Imported flags; setting Representation also passes the element to the owner's WorkFlow.
 */
using System.CodeDom;
using System.Windows.Forms;
using axDrawingDLL;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Area = axBaseDll.Area;
using BaseReference = axDrawingDLL.BaseReference;
using Line = Autodesk.Revit.DB.Line;
using REX.ContentGeneratorLT;

namespace RevitApiDLL
{
	public abstract class ImportAdat
	{
		internal ImportFromAxis FOwner;
		internal string AxisRevitWorkFlowGuid = "";

		internal int IndexInImport = -1;

		internal bool Skipped = false;
		internal bool Imported = false;

		protected ImportAdat()
		{
		}

		Element _Representation = null;

		public Element Representation
		{
			get => _Representation;
			// FOwner must be set first, since only WorkFlow is null-checked; with no WorkFlow the
			// element is just stored.
			set
			{
				_Representation = value;
				FOwner.WorkFlow?.SetElementsWorkFlowGuid(IndexInImport, value, this is SzerkelemAdat);
			}
		}
	}
}
