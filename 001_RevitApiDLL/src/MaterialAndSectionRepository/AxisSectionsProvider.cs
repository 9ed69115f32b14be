/*
 * Loads cross-section catalogue rows from a cached JSON file, from the web repository, or from a
 * legacy XML file beside the assembly. It then builds the lookup tables behind a three-level
 * selection of type, sub type and section. After Data is filled, LoadTypes and then LoadSubTypes
 * fill SectionTypes, SectionSubTypes, SectionSubTypeIds and TypeToComboIndexMap. On the JSON path
 * these read the dictionaries of the owner's type and sub type providers, so those must be loaded
 * first. Callers then use GetTypes, GetSubtypes for a chosen type index, and GetSections with that
 * same type index. GetSubtypes rebuilds SubTypeToComboIndexMap, which GetSections reads.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RevitApiDLL.Resources;

#endregion

namespace RevitApiDLL.MaterialAndSectionRepository {

  public class AxisSectionsProvider(ElroLiaOnlineDatabase owner) : AxisDataProvider(owner) {

    /// <summary>
    /// Catalogue rows, assigned by the local file and web loads; null until one of them succeeds.
    /// </summary>
    public IEnumerable<SectionDataClass> Data;

    protected override string LocalFileNameConst { get => "ElroLiaCrossSections.json"; }

    protected override string OldXmlFileName { get => "Axissections.xml"; }

    /// <summary>
    /// A read or parse failure returns false and keeps the earlier Data.
    /// </summary>
    protected override async Task<bool> LoadFromLocalFile() {

      try {
        using StreamReader file = File.OpenText(LocalFileName);

        string content = await file.ReadToEndAsync();
        this.Data = await Task.Run(() => JsonConvert.DeserializeObject<List<SectionDataClass>>(content
        ));

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// Reads the legacy XML beside the executing assembly. It switches AxisDataSourceType to
    /// OldXmlFormat, which makes LoadTypes and LoadSubTypes read OldXmlData instead of the JSON
    /// dictionaries. A missing folder or file returns false.
    /// </summary>
    protected override async Task<bool> LoadOldXmlFormat() {
      try {
        string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        if (string.IsNullOrEmpty(assemblyFolder)) return false;

        string filename = Path.Combine(assemblyFolder, OldXmlFileName);

        if (!File.Exists(filename)) return false;

        await Task.Run(() => {
          this.OldXmlData = new System.Xml.XmlDocument(); this.OldXmlData.Load(filename);
        });

        this.AxisDataSourceType = AxisDataSourceType.OldXmlFormat;

        return true;
      }
      catch (Exception) {
        return false;
      }

    }

    protected override async Task<bool> LoadFromWeb() {
      // With no update due this reads the cache instead of fetching; Load only reaches this method
      // when no cache file exists.
      if (!HasToUpdate()) return await LoadFromLocalFile();

      try {

        this.Data = await Repository.ProvideSectionDataClasses();


        // An empty download is not written to the cache, and on the XML fallback Data stays the
        // empty sequence.
        if (!this.Data.Any()) {
          // Possibly there is an error ... try to load old xml
          bool res = await LoadOldXmlFormat();
          if (!res) return false;
        }
        else
          // Save to local file
          await SaveToLocalFile();

        return true;
      }
      catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// Records the cache path in ControlData.SectionsFile, then replaces any existing file with the
    /// indented JSON of Data.
    /// </summary>
    protected override async Task SaveToLocalFile() {
      Owner.ControlData.SectionsFile = LocalFileName;
      if (HasLocalFile()) {
        File.Delete(LocalFileName);
      }


      using StreamWriter file = File.CreateText(LocalFileName);
      string json = JsonConvert.SerializeObject(this.Data, Formatting.Indented);

      await file.WriteLineAsync(json);
    }

    /// <summary>
    /// Unlike the type providers, an existing cache is always used here, and the web is tried only
    /// when no cache exists. A failed load returns false before any lookup table is built.
    /// </summary>
    public override async Task<bool> Load() {
      bool res;
      if (!this.HasLocalFile())
        res = await LoadFromWeb();
      else
        res = await LoadFromLocalFile();

      if (!res) return false;
      // Subtypes are loaded after types; the continuation's inner task is awaited too, so the
      // subtype maps are filled when this returns.
      await Task.Run(LoadTypes)
        .ContinueWith(antecedent => LoadSubTypes()).Unwrap();
      return true;
    }

    /// <summary>
    /// Type names for the type combo, in the order of the keys numbered in TypeToComboIndexMap.
    /// </summary>
    public List<string> SectionTypes = [];


    /// <summary>
    /// Sub type names per type id, made distinct and kept in the order they first appear among the
    /// rows.
    /// </summary>
    public Dictionary<int, List<string>> SectionSubTypes = [];
    /// <summary>
    /// Sub type enum values per type id, distinct and in first-appearance order; only the JSON path
    /// fills it.
    /// </summary>
    public Dictionary<int, List<AxisMaterialType>> SectionSubTypeIds = [];
    /// <summary>
    /// Maps a type combo index to a type id. On the JSON path this is the nth key of
    /// SectionTypeDictionary: keys 3, 5, 9 give 0→3, 1→5, 2→9. On the XML path index i maps to i.
    /// </summary>
    public Dictionary<int, int> TypeToComboIndexMap = [];
    /// <summary>
    /// Maps a sub type combo index to its AxisMaterialType for the type last passed to GetSubtypes.
    /// </summary>
    public Dictionary<int, AxisMaterialType> SubTypeToComboIndexMap = [];

    /// <summary>
    /// Localizes the TypeName attribute of each child of the XML root into SectionTypes. Nodes
    /// without attributes are skipped, and any unknown name throws RevitAxisExportException and
    /// ends the load.
    /// </summary>
    private void GetTypesFromOldXmlFormat() {
      SectionTypes.Clear();

      // If OldXmlData or its root is null, the lifted comparison is false and nothing returns
      // here, but childNode is then null and the loop is skipped.
      if (OldXmlData?.DocumentElement?.ChildNodes.Count <= 0) return;

      System.Xml.XmlNode? childNode = OldXmlData?.DocumentElement?.ChildNodes[0];

      while (childNode != null) {
        if (childNode.Attributes != null) {

          string s = childNode.Attributes["TypeName"]!.Value;

          string name;
          switch (s) {
            case "I-szelvények":
              name = strings.Iszelvenyek;
              break;
            case "U-szelvények":
              name = strings.Uszelvenyek;
              break;
            case "L-szelvények":
              name = strings.Lszelvenyek;
              break;
            case "Csőszelvények":
              name = strings.CsoSzelvenyek;
              break;
            case "Körszelvények":
              name = strings.KorSzelvenyek;
              break;
            case "Téglalapszelvények":
              name = strings.TeglalapSzelvenyek;
              break;
            case "C-szelvények":
              name = strings.Cszelvenyek;
              break;
            case "Z-szelvények":
              name = strings.Zszelvenyek;
              break;
            case "S-szelvények":
              name = strings.Sszelvenyek;
              break;
            case "J-szelvények":
              name = strings.Jszelvenyek;
              break;
            case "T-szelvények":
              name = strings.Tszelvenyek;
              break;
            case "Zártszelvények":
              name = strings.ZartSzelvenyek;
              break;
            case "2L-szelvények":
              name = strings.KetLSzelvenyek;
              break;
            case "Kiékelt I-szelvények":
              name = strings.KiekeltISzelvenyek;
              break;
            case "Nyitott 2U-szelvények":
              name = strings.NyitottKetUSzelvenyek;
              break;
            case "Zárt 2U-szelvények":
              name = strings.ZartKetUSzelvenyek;
              break;
            case "Egyedi szelvények":
              name = strings.EgyediSzelvenyek;
              break;
            default:
              throw new RevitAxisExportException(strings.UnhandledFillTree);
          }

          this.SectionTypes.Add(name);

        }

        childNode = childNode.NextSibling;
      }
    }

    /// <summary>
    /// Maps an English catalogue type name from SectionTypeDictionary to its localized resource
    /// string for display.
    /// </summary>
    private static string ConvertSectionName(string s) {

      switch (s) {
        case "I shapes":
          return strings.Iszelvenyek;

        case "U channels":
          return strings.Uszelvenyek;

        case "Angles":
          return strings.Lszelvenyek;

        case "Pipes":
          return strings.CsoSzelvenyek;

        case "Round shapes":
          return strings.KorSzelvenyek;

        case "Rectangular shapes":
          return strings.TeglalapSzelvenyek;

        case "C shapes":
          return strings.Cszelvenyek;

        case "Z shapes":
          return strings.Zszelvenyek;

        case "S shapes":
          return strings.Sszelvenyek;

        case "J shapes":
          return strings.Jszelvenyek;

        case "T shapes":
          return strings.Tszelvenyek;

        case "Double angles":
          return strings.KetLSzelvenyek;

        case "Opened 2U shapes":
          return strings.NyitottKetUSzelvenyek;

        case "Closed 2U shapes":
          return strings.ZartKetUSzelvenyek;

        case "Wedged I shapes":
          return strings.KiekeltISzelvenyek;

        case "Double angles at flange":
          return strings.Doubleanglesatflange;

        case "Semicircular round shapes":
          return strings.Semicircularroundshapes;

        case "Regular polygon shapes":
          return strings.Regularpolygonshapes;

        case "Asymmetric I shapes":
          return strings.AsymmetricIshapes;

        case "2I shapes":
          return strings._2Ishapes;

        case "Box shapes":
          return strings.Boxshapes;

        case "Rounded rectangle":
          return strings.Roundedrectangle;

        case "Symmetric trapezoid":
          return strings.Symmetrictrapezoid;

        case "Hollow rectangles":
          return strings.Hollowrectangles;

        case "Hollow circles":
          return strings.Hollowcircles;

        case "Haunched I shapes":
          return strings.HaunchedIshapes;

        case "T shapes with haunched flange":
          return strings.Tshapeswithhaunchedflange;

        case "T shapes with haunched web":
          return strings.Tshapeswithhaunchedweb;

        case "2LX":
          return strings._2LX;

        case "4L":
          return strings._4L;

        case "X":
          return strings.X;

        case "Comp. pipe":
          return strings.Comppipe;

        case "Comp. box":
          return strings.Compbox;

        case "Comp. round":
          return strings.Compround;

        case "Comp. rectangle":
          return strings.Comprectangle;

        case "Double wedged I shape":
          return strings.DoublewedgedIshape;

        case "HSQ":
          return strings.HSQ;

        case "Asymmetric HSQ":
          return strings.AsymmetricHSQ;

        case "2IX":
          return strings._2IX;

        case "Comp. 2IX":
          return strings.Comp2IX;

        case "IFB":
          return strings.IFB;

        case "SFB":
          return strings.SFB;

        case "Closed 2L shapes":
          return strings.Closed2Lshapes;

        default:
          throw new RevitAxisExportException(strings.UnhandledFillTree);
      }
    }

    /// <summary>
    /// Copies the type names from the owner's section type provider, polling up to five times while
    /// its dictionary is still null. The waits grow 1 s, 2 s, 3 s, 4 s and 5 s, about 15 s in all.
    /// After the last attempt SectionTypes stays empty.
    /// </summary>
    private async Task GetTypesFromNewJsonlFormat() {
      SectionTypes.Clear();

      await Task.Run(() => {
        for (int i = 1; i <= 5; i++) {
          Dictionary<int, string> dict = Owner.AxisSectionTypesProvider.SectionTypeDictionary!;

          if (dict != null) {
            this.SectionTypes = [.. dict.Values.Select(x => x)];

            return;
          }

          Thread.Sleep(1000 * i);
        }
      });
    }

    /// <summary>
    /// LoadOldXmlFormat sets OldXmlFormat, which selects the XML path here; any other value takes
    /// the JSON path.
    /// </summary>
    private async Task LoadTypes() {

      if (this.AxisDataSourceType == AxisDataSourceType.OldXmlFormat)
        await Task.Run(this.GetTypesFromOldXmlFormat);
      else
        await GetTypesFromNewJsonlFormat();
    }

    private async Task LoadSubTypes() {
      if (this.AxisDataSourceType == AxisDataSourceType.OldXmlFormat)
        await GetSubTypesFromOldXmlFormat();
      else
        await GetSubTypesFromNewJsonlFormat();
    }


    /// <summary>
    /// Groups the Data rows by type id. For each type it stores the distinct sub type enums and
    /// their names from the owner's sub type dictionary. It then numbers the type dictionary's keys
    /// as combo indexes. A sub type missing from that dictionary throws KeyNotFoundException, which
    /// surfaces from Load.
    /// </summary>
    private async Task GetSubTypesFromNewJsonlFormat() {

      await Task.Run(() => {

        this.SectionSubTypes.Clear();
        this.TypeToComboIndexMap.Clear();

        // first to lists: type id and material type,
        // second: key: type id, value: sub types
        Dictionary<int, List<(int TypeId, AxisMaterialType SubTypeId)>> resultDictionary = Data
          .Select(s => (TypeId: s.Type, SubTypeId: s.SubType))
          .GroupBy(x => x.TypeId)
          .ToDictionary(
              g => g.Key,
              g => g.ToList());

        // why? the subtypes are identified with indexes depending on the combo box indexes
        // to get this relation we need this map
        foreach (int type in resultDictionary.Keys) {
          List<(int TypeId, AxisMaterialType SubTypeId)> subTypePairs = resultDictionary[type];

          // subtypes enumerate an enum
          List<AxisMaterialType> st_id = subTypePairs.Select(a => a.SubTypeId).Distinct().ToList();
          this.SectionSubTypeIds.Add(type, st_id);

          // look up the names in a dictionary
          List<string> st = subTypePairs
            .Select(a => Owner.AxisSectionSubTypeProvider.SectionSubTypeDictionary![a.SubTypeId]).Distinct().ToList();
          this.SectionSubTypes.Add(type, st);
        }


        int index = 0;
        Dictionary<int, string>? dict = Owner.AxisSectionTypesProvider.SectionTypeDictionary;

        // With no type dictionary the combo map stays empty, so GetSubtypes returns false for
        // every index.
        if (dict == null) return;

        // Numbering follows the dictionary's enumeration order, the same order
        // GetTypesFromNewJsonlFormat used for SectionTypes.
        foreach (KeyValuePair<int, string> pair in dict) {
          this.TypeToComboIndexMap.Add(index++, pair.Key);
        }
      });
    }

    /// <summary>
    /// On the XML path the type id and the combo index are both the child position, and each type's
    /// sub type names come from its own child nodes.
    /// </summary>
    private async Task GetSubTypesFromOldXmlFormat() {
      // A null document makes this comparison false; the loop condition is then false at once, so
      // nothing is added.
      if (OldXmlData?.DocumentElement?.ChildNodes.Count == 0) return;

      await Task.Run(() => {
        for (int i = 0;
             i < OldXmlData?.DocumentElement?.ChildNodes.Count;
             i++) {
          System.Xml.XmlAttributeCollection? attrCollProp = OldXmlData?.DocumentElement?.ChildNodes[i]?.Attributes;

          if (attrCollProp == null) continue;

          // s contains the Section name
          string s = attrCollProp["TypeName"]!.Value;

          // The legacy names are not those of the type dictionary (every one would yield id 0 from
          // the default pair, and the second Add below would throw), so the id is the XML child
          // position, as the combo index is.
          this.TypeToComboIndexMap.Add(i, i);

          IEnumerable<string> st = GetSectionStringList(i);
          this.SectionSubTypes.Add(i, [.. st]);
        }
      });
    }

    /// <summary>
    /// Fills list with the display names for the type combo and reports whether any exist.
    /// </summary>
    public bool GetTypes(ref List<string> list) {
      list.Clear();
      // Each catalogue type name goes through ConvertSectionName, which throws on any name it
      // does not know; the XML path stores its names already localized.
      list.AddRange(this.AxisDataSourceType == AxisDataSourceType.OldXmlFormat ? this.SectionTypes : this.SectionTypes.Select(x => ConvertSectionName(x)).ToList());

      return list.Any();
    }

    /// <summary>
    /// typeIndex is the type combo index; the method returns false when it, or its type id, has no
    /// entry. On success list holds that type's sub type names. SubTypeToComboIndexMap is rebuilt
    /// so a type with two sub type ids maps index 0 to the first and index 1 to the second.
    /// </summary>
    public bool GetSubtypes(int typeIndex, ref List<string> list) {
      list.Clear();

      if (!this.TypeToComboIndexMap.TryGetValue(typeIndex, out int type)) return false;
      if (!this.SectionSubTypes.TryGetValue(type, out List<string>? x)) return false;

      list.AddRange(x);
      this.SubTypeToComboIndexMap.Clear();
      int index = 0;
      // Only types from the JSON path fill SectionSubTypeIds; for a type missing there the map
      // stays empty.
      if (this.SectionSubTypeIds.TryGetValue(type, out List<AxisMaterialType>? ids))
        foreach (AxisMaterialType a in ids) {
          this.SubTypeToComboIndexMap.Add(index++, a);
        }

      return list.Any();
    }

    /// <summary>
    /// Returns the names of the rows that match both the type id at typeIndex and the sub type at
    /// subTypeIndex. Call GetSubtypes first with the same typeIndex, because subTypeIndex is read
    /// from the map that call built.
    /// </summary>
    public bool GetSections(int typeIndex, int subTypeIndex, ref List<string> list) {
      list.Clear();
      if (!this.TypeToComboIndexMap.TryGetValue(typeIndex, out int sectId))
        return false;
      if (!this.SubTypeToComboIndexMap.TryGetValue(subTypeIndex, out AxisMaterialType sectSubId)) return false;


      // Rows keep their catalogue order, and a pair that matches nothing leaves list empty and
      // returns false.
      List<string> sectionNames = this.Data
        .Where(x => x.Type == sectId && x.SubType == sectSubId)
        .Select(x => x.Name).ToList();

      list.AddRange(sectionNames);

      return list.Any();
    }

    /// <summary>
    /// Gets the list of List section sub types
    /// </summary>
    private IEnumerable<string> GetSectionStringList(int typeId) {
      // Collects the SubTypeName attribute of each child under the typeId-th root child, skipping
      // nodes without attributes; typeId is a child position, not a catalogue id.
      List<string> sA = [];
      for (System.Xml.XmlNode? s = OldXmlData?.DocumentElement?.ChildNodes[typeId].ChildNodes[0]; s != null;
           s = s.NextSibling) {
        if (s.Attributes != null) sA.Add(s.Attributes["SubTypeName"]!.Value);
      }

      return sA;
    }
  }
}
