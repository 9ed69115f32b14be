#region Using directives

using System.Collections.Generic;
using Newtonsoft.Json;

#endregion

namespace RevitApiDLL.MaterialAndSectionRepository {

  /// <summary>
  /// Parses a JSON array of catalogue rows; the field names in the JSON are the attribute names
  /// below.
  /// </summary>
  internal class DataClassProvider {
    public static List<BaseDataClass> Provide(string jsonString) => JsonConvert.DeserializeObject<List<BaseDataClass>>(jsonString);
  }

  public class BaseDataClass {

    // Public constructor.
    public BaseDataClass() {

    }

    [JsonProperty("Nev")]
    public string Name { get; set; }

    [JsonProperty("AlTipusNev")]
    public string SubTypeName { get; set; }

    [JsonProperty("TipusNev")]
    public string TypeName { get; set; }

    /// <summary>
    /// A row without this field makes deserialization throw rather than fall back to a default
    /// subtype.
    /// </summary>
    [JsonProperty("Altipus", Required = Required.Always)]
    public AxisMaterialType SubType { get; set; }

    [JsonProperty("Tipus")]
    public int Type { get; set; }

  }

  /// <summary>
  /// A cross-section row: Type is the section family, SubType the series within it.
  /// </summary>
  public class SectionDataClass : BaseDataClass {
  }

  /// <summary>
  /// A material row: Type is the design standard (its AxisStandard value), SubType the material
  /// kind.
  /// </summary>
  public class MaterialDataClass : BaseDataClass {
    public AxisMaterial ToAxisMaterial() => new() { Name = Name, TypeCode = SubType, Standard = (AxisStandard)Type };
  }

}
