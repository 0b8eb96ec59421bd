using System;
using System.IO;

namespace alleBex
{
    /// <summary>What the commands know of the product they belong to.</summary>
    internal class CommandContext
    {
        /// <summary>The name of the product: the add-in's assembly name.</summary>
        internal string ProductName => typeof(CommandContext).Assembly.GetName().Name;

        /// <summary>The folder of the user's own files of the product.</summary>
        internal string UserFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductName);
    }
}
