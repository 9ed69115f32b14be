/*
 * Loads the material catalogue as a list of MaterialDataClass records and answers queries over it.
 * Load reads the per-user JSON cache when it exists, and otherwise fetches from the web repository
 * and writes the result back to the cache. An empty web result instead falls back to an XML file
 * beside the assembly, which sets AxisDataSourceType and fills OldXmlData rather than Data. The
 * GetMaterialsOf overloads convert records to AxisMaterial and filter them, and
 * ProvideStandardNames waits for the owner's standards provider to finish loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisMaterialsProvider : AxisDataProvider
{
    private string[] _storedStandardNames;

    public IEnumerable<MaterialDataClass> Data;

    protected override string LocalFileNameConst => "ElroLiaMaterials.json";
    protected override string OldXmlFileName => "Axismats.xml";

    protected override async Task<bool> LoadFromLocalFile()
    {
        try
        {
            string data;
            using (var file = File.OpenText(LocalFileName))
            {
                data = await file.ReadToEndAsync();
            }

            var content = data;
            Data = await Task.Run(() => JsonConvert.DeserializeObject<List<MaterialDataClass>>(content));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    protected override async Task<bool> LoadOldXmlFormat()
    {
        string filename;
        try
        {
            // The XML file is looked up in the folder of the executing assembly, not in the
            // per-user data folder.
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            filename = Path.Combine(path, this.OldXmlFileName);
            if (!File.Exists(filename))
            {
                return false;
            }
        
            await Task.Run(() =>
            {
                OldXmlData = new System.Xml.XmlDocument();
                OldXmlData.Load(filename);
            });
            // Marks the source so callers know to read OldXmlData; Data stays as the empty web
            // result.
            this.AxisDataSourceType = AxisDataSourceType.OldXmlFormat;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    protected override async Task<bool> LoadFromWeb()
    {
        // A fresh cache is read instead of fetching. When Load calls here this branch is not
        // taken, because Load calls only when there is no local file, and HasToUpdate is then
        // true.
        if (!HasToUpdate())
        {
            var ret = await LoadFromLocalFile();
            return ret;
        }
        try
        {
            Data = await Repository.ProvideMaterialDataClasses();
            // An empty result is not cached, so the next Load goes to the web again.
            if (!Data.Any())
            {
                var ret = await this.LoadOldXmlFormat();
                if (!ret)
                {
                    return false;
                }
            }
            else
            {
                await SaveToLocalFile();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    protected override async Task SaveToLocalFile()
    {
        Owner.ControlData.MaterialsFile = LocalFileName;
        if (HasLocalFile()) File.Delete(LocalFileName);
        using var file = File.CreateText(LocalFileName);
        var json = JsonConvert.SerializeObject(Data, Formatting.Indented);
        await file.WriteLineAsync(json);
    }

    public override async Task<bool> Load()
    {
        // Unlike the other providers, an existing cache is read without any staleness check.
        return !HasLocalFile() ? await LoadFromWeb() : await LoadFromLocalFile();
    }
    public AxisMaterialsProvider(ElroLiaOnlineDatabase owner) : base(owner)
    {
    }

    public static string ConvertStandardname(string s)
    {
        {
            switch (s)
            {
                case "MAT_MSZ": return Resources.strings.HungarianST;
                case "MAT_EC": return "Eurocode";
                case "MAT_DIN": return "DIN 1045";
                case "MAT_STAS": return "STAS";
                case "MAT_NEN": return "NEN";
                case "MAT_DIN_1": return "DIN 1045 1";
                case "MAT_SIA": return "SIA";
                case "MAT_EC_D": return "Eurocode [D]";
                case "MAT_ITA": return Resources.strings.ItalianST;
                case "MAT_EC_A": return "Eurocode [A]";
                case "MAT_EC_UK": return "Eurocode [UK]";
                case "MAT_EC_NL": return "Eurocode [NL]";
                case "MAT_EC_FIN": return "Eurocode [FIN]";
                case "MAT_EC_HU": return "Eurocode [HU]";
                case "MAT_EC_RO": return "Eurocode [RO]";
                case "MAT_EC_CZ": return "Eurocode [CZ]";
                case "MAT_EC_B": return "Eurocode [B]";
                case "MAT_EC_PL": return "Eurocode [PL]";
                case "MAT_EC_DK": return "Eurocode [DK]";
                case "MAT_EC_S": return "Eurocode [S]";
                case "MAT_US": return "US";
                case "MAT_CA_NBCC1995": return Resources.strings.CanadianNBCC1995ST;
                case "MAT_CA_NBCC2010": return Resources.strings.CanadianNBCC2010ST;
                case "MAT_CA_CSA_S6-06": return Resources.strings.CanadianSCAS606ST;
                case "MAT_EC_SK": return "Eurocode [SK]";
                case "MAT_EC_LV": return "Eurocode [LV]";
                case "MAT_EC_NO": return "Eurocode [NO]";
                case "MAT_EC_GR": return "Eurocode [GR]";
            }
            // Unknown codes come back in brackets, for example "MAT_X" gives "[MAT_X]".
            return "["+s+"]";
        }
    }

    public string[] ProvideStandardNames()
    {
        // Polls up to ten times, sleeping 100 ms on the calling thread before each check of the
        // standards provider. Once the array is set, the next pass returns it, even past the tenth
        // pass, so even the quickest first call returns only after one sleep. If the dictionary is
        // still null after all passes, it throws.
        for(int i = 0; i<10 || _storedStandardNames != null;i++)
        {
            if(_storedStandardNames != null)
            {
                return _storedStandardNames;
            }
            System.Threading.Thread.Sleep(100);
            // A standards dictionary that is still null means another attempt on the next pass.
            var dict = Owner.AxisMaterialStandardProvider.MaterialStandardDictionary;
            if (dict == null)
            {
                continue;
            }
            // Only the names are kept, in the dictionary's enumeration order, and the codes are
            // dropped.
            _storedStandardNames = dict.Values.ToArray();
        }
        throw new NullReferenceException("Missing Standard database");
    }
    public IEnumerable<AxisMaterial> GetMaterialsOf()
    {
        // Projection is deferred, so each enumeration calls ToAxisMaterial again on every record;
        // Data must already be assigned, as Select on null throws.
        return Data.Select(x => x.ToAxisMaterial());
    }

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard)
    {
        return GetMaterialsOf().Where(x => x.Standard == standard );
    }
    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisMaterialType typeCode)
    {
        return GetMaterialsOf().Where(x => x.TypeCode==typeCode);
    }

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard,AxisMaterialType typeCode)
    {
        return GetMaterialsOf().Where(x => x.TypeCode == typeCode && x.Standard == standard);
    }
}
