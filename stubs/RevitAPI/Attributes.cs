// Stand-in for the host's API (Autodesk.Revit.Attributes): the attributes that external commands carry.
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>How the host opens transactions around a command.</summary>
    public enum TransactionMode
    {
        Automatic,
        Manual,
        ReadOnly
    }

    /// <summary>When the host regenerates the model after a command.</summary>
    public enum RegenerationOption
    {
        Automatic,
        Manual
    }

    /// <summary>The transaction mode of an external command.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }

        public TransactionMode Mode { get; }
    }

    /// <summary>The regeneration option of an external command.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }

        public RegenerationOption Option { get; }
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>A conduit size; present so that the namespace resolves for the add-in's using lines.</summary>
    public class ConduitSize
    {
    }
}

namespace Autodesk.Revit.UI.Events
{
    /// <summary>Arguments of the host's closing event; present so that the namespace resolves for the add-in's using lines.</summary>
    public class ApplicationClosingEventArgs : EventArgs
    {
    }
}
