/*
 * UI tests of the main window's preference dialogs: section recognition, material recognition,
 * support defaults and language. Each run executes the full command on the host sample model. Run
 * hooks Application.Idle and hands every newly visible form to a callback that fills and clicks
 * it, so the modal windows are driven without a user. Choices persist in recognition JSON files
 * and preferences under a temp XDG_CONFIG_HOME, and a later Run shows what an earlier one saved.
 * The constructor redirects these paths and the two static file names, and Dispose restores them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApiDLL;
using Xunit;

/// <summary>
/// The preference dialogs of the main window: section and material recognition, support defaults, language.
/// </summary>
public class PreferencesTests : IDisposable
{
    // %APPDATA% under Mono is XDG_CONFIG_HOME, pointed at a temp folder.
    readonly string _appData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Kept so Dispose can restore the environment variable and the two static recognition file
    /// paths.
    /// </summary>
    readonly string _oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    readonly string[] _oldFiles = { ExportToAxis.SectionRecognitionDbFile, ExportToAxis.MaterialRecognitionDbFile };

    public PreferencesTests()
    {
        // The ElroLia subfolder is created up front because both recognition files are placed
        // inside it.
        Directory.CreateDirectory(Path.Combine(_appData, "ElroLia"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _appData);
        // these two were fixed when ExportToAxis was first used
        ExportToAxis.SectionRecognitionDbFile = Path.Combine(_appData, "ElroLia", "SectRecognition.json");
        ExportToAxis.MaterialRecognitionDbFile = Path.Combine(_appData, "ElroLia", "MaterialRecognition.json");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldAppData);
        (ExportToAxis.SectionRecognitionDbFile, ExportToAxis.MaterialRecognitionDbFile) = (_oldFiles[0], _oldFiles[1]);
        // The folder is deleted recursively, so everything a test saved there goes with it.
        Directory.Delete(_appData, true);
    }

    /// <summary>
    /// Runs the command on the host example's model. Each window that shows is handed to
    /// <paramref name="answer"/> until it returns true.
    /// </summary>
    static MyMainForm Run(Func<Form, bool> answer)
    {
        var model = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../host/sample.model");
        var data = new ExternalCommandData(new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(model));
        var command = new Command();
        // Forms already answered. A form whose callback returns false stays out of this set and is
        // offered again at the next idle, which the support test uses to retry one dialog.
        var done = new HashSet<Form>();
        EventHandler idle = (s, e) =>
        {
            // OpenForms is copied first because answering a form can open or close others, which
            // would change the collection mid-enumeration.
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !done.Contains(f)).ToList())
                if (answer(f))
                    done.Add(f);
        };
        // Idle is also raised inside the message loops of modal windows, so the handler reaches
        // dialogs that open while Execute is running.
        Application.Idle += idle;
        string message = "";
        command.Execute(data, ref message, new ElementSet());
        // Detached after Execute so later runs aren't driven by this callback as well.
        Application.Idle -= idle;
        return command.MainForm;
    }

    /// <summary>
    /// Find searches child controls recursively; indexing [0] throws if no control has that name.
    /// </summary>
    static Control C(Form form, string name) => form.Controls.Find(name, true)[0];
    static void Press(Form form, string button) => ((Button)C(form, button)).PerformClick();
    /// <summary>
    /// FindStringExact gives -1 when the text is absent, which clears the selection instead of
    /// failing here.
    /// </summary>
    static void Pick(Form form, string combo, string text) =>
        ((ComboBox)C(form, combo)).SelectedIndex = ((ComboBox)C(form, combo)).FindStringExact(text);
    static void SelectRow(Form form, string list) => ((ListView)C(form, list)).Items[0].Selected = true;

    [Fact]
    public void SectionPreferenceSavedInTheDialogIsReadAtTheNextExport()
    {
        // A saved rex recognition for IPE300 gives the preferences dialog a row to change.
        var former = new SavedSectionRecognitionData();          // as an export left the beam's section
        former.AddData(new SectionRecognitionResult { RevitSectionName = "IPE300", RecognitionType = SectionAnalysisResultType.esrRex, SectionType = 8 });
        former.SaveData();

        int opened = 0;
        string reopened = null;
        // The dialogs are told apart by arrival order. For the first preferences dialog, opened++
        // > 0 compares 0, fails and raises the counter to 1, so that dialog falls to the next
        // branch and sets HEA 200. For the second, 1 > 0 holds and the reopen branch reads the row
        // back.
        var main = Run(f =>
        {
            if (f is MyMainForm m)
            {
                Press(m, "button4");
                Press(m, "button4");                                 // reopened: the row shows the choice, OK keeps it
                // The export file is placed in the temp folder so the export writes nothing
                // outside it.
                C(m, "tbExportFile").Text = Path.Combine(Path.GetDirectoryName(ExportToAxis.SectionRecognitionDbFile), "model.axs");
                Press(m, "button1");
            }
            else if (f is SectionSetting r && r.SectionRecognitionData == null && opened++ > 0)
            {
                SelectRow(r, "lvSections");
                reopened = $"{C(r, "cbSectionTypes").Text} {C(r, "cbSubTypes").Text} {C(r, "cbSections").Text}";
                Press(r, "button1");
            }
            else if (f is SectionSetting s && s.SectionRecognitionData == null)   // the preferences
            {
                SelectRow(s, "lvSections");
                ((RadioButton)C(s, "rbFromAxis")).PerformClick();
                Pick(s, "cbSectionTypes", "I shapes");
                Pick(s, "cbSubTypes", "HEA");
                Pick(s, "cbSections", "HEA 200");
                Press(s, "button1");
            }
            else f.AcceptButton?.PerformClick();                    // the export's own dialogs and messages
            // Returning true marks every form as done after a single pass.
            return true;
        });

        // Single also asserts that the export produced exactly one beam.
        var beam = main.FExportObj.StaticalModels.OfType<BeamData>().Single().SectionData;
        Assert.Equal("I shapes HEA HEA 200", reopened);
        // esrUserSelect, rather than the stored esrRex, shows the export took the preference saved
        // in the dialog.
        Assert.Equal((SectionAnalysisResultType.esrUserSelect, "HEA", "HEA 200"), (beam.RecognitionType, beam.AxisSubType, beam.AxisSectionNameStart));
    }

    [Fact]
    public void MaterialRecognitionChosenIsSavedAndListedAgain()
    {
        var met = new MaterialRecognitionData();                   // as an export leaves the materials it met
        // A stored entry gives the recognition dialog a row to select.
        met.AddData(new MaterialRecognition(10, "C25/30"));
        met.SaveData();
        bool Open(Form f, Action<Form> dialog)
        {
            // The main window opens the recognition dialog with button3 and is then closed, so no
            // export runs.
            if (f is MyMainForm m) { Press(m, "button3"); m.Close(); }
            else { SelectRow(f, "lvMatRecognitions"); dialog(f); }
            return true;
        }

        // The first run chooses a user material and confirms it; the second run reopens the dialog
        // only to read back what was saved.
        Run(f => Open(f, d =>
        {
            ((RadioButton)C(d, "rbUser")).PerformClick();
            Pick(d, "cbStandard", "Eurocode");
            Pick(d, "cbMaterialTypes", "Concrete");
            Pick(d, "cbMaterials", "C25/30");
            Press(d, "button1");
        }));
        string listed = null;
        Run(f => Open(f, d => { listed = $"{((RadioButton)C(d, "rbUser")).Checked} {C(d, "cbStandard").Text} {C(d, "cbMaterials").Text}"; Press(d, "button2"); }));

        Assert.Equal("True Eurocode C25/30", listed);
    }

    [Fact]
    public void SupportDefaultsAreRefusedAtZeroAndKeptWhenValid()
    {
        bool refused = false;
        Run(f =>
        {
            // The support parameters button is reached after switching to the second tab.
            if (f is MyMainForm m) { ((TabControl)C(m, "tabControl1")).SelectedIndex = 1; Press(m, "btnSupportParams"); m.Close(); return true; }
            var width = C(f, "edNodWidth");
            // Trace: on the first visit the field isn't "0", so 0 is typed, OK is pressed and
            // false is returned. The dialog is therefore offered again at the next idle, and
            // finding "0" still there means OK was refused. Then 2.5 is entered, formatted in the
            // current culture so the separator matches the dialog's parsing.
            refused = width.Text == "0";                           // still open after OK with 0
            width.Text = refused ? 2.5.ToString() : "0";
            Press(f, "button1");
            return refused;
        });

        Assert.True(refused);
        // A third run that only closes the window reads the saved default back from the main form.
        Assert.Equal(2.5, Run(f => { ((MyMainForm)f).Close(); return true; }).FdefSupportParameters.RNodalSupportWidth);
    }

    [Fact]
    public void LanguageChosenInTheWindowChangesTheCaptionsAndStartsTheNextRun()
    {
        // The chosen language changes the thread's UI culture and is stored. The finally block
        // restores both so later tests run with the previous culture and en-GB.
        var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        try
        {
            string caption = null;
            Run(f =>
            {
                var language = (ComboBox)C(f, "cbLanguage");
                // Choosing Hungarian must relocalize the open window at once, so the caption is
                // read right after the selection.
                language.SelectedItem = language.Items.Cast<LanguageData>().Single(l => l.LocId == "hu-HU");
                caption = C(f, "gbLanguage").Text;
                f.Close();
                return true;
            });
            // A second run changes nothing. The culture it leaves set must come from the language
            // saved in the first run.
            Run(f => { f.Close(); return true; });

            Assert.Equal(("Beállítások", "hu-HU"), (caption, System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
        }
        finally { Command.WritePrefLanguage("en-GB"); System.Threading.Thread.CurrentThread.CurrentUICulture = culture; }
    }
}
