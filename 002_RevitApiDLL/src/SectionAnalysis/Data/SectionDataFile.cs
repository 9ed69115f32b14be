/*
 * Holds one parsed section data file: its header plus one record per data line, looked up by
 * section name.
 */
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.SectionAnalysis.Data
{
    public class SectionDataFile
    {
        public string Filename;
        public FileHeader Header;

        public List<SectionParameters> Records;

        public SectionDataFile(string fileName, FileHeader header)
        {
            this.Filename = fileName;
            this.Header = header;
        }

        public int AddSection(SectionParameters section)
        {
            // Records is created on the first add, so until then RecCount reports 0 and the
            // indexer throws; the return value is the new record's index.
            if (Records == null)
            {
                Records = new List<SectionParameters>();
            }

            Records.Add(section);

            return Records.Count - 1;
        }

        public int RecCount
        {
            get { return Records?.Count ?? 0; }
        }

        public SectionParameters this[string name]
        {
            get
            {
                return Records.FirstOrDefault(par => par.SectionName == name);
            }
        }
    }
}
