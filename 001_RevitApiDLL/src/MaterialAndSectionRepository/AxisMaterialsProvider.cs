namespace RevitApiDLL.MaterialAndSectionRepository
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Xml;

    using ContentGeneratorLT;
    using Newtonsoft.Json;

    using RevitApiDLL.Constructors.CWall.AxisWalls;
    using RevitApiDLL.Resources;

    /// <summary>
    ///     Provides materials from ElroLia website or from local files
    /// </summary>
    public class AxisMaterialsProvider : AxisDataProvider
    {
        /// <summary>
        ///     Stores standard names
        /// </summary>
        private string[] _storedStandardNames;

        /// <summary>
        ///     Name of the local file, used in ElroLia8
        /// </summary>
        protected override string LocalFileNameConst => "ElroLiaMaterials.json";

        /// <summary>
        ///     Name of the file, used in ElroLia5 and ElroLia7
        /// </summary>
        protected override string OldXmlFileName => "Axismats.xml";

        /// <summary>
        ///     Storest the data read from web or local file
        /// </summary>
        public IEnumerable<MaterialDataClass> Data;

        /// <summary>
        ///     Load from local file and deserialize from Json file
        /// </summary>
        /// <returns></returns>
        protected override async Task<bool> LoadFromLocalFile()
        {
            try
            {
                var res = false;
                using (var file = File.OpenText(LocalFileName))
                {
                    var content = await file.ReadToEndAsync();
                    // The text is copied into a local before it goes into the lambda, so the
                    // background deserialization works on a fixed string.
                    var temp = content;
                    // Parsing runs on a thread-pool thread. A file holding the JSON literal null
                    // leaves Data null while the method still returns true.
                    Data = await Task.Run(() => JsonConvert.DeserializeObject<List<MaterialDataClass>>(temp));
                    res = true;
                }
                return res;
            }
            catch (Exception e)
            {
                // if any of the steps failed, file is unusable
                return false;
            }
        }

        /// <summary>
        ///     Search for the file and open using deserializer xml file
        /// </summary>
        /// <returns></returns>
        protected override async Task<bool> LoadOldXmlFormat()
        {
            try
            {
                // The legacy catalogue is looked up next to this assembly, not in the application
                // data folder.
                var exeConfigPath = Assembly.GetExecutingAssembly().Location;
                var assemblyFolder = Path.GetDirectoryName(exeConfigPath);

                if (string.IsNullOrEmpty(assemblyFolder))
                    return false;
                
                var filename = Path.Combine(assemblyFolder, OldXmlFileName);
                if (!File.Exists(filename)) return false;
                // XmlResolver is set to null, so the document loads without resolving external
                // entities or DTDs.
                await Task.Run(() =>
                    { OldXmlData = new XmlDocument { XmlResolver = null }; OldXmlData.Load(filename); });
                // Marks the source as legacy XML. Data is not filled on this path, so callers must
                // read OldXmlData instead.
                AxisDataSourceType = AxisDataSourceType.OldXmlFormat;
                return true;
            }
            catch (Exception e)
            {
                // if any of the steps failed, file is unusable
                return false;
            }
        }

        /// <summary>
        ///     Load from AxisVMonline via ContentGeneratorAPI (the web version of Content Generator)
        /// </summary>
        /// <returns></returns>
        protected override async Task<bool> LoadFromWeb()
        {
            // This check is skipped when Load calls here because the local file is missing, since
            // HasToUpdate is always true then.
            if (HasToUpdate() == false)
                return await LoadFromLocalFile(); // if no web update needed then load from local file
            try
            {
                Data = await Repository.ProvideMaterialDataClasses();
                // An empty web result falls back to the bundled XML and does not overwrite the
                // cached JSON with an empty list.
                if (Data.Any() == false)
                {
                    var res = await LoadOldXmlFormat();
                    if (res == false) return false;

                }
                else
                {
                    // The cache is written only after a non-empty download, and the control data
                    // records its path.
                    await SaveToLocalFile();
                }
                return true;
            }

            catch (Exception e)
            {
                // If any of the steps failed, file is unusable
                return false;
            }
        }

        /// <summary>
        /// Save to file using serializer
        /// </summary>
        protected override async Task SaveToLocalFile()
        {
            // The path is recorded in the control data before writing, so it is set even if the
            // write below fails.
            Owner.ControlData.MaterialsFile = LocalFileName;
            if (HasLocalFile())
            {
                // The old file is deleted first, so a failed write leaves no cache at all rather
                // than a stale one.
                File.Delete(LocalFileName);
            }

            using (var file = File.CreateText(LocalFileName))
            {

                var json = JsonConvert.SerializeObject(Data, Newtonsoft.Json.Formatting.Indented);
                await file.WriteLineAsync(json);
            }
        }


        /// <summary>
        ///     Default loader
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> Load()
        {
            var res = false;
            // Unlike the type and sub-type providers, an existing local file is always used here,
            // whatever its age; the web is tried only when it is missing.
            if (!HasLocalFile())
            {
                res = await LoadFromWeb();
            }
            else
            {
                res = await LoadFromLocalFile();
            }
            return res;
        }

        public AxisMaterialsProvider( ElroLiaOnlineDatabase owner) : base(owner)
        {
         
        }
        /// <summary>
        /// Converts the material name related to a standard, used by the web, to the standards full name
        /// </summary>
        /// <param name="s">Original name element</param>
        /// <returns>Converted string</returns>
        static string ConvertStandardname(string s)
        {
            switch (s)
            {
                case "MAT_MSZ":
                    return strings.HungarianST;
                case "MAT_EC":
                    return "Eurocode";
                case "MAT_DIN":
                    return "DIN 1045";
                case "MAT_STAS":
                    return "STAS";
                case "MAT_NEN":
                    return "NEN";
                case "MAT_DIN_1":
                    return "DIN 1045 1";
                case "MAT_SIA":
                    return "SIA";
                case "MAT_EC_D":
                    return "Eurocode [D]";
                case "MAT_ITA":
                    return strings.ItalianST;
                case "MAT_EC_A":
                    return "Eurocode [A]";
                case "MAT_EC_UK":
                    return "Eurocode [UK]";
                case "MAT_EC_NL":
                    return "Eurocode [NL]";
                case "MAT_EC_FIN":
                    return "Eurocode [FIN]";
                case "MAT_EC_HU":
                    return "Eurocode [HU]";
                case "MAT_EC_RO":
                    return "Eurocode [RO]";
                case "MAT_EC_CZ":
                    return "Eurocode [CZ]";
                case "MAT_EC_B":
                    return "Eurocode [B]";
                case "MAT_EC_PL":
                    return "Eurocode [PL]";
                case "MAT_EC_DK":
                    return "Eurocode [DK]";
                case "MAT_EC_S":
                    return "Eurocode [S]";
                case "MAT_US":
                    return "US";
                case "MAT_CA_NBCC1995":
                    return strings.CanadianNBCC1995ST;
                case "MAT_CA_NBCC2010":
                    return strings.CanadianNBCC2010ST;
                case "MAT_CA_CSA_S6-06":
                    return strings.CanadianSCAS606ST;
                case "MAT_EC_SK":
                    return "Eurocode [SK]";
                case "MAT_EC_LV":
                    return "Eurocode [LV]";
                case "MAT_EC_NO":
                    return "Eurocode [NO]";
                case "MAT_EC_GR":
                    return "Eurocode [GR]";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Provides a string array with the names of the standards
        /// </summary>
        /// <returns></returns>
        public string[] ProvideStandardNames()
        {
            // The names are cached on first call and never refreshed, even if the material types
            // are loaded again later.
            if (_storedStandardNames != null) 
                return _storedStandardNames; // already done, return the result
            // Requires the types provider to be loaded first; a null MaterialTypeDictionary throws
            // here.
            var standards = Owner.AxisMaterialTypesProvider.MaterialTypeDictionary.Values;

            // The order follows the dictionary's enumeration, and unknown codes give empty
            // strings, so positions stay aligned with the dictionary values.
            _storedStandardNames = standards.Select(x => ConvertStandardname(x)).ToArray();
            return _storedStandardNames;
        }

        /// <summary>
        ///     Provides all the materials in a collection of AxisMaterial
        /// </summary>
        /// <returns>The collection of AxisMaterials</returns>
        public IEnumerable<AxisMaterial> GetMaterialsOf()
        {
            // Assumes Data is set. After a legacy XML load or a failed load, Data is null or
            // empty, and the query throws or yields nothing.
            return Data.Select(x => x.ToAxisMaterial());
        }
        /// <summary>
        ///     Get all materials, that belongs to a certain standard
        /// </summary>
        /// <param name="standard">The standard</param>
        /// <returns>all the materials coming from this standard</returns>
        public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard)
        {
            // The result is lazy, so every enumeration converts all of Data again.
            return GetMaterialsOf().Where(x => x.Standard == standard);
        }

        /// <summary>
        ///     Get all materials, that belongs to a certain type
        /// </summary>
        /// <param name="typeCode">The type</param>
        /// <returns>all the materials belonging to this type</returns>
        public IEnumerable<AxisMaterial> GetMaterialsOf(AxisMaterialType typeCode)
        {
            return GetMaterialsOf().Where(x => x.TypeCode == typeCode);
        }
        /// <summary>
        ///     Get all materials, that belongs to a certain standard and a certain type
        /// </summary>
        /// <param name="standard">The standard</param>
        /// <param name="typeCode">The type</param>
        /// <returns>all the materials coming from this standard, type combination</returns>
        public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard, AxisMaterialType typeCode)
        {
            return GetMaterialsOf().Where(x => x.TypeCode == typeCode && x.Standard == standard);
        }
    }
}
