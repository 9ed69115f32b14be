/*
 * Keeps a map from each AxisMaterialType sub type to its display name. The map is fetched from the
 * web repository or read from a cached JSON file. Load refetches when an update is due or no cache
 * exists, and falls back to the cache when the fetch fails. A successful fetch rewrites the cache
 * and records its path in the owner's ControlData. AxisSectionsProvider looks sub type names up in
 * SectionSubTypeDictionary when it builds its sub type lists.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

#endregion

namespace RevitApiDLL.MaterialAndSectionRepository {
  public class AxisSectionSubTypeProvider(ElroLiaOnlineDatabase owner) : AxisDataProvider(owner) {

    /// <summary>
    /// Null until a load succeeds.
    /// </summary>
    public Dictionary<AxisMaterialType, string>? SectionSubTypeDictionary;
    protected override string LocalFileNameConst { get => "ElroLiaCrossSectionSubTypes.json"; }

    protected override string OldXmlFileName { get => ""; }

    public override async Task<bool> Load() {
      bool res;
      if (this.HasToUpdate() || !this.HasLocalFile())
        res = await LoadFromWeb() || (HasLocalFile() && await LoadFromLocalFile());
      else
        res = await LoadFromLocalFile();

      return res;
    }
    protected override async Task<bool> LoadFromLocalFile() {
      try {
        using StreamReader file = File.OpenText(LocalFileName);

        string content = await file.ReadToEndAsync();
        // A read or parse failure returns false and leaves the previous dictionary in place.
        this.SectionSubTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<AxisMaterialType, string>>(content
        ));

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    protected override async Task<bool> LoadFromWeb() {
      try {

        var data = await Repository.ProvideSectionSubTypeNames();

        // ToDictionary throws on a repeated SubType, and the catch turns that into false, so one
        // duplicate row fails the whole fetch.
        this.SectionSubTypeDictionary = data.ToDictionary(x => x.SubType, x => x.SubTypeName);

        // Save to local file
        await SaveToLocalFile();

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// No legacy XML exists for sub types, so this path always reports failure.
    /// </summary>
    protected override Task<bool> LoadOldXmlFormat() => Task.FromResult(false);

    protected override async Task SaveToLocalFile() {
      Owner.ControlData.SectionSubTypesFile = LocalFileName;
      if (HasLocalFile())
        File.Delete(LocalFileName);


      using StreamWriter file = File.CreateText(LocalFileName);
      string json = JsonConvert.SerializeObject(this.SectionSubTypeDictionary, Formatting.Indented);

      await file.WriteLineAsync(json);
    }
  }
}
