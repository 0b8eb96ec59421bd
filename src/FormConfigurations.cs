using System.Collections.Generic;

namespace alleBex
{
    /// <summary>How the processing of an element ended.</summary>
    internal enum OptionLevel
    {
        Succeeded
    }

    /// <summary>The object that owns a document of the native side (<see cref="IDocument.Owner"/>).</summary>
    internal interface Stage
    {
    }

    /// <summary>Where a form was last shown, under its name: its place, its size and whether it was maximized.</summary>
    internal class UserFormConfigurationData
    {
        public string FormName { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Maximized { get; set; }
    }

    /// <summary>The stored places of every form, saved together in one file.</summary>
    internal class UserFormConfigurations : List<UserFormConfigurationData>
    {
    }
}
