/*
 * Checks the plugin host's start and stop through members inherited from HostTest: start must
 * write iiko log and sentry lines and start the view session, while disposing the entry point must
 * end it.
 */
using System;
using Awesome.Iiko.ViewSession;
using Xunit;

namespace Tests
{
    public class StartStopTests : HostTest
    {
        [Fact]
        public void Start_logs_to_iiko_and_tags_sentry_events_with_the_host()
        {
            Assert.Contains("[iiko log] INFO: Starting...", StartOutput);
            Assert.Contains("[iiko log] WARN: Start project:%plugin_project_name%, version:0.3.2.3, env:dev", StartOutput);
            Assert.Contains("[sentry] Warning: Start project:", StartOutput);
            // The trailing bracket requires these host fields to close the tagged text.
            Assert.Contains($"TerminalId={TerminalId}, TerminalName=Cash desk 1, RestaurantName=Cafe, DepartmentCode=D-042]", StartOutput);
            Assert.True(ViewSession.IsStarted);
        }

        [Fact]
        public void Stop_ends_the_view_session_and_logs_no_error()
        {
            EntryPoint.Dispose();

            var newLine = Environment.NewLine;
            // Exact equality means any other line written to Output after start, such as an error,
            // fails the test.
            Assert.Equal($"[iiko log] INFO: Stoping...{newLine}[iiko log] INFO: Plugin stopped.{newLine}", Output.ToString());
            Assert.False(ViewSession.IsStarted);
        }
    }
}
