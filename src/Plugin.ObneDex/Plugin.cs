using System;
using System.Collections.Generic;
using Plugin.ObneDex.App.Processors;
using Serilog;

namespace Plugin.ObneDex
{
    /// <summary>
    /// Класс плагина
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// Метод запускается сразу после загрузки плагина
        /// </summary>
        /// <param name="subscriptions">Подписчики</param>
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("Starting...");
            // Register returns null when registration failed, so the stack may hold a null entry.
            subscriptions.Push(ObneDexDiscountPaymentProcessor.Register());
        }

        /// <summary>
        /// Метод запускается при выключении плагина
        /// </summary>
        public static void Stop()
        {
            Log.Information("Stoping...");
        }
    }
}
