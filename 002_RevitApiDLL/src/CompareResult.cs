/*
 * A three-way comparison outcome, with DontKnow for undecided cases.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    public enum CompareResult {Equal, Different, DontKnow} 
}
