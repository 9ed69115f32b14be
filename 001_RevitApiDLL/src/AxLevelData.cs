using Autodesk.Revit.DB;
using axData;

namespace RevitApiDLL
{
    /// <summary>
    /// Level of the import file; Elevation is in feet. Level and Floorplan are set when the level
    /// is made or found in the document.
    /// </summary>
    public class AxLevelData
    {
        internal string Name;
        internal double Elevation;
        internal Level Level;
        internal ViewPlan Floorplan;

        public AxLevelData(string name, double elevation)
        {
            Name = name;
            Elevation = elevation;
        }
    }

    public class AxLevelList : DataList<AxLevelData>
    {
        /// <summary>
        /// An index outside the list (e.g. 0 or -1: no level) gives the base level at index 0.
        /// </summary>
        internal AxLevelData FindByIndex(int index) => index > 0 && index < Count ? this[index] : this[0];
    }
}
