namespace RevitApiDLL.MaterialAndSectionRepository
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml;

    using ContentGeneratorLT;
    using Newtonsoft.Json;

    using RevitApiDLL.Constructors.CWall.AxisWalls;
    using RevitApiDLL.Resources;

    /// <summary>
    ///     Provides material types from ElroLia website or from local files
    ///     (no real convertions made here at writing options js-file)
    /// </summary>
    public class AxisMaterialTypesProvider : AxisDataProvider
    {

        /// <summary>
        ///     Name of the (new) file, that store data in ElroLia8 style
        /// </summary>
        protected override string LocalFileNameConst => "ElroLiaMaterialTypes.json";

        /// <summary>
        ///     Name of the old file, used in ElroLia5 and ElroLia7 combinations
        /// </summary>
        protected override string OldXmlFileName => "";

        /// <summary>
        ///     Storest the data read from web or local file
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> MaterialTypeDictionary;

        /// <summary>
        ///     Default loader
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> Load()
        {
            var res = false;
            // Refreshes from the web whenever HasToUpdate says so, even if a local file exists;
            // the missing-file check is already part of HasToUpdate.
            if (HasToUpdate() || !HasLocalFile())
                res = await LoadFromWeb() || (HasLocalFile() && await LoadFromLocalFile());
            else
                res = await LoadFromLocalFile();
            return res;
        }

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
                    var temp = content;
                    // Integer keys are parsed back from their JSON property-name strings. A JSON
                    // literal null gives a null dictionary while the method still returns true.
                    MaterialTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<int, string>>(temp));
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
        ///     Load from AxisVMonline via ContentGeneratorAPI (the web version of Content Generator)
        /// </summary>
        /// <returns></returns>
        protected override async Task<bool> LoadFromWeb()
        {
            try
            {
                var data = await Repository.ProvideMaterialNames();
                // ToDictionary throws on a duplicate Type; that is caught below and reported as a
                // failed load.
                MaterialTypeDictionary = data.ToDictionary(x => x.Type, x => x.TypeName);
                
                // The cache is rewritten after every successful download. A write failure makes
                // the method return false, although the dictionary is already filled.
                await SaveToLocalFile();
                return true;
            }
            catch (Exception e)
            {
                // if any of the steps failed, file is unusable
                return false;
            }
        }

        /// <summary>
        ///     This file has no oldXML form, so if problems, no materials or section names will be available
        /// </summary>
        /// <returns></returns>
        protected override Task<bool> LoadOldXmlFormat()
        {
            // There is no legacy source for types, so this always reports failure, and standard
            // names depend on a web or cached load.
            return Task.FromResult(false);
        }

        /// <summary>
        ///     Save to file using serializer
        /// </summary>
        protected override async Task SaveToLocalFile()
        {
            // The path is recorded in the control data before writing, so it is set even if the
            // write below fails.
            Owner.ControlData.MaterialTypesFile = LocalFileName;
            if (HasLocalFile())
            {
                // The old file is deleted before the new one is created, so a failed write leaves
                // no cache rather than a stale one.
                File.Delete(LocalFileName);
            }

            using (var file = File.CreateText(LocalFileName))
            {
                var json = JsonConvert.SerializeObject(MaterialTypeDictionary, Newtonsoft.Json.Formatting.Indented);
                await file.WriteLineAsync(json);
            }
        }

        public AxisMaterialTypesProvider(ElroLiaOnlineDatabase owner) : base(owner)
        {

        }
    }
}
