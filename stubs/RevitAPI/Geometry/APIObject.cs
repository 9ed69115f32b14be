// Stands in for the Revit API (RevitAPI.dll): the base class of the API's plain objects.
namespace Autodesk.Revit.DB
{
    public class APIObject
    {
        public virtual bool IsReadOnly => false;
    }
}
