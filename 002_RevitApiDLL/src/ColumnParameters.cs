using Autodesk.Revit.DB;

namespace RevitApiDLL
{
}
