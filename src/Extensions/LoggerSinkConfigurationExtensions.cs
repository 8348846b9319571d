/*
 * Adds WriteTo.IikoSink() to Serilog configuration, registering a sink that forwards events to the
 * terminal log with a Verbose minimum, so only the logger's own minimum level filters them.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, 
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(
                new IikoSink(formatProvider),
                LogEventLevel.Verbose);
        }
    }
}
