using System.IO;
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Plugin.Extension
{
	/// <summary>
	/// Sink Serilog, который пишет каждое событие в лог iikoFront с его уровнем
	/// </summary>
	public sealed class IikoSink : ILogEventSink
	{
		/// <summary>
		/// "{Message:l}" renders string values without quotes and leaves out the level, time and
		/// exception, which are handled apart.
		/// </summary>
		private static readonly MessageTemplateTextFormatter Formatter = new MessageTemplateTextFormatter("{Message:l}");

		/// <inheritdoc/>
		public void Emit(LogEvent logEvent)
		{
			var writer = new StringWriter();
			Formatter.Format(logEvent, writer);
			var message = writer.ToString();
			switch (logEvent.Level)
			{
				case LogEventLevel.Verbose:
				case LogEventLevel.Debug:
					PluginContext.Log.Debug(message);
					break;
				case LogEventLevel.Information:
					PluginContext.Log.Info(message);
					break;
				case LogEventLevel.Warning:
					PluginContext.Log.Warn(message);
					break;
				// Error, Fatal and any other level go to Error with the event's exception, which
				// may be null. Lower levels drop the exception.
				default:
					PluginContext.Log.Error(message, logEvent.Exception);
					break;
			}
		}
	}

	/// <summary>
	/// Методы расширения настройки Serilog
	/// </summary>
	public static class IikoSinkExtensions
	{
		/// <summary>
		/// Добавляет запись событий в лог iikoFront
		/// </summary>
		public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration configuration)
		{
			return configuration.Sink(new IikoSink());
		}
	}
}
