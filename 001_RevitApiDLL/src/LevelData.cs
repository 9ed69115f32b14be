/*
 * Holds a level's name, elevation and id; the constructor leaves Level and Floorplan null.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
  class LevelData
  {
    internal string FName;
    internal double FElevation;
    internal int FId;
    internal Level Level;
    internal ViewPlan Floorplan;

    internal LevelData(string name, double elevation, int id)
    {
      FName = name;
      FElevation = elevation;
      FId = id;
    }
  }
}
