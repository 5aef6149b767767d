// Stand-in for Sentry.Serilog (no registry serves it). Sentry, the error-reporting service, can't be reached here,
// so the sink reports each event at or above MinimumEventLevel as one line on standard output,
// with its level, its message and the DefaultTags.
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry
{
    public enum StackTraceMode { Original, Enhanced }
}

namespace Sentry.Serilog
{
    public class SentrySerilogOptions
    {
        public string Dsn { get; set; }
        public bool SendDefaultPii { get; set; }
        public StackTraceMode StackTraceMode { get; set; }
        public int MaxBreadcrumbs { get; set; }
        public string Environment { get; set; }
        public string Release { get; set; }
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
        public IDictionary<string, string> DefaultTags { get; } = new Dictionary<string, string>();
    }

    internal sealed class SentrySink : ILogEventSink
    {
        private readonly SentrySerilogOptions options;

        public SentrySink(SentrySerilogOptions options) { this.options = options; }

        public void Emit(LogEvent logEvent)
        {
            // Only MinimumEventLevel and DefaultTags are used here. The real sink sends to Sentry
            // per Dsn and also keeps breadcrumbs.
            if (logEvent.Level < options.MinimumEventLevel)
                return;
            var tags = string.Join(", ", options.DefaultTags.Select(tag => $"{tag.Key}={tag.Value}"));
            Console.WriteLine($"[sentry] {logEvent.Level}: {logEvent.RenderMessage()} [{tags}]");
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<global::Sentry.Serilog.SentrySerilogOptions> configure)
        {
            var options = new global::Sentry.Serilog.SentrySerilogOptions();
            configure(options);
            return configuration.Sink(new global::Sentry.Serilog.SentrySink(options));
        }
    }
}
