/*
 * One catalogue row as exchanged in JSON; each attribute binds a JSON key that differs from the
 * property name.
 */
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class BaseDataClass
{
  [JsonProperty("Nev")]
  public string Name { get; set; }

  [JsonProperty("AlTipusNev")]
  public string SubTypeName { get; set; }

  [JsonProperty("TipusNev")]
  public string TypeName { get; set; }

  [JsonProperty("Altipus")]
  public AxisMaterialType SubType { get; set; }

  [JsonProperty("Tipus")]
  public int Type { get; set; }
}
