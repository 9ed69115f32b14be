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

}
