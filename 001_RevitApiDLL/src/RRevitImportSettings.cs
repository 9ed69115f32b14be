using System.IO;
using Newtonsoft.Json;

namespace RevitApiDLL
{
    /// <summary>
    /// Import settings handed to the analysis program beside the .rae file on the COM export: tolerances,
    /// arc tessellation, import mode and placement, as MyMainForm.FillSettingsRec takes them from the import tab.
    /// </summary>
    public struct RRevitImportSettings
    {
        public double rEps;
        public double rAura;
        public bool rTessByDegree;
        public int rTessDegree;
        public double rTessDistance;
        public bool rModStatModell;
        public eImportType rImportType;
        public bool rMoveToOrigo;
        public bool rMoveToOrigoZ;
        public bool rSliceWireFrames;
        public int rSliceCount;
        public bool rClearbefore;
        public bool rUseEccentricity;

        /// <summary>
        /// The defaults FillSettingsRec falls back to: tolerance 0.00001, joining 0.01, tessellation by 5
        /// degrees (the distance -1: not in use), 5 slices, refresh import; every switch off.
        /// </summary>
        public void Init()
        {
            this = default(RRevitImportSettings);
            rEps = 0.00001;
            rAura = 0.01;
            rTessByDegree = true;
            rTessDegree = 5;
            rTessDistance = -1;
            rSliceCount = 5;
            rImportType = eImportType.EimpRefresh;
        }

        /// <summary>Writes the fields under their own names into a JSON file, overwriting it.</summary>
        public void SaveToJson(string fileName)
        {
            File.WriteAllText(fileName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
