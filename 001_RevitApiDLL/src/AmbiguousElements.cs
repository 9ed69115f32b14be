/*
 * Holds a list of AmbiguousElementRec entries and exposes how many there are.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
	public class AmbiguousElements
	{
		internal List<AmbiguousElementRec> Data = new List<AmbiguousElementRec>();
		public int Count => Data.Count;
	}
}
