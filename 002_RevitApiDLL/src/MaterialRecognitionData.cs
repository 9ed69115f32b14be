/*
 * Stores the user's mappings from Revit material ids to Axis materials and persists them as JSON
 * in the file named by ExportToAxis.MaterialRecognitionDbFile. Through the PersistentClass
 * overrides, AddData and Clear raise the Changed flag, SaveData writes the whole object, and
 * LoadData replaces the list with the file's contents. MaterialRecognition is one mapping entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using RevitApiDLL.Resources;

namespace RevitApiDLL;

[DataContract]
public class MaterialRecognitionData : PersistentClass
{
    public MaterialRecognitionData() : base(ExportToAxis.MaterialRecognitionDbFile)
    {

    }

    [DataMember]
    public List<MaterialRecognition> List = new();

    public void AddData(MaterialRecognition data)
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
    /// Appends rather than replaces, so callers must clear first to avoid duplicates.
    /// </summary>
    protected override void CopyItemsFrom(PersistentClass other)
    {
        if (other is MaterialRecognitionData data)
            List.AddRange(data.List);
    }

    protected override void SaveData(string fileName)
    {
        // File.Create overwrites any existing file. The runtime type is serialized.
        using var fs = File.Create(fileName, 1024, FileOptions.None);
        var serializer = new DataContractJsonSerializer(GetType());
        serializer.WriteObject(fs, this);
    }

    protected override void LoadData(string fileName)
    {
        if (!File.Exists(fileName))
            return;
        using var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        var serializer = new DataContractJsonSerializer(typeof(MaterialRecognitionData));
        if (serializer.ReadObject(fs) is not MaterialRecognitionData data)
            return;
        // Clearing sets Changed, so the flag is reset below once the loaded items are copied.
        Clear();
        CopyItemsFrom(data);
        //no data has been changed after loading
        Changed = false;
    }
    /// <summary>
    /// Linear search that returns the position of the first entry with a matching RevitId. When no
    /// entry matches it returns false and leaves index unchanged.
    /// </summary>
    public bool HasMaterial(long id, ref int index)
    {
        var i = 0;
        foreach (var m in List)
        {
            if (m.RevitId == id)
            {
                index = i;
                return true;
            }
            ++i;
        }
        return false;
    }
}

[DataContract]
public class MaterialRecognition
{
    [DataMember] public long RevitId;
    [DataMember] public string RevitName;
    [DataMember] public AxisMaterial AxisMaterial;
    [DataMember] public MaterialRecognitionType Type;

    public MaterialRecognition(long revitId, string revitName, AxisMaterial axisMaterial)
    {
        RevitId = revitId;
        RevitName = revitName;
        this.AxisMaterial = axisMaterial;
        // New mappings start as Auto. Deserialized entries do not run this constructor; their Type
        // comes from the file.
        Type = MaterialRecognitionType.Auto;
    }
}
