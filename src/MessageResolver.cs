using System.Collections.Concurrent;

namespace alleBex
{
    /// <summary>The messages that the add-in keeps for the user, by key, until they are taken.</summary>
    internal static class MessageResolver
    {
        internal static readonly ConcurrentDictionary<string, string> Messages = new ConcurrentDictionary<string, string>();

        /// <summary>Takes the messages kept under <paramref name="key"/> out of the store; false when there were none.</summary>
        internal static bool TryGet(string key, out string message) => Messages.TryRemove(key, out message);

        /// <summary>The message kept under <paramref name="key"/>, or the key itself when none is.</summary>
        internal static string Resolve(string key) => Messages.TryGetValue(key, out string message) ? message : key;
    }

    /// <summary>The add-in's warning messages, kept in <see cref="MessageResolver"/> under <see cref="Key"/>.</summary>
    internal sealed class WarningMessages
    {
        /// <summary>The key of the warning messages.</summary>
        internal static string Key => nameof(WarningMessages);

        /// <summary>The warning messages as the add-in shows them.</summary>
        internal static WarningMessages Shown { get; } = new WarningMessages();

        /// <summary>The messages as last read; null when there are none.</summary>
        internal string Text { get; private set; }

        /// <summary>Reads the messages again.</summary>
        internal void Refresh() => Text = MessageResolver.Messages.TryGetValue(Key, out string text) ? text : null;
    }
}
