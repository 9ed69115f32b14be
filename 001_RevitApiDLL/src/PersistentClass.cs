/*
 * Base for data stored in a file named at construction and reloaded from it at once. Subclasses
 * supply Clear, item copying and the actual save and load. SaveToTemp and LoadFromTemp keep a
 * snapshot in a temp file that is deleted once reloaded or when the object is finalized.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace RevitApiDLL
{
    [DataContract]
    public abstract class PersistentClass
    {
        [DataMember()]
        private int _version = 1;

        public bool Changed;
        protected readonly string FileName;
        protected string Tmpfile;

        protected PersistentClass(string fileName)
        {
            FileName = fileName;
            Tmpfile = string.Empty;
            // This calls the subclass LoadData before the subclass constructor body has run.
            LoadData();
        }

        ~PersistentClass()
        {
            if (File.Exists(Tmpfile)) File.Delete(Tmpfile);
        }

        public void SaveData()
        {
            SaveData(FileName);
        }

        public void LoadData()
        {
            LoadData(FileName);
        }

        public void SaveToTemp()
        {
            // Each call creates a new temp file and remembers only that one.
            Tmpfile = Path.GetTempFileName();
            SaveData(Tmpfile);
        }

        public void LoadFromTemp()
        {
            if (!File.Exists(Tmpfile)) return;
            LoadData(Tmpfile);
            File.Delete(Tmpfile);
            Tmpfile = string.Empty;
        }

        public abstract void Clear();
        protected abstract void CopyItemsFrom(PersistentClass other);
        protected abstract void SaveData(string fileName);
        protected abstract void LoadData(string fileName);
    }
}
