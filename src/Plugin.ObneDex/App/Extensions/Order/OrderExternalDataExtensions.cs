/*
 * Stores and reads typed values in an order's external data, wrapping each value as JSON in an
 * object with a single "data" property. A write re-reads the current order, opens an edit session
 * and submits it. If the order is locked by another editor, the write is retried five times with
 * no delay and then falls back to the order currently open in the editor. A read returns the
 * unwrapped value, or the type's default when the key is absent.
 */
using System;
using System.Runtime.Remoting;
using Plugin.ObneDex.App.Models;
using Polly;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;
using Serilog;

namespace Plugin.ObneDex.App.Extensions.Order
{
    /// <summary>
    /// Методы расширения заказов для сохранения данных в ExternalData
    /// </summary>
    public static class OrderExternalDataExtensions
    {
        /// <summary>
        /// Устанавливает данные в заказ
        /// </summary>
        /// <param name="order">заказ</param>
        /// <param name="key">ключ</param>
        /// <param name="data">данные</param>
        /// <param name="operationService"></param>
        /// <typeparam name="T">тип данных</typeparam>
        public static IOrder TrySetExternalData<T>(this IOrder order, string key, T data, IOperationService operationService = null)
        {
            // A null order is returned unchanged without calling the API.
            if (order == null)
                return order;

            OrderExternalData<T> externalData = null;
            // This allows six attempts in total, the first plus five immediate retries, and each
            // retry is logged with its attempt number.
            var policyRetry = Policy.Handle<EntityAlreadyInUseException>()
                .WaitAndRetry(5, item => TimeSpan.FromSeconds(0), (exception, timeSpan, retryNumber, context) =>
                {
                    Log.Information("Set external data failed. ErrorType={ErrorType}. ErrorMessage={ErrorMessage}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}.",
                        exception.GetType(),
                        exception.Message,
                        timeSpan,
                        retryNumber);
                });
            try
            {
                // The caller's service is tried first; a null service becomes
                // PluginContext.Operations inside SetExternalData.
                policyRetry.Execute(() => externalData = order.SetExternalData(key, data, operationService));
            }
            catch (RemotingException)
            {
                // Обход бага с вылетом RemotingException
                try
                {
                    // The second pass uses the global operation service instead of the one passed
                    // in, with the same retry policy.
                    policyRetry.Execute(() => externalData = order.SetExternalData(key, data, PluginContext.Operations));
                }
                catch (EntityAlreadyInUseException)
                {
                    //Что-то пошло не так, пробуем в TryEditCurrentOrder установить данные
                    TrySetExternalDataInCurrenOrder();
                }

                // Returns the same order instance, not the version re-read inside SetExternalData,
                // so callers needing fresh state must call GetCurrentVersion themselves.
                return order;
            }
            catch (EntityAlreadyInUseException)
            {
                //Что-то пошло не так, пробуем в TryEditCurrentOrder установить данные
                TrySetExternalDataInCurrenOrder();
                return order;
            }
            catch (Exception exception)
            {
                // Any other failure is logged with whatever data was built so far, which is null
                // if SetExternalData threw before creating it, and then rethrown.
                Log.Error(exception, "External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, exception.Message);
                throw;
            }
            return order;

            // This local function captures order, key, data and externalData from the enclosing
            // call and passes the editor's operation service (Item2) to SetExternalData.
            void TrySetExternalDataInCurrenOrder()
            {
                try
                {
                    PluginContext.Operations.TryEditCurrentOrder((arg) =>
                    {
                        externalData = order.SetExternalData(key, data, arg.Item2);
                    });
                }
                catch (NotSupportedException exception)
                {
                    // NotSupportedException is logged at information level and swallowed, so the
                    // caller still gets the order back.
                    Log.Information("External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, exception.Message);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, exception.Message);
                    throw;
                }
            }
        }

        private static OrderExternalData<T> SetExternalData<T>(this IOrder order, string key, T data, IOperationService operationService = null)
        {
            if (order == null)
                return null;
            operationService = operationService ?? PluginContext.Operations;
            // Re-reads the order by id so the edit applies to its latest revision.
            order = order.GetCurrentVersion();
            var externalData = new OrderExternalData<T> { Data = data };
            // For example, data 5 is serialized in compact form as {"data":5}.
            string stringData = externalData.ToJson(Newtonsoft.Json.Formatting.None);
            var editSession = operationService.CreateEditSession();
            // The change is only staged in the session and reaches the order when SubmitChanges
            // runs on the next line.
            editSession.AddOrderExternalData(key, stringData, true, order);
            editSession.SubmitChanges(operationService);
            Log.Information("Set external data to order {OrderNum}:{OrderId} key:{Key} data:{@Data}", order.Number, order.Id, key, externalData);
            return externalData;
        }

        /// <summary>
        /// Получает данные из заказа
        /// </summary>
        /// <param name="order">заказ</param>
        /// <param name="key">ключ</param>
        /// <typeparam name="T">тип данных, который позволяет преобразовать JSON-конвертер. Обычно это string, decimal, int, double</typeparam>
        /// <returns>данные</returns>
        public static T GetExternalData<T>(this IOrder order, string key)
        {
            // A missing key becomes "{}", which deserializes to a wrapper whose Data is
            // default(T), for example 0 for int or null for string.
            var stringData = PluginContext.Operations.TryGetOrderExternalDataByKey(order, key) ?? "{}";
            return stringData.FromJson<OrderExternalData<T>>().Data;
        }
    }
}
