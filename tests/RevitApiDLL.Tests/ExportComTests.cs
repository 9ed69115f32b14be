/*
 * Exports a one-wall text model to the analysis program with no export file and checks what the
 * receiving side got. The checks cover the file section and version, the slice count typed into
 * the main window, and that the temporary file is deleted afterwards. The main form is constructed
 * but never shown. It only holds the setting controls the export reads, so they can be filled in
 * before ExportToAxis runs.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApiDLL;
using Xunit;

public class ExportComTests
{
    [Fact]
    public void ExportWithoutFileHandsTheModelToTheAnalysisProgram()
    {
        var model = Path.GetTempFileName();
        File.WriteAllLines(model, new[]
        {
            "Project name=Box units=metric",
            "Level id=1 name=\"Level 0\" elevation=0",
            "Level id=2 name=\"Level 1\" elevation=9.8425",
            "Material id=10 name=C25/30 class=Concrete assetclass=Concrete E=9.45e9 nu=0.2 G=3.94e9 alpha=1e-5 density=70.8 fc=7.62e6",
            "WallType id=20 name=\"Concrete 250\" width=0.8202 material=10",
            "Wall id=40 type=20 level=1 x1=0 y1=0 x2=19.685 y2=0 top=2",
        });
        var data = new ExternalCommandData(new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(model));
        var command = new Command { PrefLanguage = "en-GB" };
        var exportState = ExportResult.erOK;
        var importState = ImportResult.erOK;
        var form = command.MainForm = new MyMainForm(data, command, ref exportState, ref importState, false);
        // This value must reach the receiver as the rSliceCount setting, which the last checks
        // confirm.
        form.Controls.Find("edSliceNum", true)[0].Text = "7";
        var export = new ExportToAxis(data, command, data.Application.ActiveUIDocument, 1e-5, false, form, false);
        bool gotErrors = true;

        // Only the wall category is exported, and Export reports success through its return value.
        Assert.True(export.Export(new[] { BuiltInCategory.OST_Walls }, ref gotErrors));

        // The most recent import the receiving application recorded is the one this export
        // produced.
        var arrived = ElroLia.ElroLiaApplication.Imports.Last();
        Assert.Equal(ExportResult.erOK, export.ExportStatus);
        Assert.Equal((0, 15), (arrived.FileSection, arrived.FileVersion));
        Assert.Equal(7, (int)arrived.Settings["rSliceCount"]);
        // RaeFileName still names the temporary file used for the handover, which must be deleted
        // once the import finishes.
        Assert.False(File.Exists(arrived.RaeFileName));   // the temporary file is gone after the import
    }
}
