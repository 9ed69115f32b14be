/*
 * Keeps a list of section recognition results that PersistentClass saves to and loads from a JSON
 * file named by ExportToAxis.SectionRecognitionDbFile. Adding or clearing entries sets Changed,
 * and a completed load resets it.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace RevitApiDLL
{
    [DataContract]
    public class SavedSectionRecognitionData : PersistentClass
    {
        [DataMember]
        public List<SectionRecognitionResult> List = new List<SectionRecognitionResult>();

        public SavedSectionRecognitionData()
            : base(ExportToAxis.SectionRecognitionDbFile)
        { }

        public void AddData(SectionRecognitionResult data)
        {
            List.Add(data);
            Changed = true;
        }

        public override void Clear()
        {
            List.Clear();
            Changed = true;
        }

        /// <summary>
        /// Appends rather than replaces, and ignores anything that is not of this type. LoadData
        /// clears the list before calling it.
        /// </summary>
        protected override void CopyItemsFrom(PersistentClass other)
        {
            SavedSectionRecognitionData o = other as SavedSectionRecognitionData;
            if (o != null)
            {
                List.AddRange(o.List);
            }
        }

        protected override void SaveData(string fileName)
        {
            using (FileStream stream = File.Create(fileName, 1024, FileOptions.None))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(GetType());
                ser.WriteObject(stream, this);
            }
        }

        /// <summary>
        /// A missing file, or a stream that does not deserialize to this type, leaves the current
        /// list unchanged.
        /// </summary>
        protected override void LoadData(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(SavedSectionRecognitionData));
                var o = ser.ReadObject(stream) as SavedSectionRecognitionData;

                if (o == null)
                    return;

                Clear();
                CopyItemsFrom(o);
                // Changed is reset after the copy so that freshly loaded data does not count as an
                // unsaved change.
                Changed = false;
            }
        }

        /// <summary>
        /// Sets index to the first entry whose name is an exact, case-sensitive match. When nothing
        /// matches, index keeps the value passed in.
        /// </summary>
        public bool HasSection(string sectionName, ref int index)
        {
            int i = 0;
            foreach (var item in List)
            {
                if (item.RevitSectionName == sectionName)
                {
                    index = i;
                    return true;
                }
                i++;
            }

            return false;
        }

        /// <summary>
        /// Same search, except that entries with Automatic recognition are skipped.
        /// </summary>
        public bool HasSectionOtherThanAutomatic(string sectionName, ref int index)
        {
            int i = 0;
            foreach (var item in List)
            {
                if (item.RevitSectionName == sectionName && item.RecognitionType != SectionRecognitionType.Automatic)
                {
                    index = i;
                    return true;
                }
                i++;
            }

            return false;
        }
    }
}
