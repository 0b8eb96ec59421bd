// The obfuscator's helpers of the log's layout converters: each stands for one call or property access.
using System.IO;
using log4net.Core;

namespace alleBex
{
    internal static class TextWriterHelper
    {
        internal static void Write(TextWriter writer, string text) => writer.Write(text);
    }

    internal static class EventWriterHelper
    {
        internal static void Write(LoggingEvent loggingEvent, TextWriter writer) => loggingEvent.WriteRenderedMessage(writer);
    }

    internal static class EventDataExtractor
    {
        internal static LocationInfo Extract(LoggingEvent loggingEvent) => loggingEvent.LocationInformation;
    }

    internal static class EventPropertyExtractor
    {
        internal static Level Extract(LoggingEvent loggingEvent) => loggingEvent.Level;
    }

    /// <summary>The level's name.</summary>
    internal static class Fern
    {
        internal static string Transform(Level level) => level.DisplayName;
    }

    /// <summary>The file of the call that logged.</summary>
    internal static class InstanceHolder684
    {
        internal static string Transform(LocationInfo location) => location.FileName;
    }

    /// <summary>The line of the call that logged.</summary>
    internal static class ValueTransformerB
    {
        internal static string Transform(LocationInfo location) => location.LineNumber;
    }

    /// <summary>The method that logged.</summary>
    internal static class SingletonHolder63
    {
        internal static string Transform(LocationInfo location) => location.MethodName;
    }

    /// <summary>The class, method, file and line of the call that logged.</summary>
    internal static class ValueTransformerE
    {
        internal static string Transform(LocationInfo location) => location.FullInfo;
    }

    /// <summary>The thread that logged.</summary>
    internal static class InstanceHolder158
    {
        internal static string Transform(LoggingEvent loggingEvent) => loggingEvent.ThreadName;
    }

    internal static class SelfHolder0882
    {
        internal static string GetFullyQualifiedName(LoggingEvent loggingEvent) => loggingEvent.LoggerName;
    }
}
