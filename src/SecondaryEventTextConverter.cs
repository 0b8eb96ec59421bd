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
            // The location information matches the sibling converters, but its line number is
            // what is written.
            writer.Write(loggingEvent.LocationInformation.LineNumber);
        }
    }
}
