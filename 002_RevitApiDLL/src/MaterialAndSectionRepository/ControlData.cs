/*
 * Holds the last fetch date and the path of each cached data file, serialized to JSON under fixed
 * key names; the section providers fill their paths when they save.
 */
using System;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class ControlData
{
  [JsonProperty("LastFetched")]
  public DateTime LastFetched { get; set; }
  [JsonProperty("SectionTypesFile")]
  public string SectionTypesFile { get; set; }
  [JsonProperty("SectionSubTypesFile")]
  public string SectionSubTypesFile { get; set; }
  [JsonProperty("SectionsFile")]
  public string SectionsFile { get; set; }
  [JsonProperty("MaterialTypesFile")]
  public string MaterialTypesFile { get; set; }
  [JsonProperty("MaterialSubTypesFile")]
  public string MaterialSubTypesFile { get; set; }
  [JsonProperty("MaterialsFile")]
  public string MaterialsFile { get; set; }

  public ControlData()
  {
    // DateTime.Today has no time part, so a new record carries today's date at midnight.
    LastFetched = DateTime.Today;
  }
}
