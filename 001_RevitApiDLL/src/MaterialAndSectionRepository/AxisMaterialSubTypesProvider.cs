namespace RevitApiDLL.MaterialAndSectionRepository
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml;

    using ContentGeneratorLT;
    using Newtonsoft.Json;

    using RevitApiDLL.Constructors.CWall.AxisWalls;
    using RevitApiDLL.Resources;

    /// <summary>
    ///     Provides material sub-types from ElroLia website or from local file
    ///     No convertions here when created
    /// </summary>
    public class AxisMaterialSubTypesProvider : AxisDataProvider
    {
        /// <summary>
        /// Stores the sub types converted
        /// </summary>
        private string[] _storedSubTypeNames;

        /// <summary>
        ///     Stores the data read from web or local file
        /// </summary>
        public Dictionary<AxisMaterialType, string> MaterialSubTypeDictionary;

        /// <summary>
        ///     Name of the (new) file, used in ElroLia8
        /// </summary>
        protected override string LocalFileNameConst => "ElroLiaMaterialSubTypes.json";

        /// <summary>
        ///     No oldxml procession here
        /// </summary>
        protected override string OldXmlFileName => "";

        /// <summary>
        ///     Default loader
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> Load()
        {
            var res = false;
            // Refreshes from the web whenever HasToUpdate says so, even if a local file exists.
            // The missing-file check repeats one that HasToUpdate already makes.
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
                    // A JSON literal null leaves the dictionary null while the method still
                    // returns true. Keys are parsed back into AxisMaterialType from the saved
                    // form.
                    MaterialSubTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<AxisMaterialType, string>>(temp));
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
                var data = await Repository.ProvideMaterialSubTypeNames();
                // ToDictionary throws on a duplicate SubType; that is caught below and treated as
                // a failed load.
                MaterialSubTypeDictionary = data.ToDictionary(x => x.SubType, x => x.SubTypeName);
                
                // A save failure makes the whole load report false, even though the dictionary is
                // already filled.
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
            // There is no legacy source for sub-types, so this always reports failure.
            return Task.FromResult(false);
        }

        /// <summary>
        ///     Save to file using serializer
        /// </summary>
        protected override async Task SaveToLocalFile()
        {
            // The path is recorded in the control data before writing, so it is set even if the
            // write below fails.
            Owner.ControlData.MaterialSubTypesFile = LocalFileName;
            if (HasLocalFile())
            {
                // Delete-then-create means a failed write leaves no file, so the next Load goes
                // back to the web.
                File.Delete(LocalFileName);
            }

            using (var file = File.CreateText(LocalFileName))
            {
                var json = JsonConvert.SerializeObject(MaterialSubTypeDictionary, Newtonsoft.Json.Formatting.Indented);
                await file.WriteLineAsync(json);
            }
        }

        public AxisMaterialSubTypesProvider(ElroLiaOnlineDatabase owner) : base(owner)
        {

        }
        /// <summary>
        /// Provides the material subtype names in a string-array format
        /// </summary>
        /// <returns>The string array</returns>
        public string[] ProvideSubTypeNames()
        {
            // enable faster serving:
            if (_storedSubTypeNames != null) 
                return _storedSubTypeNames; // already done, return the result

            // Keys are sorted by enum value, not in dictionary order. The stored sub-type names
            // are not used; only fixed localized labels are. Types with no label become empty
            // strings. The result is computed once, and a null dictionary throws.
            _storedSubTypeNames = MaterialSubTypeDictionary
                .Keys
                .OrderBy(x => x)
                .Select(
                    x =>
                    {
                        switch (x)
                        {
                            case  AxisMaterialType.amtMisc:
                                return strings.Miscellaneous;
                            case AxisMaterialType.amtSteel:
                               return strings.Steel;
                            case AxisMaterialType.amtConcrete:
                                return strings.Concrete;
                            case AxisMaterialType.amtWood:
                                 return strings.Wood;
                            case AxisMaterialType.amtAluminium:
                                return strings.Aluminium;
                            case AxisMaterialType.amtBrick:
                                 return strings.Brick;
                            default:   
                                return "";
                        }
                    }
                )
                .ToArray();
            return _storedSubTypeNames;
        }
    }
}
