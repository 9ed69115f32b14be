// Stands in for the Revit UI API (RevitAPIUI.dll): the host's user interface side. The active document is
// the application's; the selection is kept per document; TaskDialog prints to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public enum TaskDialogResult { None, Ok, Cancel, Retry, Yes, No, Close }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>What the host hands an external command: the UI application (and through it the active document).</summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }

        /// <summary>For a host program: the command data of a session with this document active, or with no document (null).</summary>
        public ExternalCommandData(Document document)
            : this(new UIApplication(document?.Application ?? new ApplicationServices.Application()))
        {
            if (document != null) Application.Activate(document);
        }

        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument => Application.ActiveDocument == null ? null : new UIDocument(Application.ActiveDocument);

        internal void Activate(Document document)
        {
            if (!Application.Documents.Contains(document)) Application.Documents.Add(document);
            Application.active = document;
        }

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            var doc = Application.Documents.FirstOrDefault(d => string.Equals(d.PathName, fileName, StringComparison.OrdinalIgnoreCase))
                ?? Application.OpenDocumentFile(fileName);
            Activate(doc);
            return new UIDocument(doc);
        }
    }

    public class UISaveAsOptions
    {
        public bool ShowOverwriteWarning { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
        public View ActiveView => Document.ActiveView;
        public Selection.Selection Selection => new Selection.Selection(Document);

        /// <summary>With no one to ask for a path: saves beside the current directory under the document's title.</summary>
        public bool SaveAs(UISaveAsOptions options)
        {
            Document.SaveAs(Path.Combine(Directory.GetCurrentDirectory(), Document.Title + ".rvt"), new SaveAsOptions { OverwriteExistingFile = true });
            return true;
        }
        public bool SaveAs() => SaveAs(new UISaveAsOptions());
    }

    public static class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine($"[{title}] {mainInstruction}");
            return TaskDialogResult.Ok;
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        readonly Document document;
        internal Selection(Document document) { this.document = document; }
        public ICollection<ElementId> GetElementIds() => document.Selection.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) => document.Selection = elementIds.ToList();
    }
}
