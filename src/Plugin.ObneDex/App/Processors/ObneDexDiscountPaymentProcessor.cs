/*
 * Declares a payment type that the front may process silently but that does no work of its own.
 * Every payment, return and cancellation callback has an empty body, CanPaySilently always answers
 * true, and preliminary editing is always refused. Register hands a new instance to the front's
 * operation service and returns the subscription, which Plugin.Run pushes onto its subscription
 * stack. If registration fails, the error is logged and null is returned.
 */
using System;
using Plugin.ObneDex.App.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using Serilog;

namespace Plugin.ObneDex.App.Processors
{
    /// <summary>
    /// Кастомный платежный процессор
    /// </summary>
    internal class ObneDexDiscountPaymentProcessor : MarshalByRefObject, IPaymentProcessor
    {
        /// <inheritdoc/>
        public string PaymentSystemKey => "obnedex_discount";

        /// <inheritdoc/>
        public string PaymentSystemName => "obnedex discount";

        /// <inheritdoc/>
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoting object an unlimited lease, so the instance handed
            // to the front is not released while the front still holds it.
            return null;
        }

        /// <summary>
        /// Регистрация процессора
        /// </summary>
        /// <returns>Реализация интерфейса IDisposable</returns>
        public static IDisposable Register()
        {
            // This stays null if registration throws, so Plugin.Run can push null onto its stack.
            IDisposable subscription = null;
            try
            {
                // The false argument is passed unchanged to RegisterPaymentSystem.
                subscription = PluginContext.Operations.RegisterPaymentSystem(new ObneDexDiscountPaymentProcessor(), false);
                Log.Information("{ProcessorName} was registered.", nameof(ObneDexDiscountPaymentProcessor));
            }
            catch (LicenseRestrictionException exception)
            {
                // A license restriction is logged with a message naming the processor, and
                // registration is skipped.
                Log.Error(exception, "{ProcessorName} was not registered.", nameof(ObneDexDiscountPaymentProcessor));
            }
            catch (Exception exception)
            {
                // Any other failure is logged with only the exception text as the message
                // template.
                Log.Error(exception, exception.Message);
            }
            return subscription;
        }
        
        /// <inheritdoc/>
        public void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        { }

        /// <inheritdoc/>
        public void OnPaymentAdded(IOrder order, IPaymentItem paymentItem, IUser cashier,IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {}

        /// <inheritdoc/>
        public bool OnPreliminaryPaymentEditing(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            // Returning false refuses editing of a preliminary payment of this type.
            return false;
        }

        /// <inheritdoc/>
        public void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {}

        /// <inheritdoc/>
        public void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context)
        {}

        /// <inheritdoc/>
        public void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {}

        /// <inheritdoc/>
        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context)
        {
            // This is true for every sum and order, so the front may take the silent path, where
            // PaySilently does nothing.
            return true;
        }

        /// <inheritdoc/>
        public void Pay(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {}

        /// <inheritdoc/>
        public void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager)
        {}

        /// <inheritdoc/>
        public void PaySilently(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context)
        {}
    }
}
