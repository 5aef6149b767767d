/*
 * Checks the plug-in's one-argument message extensions on the host's operation service: each kind
 * reaches the screen with its own timeout and the source ObneDex, blank or null text and a null
 * service show nothing, and a throwing service leads to an error in the log instead of an
 * exception.
 */
using System;
using Plugin.ObneDex;
using Plugin.ObneDex.App.Extensions;
using IOperationService = Resto.Front.Api.IOperationService;
using Xunit;

namespace Tests
{
    public class MessagesTests : HostTest
    {
        [Fact]
        public void Each_kind_is_shown_with_its_default_timeout_and_source()
        {
            PluginContext.Operations.AddErrorMessage("Card is blocked");
            PluginContext.Operations.AddNotificationMessage("Bonus added");
            PluginContext.Operations.AddWarningMessage("Link expires soon");

            var newLine = Environment.NewLine;
            // The timeout is printed as TimeSpan text: 8, 2 and 4 seconds for error, notification
            // and warning.
            Assert.Equal(
                $"[screen] Error from ObneDex for 00:00:08: Card is blocked{newLine}" +
                $"[screen] Notification from ObneDex for 00:00:02: Bonus added{newLine}" +
                $"[screen] Warning from ObneDex for 00:00:04: Link expires soon{newLine}",
                Output.ToString());
        }

        [Fact]
        public void Blank_text_or_no_service_shows_nothing()
        {
            // Text of only a space and null text both count as blank; the call after these runs
            // the extension on a null service.
            PluginContext.Operations.AddErrorMessage(" ");
            PluginContext.Operations.AddNotificationMessage(null);
            ((IOperationService)null).AddWarningMessage("Link expires soon");

            Assert.Empty(Output.ToString());
        }

        [Fact]
        public void Failure_to_show_is_logged_not_thrown()
        {
            BrokenOperations.AddWarningMessage("Link expires soon");

            // The logged line carries the message text and the message of the RemotingException
            // that BrokenProxy returns.
            Assert.Contains("[iiko log] ERROR: Failed to display message Link expires soon on screen due to error: The proxy is disconnected.", Output.ToString());
        }
    }
}
