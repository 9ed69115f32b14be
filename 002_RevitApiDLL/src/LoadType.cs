/*
 * Tells whether a load item is an action, case or combination.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
	public enum LoadType
	{
	   eltAction,
	   eltLoadCase,
	   eltLoadCombination
	}
}
