using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class AlternateEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public AlternateEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // This one reads the event's level instead of its location information before the
            // display name is taken.
            writer.Write(loggingEvent.Level.DisplayName);
        }
    }
}
