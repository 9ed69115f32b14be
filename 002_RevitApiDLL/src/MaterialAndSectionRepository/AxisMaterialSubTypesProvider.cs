/*
 * Loads a dictionary from material type values to sub-type names, either from the web repository
 * or from a per-user JSON cache. The stale check and fallback order match the standards provider.
 * ProvideSubTypeNames turns the loaded keys into localized display names and keeps that array for
 * later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisMaterialSubTypesProvider : AxisDataProvider
{
    /// <summary>
    /// Filled on the first ProvideSubTypeNames call and never reset, so a later Load does not
    /// change what it returns.
    /// </summary>
    private string[] _storedSubTypeNames;

    protected override string LocalFileNameConst => "ElroLiaMaterialSubTypes.json";
    protected override string OldXmlFileName => "";
    public Dictionary<AxisMaterialType, string> MaterialSubTypeDictionary;

    public override async Task<bool> Load()
    {
        // A due update tries the web and falls back to an existing cache file; a fresh cache is
        // read directly.
        return HasToUpdate() || !HasLocalFile()
            ? await LoadFromWeb() || (HasLocalFile() && await LoadFromLocalFile())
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
            MaterialSubTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<AxisMaterialType,string>>(content));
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
            var n = await Repository.ProvideMaterialSubTypeNames();
            MaterialSubTypeDictionary = n.ToDictionary(x=>x.SubType,x=>x.SubTypeName);
            // If saving throws, the assigned dictionary stays but the method returns false, so
            // Load falls back to the cache file when one exists.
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
        // The path goes into the owner's control data before the file is written, so it is set
        // even if writing then fails.
        Owner.ControlData.MaterialSubTypesFile = LocalFileName;
        if (HasLocalFile()) File.Delete(LocalFileName);
        using var file = File.CreateText(LocalFileName);
        var json = JsonConvert.SerializeObject(MaterialSubTypeDictionary, Formatting.Indented);
        await file.WriteLineAsync(json);
    }

    public AxisMaterialSubTypesProvider(ElroLiaOnlineDatabase owner) : base(owner)
    {
    }
    public string[] ProvideSubTypeNames()
    {
        if(_storedSubTypeNames != null)
        {
            return _storedSubTypeNames;
        }
        // Keys are sorted by enum value, not by display name, and a key with no case below maps to
        // an empty string. Calling this before a successful Load leaves the dictionary null, and
        // reading Keys then throws.
        _storedSubTypeNames = MaterialSubTypeDictionary.Keys.OrderBy(x=> x).Select(y=> y switch
        {
            AxisMaterialType.amtMisc => Resources.strings.Miscellaneous,
            AxisMaterialType.amtSteel => Resources.strings.Steel,
            AxisMaterialType.amtConcrete => Resources.strings.Concrete,
            AxisMaterialType.amtWood => Resources.strings.Wood,
            AxisMaterialType.amtAluminium => Resources.strings.Aluminium,
            AxisMaterialType.amtBrick => Resources.strings.Brick,
            _ => ""
        }).ToArray();
        return _storedSubTypeNames;
    }
}
