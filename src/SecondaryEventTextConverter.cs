using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class SecondaryEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public SecondaryEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // The extraction matches the sibling converters, but the extracted data goes through
            // ValueTransformerB before it is written.
            TextWriterHelper.Write(writer, ValueTransformerB.Transform(EventDataExtractor.Extract(loggingEvent)));
        }
    }
}
