using Autodesk.Revit.DB;
using axData;

namespace RevitApiDLL
{
	/// <summary>
	/// Typed list wrappers with no members of their own.
	/// </summary>
	public class XYZList : DataList<XYZ>
	{

	}

	public class LineList : DataList<VonalGeomRec>
	{

	}
}
