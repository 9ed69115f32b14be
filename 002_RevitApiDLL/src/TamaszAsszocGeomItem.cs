/*
 * A value struct of internal data only: five boolean flags, two integers and two doubles, all
 * false or zero when default.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
  public struct TamaszAsszocGeomItem
  {
    internal bool RDef;

    internal int RAnyagIndex;

    internal double RMagassag;

    internal bool RDir1CsukloAlso;

    internal bool RDir1CsukloFelso;

    internal int RSzelvenyIndex;

    internal bool RDir2CsukloAlso;

    internal bool RDir2CsukloFelso;

    internal double RFalSzelesseg;
  }
}
