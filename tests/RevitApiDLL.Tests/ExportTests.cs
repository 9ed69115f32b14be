/*
 * Tests the export command end to end by running it as a user would and reading back the binary
 * file and the log it writes. Export writes a model text to a temporary file, opens it, and runs
 * the command while a timer fills in and confirms each dialog that appears. ExportFile walks the
 * written file section by section, asserts the layout, and keeps the levels, each element record
 * and the load records. Frame runs the export of the unchanged model once, lazily, and the tests
 * that need no changed model share its result; the others export their own variant of the model
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using RevitApiDLL;
using RevitApiDLL.Resources;
using Xunit;

public class ExportTests
{
    static readonly string Model = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../host/export.model"));
    /// <summary>
    /// The shared parameter that a workflow export fills in on each exported element.
    /// </summary>
    static readonly Guid WorkFlowId = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");

    /// <summary>
    /// Searches all nested controls; it throws if no control has the name, so a renamed control
    /// fails the test here.
    /// </summary>
    static T Find<T>(Control c, string name) => (T)(object)c.Controls.Find(name, true)[0];

    // The export as a user runs it: model opened, file name (and options) on the Export tab, OK once the catalogue
    // is in; `dialog` handles the material dialog, every other dialog is confirmed.
    static (Result Result, string Message, Document Doc) Export(string model, string file, Action<MyMainForm> options = null, Action<Form> dialog = null)
    {
        // The model goes to a real file because the command's document is opened from a path.
        var path = Path.GetTempFileName();
        File.WriteAllText(path, model);
        var data = new ExternalCommandData(new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(path));
        var command = new Command();
        var seen = new HashSet<Form>();
        // A Windows Forms timer ticks on the UI thread inside the modal loop of whichever dialog
        // is showing, so it can drive dialogs while Execute below is blocked.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
            {
                // The main form is left out of seen until its catalogue has loaded, so it is
                // checked again on the next tick instead of being confirmed too early.
                if (form == command.MainForm && command.MainForm.ElroLiaOnlineDatabase.AxisMaterialsProvider.Data == null) continue;
                // Each form is handled once; without this a form still closing would be clicked
                // again on the next tick.
                seen.Add(form);
                if (form == command.MainForm) { Find<TextBox>(form, "tbExportFile").Text = file; options?.Invoke(command.MainForm); }
                // Falls back to a button named button1 for forms with no accept button, and closes
                // the form when neither exists.
                var ok = form.AcceptButton as Button ?? form.Controls.Find("button1", true).OfType<Button>().FirstOrDefault();
                // BeginInvoke queues the click so the tick handler first finishes its loop; a
                // click that opens another modal dialog then runs outside this loop.
                form.BeginInvoke((Action)(() => { if (form is MaterialSetting && dialog != null) dialog(form); else if (ok != null) ok.PerformClick(); else form.Close(); }));
            }
        };
        timer.Start();
        string message = "";
        // Returns only after every dialog has closed; the timer is disposed after it so it cannot
        // touch later tests.
        var result = command.Execute(data, ref message, new ElementSet());
        timer.Dispose();
        return (result, message, data.Application.ActiveUIDocument.Document);
    }

    // The file read back: levels, each model (section, category or support type, text), the three load lists.
    class ExportFile
    {
        public readonly List<string> Levels = new List<string>();
        public readonly List<(int Section, int Kind, string Text)> Models = new List<(int, int, string)>();
        public readonly List<List<BinaryReader>> Loads = new List<List<BinaryReader>>();
        public readonly string Text;
        public readonly bool WorkFlow;

        /// <summary>
        /// Decodes the bytes as UTF-16 twice, from offset 0 and from offset 1, so a string is found
        /// in Text whether it starts at an even or an odd byte.
        /// </summary>
        static string Chars(byte[] b) => Encoding.Unicode.GetString(b) + Encoding.Unicode.GetString(b, 1, b.Length - 1);

        public ExportFile(string path)
        {
            var bytes = File.ReadAllBytes(path);
            Text = Chars(bytes);
            var r = new BinaryReader(new MemoryStream(bytes), Encoding.Unicode);
            // Each section starts with its number as an Int32; the numbers asserted below (1, 2,
            // 3, 5) must appear in that order.
            Assert.Equal((0, 15), (r.ReadInt32(), r.ReadInt32()));     // header section, file version
            r.ReadBytes(13);                                           // program version, source, analytical flag
            Assert.Equal(2024, r.ReadInt32());
            r.ReadBoolean();
            WorkFlow = r.ReadBoolean();
            // A count followed by that many entries of two strings and a flag.
            for (int n = r.ReadInt32(); n > 0; n--) { r.ReadString("", "FId"); r.ReadString("", "Guid"); r.ReadBoolean(); }
            new ProjectInfoImport().LoadFromStream(r, "ProjectData", 15);
            Assert.Equal(1, r.ReadInt32());
            // Each point takes 40 bytes, so the count times 40 is skipped.
            r.ReadBytes(40 * r.ReadInt32());                           // points
            Assert.Equal(2, r.ReadInt32());
            for (int n = r.ReadInt32(); n > 0; n--) { r.ReadString("", "fid"); r.ReadString("", "id"); Levels.Add(r.ReadString("", "name")); r.ReadDouble(); }
            Assert.Equal(3, r.ReadInt32());
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                int section = r.ReadInt32();
                // Each record is prefixed by its byte length as an Int64 and read as its own
                // stream, so Models keeps only the leading number and the text of the rest.
                var body = r.ReadBytes((int)r.ReadInt64());
                var b = new BinaryReader(new MemoryStream(body), Encoding.Unicode);
                if (section == 3) b.ReadString("", "FId");         // a model: its category follows; a support starts with its type
                Models.Add((section, b.ReadInt32(), Chars(body)));
            }
            Assert.Equal(5, r.ReadInt32());
            // Three lists, each a count of length-prefixed records; every reader starts at its
            // record's first byte, and reading it moves it on for any later test sharing Frame.
            for (int i = 0; i < 3; i++)
                Loads.Add(Enumerable.Range(0, r.ReadInt32()).Select(_ => new BinaryReader(new MemoryStream(r.ReadBytes((int)r.ReadInt64())), Encoding.Unicode)).ToList());
            // Every byte must be consumed, so a field added to or dropped from the format fails
            // here.
            Assert.Equal(bytes.Length, r.BaseStream.Position);
        }
    }

    /// <summary>
    /// Lazy runs the export at most once for all tests that read Frame; the log is written beside
    /// the file with a .log suffix.
    /// </summary>
    static readonly Lazy<(Result Result, string Log, ExportFile File)> Frame = new Lazy<(Result, string, ExportFile)>(() =>
    {
        var file = Path.GetTempFileName();
        var result = Export(Model, file).Result;
        return (result, File.ReadAllText(file + ".log"), new ExportFile(file));
    });

    [Fact]
    public void ExportWritesTheLevelsAndElementsAndTheLogBesideTheFile()
    {
        Assert.Equal(Result.Succeeded, Frame.Value.Result);
        Assert.Equal(new[] { "Level 0", "Level 1" }, Frame.Value.File.Levels);
        // Section 3 holds the elements, grouped by category; a missing category throws in the
        // lookup below.
        var counts = Frame.Value.File.Models.Where(m => m.Section == 3).GroupBy(m => (BuiltInCategory)m.Kind).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(new[] { 2, 1, 2, 2, 2 }, new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFoundation }.Select(c => counts[c]));
        Assert.Contains("Exporting data succeeded", Frame.Value.Log);
    }

    [Fact]
    public void FootingsWallFoundationsAndFoundationSlabsBecomeNodalLinearAndAreaSupports()
    {
        // Section 4 holds the supports, in the order written.
        Assert.Equal(new[] { "estNodal", "estLinear", "estLinear", "estSurface" },
            Frame.Value.File.Models.Where(m => m.Section == 4).Select(m => ((ESupportType)m.Kind).ToString()));
    }

    [Fact]
    public void FootingHostedByAWallIsAlsoALinearSupportUnderIt()
    {
        var file = Path.GetTempFileName();
        // The extra footing is hosted by element 45; compared with the base model, one more nodal
        // and one more linear support appear.
        var run = Export(Model + "Footing id=68 symbol=35 level=1 x=0 y=8 z=0 material=10 host=45\n", file);
        Assert.Equal(Result.Succeeded, run.Result);
        Assert.Equal(new[] { "estNodal", "estNodal", "estLinear", "estLinear", "estLinear", "estSurface" },
            new ExportFile(file).Models.Where(m => m.Section == 4).Select(m => ((ESupportType)m.Kind).ToString()));
    }

    [Fact]
    public void LoadsAreWrittenInTheirCasesBesideTheCombination()
    {
        var loads = Frame.Value.File.Loads;
        Assert.Equal((1, 0), (loads[0].Count, loads[2].Count));     // the combination; no load outside a case
        // Reads each load record's fields in order up to its name and the number after it, giving
        // entries such as DL1:1.
        Assert.Equal(new[] { "DL1:1", "LL1:2" }, loads[1].Select(b =>
        {
            b.ReadInt32(); b.ReadString("", "FId"); b.ReadInt32(); b.ReadString("", "LevelId");
            string name = b.ReadString("", "Name");
            b.ReadBoolean(); b.ReadString("", "Nature"); b.ReadString("", "Category");
            return name + ":" + b.ReadInt32();
        }));
    }

    [Fact]
    public void LoadPositionsAreWrittenInMetresAndProjectCoordinates()
    {
        var file = Path.GetTempFileName();
        // The finally clears it again so this model's shifted location does not reach later tests.
        Utils.Trafo = null;                                        // the transform of another test's document is kept
        // With detailed logging on, the log records each written point as WriteXYZ(name)=>(x,y,z).
        try { Export(Model + "Location ew=32.80839895013123 ns=0 elevation=0 angle=0\n", file, options: form => Find<CheckBox>(form, "cbLogDetail").Checked = true); }
        finally { Utils.Trafo = null; }
        var log = File.ReadAllText(file + ".log");
        // Takes the first match for the name and returns the text between the parentheses.
        string Written(string name) => System.Text.RegularExpressions.Regex.Match(log, $@"WriteXYZ\({System.Text.RegularExpressions.Regex.Escape(name)}\)=>\(([^)]*)\)").Groups[1].Value;
        // Components are parsed with the invariant culture and rounded to three places, so a
        // logged 13.0000001,5,3 compares as 13,5,3.
        Assert.All(new[] { ("Location.Point", "13,5,3"), ("_point", "13,5,3"), ("_sp", "16,0,3"), ("_ep", "16,5,3"), ("P[0]", "10,0,3") }, p =>
            Assert.Equal(p.Item2, string.Join(",", Written(p.Item1).Split(',').Select(v => Math.Round(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture), 3)))));
    }

    /// <summary>The beams' family is drawn in the shape given; the section is recognised by the section converter.</summary>
    [Theory]
    [InlineData("PipeStandard", "d=1 t=0.03", StructuralSectionShape.PipeStandard, "D,t")]
    [InlineData("LAngle", "b=0.3 h=0.3 t=0.03", StructuralSectionShape.LAngle, "H,B,tw,tf,r1,r2")]
    [InlineData("IWideFlange", "b=0.5 h=0.5 tf=0.05 tw=0.03", StructuralSectionShape.IParallelFlange, "H,B,tw,tf,r")]
    [InlineData("IParallelFlange", "b=0.5 h=1 tf=0.035 tw=0.023", StructuralSectionShape.IParallelFlange, "H,B,tw,tf,r")]
    [InlineData("RectangleHSS", "b=0.5 h=1 t=0.03", StructuralSectionShape.RectangleHSS, "H,B,tw,r1,r2")]
    public void BeamSectionIsWrittenInTheShapeOfItsFamily(string shape, string sizes, StructuralSectionShape written, string parameters)
    {
        var file = Path.GetTempFileName();
        // The replacements need the model text to contain these exact strings; if it does not, the
        // beam keeps its original shape and sizes.
        string model = Model.Replace("shape=IParallelFlange", "shape=" + shape)
            .Replace("b=0.492125984251969 h=0.984251968503937 tf=0.035104986876640 tw=0.023293963254593", sizes);
        string prefs = ExportToAxis.SectionRecognitionDbFile;
        // A fresh database path, restored in finally.
        ExportToAxis.SectionRecognitionDbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");   // no choice kept from another run
        try { Assert.Equal(Result.Succeeded, Export(model, file, options: form => Find<CheckBox>(form, "cbLogDetail").Checked = true).Result); }
        finally { ExportToAxis.SectionRecognitionDbFile = prefs; }
        // Keeps the log lines that contain the marker exactly once; the text before it identifies
        // the beam.
        var beam = File.ReadAllLines(file + ".log").Select(l => l.Split(new[] { "$BeamData.SectionData." }, StringSplitOptions.None)).Where(l => l.Length == 2).ToList();
        var fields = beam.Where(l => l[0] == beam[0][0]).Select(l => l[1]).ToList();      // the first beam's
        Assert.Contains($"WriteInt32(SectionType)=>{(int)written}", fields);
        // The parameter names are the values of the WriteString(Name) calls after the first one;
        // for a pipe this gives D,t.
        Assert.Equal(parameters, string.Join(",", fields.Where(f => f.Contains("].WriteString(Name)=>")).Skip(1).Select(f => f.Substring(f.IndexOf("=>") + 2))));
    }

    [Fact]
    public void MaterialAssignedInTheDialogReachesTheFile()
    {
        var file = Path.GetTempFileName();
        string chosen = null;
        // Removing the material from the model makes the export open the material dialog.
        var result = Export(Model.Replace(" material=11", ""), file, dialog: f =>
        {
            // Selects only the rows whose third column is --, the ones still without a material.
            foreach (ListViewItem item in Find<ListView>(f, "listView1").Items) item.Selected = item.SubItems[2].Text == "--";
            chosen = Find<ComboBox>(f, "cbMaterial").Text;
            Find<Button>(f, "buttonApply").PerformClick();
            Find<Button>(f, "button1").PerformClick();
        }).Result;
        Assert.Equal(Result.Succeeded, result);
        // The material name is searched in the record text, which holds both byte alignments.
        Assert.All(new ExportFile(file).Models.Where(m => m.Kind == (int)BuiltInCategory.OST_StructuralFraming), m => Assert.Contains(chosen, m.Text));
    }

    [Fact]
    public void MaterialAppliedToARowOfTheSortedListReachesItsElementsOnly()
    {
        var file = Path.GetTempFileName();
        string chosen = null;
        var result = Export(Model.Replace(" material=11", ""), file, dialog: f =>
        {
            var list = Find<ListView>(f, "listView1");
            var materials = Find<ComboBox>(f, "cbMaterial");
            // The handler is private, so it is invoked by reflection; two clicks on column 0 give
            // the descending order.
            var columnClick = typeof(MaterialSetting).GetMethod("listView1_ColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < 2; i++) columnClick.Invoke(f, new object[] { list, new ColumnClickEventArgs(0) });   // sorted by number, descending
            foreach (ListViewItem item in list.Items) item.Selected = true;
            materials.SelectedIndex = 0;
            Find<Button>(f, "buttonApply").PerformClick();
            // After all rows got the first material, only the IPE300 rows get the second, checking
            // that a row of the sorted list maps to its own elements.
            foreach (ListViewItem item in list.Items) item.Selected = item.SubItems[1].Text == "IPE300";
            materials.SelectedIndex = 1;
            chosen = materials.Text;
            Find<Button>(f, "buttonApply").PerformClick();
            Find<Button>(f, "button1").PerformClick();
        }).Result;
        Assert.Equal(Result.Succeeded, result);
        // Framing records must contain the second material and all other element records must not.
        Assert.All(new ExportFile(file).Models.Where(m => m.Section == 3), m => Assert.Equal(m.Kind == (int)BuiltInCategory.OST_StructuralFraming, m.Text.Contains(chosen)));
    }

    [Fact]
    public void ElementLeftWithoutMaterialStopsTheExport()
    {
        var file = Path.GetTempFileName();
        // Deleted first so that a file present afterwards can only come from the export.
        File.Delete(file);
        // button2 leaves the material dialog with the elements still unassigned.
        var run = Export(Model.Replace(" material=11", ""), file, dialog: f => Find<Button>(f, "button2").PerformClick());
        Assert.Equal((Result.Cancelled, strings.UserCancelMat), (run.Result, run.Message));
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void NoFileNameEndsTheExportWithoutAFile()
    {
        // An empty file name on the Export tab fails the command with its message.
        var run = Export(Model, "");
        Assert.Equal((Result.Failed, strings.NoFileForExport), (run.Result, run.Message));
    }

    [Fact]
    public void WorkflowExportPutsGuidsIntoTheElementsAndTheFile()
    {
        var file = Path.GetTempFileName();
        var run = Export(Model, file, options: form => Find<CheckBox>(form, "cbWorkFlow").Checked = true);
        var exported = new ExportFile(file);
        Assert.True(exported.WorkFlow);
        // Each listed element must hold a parseable GUID in the workflow parameter, and the same
        // GUID must appear in the exported file.
        Assert.All(new[] { 40, 45, 42, 43, 44 }, id =>
        {
            var value = run.Doc.GetElement(new ElementId(id)).get_Parameter(WorkFlowId).AsString();
            Assert.True(Guid.TryParse(value, out _));
            Assert.Contains(value, exported.Text);
        });
    }
}
