/*
 * Keeps a list that links Revit material ids and names to Axis materials. The list is saved to and
 * loaded from a JSON file through the PersistentClass save and load steps. The base constructor
 * loads the file at construction. Edits set Changed, and a successful load clears it.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace RevitApiDLL {
    [DataContract]
    public class MaterialRecognitionData : PersistentClass {
        /// <summary>
        /// C# runs field initializers before the base constructor, so this list exists when the
        /// base constructor calls LoadData.
        /// </summary>
        [DataMember] public List<MaterialRecognition> List = new List<MaterialRecognition>();

        public MaterialRecognitionData() : base(ExportToAxis.MaterialRecognitionDbFile) {
        }

        public void AddData(MaterialRecognition data) {
            List.Add(data);
            Changed = true;
        }

        public override void Clear() {
            List.Clear();
            Changed = true;
        }

        /// <summary>
        /// Appends without clearing; LoadData calls Clear first, so a load replaces the list rather
        /// than adding to it.
        /// </summary>
        protected override void CopyItemsFrom(PersistentClass other) {
            if (other is MaterialRecognitionData item) {
                List.AddRange(item.List);
            }
        }

        protected override void SaveData(string fileName) {
            using (FileStream fileStream = File.Create(fileName, 1024, System.IO.FileOptions.None)) {
                var fileSerializer = new DataContractJsonSerializer(GetType());
                fileSerializer.WriteObject(fileStream, this);
            }
        }

        protected override void LoadData(string fileName) {
            // A missing file leaves the current list unchanged.
            if (!File.Exists(fileName)) return;
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                var fileDeSerializer = new DataContractJsonSerializer(typeof(MaterialRecognitionData));
                if (!(fileDeSerializer.ReadObject(fileStream) is MaterialRecognitionData item))
                    return;
                Clear();
                CopyItemsFrom(item);
                // Reset after Clear set it, since the list now matches the file.
                Changed = false;
            }
        }

        /// <summary>
        /// Linear search for the first entry with this Revit id. Its position goes to index, which
        /// is left untouched when there is no match.
        /// </summary>
        public bool HasMaterial(long id, ref int index) {
            var i = 0;
            foreach (MaterialRecognition item in List) {
                if (item.RevitId == id) {
                    index = i;
                    return true;
                }

                i++;
            }

            return false;
        }
    }

    [DataContract]
    public class MaterialRecognition {
        [DataMember] public long RevitId;
        [DataMember] public string RevitName;
        [DataMember] public AxisMaterial AxisMaterial;
        [DataMember] public MaterialRecognitionType Type;

        public MaterialRecognition(long revitId, string revitName, AxisMaterial axisMaterial = null) {
            RevitId = revitId;
            RevitName = revitName;
            AxisMaterial = axisMaterial;
            // New entries start with type Auto.
            Type = MaterialRecognitionType.Auto;
        }
    }
}
