using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class DirectEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public DirectEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // Unlike its siblings, this reads the thread name from the logging event itself, with no
            // location information step.
            writer.Write(loggingEvent.ThreadName);
        }
    }
}
