using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        /// <summary>
        /// Maps Serilog levels onto the terminal log, which has only Error, Info and Warn: Fatal goes
        /// to Error, and below Error an exception is written after the message.
        /// </summary>
        public void Emit(LogEvent logEvent)
        {
            var renderMessage = logEvent.Level < LogEventLevel.Error && logEvent.Exception != null
                ? $"{logEvent.RenderMessage(_formatProvider)} {logEvent.Exception}"
                : logEvent.RenderMessage(_formatProvider);
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                Resto.Front.Api.PluginContext.Log.Error(renderMessage, logEvent.Exception);
            }
            else if (logEvent.Level >= LogEventLevel.Error)
            {
                Resto.Front.Api.PluginContext.Log.Error(renderMessage);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                Resto.Front.Api.PluginContext.Log.Info(renderMessage);
            }
            else
            {
                Resto.Front.Api.PluginContext.Log.Warn(renderMessage);
            }
        }
    }
}
