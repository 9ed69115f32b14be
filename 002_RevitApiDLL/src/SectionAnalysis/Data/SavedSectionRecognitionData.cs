/*
 * Keeps a list of section recognition results that is saved to and loaded from a JSON file named
 * by ExportToAxis.SectionRecognitionDbFile through the PersistentClass base. AddData and Clear set
 * Changed. Loading clears the list, copies the loaded items in and resets Changed, so freshly
 * loaded data counts as unmodified.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using RevitApiDLL.SectionAnalysis.Utilities.Enums;

namespace RevitApiDLL.SectionAnalysis.Data
{
    [DataContract]
    public class SavedSectionRecognitionData : PersistentClass
    {
        public SavedSectionRecognitionData()
            : base(ExportToAxis.SectionRecognitionDbFile)
        {
        }

        [DataMember] public List<SectionRecognitionResult> List = new List<SectionRecognitionResult>();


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
        /// Appends rather than replaces; LoadData calls Clear first so that loading does not double
        /// the list.
        /// </summary>
        protected override void CopyItemsFrom(PersistentClass other)
        {
            if (other is SavedSectionRecognitionData ssrd)
            {
                List.AddRange(ssrd.List);
            }
        }


        protected override void SaveData(string fileName)
        {
            // File.Create overwrites any existing file, and the runtime type of the object is
            // serialized.
            using (var fileStream = File.Create(fileName, 1024, FileOptions.None))
            {
                var serializer = new DataContractJsonSerializer(GetType());
                serializer.WriteObject(fileStream, this);
            }
        }

        protected override void LoadData(string fileName)
        {
            // A missing file leaves the current list and the Changed flag untouched.
            if (!File.Exists(fileName))
                return;

            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(SavedSectionRecognitionData));

                if (!(serializer.ReadObject(fileStream) is SavedSectionRecognitionData loadedData)) return;
                Clear();
                CopyItemsFrom(loadedData);
                Changed = false; // Reset the changed flag after loading data
            }
        }

        /// <summary>
        /// A linear scan that returns the first entry with an exactly equal RevitSectionName; index
        /// is written only on a match, so the caller's value stays as it was when false is
        /// returned.
        /// </summary>
        public bool HasSection(string sectionName, ref int index)
        {
            var counter = 0;

            foreach (var data in List)
            {
                if (data.RevitSectionName == sectionName)
                {
                    index = counter;
                    return true;
                }

                counter++;
            }

            return false;
        }

        /// <summary>
        /// Works like HasSection, but entries whose RecognitionType is esrRex are passed over, so a
        /// later entry of another type with the same name can still match.
        /// </summary>
        public bool HasSectionOtherThanAutomatic(string sectionName, ref int index)
        {
            var counter = 0;

            foreach (var data in List)
            {
                if (data.RevitSectionName == sectionName && data.RecognitionType != SectionAnalysisResultType.esrRex)
                {
                    index = counter;
                    return true;
                }

                counter++;
            }

            return false;
        }
    }
}
