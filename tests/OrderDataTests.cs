/*
 * Checks reading and writing order external data through the plug-in's extensions against the
 * in-memory front, which keeps one string per key per order and refuses an outside edit of the
 * order open on screen.
 */
using Plugin.ObneDex.App.Extensions.Order;
using Resto.Front.Api.Data.Orders;
using Xunit;

namespace Tests
{
    public class OrderDataTests : HostTest
    {
        [Fact]
        public void Data_is_stored_in_the_order_and_read_back()
        {
            var order = Front.CreateOrder(7);

            Assert.Same(order, order.TrySetExternalData("bonus", 150.5m));

            // The value is stored as JSON under a data property, so 150.5m becomes the text
            // {"data":150.5}, and reading it back gives the decimal again.
            Assert.Equal("{\"data\":150.5}", Front.TryGetOrderExternalDataByKey(order, "bonus"));
            Assert.Equal(150.5m, order.GetExternalData<decimal>("bonus"));
        }

        [Fact]
        public void Absent_key_reads_the_default_and_no_order_is_left_alone()
        {
            Assert.Null(Front.CreateOrder(8).GetExternalData<string>("link"));
            // Setting data on a null order gives null rather than throwing.
            Assert.Null(((IOrder)null).TrySetExternalData("link", "value"));
        }

        [Fact]
        public void Order_open_on_screen_is_written_through_the_current_order_after_the_retries()
        {
            var order = Front.CreateOrder(9);
            // With the order open, the front's SubmitChanges throws EntityAlreadyInUseException;
            // only an edit through TryEditCurrentOrder gets past it.
            Front.OpenOrder = order;

            order.TrySetExternalData("link", "https://loyalty.example/card");

            Assert.Equal("https://loyalty.example/card", order.GetExternalData<string>("link"));
            // The fifth attempt shows in the log before the write goes through the current order.
            Assert.Contains("Attempt number 5.", Output.ToString());
        }

        [Fact]
        public void Remoting_failure_of_the_given_service_is_retried_with_the_plugin_operations()
        {
            var order = Front.CreateOrder(10);

            // BrokenOperations throws RemotingException on every call, so reading back 3 shows the
            // write went through another service.
            order.TrySetExternalData("count", 3, BrokenOperations);

            Assert.Equal(3, order.GetExternalData<int>("count"));
        }
    }
}
