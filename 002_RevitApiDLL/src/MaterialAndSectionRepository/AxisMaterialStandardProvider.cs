/*
 * Keeps a dictionary of material standard codes to names. The dictionary is fetched from the web
 * repository and cached as indented JSON in the per-user file, and later loads read that cache
 * until the owner's control data marks it stale. Load picks the source, the web path writes the
 * cache through SaveToLocalFile, and the local path only reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisMaterialStandardProvider : AxisDataProvider
{
    protected override string LocalFileNameConst => "ElroLiaMaterialStandards.json";
    protected override string OldXmlFileName => "";
    public Dictionary<int, string> MaterialStandardDictionary;

    public override async Task<bool> Load()
    {
        // When an update is due, the web is tried first and an existing cache is the fallback;
        // otherwise only the cache is read. The result is false only when every source that was
        // tried fails.
        return HasToUpdate() || !HasLocalFile()
            ? (await LoadFromWeb() || (HasLocalFile() && await LoadFromLocalFile()))
            : await LoadFromLocalFile();
    }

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
            MaterialStandardDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<int,string>>(content));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    protected override async Task<bool> LoadFromWeb()
    {
        try
        {
            var n = await Repository.ProvideMaterialNames();
            // Duplicate Type values make ToDictionary throw, which is caught and reported as
            // false.
            MaterialStandardDictionary = n.ToDictionary(x=>x.Type,x=>x.TypeName);
            await SaveToLocalFile();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    protected override Task<bool> LoadOldXmlFormat()
    {
        return Task.FromResult(false);
    }

    protected override async Task SaveToLocalFile()
    {
        // The path is recorded in the owner's control data before writing, so it is set even if
        // the write then fails.
        Owner.ControlData.MaterialTypesFile = LocalFileName;
        if (HasLocalFile()) File.Delete(LocalFileName);
        using var file = File.CreateText(LocalFileName);
        var json = JsonConvert.SerializeObject(MaterialStandardDictionary, Formatting.Indented);
        await file.WriteLineAsync(json);
    }

    public AxisMaterialStandardProvider(ElroLiaOnlineDatabase owner) : base(owner)
    {
    }
}
