// Stand-in for the maker's web catalogue client (the online content service the providers fetch the
// material and cross-section rows from). It answers from a local catalogue file instead of the web.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RevitApiDLL.MaterialAndSectionRepository {

  public static class Repository {
    /// <summary>
    /// Path of the catalogue file: a JSON object with the arrays "Sections" and "Materials" of
    /// catalogue rows. By default Catalogue.json beside the assembly.
    /// </summary>
    public static string CatalogueFile = Path.Combine(Path.GetDirectoryName(typeof(Repository).Assembly.Location), "Catalogue.json");

    private class Catalogue {
      public List<SectionDataClass> Sections;
      public List<MaterialDataClass> Materials;
    }

    private static Task<Catalogue> Read() => Task.Run(() => JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(CatalogueFile)));

    public static async Task<IEnumerable<SectionDataClass>> ProvideSectionDataClasses() => (await Read()).Sections;

    /// <summary>One row per section type, in order of type id.</summary>
    public static async Task<IEnumerable<SectionDataClass>> ProvideSectionNames() => First((await Read()).Sections, x => x.Type);

    /// <summary>One row per section subtype.</summary>
    public static async Task<IEnumerable<SectionDataClass>> ProvideSectionSubTypeNames() => First((await Read()).Sections, x => (int)x.SubType);

    public static async Task<IEnumerable<MaterialDataClass>> ProvideMaterialDataClasses() => (await Read()).Materials;

    /// <summary>One row per standard, in order of type id (the AxisStandard value).</summary>
    public static async Task<IEnumerable<MaterialDataClass>> ProvideMaterialNames() => First((await Read()).Materials, x => x.Type);

    /// <summary>One row per material kind.</summary>
    public static async Task<IEnumerable<MaterialDataClass>> ProvideMaterialSubTypeNames() => First((await Read()).Materials, x => (int)x.SubType);

    private static IEnumerable<T> First<T>(IEnumerable<T> rows, System.Func<T, int> key) =>
      rows.GroupBy(key).OrderBy(g => g.Key).Select(g => g.First()).ToList();
  }
}

// The providers import these namespaces of the client library too; nothing they call is in them.
namespace ContentGeneratorLT { }
namespace RevitApiDLL.Constructors.CWall.AxisWalls { }
