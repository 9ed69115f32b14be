using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace RevitApiDLL
{
}
