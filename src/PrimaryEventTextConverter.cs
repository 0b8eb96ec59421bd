using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class PrimaryEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public PrimaryEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // The location information is read first, and only its file name reaches the writer.
            writer.Write(loggingEvent.LocationInformation.FileName);
        }
    }
}
