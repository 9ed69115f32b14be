/*
 * Caches parsed section data files by file name, using the default ordinal, case-sensitive string
 * keys.
 */
using System.Collections.Generic;

namespace RevitApiDLL.SectionAnalysis.Data
{
    public class SectionDataBase
    {
        private readonly Dictionary<string, SectionDataFile> _db = new Dictionary<string, SectionDataFile>();

        public void Add(SectionDataFile data)
        {
            // A second file with the same name is ignored, so the first parsed copy stays.
            if (!_db.ContainsKey(data.Filename))
            {
                _db.Add(data.Filename, data);
            }
        }

        public bool HasItem(string fileName, out SectionDataFile data)
        {
            return _db.TryGetValue(fileName, out data);
        }
    }
}
