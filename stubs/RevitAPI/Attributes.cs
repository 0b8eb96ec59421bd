// Stand-in for the host's API (Autodesk.Revit.Attributes): the attributes that external commands carry; and a type
// of each of the other namespaces that the add-in's using lines name (Electrical, Architecture, Events, UI.Events).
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

    /// <summary>The sizes of one conduit standard.</summary>
    public class ConduitSizes : System.Collections.Generic.IEnumerable<ConduitSize>
    {
        private readonly System.Collections.Generic.List<ConduitSize> sizes = new System.Collections.Generic.List<ConduitSize>();

        public System.Collections.Generic.IEnumerator<ConduitSize> GetEnumerator() => sizes.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room; present so that the namespace resolves for the add-in's using lines.</summary>
    public class Room : Autodesk.Revit.DB.Element
    {
    }
}

namespace Autodesk.Revit.DB.Events
{
    /// <summary>Arguments of the host's document-changed event; present so that the namespace resolves for the add-in's using lines.</summary>
    public class DocumentChangedEventArgs : EventArgs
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
