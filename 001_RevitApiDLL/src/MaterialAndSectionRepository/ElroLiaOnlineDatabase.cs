/*
 * Owns the six catalogue providers and a control file that records the last fetch date and where
 * each cache file lives. The constructor builds the control file path under the user's application
 * data folder. It restores ControlData before creating the providers, passing each provider this
 * instance as owner. Load then ensures the data folder exists, loads the providers in a fixed
 * order, and writes the control file back.
 */
#region Using directives

using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

#endregion

namespace RevitApiDLL.MaterialAndSectionRepository {

  /// <summary>
  /// Represents the ElroLia material and section database
  /// </summary>
  public class ElroLiaOnlineDatabase {
    private const string fileName = "RevitPluginAxisData.json";

    public AxisSectionsProvider AxisSectionsProvider;
    public AxisSectionTypesProvider AxisSectionTypesProvider;
    public AxisSectionSubTypeProvider AxisSectionSubTypeProvider;
    public AxisMaterialsProvider AxisMaterialsProvider;
    public AxisMaterialTypesProvider AxisMaterialTypesProvider;
    public AxisMaterialSubTypesProvider AxisMaterialSubTypesProvider;

    public string DirectoryName = "ElroLiaRevitPluginData";


    public ControlData ControlData = new ControlData();

    public int UpdateLimit = 1; // days


    protected string ControlFileName = "";

    public ElroLiaOnlineDatabase() {

      CompileControlFileName();

      LoadControlFile();

      this.AxisSectionsProvider = new AxisSectionsProvider(this);
      this.AxisSectionTypesProvider = new AxisSectionTypesProvider(this);
      this.AxisSectionSubTypeProvider = new AxisSectionSubTypeProvider(this);

      this.AxisMaterialsProvider = new AxisMaterialsProvider(this);
      this.AxisMaterialTypesProvider = new AxisMaterialTypesProvider(this);
      AxisMaterialSubTypesProvider = new AxisMaterialSubTypesProvider(this);
    }

    public async Task Load() {
      EnsureDirectory();
      // Sub types and types load before sections, because AxisSectionsProvider builds its lookup
      // tables from their dictionaries. The Boolean each provider returns is not checked.
      await AxisSectionSubTypeProvider.Load();
      await AxisSectionTypesProvider.Load();
      await AxisSectionsProvider.Load();
      await AxisMaterialSubTypesProvider.Load();
      await AxisMaterialTypesProvider.Load();
      await AxisMaterialsProvider.Load();

      await SaveControlFile();

    }

    public bool HasControlFile() {
      return File.Exists(ControlFileName);
    }


    private void CompileControlFileName() {

      string applicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

      this.ControlFileName = Path.Combine(applicationFolder, DirectoryName, fileName);

    }

    private void LoadControlFile() {
      if (!HasControlFile()) return;
      try {
        using StreamReader file = File.OpenText(ControlFileName);
        JsonSerializer serializer = new ();
        // A null result keeps the current ControlData; any read or parse error is swallowed,
        // leaving the defaults with LastFetched set to today.
        this.ControlData = (ControlData?)serializer.Deserialize(file, typeof(ControlData)) ?? this.ControlData;
      }
      catch (Exception) {
      }
    }

    private void EnsureDirectory() {
      string applicationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

      // CreateDirectory does nothing when the folder already exists.
      Directory.CreateDirectory(Path.Combine(applicationFolder, DirectoryName));
    }


    private async Task SaveControlFile() {
      // Every save stamps today's date, so a completed Load marks the data as fetched today even
      // if a provider returned false.
      this.ControlData.LastFetched = DateTime.Today;
      EnsureDirectory();
      await Task.Run(() => {
        using StreamWriter file = File.CreateText(ControlFileName);
        JsonSerializer serializer = new ();
        serializer.Serialize(file, this.ControlData);
      });
    }
  }

  public class ControlData {

    /// <summary>
    /// A fresh instance, or a deserialized one whose JSON lacks LastFetched, reports today as the
    /// fetch date.
    /// </summary>
    public ControlData() {
      this.LastFetched = DateTime.Today;
    }

    [JsonProperty("LastFetched")]
    public DateTime LastFetched { get; set; }

    [JsonProperty("SectionTypesFile")]
    public string? SectionTypesFile { get; set; }

    [JsonProperty("SectionSubTypesFile")]
    public string? SectionSubTypesFile { get; set; }

    [JsonProperty("SectionsFile")]
    public string? SectionsFile { get; set; }

    [JsonProperty("MaterialTypesFile")]
    public string? MaterialTypesFile { get; set; }

    [JsonProperty("MaterialSubTypesFile")]
    public string? MaterialSubTypesFile { get; set; }

    [JsonProperty("MaterialsFile")]
    public string? MaterialsFile { get; set; }
  }
}
