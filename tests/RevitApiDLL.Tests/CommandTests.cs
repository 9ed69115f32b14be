/*
 * Runs the plugin command end to end on the host's sample model and checks that closing the main
 * window at once is reported as a user cancel with the localized message. Execute does not return
 * while the window is open, so a Windows Forms timer watches for it and closes it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApiDLL;
using RevitApiDLL.Resources;
using Xunit;

public class CommandTests
{
    // Runs the command on the host example's model and closes the main window as soon as it shows.
    static Result RunClosedAtOnce(out string message)
    {
        // The sample model is found five directories above the test binaries' base directory.
        var model = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../host/sample.model");
        var data = new ExternalCommandData(new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(model));
        var command = new Command();
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        // Forms timer ticks come from the thread's message loop, so they can only arrive while the
        // command is pumping messages for its window. The timer is stopped before Close so a later
        // tick can't close the window twice.
        timer.Tick += (s, e) => { if (command.MainForm?.Visible == true) { timer.Stop(); command.MainForm.Close(); } };
        timer.Start();
        message = "";
        return command.Execute(data, ref message, new ElementSet());
    }

    [Fact]
    public void ClosingTheWindowAtOnceReportsTheUsersCancel()
    {
        // The cancel text comes back through the ref message parameter.
        Assert.Equal(Result.Cancelled, RunClosedAtOnce(out var message));
        Assert.Equal(strings.UserCancelMain, message);
    }
}
