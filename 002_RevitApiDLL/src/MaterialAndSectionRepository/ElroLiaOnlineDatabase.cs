/*
 * Owns the six data providers and the control file that records when data was last fetched and
 * where each cache lives. The constructor resolves the control file path under the user's
 * application-data folder and reads it before creating the providers. Load runs the providers one
 * after another, sections before materials, and then stores the control data stamped with today's
 * date.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RevitApiDLL.MaterialAndSectionRepository;

namespace RevitApiDLL.MaterialAndSectionRepository;

public class ElroLiaOnlineDatabase
{
  public AxisSectionsProvider AxisSectionsProvider;
  public AxisSectionTypesProvider AxisSectionTypesProvider;
  public AxisSectionSubTypeProvider AxisSectionSubTypeProvider;

  public AxisMaterialsProvider AxisMaterialsProvider;
  public AxisMaterialStandardProvider AxisMaterialStandardProvider;
  public AxisMaterialSubTypesProvider AxisMaterialSubTypesProvider;

  public string DirectoryName = "ElroLiaRevitPluginData";

  public ControlData ControlData = new();

  public int UpdateLimit = 1;

  protected string ControlFileName = "";

  private const string fileName = @"RevitPluginAxisData.json";

  public ElroLiaOnlineDatabase()
  {
    CompileControlFileName();
    // Runs before the providers are built, so ControlData already holds the stored values when
    // they are constructed.
    LoadControlFile();

    AxisSectionsProvider = new AxisSectionsProvider(this);
    AxisSectionTypesProvider = new AxisSectionTypesProvider(this);
    AxisSectionSubTypeProvider = new AxisSectionSubTypeProvider(this);

    AxisMaterialsProvider = new AxisMaterialsProvider(this);
    AxisMaterialStandardProvider = new AxisMaterialStandardProvider(this);
    AxisMaterialSubTypesProvider = new AxisMaterialSubTypesProvider(this);
  }

  public async Task Load()
  {
    EnsureDirectory();

    // Subtypes and types load before sections because AxisSectionsProvider reads both dictionaries
    // while building its tables.
    await AxisSectionSubTypeProvider.Load();
    await AxisSectionTypesProvider.Load();
    await AxisSectionsProvider.Load();

    await AxisMaterialSubTypesProvider.Load();
    await AxisMaterialStandardProvider.Load();
    await AxisMaterialsProvider.Load();

    // Runs after every provider has had the chance to record its cache path, so the written
    // control data includes them.
    await SaveControlFile();
  }

  public bool HasControlFile()
  {
    return File.Exists(ControlFileName);
  }

  private void CompileControlFileName()
  {
    string folderInAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    // The result is the ApplicationData folder joined with ElroLiaRevitPluginData and
    // RevitPluginAxisData.json.
    ControlFileName = Path.Combine(folderInAppData, DirectoryName, fileName);
  }

  private void LoadControlFile()
  {
    // Without a file, the default ControlData from the field initializer stays in place.
    if (!HasControlFile())
      return;

    try
    {
      using StreamReader file = File.OpenText(ControlFileName);
      JsonSerializer serializer = new();
      // A corrupt or empty file leaves the default ControlData dated today, so no refresh happens
      // on that run.
      ControlData = (ControlData?)serializer.Deserialize(file, typeof(ControlData)) ?? ControlData;
    }
    catch (Exception)
    {
      // ignored
    }
  }

  private void EnsureDirectory()
  {
    string appDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    // CreateDirectory does nothing when the folder already exists, so this can be called before
    // every write.
    Directory.CreateDirectory(Path.Combine(appDirectory, DirectoryName));
  }

  private async Task SaveControlFile()
  {
    // The fetch date is stamped on every save, whichever source each provider used.
    ControlData.LastFetched = DateTime.Today;

    EnsureDirectory();
    
    await Task.Run(() =>
    {
      using StreamWriter file = File.CreateText(ControlFileName);
      JsonSerializer serializer = new();
      serializer.Serialize(file, ControlData);
    });
  }
}
