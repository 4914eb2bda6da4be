using System;
using Serilog.Core;
using Serilog.Events;
using Resto.Front.Api;

namespace Plugin.Extension.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }
        
        public void Emit(LogEvent logEvent)
        {
            var renderedLogEvent = logEvent.RenderMessage(_formatProvider);

            // An Error or Fatal event with an exception must be matched before the plain Error branch, or
            // the exception would be dropped from the host log.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(renderedLogEvent, logEvent.Exception);
            }
            
            else if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(renderedLogEvent);
            }
            
            else if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(renderedLogEvent);
            }
            
            else
            {
                // Verbose, Debug and Warning are all logged as warnings.
                PluginContext.Log.Warn(renderedLogEvent);
            }
        }
    }
}
