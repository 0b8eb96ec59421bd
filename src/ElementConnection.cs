using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>An element with the connector by which it is connected.</summary>
    internal sealed class ElementConnection
    {
        internal ElementConnection(Element element, Connector connector)
        {
            Element = element;
            Connector = connector;
        }

        internal Element Element { get; }

        internal Connector Connector { get; }
    }
}
