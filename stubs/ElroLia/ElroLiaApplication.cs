// Stands in for the analysis program ElroLia's COM server: its application object, the model collection and a
// model whose ImportRAE reads what the add-in hands it (the .rae file's header and the settings JSON), keeps it
// in Imports and prints it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElroLia
{
    /// <summary>What one ImportRAE call found: the file's first section marker and its version, and the settings.</summary>
    public class ImportedFile
    {
        public string RaeFileName;
        public int FileSection;
        public int FileVersion;
        public JObject Settings;
    }

    [ProgId("ElroLia.ElroLiaApplication")]
    public class ElroLiaApplication
    {
        private const string IElroLiaModels = "F8902B66-A601-48D8-B168-7F5E8D6F4E99";

        public static readonly List<ImportedFile> Imports = new List<ImportedFile>();

        /// <summary>The window's visibility, an ELongBoolean as COM passes it.</summary>
        public object Visible { get; set; } = 0;

        public object Models { get; } = ComObject.Create(new ModelCollection(), IElroLiaModels);
    }

    public class ModelCollection
    {
        private const string IElroLiaModel = "D61961EB-F4C0-422B-AA3F-4910AD88E57D";
        private readonly object _model = ComObject.Create(new Model(), IElroLiaModel);

        /// <summary>The program holds one open model, at index 1.</summary>
        public object this[int index] => index == 1 ? _model : throw new COMException("No model " + index, unchecked((int)0x8002000B));
    }

    public class Model
    {
        /// <summary>Returns 1 when the file starts with its header section (0), else 0.</summary>
        public int ImportRAE(string raeFileName, string jsonFileName)
        {
            var item = new ImportedFile { RaeFileName = raeFileName, Settings = JObject.Parse(File.ReadAllText(jsonFileName)) };
            using (var reader = new BinaryReader(File.OpenRead(raeFileName), Encoding.Unicode))
            {
                item.FileSection = reader.ReadInt32();
                item.FileVersion = reader.ReadInt32();
            }
            ElroLiaApplication.Imports.Add(item);
            Console.WriteLine($"ImportRAE {raeFileName}: section {item.FileSection}, version {item.FileVersion}, settings {item.Settings.ToString(Formatting.None)}");
            return item.FileSection == 0 ? 1 : 0;
        }
    }
}
