using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class QuaternaryEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public QuaternaryEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // Only the part read differs from the other location-based converters, and the
            // writer gets the full location text.
            writer.Write(loggingEvent.LocationInformation.FullInfo);
        }
    }
}
