/*
 * Drives the add-in's command end to end on a generated hall model and checks what it builds in
 * the document. WriteHall writes the import file through ImportFile. Import then runs
 * Command.Execute with an Application.Idle handler that answers each form once as it appears, so
 * the run completes without a user. The main form gets the file, the category ticks and the import
 * mode; the material dialog maps the imported material; any other dialog takes its accept button.
 * Tests then read back the form's ImportState and FImportObj, and the elements collected by Of.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RevitApiDLL;
using Xunit;

public class ImportTests
{
    /// <summary>
    /// A 6 x 4 m hall: levels at 0 and 3 m, four 3 m high walls, a floor on them with its area
    /// reinforcement, two columns at (2,2) and (4,2) with a beam over them, a point support under
    /// the first column, a line support with a 0.4 m wall under the first wall.
    /// </summary>
    static string WriteHall(int version = 7, double beamHeight = 0.5, bool workflow = false, double[] beamArc = null)
    {
        string path = Path.GetTempFileName();
        using (var w = new ImportFile(path))
        {
            // There are eight workflow records: ids 11–13 name members 0–2 and ids 21–25 name
            // regions 0–4 through id % 10 − 1, so guid13 is the beam and guid21 to guid24 are the
            // four walls.
            w.Head(version, workflow, new[] { 1, 2, 1, 4, 1, 1, 0 }, new[] { 11, 12, 13, 21, 22, 23, 24, 25 }
                .Select(id => ("guid" + id, id < 20 ? EWorkFlowElementType.Member : EWorkFlowElementType.PlanarElement, id % 10 - 1)).ToArray());
            // Vertices are numbered from 1. The columns run 1→2 at (2,2) and 3→4 at (4,2), each
            // from z 0 to 3, and vertices 5 and 6 span (0,0,0)–(6,0,0), the line under the first
            // wall.
            w.Vertices(2, 2, 0, 2, 2, 3, 4, 2, 0, 4, 2, 3, 0, 0, 0, 6, 0, 0);
            w.Lines(5, 6);
            w.Levels(("Level 0", 0), ("Level 1", 3));
            // The beam's section name follows its height: 0.5 gives R30x50 and 0.6 gives R30x60.
            w.Sections(("R30x30", 0.3, 0.3), ($"R30x{beamHeight * 100:0}", 0.3, beamHeight));
            w.Materials(("C30/37", AxisMaterialType.amtConcrete, 30));
            // members and regions are numbered from 0 in file order; the workflow records and the rebar name them so
            w.Write(3); w.Member(0, true, 1, 1, 2, 1, 1); w.Member(1, true, 1, 3, 4, 1, 1); w.Member(2, false, 2, 2, 4, 2, 1, beamArc);
            // Reading the rows as local axes, alongX keeps outline x on global X, turns outline y
            // upward and puts local z on −Y, so z = −4 places a wall at y = 4; alongY maps local z
            // to X, so z = 6 places a wall at x = 6.
            double[] alongX = { 1, 0, 0, 0, 0, 1, 0, -1, 0 }, alongY = { 0, 1, 0, 0, 0, 1, 1, 0, 0 };
            w.Write(5);
            w.Region(0, true, alongX, 0, 0.25, 1, 1, 0, 0, 6, 0, 6, 3, 0, 3);
            w.Region(1, true, alongY, 6, 0.25, 1, 1, 0, 0, 4, 0, 4, 3, 0, 3);
            w.Region(2, true, alongX, -4, 0.25, 1, 1, 0, 0, 6, 0, 6, 3, 0, 3);
            w.Region(3, true, alongY, 0, 0.25, 1, 1, 0, 0, 4, 0, 4, 3, 0, 3);
            // The floor lies flat at z 3 on the second level, 6 x 4 and 0.2 thick, over the tops
            // of the walls.
            w.Region(4, false, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, 3, 0.2, 1, 2, 0, 0, 6, 0, 6, 4, 0, 4);
            // a global point support at vertex 1 with a 1 m high R30x30 column under it, no soil
            w.I(2, 1); w.Write((byte)0); w.S(""); w.Write(true); w.Write((byte)eAsszocGeomTipus.TamasszocPont);
            w.Write(true); w.I(1); w.D(1); w.Write(false); w.Write(false); w.I(1); w.Write(false); w.Write(false); w.Write(false); w.Write(false);
            // a global line support on line 1 under wall 0, with a 1 m high, 0.4 m wide wall under it
            w.I(0); w.Write((byte)eTamaszTipus.ElmentiGlob); w.I(1, 0, 0, 0, -1, 0); w.S(""); w.Write(true); w.Write((byte)eAsszocGeomTipus.TamasszocVonal);
            w.Write(true); w.I(1); w.D(1); w.Write(false); w.Write(false); w.D(0.4); w.Write(false); w.Write(false);
            // the floor's reinforcement: 12 mm bars every 15 cm both ways on top (its block size is written last)
            w.Write(1); w.Write(0L); long start = w.BaseStream.Position;
            // These 8 bytes at start are what the later seek overwrites; the 16 values after the
            // region tag form an identity 4 x 4 matrix, followed by 0.2, the floor's thickness.
            w.Write(0L); w.I(3, 4); w.Write((byte)eElementType.Region); w.D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0.2);
            w.I(1, 1, 0, 1, 1); w.Write(false); w.I(2);
            foreach (byte dir in new byte[] { 0, 1 }) { w.Write(dir); w.Write(false); w.D(0.012, 0.15); w.Write((byte)0); }
            w.Write(new byte[4]); w.D(0, 0, 0); w.Write(new byte[3]); w.D(0); w.Write(new byte[2]); w.I(0); w.Write(new byte[4]); w.I(0);
            // The size end − start counts from that long to the block's last byte; Seek takes an
            // int offset, and going back to the end lets the last counts follow the block.
            long end = w.BaseStream.Position; w.Seek((int)start, SeekOrigin.Begin); w.Write(end - start); w.Seek(0, SeekOrigin.End);
            w.I(0, 0);                                                                 // hinges, rebar steels
        }
        return path;
    }

    /// <summary>
    /// Runs the command as the host does (doc null: no open document), picks the file on the Import tab
    /// and imports it as the radio button named says (null: closes the window), with the category
    /// <paramref name="leftOut"/> unticked; each dialog of the run is answered by its OK.
    /// </summary>
    static (Document doc, MyMainForm form) Import(string file, Document doc, string importType = "rbCreateNew", BuiltInCategory? leftOut = null)
    {
        Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());   // the host's (Windows) temp folder
        var data = new ExternalCommandData(doc);
        var command = new Command();
        // Idle fires many times while a form waits; HashSet.Add returns false for a form already
        // answered, so no button is clicked twice.
        var handled = new HashSet<Form>();
        void Answer()
        {
            // ToList takes a snapshot of the open forms first, since the clicks can open or close
            // forms while the loop runs.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && handled.Add(f)).ToList())
            {
                // Find searches all nested controls; a missing name leaves the array empty, and
                // indexing it throws, which fails the test.
                Control C(string name) => f.Controls.Find(name, true)[0];
                if (f is MyMainForm main)
                {
                    ((TabControl)C("tabControl1")).SelectedIndex = 1;
                    ((OpenFileDialog)typeof(MyMainForm).GetField("openFileDialog1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).FileName = file;
                    // FileName on the private dialog is set by reflection just above; with a null
                    // file the button is not pressed, and only OK runs.
                    if (file != null) ((Button)C("btnImportFile")).PerformClick();
                    // A null import type ends the run after the pre-read and leaves the form's
                    // data for the test to inspect.
                    if (importType == null) { main.Close(); continue; }
                    var nodes = new List<TreeNode>();
                    MyMainForm.GetAllNodes(main.ImportTreeView.Nodes[0], nodes);
                    // With leftOut null no category equals it, so every node stays ticked.
                    foreach (var node in nodes.Where(n => n.Tag is BuiltInCategory c && c == leftOut)) node.Checked = false;
                    ((RadioButton)C(importType)).Checked = true;
                    ((Button)C("button1")).PerformClick();
                }
                else if (f is ImportMaterialSetting)
                {
                    var imported = (TreeView)C("tvImportedMaterials"); var revit = (TreeView)C("tvRevitMaterials");
                    imported.SelectedNode = imported.Nodes[0];
                    // The first imported material is mapped onto the last Revit material before
                    // Apply and OK are pressed.
                    revit.SelectedNode = revit.Nodes.Cast<TreeNode>().Last();
                    ((Button)C("btnApply")).PerformClick();
                    ((Button)C("button1")).PerformClick();
                }
                else
                {
                    // Yields every descendant control, each one before its own children.
                    IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));
                    if (f is WorkFlowParams) All(f).OfType<RadioButton>().First(r => r.Text == RevitApiDLL.Resources.strings.OnlyGeom).Checked = true;
                    f.AcceptButton?.PerformClick();
                }
            }
        }
        EventHandler idle = (s, e) => Answer();
        // The handler is attached before Execute, whose forms raise Idle while they wait, and it
        // is detached afterwards so that later runs in the same process are not answered by it.
        Application.Idle += idle;
        string message = "";
        command.Execute(data, ref message, new ElementSet());
        Application.Idle -= idle;
        // When no document is open afterwards, ActiveUIDocument is null, and so is the returned
        // document.
        return (data.Application.ActiveUIDocument?.Document, command.MainForm);
    }

    static readonly string SamplePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../host/sample.model");

    /// <summary>
    /// Returns instances only; the element types of the category are filtered out.
    /// </summary>
    static Element[] Of(Document doc, BuiltInCategory category) =>
        new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToArray();

    [Fact]
    public void PreReadShowsProjectDataPictureAndQuantities()
    {
        var (_, form) = Import(WriteHall(), null, null);

        string Text(string name) => form.Controls.Find(name, true)[0].Text;
        Assert.Equal(("Hall", "Designer", "Remark"), (Text("lbProjectValue"), Text("lbDesignerValue"), Text("lbAnnotationValue")));
        // Head writes a 4 x 3 bitmap, so a width of 4 shows that the picture was read.
        Assert.Equal(4, ((PictureBox)form.Controls.Find("pbImp", true)[0]).Image.Width);
        var nodes = new List<TreeNode>();
        MyMainForm.GetAllNodes(form.ImportTreeView.Nodes[0], nodes);
        // Only ticked nodes that carry a category tag count, in the order GetAllNodes flattens the
        // tree.
        Assert.Equal(new[] { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors,
            (BuiltInCategory)eEffTag.Support, (BuiltInCategory)(-2009016) }, nodes.Where(n => n.Checked && n.Tag != null).Select(n => (BuiltInCategory)n.Tag).ToArray());
    }

    [Fact]
    public void OkWithNoFileChosenIsAFailure()
    {
        string cwd = Environment.CurrentDirectory;
        Environment.CurrentDirectory = Path.GetTempPath();   // the log of an empty file name goes to the working folder
        // A null file means OK is pressed with nothing loaded.
        try { Assert.Equal(ImportResult.erUnkownError, Import(null, null).form.ImportState); }
        finally { Environment.CurrentDirectory = cwd; }
    }

    [Fact]
    public void FileNewerThanTheReaderIsRefused()
    {
        // Version 8 is one above the default 7; besides the error state, FProjectInfo must stay
        // null.
        var (_, form) = Import(WriteHall(version: 8), null, null);

        Assert.Equal(ImportResult.erVersionError, form.ImportState);
        Assert.Null(form.FImportObj.FProjectInfo);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]    // a project open, which is saved and then replaced by the new one
    public void ImportAsNewProjectCreatesTheHall(bool projectOpen)
    {
        string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".model");
        // The sample is copied so that saving the open project leaves sample.model unchanged for
        // the other tests.
        File.Copy(SamplePath, copy);
        var (doc, form) = Import(WriteHall(), projectOpen ? new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(copy) : null);

        Assert.Equal(ImportResult.erOK, form.ImportState);
        // Elevations come in feet; multiplying by 0.3048 and rounding to 6 places gives metres,
        // and they are sorted so the collector's order does not matter.
        Assert.Equal(new[] { 0.0, 3.0 }, new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Select(l => Math.Round(l.Elevation * 0.3048, 6)).OrderBy(z => z));
        Assert.Equal(4, Of(doc, BuiltInCategory.OST_Walls).Length);
        Assert.All(Of(doc, BuiltInCategory.OST_Walls), w => Assert.IsType<Level>(doc.GetElement(w.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId())));   // the new project's
        Assert.Equal(0.25, ((HostObjAttributes)doc.GetElement(Of(doc, BuiltInCategory.OST_Walls)[0].GetTypeId())).GetCompoundStructure().GetLayers()[0].Width * 0.3048, 6);
        Assert.Single(Of(doc, BuiltInCategory.OST_Floors));
        var beam = Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFraming));
        Assert.Equal(0.5, beam.LookupParameter("H").AsDouble() * 0.3048, 6);
        Assert.Equal("C30/37", doc.GetElement(beam.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).AsElementId()).Name);
        // A column's height is its top offset minus its base offset in feet, which gives 3 m for
        // the two columns from z 0 to 3 and 1 m for the one written with the point support.
        Assert.Equal(new[] { 1.0, 3, 3 }, Of(doc, BuiltInCategory.OST_StructuralColumns).Select(c => Math.Round((c.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM).AsDouble()
            - c.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).AsDouble()) * 0.3048, 6)).OrderBy(h => h));   // two, and one under the point support
        var footing = Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFoundation).OfType<FamilyInstance>());   // one, below that column's foot
        // The upper bound allows a rounding error of 1e-6 m at −1 m.
        Assert.InRange(((LocationPoint)footing.Location).Point.Z * 0.3048, double.MinValue, -1 + 1e-6);
        var strip = Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFoundation).OfType<WallFoundation>());
        Assert.Equal(0.6, ((HostObjAttributes)doc.GetElement(strip.GetTypeId())).GetCompoundStructure().GetLayers()[0].Width * 0.3048, 6);
        // The floor's analytical panel carries the region's 0.2 m thickness.
        Assert.Equal(0.2, new FilteredElementCollector(doc).OfClass(typeof(AnalyticalPanel)).Cast<AnalyticalPanel>().Single(p => p.StructuralRole == AnalyticalStructuralRole.StructuralRoleFloor).Thickness * 0.3048, 6);
        Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AreaReinforcement)));
    }

    [Fact]
    public void HalfCircleBeamRunsCounterClockwiseAboutItsNormal()
    {
        // The beam runs from vertex 2 (2,2,3) to vertex 4 (4,2,3) about the centre (3,2,3), with
        // normal +Z and angle π. Turning counter-clockwise from angle π to 2π passes (3,1)
        // halfway, so the midpoint's Y is 1 m; the other way would pass (3,3).
        var (doc, _) = Import(WriteHall(beamArc: new[] { 3, 2, 3, 0, 0, 1, Math.PI }), null);

        var arc = (Arc)((LocationCurve)Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFraming)).Location).Curve;
        // Evaluate with true takes 0.5 as the normalized halfway parameter.
        Assert.Equal(1, arc.Evaluate(0.5, true).Y * 0.3048, 6);
    }

    [Fact]
    public void WorkflowImportWithTheBeamsLeftOutGivesTheWallsTheirGuids()
    {
        var (doc, form) = Import(WriteHall(workflow: true), null, leftOut: BuiltInCategory.OST_StructuralFraming);

        Assert.Equal(ImportResult.erOK, form.ImportState);
        Assert.Empty(Of(doc, BuiltInCategory.OST_StructuralFraming));
        // Regions 0–3 are the walls, so their records guid21 to guid24 come back in that order;
        // guid25 belongs to the floor.
        Assert.Equal(new[] { "guid21", "guid22", "guid23", "guid24" },
            Of(doc, BuiltInCategory.OST_Walls).Select(w => w.get_Parameter(new Guid(StringConst.workFlowParameterGuid)).AsString()));
    }

    [Fact]
    public void OverwriteDeletesWhatWasThereFirst()
    {
        var sample = new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(SamplePath);
        var (doc, _) = Import(WriteHall(), sample, "rbOverWriteImp");

        // Overwriting imports into the open document instead of a new project.
        Assert.Same(sample, doc);
        Assert.All(new[] { 40, 41, 42, 43, 44 }, id => Assert.Null(doc.GetElement(new ElementId(id))));   // wall, footing, slab, column, beam
        Assert.Equal(4, Of(doc, BuiltInCategory.OST_Walls).Length);
        Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFraming));
        Assert.All(new[] { 1, 2, 20, 31 }, id => Assert.NotNull(doc.GetElement(new ElementId(id))));     // levels and types stay
    }

    [Fact]
    public void RefreshKeepsUnchangedElementsAndReplacesModifiedOnes()
    {
        var (first, _) = Import(WriteHall(workflow: true), null);
        string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".model");
        first.SaveAs(saved);   // saved and reopened, as a project is between two imports
        var doc = first.Application.OpenDocumentFile(saved);
        var walls = Of(doc, BuiltInCategory.OST_Walls).Select(w => w.Id).ToArray();
        var beam = Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFraming));

        // Only the beam's height differs, 0.6 instead of 0.5, which also renames its section to
        // R30x60.
        var (_, form) = Import(WriteHall(beamHeight: 0.6, workflow: true), doc, "rbRefreshImp");

        var jobs = form.FImportObj.WorkFlow.JobsAfterImport;
        // Of the eight workflow records, the beam's is modified and the other seven are unchanged.
        Assert.Equal(7, jobs.Values.Count(j => j.Jobtype == WorkFlowType.Unchanged));
        Assert.Equal(walls, Of(doc, BuiltInCategory.OST_Walls).Select(w => w.Id).Take(walls.Length));   // the line support's wall may follow
        var modified = Assert.Single(jobs, j => j.Value.Jobtype == WorkFlowType.Modify).Key;
        Assert.Equal(modified, Assert.Single(Of(doc, BuiltInCategory.OST_StructuralFraming)));   // in place of the old beam
        Assert.Null(doc.GetElement(beam.Id));
        Assert.Equal(0.6, modified.LookupParameter("H").AsDouble() * 0.3048, 6);
        // guid13 is member 2, the beam, since 13 % 10 − 1 = 2.
        Assert.Equal("guid13", modified.get_Parameter(new Guid("f40c8803-b270-4587-8fea-8a3388d2315f")).AsString());
    }
}
