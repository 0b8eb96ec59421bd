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
            // Extraction runs first and feeds the transform, so only the transformed text reaches
            // the writer.
            TextWriterHelper.Write(writer, InstanceHolder684.Transform(EventDataExtractor.Extract(loggingEvent)));
        }
    }
}
