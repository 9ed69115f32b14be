// Example host: does the host program's part of starting the add-in and no more. Opens the model file
// given (none: no open document), hands the command data to Command.Execute, prints the result, and with
// --save <file> writes the active document to that file, as a user saving it would; --select <id,id…>
// selects those elements first, as a user would before starting the command.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            int save = Array.IndexOf(args, "--save"), select = Array.IndexOf(args, "--select");
            string model = args.Length > 0 && save != 0 && select != 0 ? args[0] : null;
            Environment.SetEnvironmentVariable("TEMP", Environment.GetEnvironmentVariable("TEMP") ?? System.IO.Path.GetTempPath());   // set on the host's Windows
            var app = new Autodesk.Revit.ApplicationServices.Application();
            var data = new ExternalCommandData(model == null ? null : app.OpenDocumentFile(model));
            if (select >= 0 && data.Application.ActiveUIDocument != null)
                data.Application.ActiveUIDocument.Selection.SetElementIds(
                    Array.ConvertAll(args[select + 1].Split(','), id => new ElementId(long.Parse(id))));
            string message = "";
            Result result = new RevitApiDLL.Command().Execute(data, ref message, new ElementSet());
            Console.WriteLine(result + ": " + message);
            Document doc = data.Application.ActiveUIDocument?.Document;
            if (save >= 0 && doc != null)
                doc.SaveAs(args[save + 1], new SaveAsOptions { OverwriteExistingFile = true });
            return result == Result.Failed ? 1 : 0;
        }
    }
}
