/*
 * Pattern layout converter that writes the method name from each logging event's location
 * information.
 */
using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class TertiaryEventTextConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public TertiaryEventTextConverter()
        {
        }
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // Only the method name from the location information reaches the writer.
            writer.Write(loggingEvent.LocationInformation.MethodName);
        }
    }
}
