/*
 * Wraps the three screen-message calls of the operation service. Each wrapper fills in a default
 * display time, passes the plugin name as the source argument, silently skips a null service or a
 * blank message, and logs any exception instead of rethrowing it. The defaults grow with severity:
 * two seconds for notifications, four for warnings and eight for errors.
 */
using System;
using Resto.Front.Api;
using Serilog;

namespace Plugin.ObneDex.App.Extensions
{
    /// <summary>
    /// Методы расширения <see cref="IOperationService"/>
    /// </summary>
    public static class OperationServiceExtensions
    {
        /// <summary>
        /// Выводит уведомление об ошибке на экран
        /// </summary>
        /// <param name="operationService"><see cref="IOperationService"/></param>
        /// <param name="message">Текст сообщения</param>
        /// <param name="timeout">Таймаут ожидания</param>
        public static void AddErrorMessage(this IOperationService operationService, string message, TimeSpan? timeout = null)
        {
            // Everything runs inside try, so a failure to show a message never reaches the caller
            // and is only logged through Serilog.
            try
            {
                // An explicit timeout overrides the default; for example, passing
                // TimeSpan.FromSeconds(3) shows the error for three seconds instead of eight.
                timeout = timeout ?? TimeSpan.FromSeconds(8);
                if (operationService == null)
                    return;
                // Whitespace-only text such as "  " counts as blank, so nothing is shown and
                // nothing is logged.
                if (string.IsNullOrWhiteSpace(message))
                    return;
                // nameof(ObneDex) yields the literal "ObneDex", which is passed as the message
                // source name.
                operationService.AddErrorMessage(message, nameof(ObneDex), timeout);
            }
            catch (Exception exception)
            {
                // The failed message text is logged together with the exception so the lost notice
                // can still be found in the log.
                Log.Error(exception, "Failed to display message {Message} on screen due to error: {ErrorMessage}", message, exception.Message);
            }
        }
        
        /// <summary>
        /// Выводит на экран информационное уведомление
        /// </summary>
        /// <param name="operationService"><see cref="IOperationService"/></param>
        /// <param name="message">Текст сообщения</param>
        /// <param name="timeout">Таймаут ожидания</param>
        public static void AddNotificationMessage(this IOperationService operationService, string message, TimeSpan? timeout = null)
        {
            try
            {
                // Notifications default to two seconds, the shortest of the three.
                timeout = timeout ?? TimeSpan.FromSeconds(2);
                if (operationService == null)
                    return;
                if (string.IsNullOrWhiteSpace(message))
                    return;
                operationService.AddNotificationMessage(message, nameof(ObneDex), timeout);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Failed to display message {Message} on screen due to error: {ErrorMessage}", message, exception.Message);
            }
        }
        
        /// <summary>
        /// Выводит на экран предупреждение
        /// </summary>
        /// <param name="operationService"><see cref="IOperationService"/></param>
        /// <param name="message">Текст сообщения</param>
        /// <param name="timeout">Таймаут ожидания</param>
        public static void AddWarningMessage(this IOperationService operationService, string message, TimeSpan? timeout = null)
        {
            try
            {
                // Warnings default to four seconds, between notifications and errors.
                timeout = timeout ?? TimeSpan.FromSeconds(4);
                if (operationService == null)
                    return;
                if (string.IsNullOrWhiteSpace(message))
                    return;
                operationService.AddWarningMessage(message, nameof(ObneDex), timeout);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Failed to display message {Message} on screen due to error: {ErrorMessage}", message, exception.Message);
            }
        }
    }
}
