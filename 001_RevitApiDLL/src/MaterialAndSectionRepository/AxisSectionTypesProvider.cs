/*
 * Keeps a map from section type id to type name, fetched from the web repository or read from a
 * cached JSON file. It refreshes the same way as the sub type provider: it refetches when an
 * update is due or no cache exists, and falls back to the cache if the fetch fails. A successful
 * fetch rewrites the cache and records its path in ControlData.SectionTypesFile.
 * AxisSectionsProvider reads SectionTypeDictionary to list type names and to map combo indexes to
 * type ids.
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

  public class AxisSectionTypesProvider(ElroLiaOnlineDatabase owner) : AxisDataProvider(owner) {

    public Dictionary<int, string>? SectionTypeDictionary;
    protected override string LocalFileNameConst { get => "ElroLiaCrossSectionTypes.json"; }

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
        // A read or parse failure returns false and keeps the earlier dictionary.
        this.SectionTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<int, string>>(content
        ));

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    protected override async Task<bool> LoadFromWeb() {
      try {

        var data = await Repository.ProvideSectionNames();

        // A repeated Type id makes ToDictionary throw, so the fetch returns false.
        this.SectionTypeDictionary = data.ToDictionary(x => x.Type, x => x.TypeName);


        // Save to local file
        await SaveToLocalFile();

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    protected override Task<bool> LoadOldXmlFormat() => Task.FromResult(false);

    protected override async Task SaveToLocalFile() {
      Owner.ControlData.SectionTypesFile = LocalFileName;
      if (HasLocalFile())
        File.Delete(LocalFileName);


      using StreamWriter file = File.CreateText(LocalFileName);
      string json = JsonConvert.SerializeObject(this.SectionTypeDictionary, Formatting.Indented);

      await file.WriteLineAsync(json);
    }

    /// <summary>
    /// Returns the first id whose name matches exactly; when none matches, FirstOrDefault yields
    /// the default pair, so the result is 0.
    /// </summary>
    public int TypeIdByName(string name) => SectionTypeDictionary.FirstOrDefault(x => x.Value == name).Key;

  }
}
