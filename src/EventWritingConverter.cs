/*
 * Pattern layout converter that puts each logging event's rendered message into the layout output.
 */
using System;
using System.IO;
using log4net.Util;
using log4net.Layout.Pattern;
using log4net.Layout;
using log4net;
namespace alleBex
{
    internal sealed class EventWritingConverter : log4net.Layout.Pattern.PatternLayoutConverter
    {
        public EventWritingConverter()
        {
        }
        /// <summary>
        /// The event writes its own rendered message, so no string is built here first.
        /// </summary>
        override protected void Convert(System.IO.TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // The event writes its rendered message straight to the writer.
            loggingEvent.WriteRenderedMessage(writer);
        }
    }
}
