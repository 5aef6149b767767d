/*
 * Checks the discount payment processor: its registration against a front whose licence refuses,
 * and the fixed answers it gives to host calls.
 */
using System;
using Plugin.ObneDex.App.Processors;
using Xunit;

namespace Tests
{
    public class PaymentTypeTests : HostTest
    {
        [Fact]
        public void Register_refused_by_the_licence_returns_no_subscription_and_logs_it()
        {
            // The front throws LicenseRestrictionException for every registration, so Register
            // gives null and logs the exception.
            Assert.Null(ObneDexDiscountPaymentProcessor.Register());

            // The front's Error writes the message, a line break and the exception's text, which
            // begins with its full type name followed by its message.
            Assert.Contains("[iiko log] ERROR: ObneDexDiscountPaymentProcessor was not registered." + Environment.NewLine +
                "Resto.Front.Api.Exceptions.LicenseRestrictionException: The plug-in's module has no licence for the payment system obnedex_discount.",
                Output.ToString());
        }

        [Fact]
        public void Host_calls_are_answered_as_written()
        {
            var processor = new ObneDexDiscountPaymentProcessor();

            Assert.True(processor.CanPaySilently(100m, Guid.NewGuid(), Guid.NewGuid(), null));
            Assert.False(processor.OnPreliminaryPaymentEditing(Front.CreateOrder(1), null, null, Front, null, null, null));
            // Null cashier, printer and other arguments are accepted, and Pay writes nothing to
            // the log or the screen.
            processor.Pay(100m, Front.CreateOrder(2), null, Guid.NewGuid(), null, null, Front, null, null, null);
            Assert.Empty(Output.ToString());
        }
    }
}
