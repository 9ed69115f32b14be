using Autodesk.Revit.DB;
using axData;

namespace RevitApiDLL
{
	/// <summary>
	/// Typed list wrappers; XYZList adds Length, the name older callers use for Count.
	/// </summary>
	public class XYZList : DataList<XYZ>
	{
		public int Length => Count;
	}

	public class LineList : DataList<VonalGeomRec>
	{

	}
}
