using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;

namespace Plugin.ObneDex.App.Extensions.Order
{
    /// <summary>
    /// Методы расширения заказов
    /// </summary>
    public static class OrderExtensions
    {
        /// <summary>
        /// Получает последню версию заказа из base по идентификатору
        /// </summary>
        /// <param name="order">заказ</param>
        /// <returns>заказ из базы</returns>
        public static IOrder GetCurrentVersion(this IOrder order)
        {
            // A null order is looked up with Guid.Empty instead of failing here; the result then
            // depends on GetOrderById.
            return PluginContext.Operations.GetOrderById(order?.Id ?? Guid.Empty);
        }
    }
}
