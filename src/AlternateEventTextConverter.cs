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
            // This one reads through EventPropertyExtractor instead of EventDataExtractor before
            // the transform is applied.
            TextWriterHelper.Write(writer, Fern.Transform(EventPropertyExtractor.Extract(loggingEvent)));
        }
    }
}
