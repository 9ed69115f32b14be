/*
 * Loads the map from section type id to type name, from the repository when an update is due or no
 * cache exists and otherwise from the JSON cache, and rewrites the cache after a repository load.
 * AxisSectionsProvider waits for SectionTypeDictionary to become non-null and builds both its type
 * list and its combo-index map from it, so both follow the same dictionary order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisSectionTypesProvider : AxisDataProvider
{
  public Dictionary<int, string> SectionTypeDictionary;
  protected override string LocalFileNameConst => "ElroLiaCrossSectionTypes.json";
  protected override string OldXmlFileName => "";

  public AxisSectionTypesProvider(ElroLiaOnlineDatabase owner)
    : base(owner)
  { }

  public override async Task<bool> Load()
  {
    bool result = HasToUpdate() || !HasLocalFile()
        ? await LoadFromWeb()
        : await LoadFromLocalFile();

    return result;
  }

  protected override async Task<bool> LoadFromLocalFile()
  {
    try
    {
      using (StreamReader file = File.OpenText(LocalFileName))
      {
        string content = await file.ReadToEndAsync();

        SectionTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<int, string>>(content));

        return true;
      }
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
      IEnumerable<SectionDataClass> sectionTypes = await Repository.ProvideSectionNames();
      // Duplicate Type ids make ToDictionary throw; the catch returns false and the previous
      // dictionary stays.
      SectionTypeDictionary = sectionTypes.ToDictionary(x => x.Type, x => x.TypeName);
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
    Owner.ControlData.SectionTypesFile = LocalFileName;
    if (HasLocalFile())
      File.Delete(LocalFileName);

    using StreamWriter file = File.CreateText(LocalFileName);
    string jsonString = JsonConvert.SerializeObject(SectionTypeDictionary, Formatting.Indented);
    await file.WriteLineAsync(jsonString);
  }

  public int TypeIdByName(string name)
  {
    // With no match FirstOrDefault yields a default pair, so the result is 0; with several equal
    // names the first in dictionary order wins.
    int res = SectionTypeDictionary.FirstOrDefault(x => x.Value == name).Key;
    return res;
  }
}
