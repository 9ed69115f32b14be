/*
 * Holds the cross-section catalogue rows and turns them into the lookup tables behind a
 * three-level type, subtype and section choice. Rows come from the JSON cache or the repository;
 * when the repository returns no rows, a legacy XML file beside the assembly is read instead and
 * AxisDataSourceType switches every later step to the XML layout. Load fills the type list first,
 * then the subtype tables, and in the JSON layout both read the owner's type and subtype
 * providers, which must already be loaded. Callers then use GetTypes, GetSubtypes for the chosen
 * type position and GetSections with both positions, in that order, because GetSubtypes rebuilds
 * the map GetSections reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json;
using RevitApiDLL.Resources;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class AxisSectionsProvider : AxisDataProvider
{
  protected override string LocalFileNameConst => "ElroLiaCrossSections.json";
  protected override string OldXmlFileName => "Axissections.xml";

  /// <summary>
  /// Type names in combo order: already localized in the XML layout, raw repository names in the
  /// JSON layout, which GetTypes translates.
  /// </summary>
  public List<string> SectionTypes = [];

  /// <summary>
  /// Distinct subtype names per type, keyed by type id in the JSON layout and by node position in
  /// the XML layout.
  /// </summary>
  public Dictionary<int, List<string>> SectionSubTypes = [];
  /// <summary>
  /// Distinct subtype ids per type; filled only in the JSON layout.
  /// </summary>
  public Dictionary<int, List<AxisMaterialType>> SectionSubTypeIds = [];
  /// <summary>
  /// Combo position of a type to its key in SectionSubTypes. Example: type ids 3 and 7, in
  /// dictionary order, give 0→3 and 1→7.
  /// </summary>
  public Dictionary<int, int> TypeToComboIndexMap = [];
  /// <summary>
  /// Combo position of a subtype to its id, valid only for the type last passed to GetSubtypes.
  /// </summary>
  public Dictionary<int, AxisMaterialType> SubTypeToComboIndexMap = [];

  public IEnumerable<SectionDataClass> Data;

  public AxisSectionsProvider(ElroLiaOnlineDatabase owner)
    : base(owner)
  { }

  protected override async Task<bool> LoadFromLocalFile()
  {
    try
    {
      string content;
      using (StreamReader file = File.OpenText(LocalFileName))
        content = await file.ReadToEndAsync();

      // Any read or parse error lands in the catch and returns false; Data keeps its previous
      // value.
      Data = await Task.Run(() => JsonConvert.DeserializeObject<List<SectionDataClass>>(content));

      return true;
    }
    catch (Exception)
    {
      return false;
    }
  }

  protected override async Task<bool> LoadOldXmlFormat()
  {
    try
    {
      // Retrieve the assembly's location.
      string? location = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
      // A missing directory or file returns false without touching OldXmlData.
      if (string.IsNullOrEmpty(location))
        return false;

      string filename = Path.Combine(location, OldXmlFileName);
      if (!File.Exists(filename))
        return false;

      await Task.Run(() =>
      {
        OldXmlData = new XmlDocument();
        OldXmlData.Load(filename);
      });
      // From here on LoadTypes, LoadSubTypes and GetTypes read the XML layout instead of Data.
      AxisDataSourceType = AxisDataSourceType.OldXmlFormat;

      return true;
    }
    catch (Exception)
    {
      return false;
    }
  }

  protected override async Task<bool> LoadFromWeb()
  {
    // With no update due this reads the cache instead, so the repository is asked only when an
    // update is due.
    if (!HasToUpdate())
      return await LoadFromLocalFile();

    try
    {
      Data = await Repository.ProvideSectionDataClasses();
      if (!Data.Any())
      {
        // Fallback data, because the online data is not available.
        var result = await LoadOldXmlFormat();
        // Nothing is saved on this path, so an empty repository answer never overwrites the
        // existing cache.
        if (!result)
          return false;
      }
      else
        await SaveToLocalFile();

      return true;
    }
    catch (Exception)
    {
      return false;
    }
  }

  protected override async Task SaveToLocalFile()
  {
    // Records the cache path in the owner's control data, written out when the owner finishes
    // loading.
    Owner.ControlData.SectionsFile = LocalFileName;
    if (HasLocalFile())
      File.Delete(LocalFileName);

    using StreamWriter file = File.CreateText(LocalFileName);
    string jsonString = JsonConvert.SerializeObject(Data, Newtonsoft.Json.Formatting.Indented);
    await file.WriteLineAsync(jsonString);
  }

  /// <summary>
  /// Load section names. Old XML style with fallback.
  /// </summary>
  public override async Task<bool> Load()
  {
    // Unlike the type and subtype providers this checks only for the cache file; whether an update
    // is due is decided inside LoadFromWeb.
    var result = !HasLocalFile()
             ? await LoadFromWeb()
             : await LoadFromLocalFile();

    if (!result)
      return false;

    // ContinueWith starts LoadSubTypes once the type step finishes, and Unwrap lets the await wait
    // for the subtype task itself rather than for the outer task that only launched it.
    var task = Task.Run(LoadTypes);
    await task.ContinueWith(antecedent => LoadSubTypes()).Unwrap();

    return true;
  }

  private void GetTypesFromOldXmlFormat()
  {
    SectionTypes.Clear();
    // A null document makes this comparison false, but the loop then starts at a null node and
    // adds nothing.
    if (OldXmlData?.DocumentElement?.ChildNodes.Count <= 0)
      return;

    for (var subtypeNode = OldXmlData?.DocumentElement?.ChildNodes[0];
         subtypeNode != null;
         subtypeNode = subtypeNode.NextSibling)
      if (subtypeNode.Attributes != null)
      {
        // An element without a TypeName attribute makes the indexer return null and this line
        // throw.
        string typeName = subtypeNode.Attributes["TypeName"].Value;
        // Legacy names map to localized resource strings; any name outside this list throws and
        // aborts the type load.
        string newTypeName = typeName switch
        {
          "I-szelvények" => strings.Iszelvenyek,
          "U-szelvények" => strings.Uszelvenyek,
          "L-szelvények" => strings.Lszelvenyek,
          "Csőszelvények" => strings.CsoSzelvenyek,
          "Körszelvények" => strings.KorSzelvenyek,
          "Téglalapszelvények" => strings.TeglalapSzelvenyek,
          "C-szelvények" => strings.Cszelvenyek,
          "Z-szelvények" => strings.Zszelvenyek,
          "S-szelvények" => strings.Sszelvenyek,
          "J-szelvények" => strings.Jszelvenyek,
          "T-szelvények" => strings.Tszelvenyek,
          "Zártszelvények" => strings.ZartSzelvenyek,
          "2L-szelvények" => strings.KetLSzelvenyek,
          "Kiékelt I-szelvények" => strings.KiekeltISzelvenyek,
          "Nyitott 2U-szelvények" => strings.NyitottKetUSzelvenyek,
          "Zárt 2U-szelvények" => strings.ZartKetUSzelvenyek,
          "Egyedi szelvények" => strings.EgyediSzelvenyek,
          _ => throw new RevitAxisExportException(strings.UnhandledFillTree)
        };
        SectionTypes.Add(newTypeName);
      }
  }

  /// <summary>
  /// Translates the repository's English type names to localized resource strings for GetTypes; an
  /// unlisted name throws RevitAxisExportException, which GetTypes does not catch.
  /// </summary>
  private static string ConvertSectionName(string s)
  {
    return s switch
    {
      "I shapes" => strings.Iszelvenyek,
      "U channels" => strings.Uszelvenyek,
      "Angles" => strings.Lszelvenyek,
      "Pipes" => strings.CsoSzelvenyek,
      "Round shapes" => strings.KorSzelvenyek,
      "Rectangular shapes" => strings.TeglalapSzelvenyek,
      "C shapes" => strings.Cszelvenyek,
      "Z shapes" => strings.Zszelvenyek,
      "S shapes" => strings.Sszelvenyek,
      "J shapes" => strings.Jszelvenyek,
      "T shapes" => strings.Tszelvenyek,
      "Double angles" => strings.KetLSzelvenyek,
      "Opened 2U shapes" => strings.NyitottKetUSzelvenyek,
      "Closed 2U shapes" => strings.ZartKetUSzelvenyek,
      "Wedged I shapes" => strings.KiekeltISzelvenyek,
      "Double angles at flange" => strings.Doubleanglesatflange,
      "Semicircular round shapes" => strings.Semicircularroundshapes,
      "Regular polygon shapes" => strings.Regularpolygonshapes,
      "Asymmetric I shapes" => strings.AsymmetricIshapes,
      "2I shapes" => strings._2Ishapes,
      "Box shapes" => strings.Boxshapes,
      "Rounded rectangle" => strings.Roundedrectangle,
      "Symmetric trapezoid" => strings.Symmetrictrapezoid,
      "Hollow rectangles" => strings.Hollowrectangles,
      "Hollow circles" => strings.Hollowcircles,
      "Haunched I shapes" => strings.HaunchedIshapes,
      "T shapes with haunched flange" => strings.Tshapeswithhaunchedflange,
      "T shapes with haunched web" => strings.Tshapeswithhaunchedweb,
      "2LX" => strings._2LX,
      "4L" => strings._4L,
      "X" => strings.X,
      "Comp. pipe" => strings.Comppipe,
      "Comp. box" => strings.Compbox,
      "Comp. round" => strings.Compround,
      "Comp. rectangle" => strings.Comprectangle,
      "Double wedged I shape" => strings.DoublewedgedIshape,
      "HSQ" => strings.HSQ,
      "Asymmetric HSQ" => strings.AsymmetricHSQ,
      "2IX" => strings._2IX,
      "Comp. 2IX" => strings.Comp2IX,
      "IFB" => strings.IFB,
      "SFB" => strings.SFB,
      "Closed 2L shapes" => strings.Closed2Lshapes,
      _ => throw new RevitAxisExportException(strings.UnhandledFillTree)
    };
  }

  private async Task GetTypesFromNewJsonlFormat()
  {
    SectionTypes.Clear();

    await Task.Run(() =>
    {
      // Waits for the type provider's dictionary: up to five checks, sleeping 1, 2, 3, 4 and 5
      // seconds after each miss, so at most 15 seconds; if it stays null, SectionTypes stays
      // empty.
      for (int i = 1; i <= 5; ++i)
      {
        if (Owner.AxisSectionTypesProvider.SectionTypeDictionary != null)
        {
          // Values keep the dictionary's enumeration order, which GetSubTypesFromNewJsonlFormat
          // also uses for TypeToComboIndexMap, so list positions and map keys line up.
          SectionTypes = Owner.AxisSectionTypesProvider.SectionTypeDictionary.Values.Select(x => x).ToList();
          break;
        }

        Thread.Sleep(1000 * i);
      }
    });
  }

  private async Task LoadTypes()
  {
    if (AxisDataSourceType == AxisDataSourceType.OldXmlFormat)
      await Task.Run(GetTypesFromOldXmlFormat);
    else
      await GetTypesFromNewJsonlFormat();
  }

  private async Task LoadSubTypes()
  {
    if (AxisDataSourceType == AxisDataSourceType.OldXmlFormat)
      await GetSubTypesFromOldXmlFormat();
    else
      await GetSubTypesFromNewJsonlFormat();
  }

  private async Task GetSubTypesFromNewJsonlFormat()
  {
    await Task.Run(() =>
    {
      SectionSubTypes.Clear();
      TypeToComboIndexMap.Clear();
      // Groups the rows by type id. Example: rows (1,A), (1,A), (1,B), (2,A) give subtype ids
      // 1→[A,B] and 2→[A] below.
      Dictionary<int, List<TypeSubTypePair<int, AxisMaterialType>>> subTypesIdCategorised =
        Data.Select(s => new TypeSubTypePair<int, AxisMaterialType>(s.Type, s.SubType)).GroupBy(x => x.TypeId)
          .ToDictionary(g => g.Key, g => g.ToList());

      foreach (int key in subTypesIdCategorised.Keys)
      {
        List<TypeSubTypePair<int, AxisMaterialType>> idTypePair = subTypesIdCategorised[key];

        List<AxisMaterialType> listOfSubIds = idTypePair.Select(a => a.SubTypeId).Distinct().ToList();
        SectionSubTypeIds.Add(key, listOfSubIds);

        // Names come from the subtype provider's dictionary; an id missing there throws
        // KeyNotFoundException and faults the whole subtype load.
        List<string> subTypes = idTypePair.Select(a => Owner.AxisSectionSubTypeProvider.SectionSubTypeDictionary[a.SubTypeId]).Distinct().ToList();

        SectionSubTypes.Add(key, subTypes);
      }

      // Combo positions follow the type dictionary, not the grouped rows, so a type with no rows
      // gets a position but no SectionSubTypes entry, and GetSubtypes returns false for it.
      int indexer = 0;
      var sectionTypes = Owner.AxisSectionTypesProvider.SectionTypeDictionary;
      if (sectionTypes != null)
        foreach (KeyValuePair<int, string> sectionType in sectionTypes)
          TypeToComboIndexMap.Add(indexer++, sectionType.Key);
      
    });
  }

  private async Task GetSubTypesFromOldXmlFormat()
  {
    // Unlike the type step, a null document passes this check; the loop condition below is then
    // false because the count is null.
    if (OldXmlData?.DocumentElement?.ChildNodes.Count == 0)
      return;

    await Task.Run(() =>
    {
      for (int index = 0; index < OldXmlData?.DocumentElement?.ChildNodes.Count; ++index)
      {
        XmlAttributeCollection? attributes = OldXmlData?.DocumentElement?.ChildNodes[index]?.Attributes;
        if (attributes != null)
        {
          string typeName = attributes["TypeName"].Value;
          // The legacy names are not those of the type dictionary (each would resolve to 0 and the
          // second Add would throw), so the id is the node position, as the combo index is.
          int typeId = index;
          TypeToComboIndexMap.Add(index, typeId);
          IEnumerable<string> subTypePairs = GetValueBySubTypeNode(index);
          SectionSubTypes.Add(typeId, subTypePairs.ToList());
        }
      }
    });
  }

  /// <summary>
  /// Collects the SubTypeName attribute of each child under the type node at the given position; a
  /// node without children yields an empty list because ChildNodes[0] is null.
  /// </summary>
  private IEnumerable<string> GetValueBySubTypeNode(int typeId)
  {
    List<string> subTypeNames = [];
    for (XmlNode? subTypeNode = OldXmlData?.DocumentElement?.ChildNodes[typeId].ChildNodes[0];
         subTypeNode != null;
         subTypeNode = subTypeNode.NextSibling)
      if (subTypeNode.Attributes != null)
        subTypeNames.Add(subTypeNode.Attributes["SubTypeName"].Value);

    return subTypeNames;
  }

  /// <summary>
  /// Converts the section type names to UI strings.
  /// </summary>
  public bool GetTypes(ref List<string> list)
  {
    list.Clear();
    // The XML layout already holds localized names; the JSON layout holds repository names, each
    // translated by ConvertSectionName, so an unknown name throws here.
    list.AddRange(AxisDataSourceType == AxisDataSourceType.OldXmlFormat ? SectionTypes : SectionTypes.Select(x => ConvertSectionName(x)).ToList());

    return list.Any();
  }

  public bool GetSubtypes(int typeIndex, ref List<string> list)
  {
    list.Clear();

    // typeIndex is a combo position; the map turns it into the key used by SectionSubTypes and
    // SectionSubTypeIds.
    if (!TypeToComboIndexMap.TryGetValue(typeIndex, out int localTypeIndex))
      return false;

    if (!SectionSubTypes.TryGetValue(localTypeIndex, out List<string>? subsectionTypeName))
      return false;
    
    list.AddRange(subsectionTypeName);

    // Rebuilt on every call, so GetSections must get a subtype position from the latest
    // GetSubtypes call for the same type.
    SubTypeToComboIndexMap.Clear ();

    int indexer = 0;
    // Subtype ids may be missing for this type, as in the XML path; the map then stays empty.
    if (SectionSubTypeIds.TryGetValue(localTypeIndex, out List<AxisMaterialType>? subTypeIds))
      foreach (AxisMaterialType axisMaterialType in subTypeIds)
        SubTypeToComboIndexMap.Add(indexer++, axisMaterialType);

    return list.Any();
  }

  public bool GetSections(int typeIndex, int subTypeIndex, ref List<string> list)
  {
    list.Clear();

    // typeIndex must be the position last given to GetSubtypes, since subTypeIndex is read from
    // the map that call built.
    if (!TypeToComboIndexMap.TryGetValue(typeIndex, out int sectId))
      return false;

    // In the XML layout this map stays empty, so the method returns false there.
    if (!SubTypeToComboIndexMap.TryGetValue(subTypeIndex, out AxisMaterialType sectSubId))
      return false;

    // Rows matching both the type id and the subtype id, in Data order, give the section names;
    // duplicate names are kept.
    List<string> sections = Data.Where(x => x.Type == sectId && x.SubType == sectSubId).Select(x => x.Name)
      .ToList();

    list.AddRange(sections);
    return list.Any();
  }
}
