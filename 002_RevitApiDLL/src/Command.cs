using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using RevitApiDLL.Resources;

namespace RevitApiDLL
{
    /// <summary>
    /// A language of the window: its culture (LocId) and its name, the key of its localized name in
    /// the strings resources.
    /// </summary>
    public class LanguageData
    {
        private readonly string _name;

        public LanguageData(ELanguageId id, string locId, string name)
        {
            ID = id;
            LocId = locId;
            _name = name;
        }

        public ELanguageId ID { get; }
        public string LocId { get; }
        /// <summary>Looked up on every read, so ResetBindings shows the names in the new UI language.</summary>
        public string LocalizedName => strings.ResourceManager.GetString(_name);
    }

    /// <summary>
    /// The external command the host starts: opens the main window and reports its outcome back.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Command : IExternalCommand
    {
        public BindingList<LanguageData> Languages;
        public string PrefLanguage;
        public MyMainForm MainForm;
        public ExportResult ResExp;
        public int Comservererror;

        /// <summary>Keeps the language for the next start (registry, current user).</summary>
        public static void WritePrefLanguage(string language)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StringConst.revitAddInRegKey))
                key.SetValue(StringConst.prefLang, language);
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StringConst.revitAddInRegKey))
                    PrefLanguage = key?.GetValue(StringConst.prefLang) as string ?? StringConst.englishShort;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(PrefLanguage);
                Languages = new BindingList<LanguageData>
                {
                    new LanguageData(ELanguageId.elHun, StringConst.hungarianShort, StringConst.hungarianLang),
                    new LanguageData(ELanguageId.elGer, StringConst.germanShort, StringConst.germanLang),
                    new LanguageData(ELanguageId.elEn, StringConst.englishShort, StringConst.englishLang),
                    new LanguageData(ELanguageId.elFr, StringConst.frenchShort, StringConst.frenchLang),
                    new LanguageData(ELanguageId.elIt, StringConst.italianShort, StringConst.italianLang),
                    new LanguageData(ELanguageId.elPl, StringConst.polishShort, StringConst.polishLang),
                    new LanguageData(ELanguageId.elBr, StringConst.brazilianShort, StringConst.brazilianLang),
                    new LanguageData(ELanguageId.elRo, StringConst.rumanianShort, StringConst.rumanianLang),
                    new LanguageData(ELanguageId.elNl, StringConst.dutchShort, StringConst.dutchLang)
                };
                var exportState = ExportResult.erOK;
                var importState = ImportResult.erOK;
                // With no open document only the import can run.
                MainForm = new MyMainForm(commandData, this, ref exportState, ref importState,
                    commandData.Application.ActiveUIDocument == null);
                // The material and section dialogs need the catalogue: it is loaded before the window
                // opens, on a worker thread so that its awaits don't wait for the window's message loop.
                Task.Run(MainForm.LoadSectionsAndMaterials).Wait();
                MainForm.ShowDialog();

                if (ResExp == ExportResult.erCOMserver)
                {
                    message = string.Format(StringConst.comError1, Comservererror);
                    return Result.Failed;
                }
                if (MainForm.ImportHappened)
                    return Report(MainForm.ImportState.ToString(), strings.ImportSuccess, ref message);
                // The export object keeps its own failures (sections, materials, saving); no export
                // object means the window was closed without an export.
                var export = MainForm.ExportState;
                if (export == ExportResult.erOK)
                    export = MainForm.FExportObj?.ExportStatus ?? ExportResult.erUserStopAtMain;
                return Report(export.ToString(), strings.ExpSuccess, ref message);
            }
            catch (Exception ex)
            {
                message = strings.UnexpectedError + " " + ex.Message;
                return Result.Failed;
            }
        }

        /// <summary>
        /// The host's result for an ExportResult or ImportResult, by name (the two enums share their
        /// names, not their values).
        /// </summary>
        private static Result Report(string state, string success, ref string message)
        {
            switch (state)
            {
                case nameof(ExportResult.erOK): message = success; return Result.Succeeded;
                case nameof(ExportResult.erUserStopAtMain): message = strings.UserCancelMain; return Result.Cancelled;
                case nameof(ExportResult.erUserStopAtMaterials): message = strings.UserCancelMat; return Result.Cancelled;
                case nameof(ExportResult.erUserStopAtSections): message = strings.UserCancelSect; return Result.Cancelled;
                case nameof(ExportResult.erSimpleExit): message = strings.Cancelled; return Result.Cancelled;
                case nameof(ExportResult.erNoProject): message = strings.NoProject; break;
                case nameof(ExportResult.erNoFileName): message = strings.NoFileForExport; break;
                case nameof(ExportResult.erFileSave): message = strings.SavingFailed; break;
                case nameof(ExportResult.erUnkownError): message = strings.UnkownError; break;
                default: message = strings.Error + ": " + state; break;
            }
            return Result.Failed;
        }
    }
}
