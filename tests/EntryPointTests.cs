using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

// The host context, Serilog's Log and the Sentry SDK are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class EntryPointTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh log and terminal
        /// id.
        /// </summary>
        private readonly StringWriter terminalLog = new StringWriter();
        private readonly Guid terminalId = Guid.NewGuid();

        public EntryPointTests()
        {
            PluginContext.Log = new PluginLog(terminalLog);
            PluginContext.Operations = new HostOperations(new Terminal(terminalId, "Bar 1"),
                new Restaurant("Pizzeria", "D-42"));
        }

        /// <summary>
        /// Every entry ends with a newline, so the last element is always an empty string.
        /// </summary>
        private string[] Lines => terminalLog.ToString().Split(Environment.NewLine);

        [Fact]
        public void StartWritesStartWarning()
        {
            using (new EntryPoint())
            {
                Assert.Contains("WARN Start project:\"iiko-sailplay\", version:\"10.10.7\", env:\"dev\"", Lines);
            }
        }

        [Fact]
        public void StartWithoutHostTerminalLogsErrorAndStillLoads()
        {
            // Runs after the constructor. The test expects the missing host to be logged as the
            // very first line, and creating the EntryPoint not to throw.
            PluginContext.Operations = null;

            using (new EntryPoint())
            {
                Assert.StartsWith("ERROR Object reference not set", terminalLog.ToString());
            }
        }

        [Fact]
        public void StopWritesPluginStoppedLastAndClosesLogger()
        {
            new EntryPoint().Dispose();
            // Written after disposal, so it must not reach the terminal log.
            Log.Warning("after stop");

            Assert.Equal(new[] { "INFO Plugin stopped.", "" }, Lines.TakeLast(2));
        }

        [Fact]
        public void TerminalLogMapsLevels()
        {
            using (new EntryPoint())
            {
                var exception = new InvalidOperationException("broken");
                // The template renders as "failed 7", and the exception follows after a space.
                Log.Error(exception, "failed {Id}", 7);
                Log.Error("failed");
                Log.Information("info");
                Log.Warning("warning");
                // Fatal is expected as ERROR, since the terminal log has no fatal level.
                Log.Fatal(exception, "fatal");
                Log.Warning(exception, "warning");

                // Skip(1) passes over the start warning.
                Assert.Equal(new[]
                {
                    $"ERROR failed 7 {exception}",
                    "ERROR failed",
                    "INFO info",
                    "WARN warning",
                    $"ERROR fatal {exception}",
                    $"WARN warning {exception}",
                }, Lines.Skip(1).Take(6));
            }
        }

        [Fact]
        public void SentryGetsErrorWithTagsAndBreadcrumbs()
        {
            var events = new List<SentryEvent>();
            using (new EntryPoint())
            {
                // Returning null drops the event before it is sent, while the list keeps it for
                // the asserts.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(sentryEvent =>
                {
                    events.Add(sentryEvent);
                    return null;
                }));
                var exception = new InvalidOperationException("broken");
                // Information should become only a breadcrumb, so exactly one event is expected.
                Log.Information("before");
                Log.Error(exception, "failed");

                var report = Assert.Single(events);
                Assert.Equal(SentryLevel.Error, report.Level);
                Assert.Same(exception, report.Exception);
                Assert.Equal("failed", report.Message.Message);
                Assert.Equal("10.10.7", report.Release);
                Assert.Equal("dev", report.Environment);
                Assert.Equal(new Dictionary<string, string>
                {
                    ["ProjectName"] = "iiko-sailplay",
                    ["SourceName"] = "plugin",
                    ["ReleaseVersion"] = "10.10.7",
                    ["ReleaseType"] = "dev",
                    ["TerminalId"] = terminalId.ToString(),
                    ["TerminalName"] = "Bar 1",
                    ["RestaurantName"] = "Pizzeria",
                    ["DepartmentCode"] = "D-42",
                }, report.Tags);
                Assert.Contains(report.Breadcrumbs, crumb => crumb.Message == "before");
            }
        }
    }
}
