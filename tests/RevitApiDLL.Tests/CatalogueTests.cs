/*
 * Integration tests for loading the material and section catalogue through ElroLiaOnlineDatabase.
 * The first load reads the source named by Repository.CatalogueFile and writes caches under the
 * application data folder. A second load, with that source missing, must be served from those
 * caches. An empty source answer must make the providers fall back to the XML files, and nothing
 * is cached. Each test gets its own temp folder through XDG_CONFIG_HOME, and Dispose restores the
 * variable and the static CatalogueFile so no test leaks state into the next.
 */
using System;
using System.IO;
using System.Linq;
using RevitApiDLL.MaterialAndSectionRepository;
using Xunit;

namespace RevitApiDLL.Tests
{
    /// <summary>
    /// The material and section catalogue: ElroLiaOnlineDatabase.Load with its six providers.
    /// </summary>
    public class CatalogueTests : IDisposable
    {
        // %APPDATA% under Mono is XDG_CONFIG_HOME, pointed at a temp folder.
        private readonly string _appData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Both values are kept so Dispose can put them back, since CatalogueFile is static and the
        /// tests overwrite it.
        /// </summary>
        private readonly string _oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _catalogue = Repository.CatalogueFile;

        public CatalogueTests()
        {
            Directory.CreateDirectory(_appData);
            // This is set before any Load, so the cache files resolve inside this test's temp
            // folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _appData);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldAppData);
            // Without this restore, later tests in the same run would keep reading a missing or
            // empty catalogue file.
            Repository.CatalogueFile = _catalogue;
            Directory.Delete(_appData, true);
        }

        private static ElroLiaOnlineDatabase Load()
        {
            var db = new ElroLiaOnlineDatabase();
            // Load is asynchronous. Wait blocks until every provider has finished, and a failure
            // surfaces as an AggregateException.
            db.Load().Wait();
            return db;
        }

        [Fact]
        public void FirstLoadFetchesAndWritesTheCachesThatTheSecondLoadReads()
        {
            var first = Load();
            // The first database was loaded before this change. The second Load in the loop has no
            // source, so identical results prove the caches alone can serve.
            Repository.CatalogueFile = Path.Combine(_appData, "missing.json"); // no web: the caches must serve
            foreach (var db in new[] { first, Load() })
            {
                Assert.NotEmpty(db.AxisSectionTypesProvider.SectionTypeDictionary);
                Assert.NotEmpty(db.AxisSectionSubTypeProvider.SectionSubTypeDictionary);
                // An equal section count shows the cache kept the whole set, not merely something.
                Assert.Equal(first.AxisSectionsProvider.Data.Count(), db.AxisSectionsProvider.Data.Count());
                Assert.Contains("Angles", db.AxisSectionsProvider.SectionTypes);
                Assert.NotEmpty(db.AxisMaterialTypesProvider.MaterialTypeDictionary);
                Assert.NotEmpty(db.AxisMaterialSubTypesProvider.MaterialSubTypeDictionary);
                Assert.Contains("S 355", db.AxisMaterialsProvider
                    .GetMaterialsOf(AxisStandard.easEC, AxisMaterialType.amtSteel).Select(m => m.Name));
            }
        }

        [Fact]
        public void EmptyWebAnswerFallsBackToTheXmlFiles()
        {
            Repository.CatalogueFile = Path.Combine(_appData, "empty.json");
            // A well-formed answer with both arrays empty, which must count as no data.
            File.WriteAllText(Repository.CatalogueFile, "{\"Sections\": [], \"Materials\": []}");
            var db = Load();
            Assert.Equal(AxisDataSourceType.OldXmlFormat, db.AxisSectionsProvider.AxisDataSourceType);
            Assert.Equal(AxisDataSourceType.OldXmlFormat, db.AxisMaterialsProvider.AxisDataSourceType);
            // The empty answer must not be cached, so the sections cache file stays absent.
            Assert.False(File.Exists(Path.Combine(_appData, "ElroLiaRevitPluginData", "ElroLiaCrossSections.json")));
            // the same files, read by the legacy readers
            Assert.Equal("HEA", new AxisSections().GetSubtypeOfName("HEA 200", 0));
            // The same XML files read directly by the legacy classes must give the same names the
            // providers fell back to.
            Assert.Contains("S 355", new AxisMaterials()
                .GetMaterialsOf(AxisStandard.easEC, AxisMaterialType.amtSteel).Select(m => m.Name));
        }
    }
}
