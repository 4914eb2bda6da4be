/*
 * Runs the plugin's EntryPoint against a fake host and checks what reaches the host log and
 * Sentry. The constructor puts a HostLog and Host into the static PluginContext before each test
 * builds an EntryPoint. PluginContext, SentrySdk and Serilog's static Log are shared by the whole
 * process, so parallel tests are turned off.
 */
using System;
using System.Collections.Generic;
using Plugin;
using Plugin.Extension;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    private readonly HostLog _log = new HostLog();
    private readonly Host _host = new Host();

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with an empty HostLog and a
    /// working Host.
    /// </summary>
    public PluginTests()
    {
        PluginContext.Log = _log;
        PluginContext.Operations = _host;
    }

    [Fact]
    public void StartReachesHostLogAndSentryAndStopClosesBoth()
    {
        var plugin = new EntryPoint();
        Assert.Contains("Warn Start project:\"iiko-ixtano\", version:\"0.5.9\", env:\"official\"", _log.Lines);
        // The Sentry event id is non-empty only if starting the plugin already captured an event.
        Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);

        IReadOnlyDictionary<string, string> tags = null;
        // The processor stores the tags of the next captured event, so the warning below shows
        // which host tags the start code put on the Sentry scope.
        SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e => { tags = e.Tags; return e; }));
        Log.Warning("after start");
        Assert.Equal("T1", tags["TerminalName"]);
        Assert.Equal("D1", tags["DepartmentCode"]);

        plugin.Dispose();
        Assert.Equal("Info Plugin stopped.", _log.Lines[^1]);
        // Disposing the plugin is expected to close the Sentry SDK as well as write the stop line.
        Assert.False(SentrySdk.IsEnabled);
    }

    [Fact]
    public void StartFailureGoesToHostLogAndStopStillRuns()
    {
        // Broken makes GetHostTerminal throw, and the test expects that exception to be logged
        // through the two-argument Error call.
        _host.Broken = true;
        var plugin = new EntryPoint();
        Assert.Contains("Error no terminal: InvalidOperationException", _log.Lines);
        plugin.Dispose();
        Assert.Equal("Info Plugin stopped.", _log.Lines[^1]);
    }

    [Fact]
    public void IikoSinkMapsLevelsToHostLogCalls()
    {
        // Disposing the logger flushes it before the assertions. The Fatal call with an exception
        // is expected to become "Error fatal 1: InvalidOperationException", with {N} rendered as
        // 1.
        using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
        {
            logger.Fatal(new InvalidOperationException("boom"), "fatal {N}", 1);
            logger.Error("error");
            logger.Information("info");
            logger.Warning("warning");
        }
        Assert.Equal(new[] { "Error fatal 1: InvalidOperationException", "Error error", "Info info", "Warn warning" }, _log.Lines);
    }

    private sealed class HostLog : ILog
    {
        public readonly List<string> Lines = new List<string>();
        public void Info(string message) => Lines.Add("Info " + message);
        public void Warn(string message) => Lines.Add("Warn " + message);
        public void Error(string message) => Lines.Add("Error " + message);
        /// <summary>
        /// Only the exception type name is stored, so the expected lines do not depend on stack
        /// traces.
        /// </summary>
        public void Error(string message, Exception exception) => Lines.Add($"Error {message}: {exception.GetType().Name}");
    }

    private sealed class Host : IOperationService, ITerminal, IRestaurant
    {
        public bool Broken;
        public ITerminal GetHostTerminal() => Broken ? throw new InvalidOperationException("no terminal") : this;
        public IRestaurant GetHostRestaurant() => this;
        public Guid Id => Guid.Empty;
        string ITerminal.Name => "T1";
        string IRestaurant.Name => "R1";
        public string DepartmentCode => "D1";
    }
}
