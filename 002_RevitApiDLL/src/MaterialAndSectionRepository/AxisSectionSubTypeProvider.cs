/*
 * Loads the map from section subtype id to subtype name, either from the repository or from a JSON
 * cache file, and writes a repository result back to that cache. Load picks one source per call
 * and returns false on failure without trying the other. AxisSectionsProvider looks up subtype
 * names in SectionSubTypeDictionary, so this provider has to be loaded before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisSectionSubTypeProvider : AxisDataProvider
{
  protected override string LocalFileNameConst => "ElroLiaCrossSectionSubTypes.json";
  protected override string OldXmlFileName => "";

  /// <summary>
  /// Stays null until a load succeeds; a failed load keeps the previous value.
  /// </summary>
  public Dictionary<AxisMaterialType, string> SectionSubTypeDictionary;

  public AxisSectionSubTypeProvider(ElroLiaOnlineDatabase owner)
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

        SectionSubTypeDictionary = await Task.Run(() => JsonConvert.DeserializeObject<Dictionary<AxisMaterialType, string>>(content));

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
      IEnumerable<SectionDataClass> sectionTypes = await Repository.ProvideSectionSubTypeNames();
      // A duplicate SubType makes ToDictionary throw, which the catch turns into false before the
      // dictionary or the cache is touched.
      SectionSubTypeDictionary = sectionTypes.ToDictionary(x => x.SubType, x => x.SubTypeName);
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
    // Records the cache path in the owner's control data, which the owner writes out after all
    // providers have loaded.
    Owner.ControlData.SectionSubTypesFile = LocalFileName;
    if (HasLocalFile())
      File.Delete(LocalFileName);

    using StreamWriter file = File.CreateText(LocalFileName);
    string jsonString = JsonConvert.SerializeObject(SectionSubTypeDictionary, Formatting.Indented);
    await file.WriteLineAsync(jsonString);
  }
}
