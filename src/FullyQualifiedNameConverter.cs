/*
 * Gives the named pattern converter base the event's logger name as the dotted name it formats for
 * output.
 */
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class FullyQualifiedNameConverter : log4net.Layout.Pattern.NamedPatternConverter
    {
        public FullyQualifiedNameConverter()
        {
        }
        override protected string GetFullyQualifiedName(log4net.Core.LoggingEvent loggingEvent)
        {
            // Read straight from the event.
            return loggingEvent.LoggerName;
        }
    }
}
