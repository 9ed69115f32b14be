/*
 * Checks that a FileLogger attached to a log channel writes only messages at or above its own
 * level, and nothing after it is disposed. The file is filled asynchronously, so the test polls
 * it.
 */
using System.IO;
using System.Threading;
using RevitApiDLL;
using Xunit;

public class LoggingTests
{
    [Fact]
    public void ChannelMessagesReachTheFileUpToTheListenersLevel()
    {
        var file = Path.GetTempFileName();
        var channel = Logger.GetChannel("LoggingTests", eLogLevel.Debug);
        var fileLogger = new FileLogger(file, channel) { Level = eLogLevel.Info };
        channel.Info("written to the file");
        channel.Debug("above the file's level");
        var text = "";
        // Polls up to 50 times, 100 ms apart (about five seconds), until the Info line shows up.
        for (var i = 0; i < 50 && !text.Contains("written"); i++) { Thread.Sleep(100); text = File.ReadAllText(file); }
        fileLogger.Dispose();
        channel.Warning("after dispose");
        // Gives any late write time to land, so the final read would catch a message that slipped
        // through after Dispose.
        Thread.Sleep(200);
        text = File.ReadAllText(file);
        Assert.Contains("| LoggingTests | written to the file", text);
        Assert.DoesNotContain("above the file's level", text);
        Assert.DoesNotContain("after dispose", text);
    }
}
