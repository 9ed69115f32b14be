/*
 * Deserializes a JSON array into BaseDataClass rows; a JSON null gives null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

internal class DataClassProvider
{
  public static List<BaseDataClass> Provide(string jsonString)
  {
    return JsonConvert.DeserializeObject<List<BaseDataClass>>(jsonString);
  }
}
