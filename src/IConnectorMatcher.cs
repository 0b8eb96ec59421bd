/*
 * Defines a contract for checking whether two element connections could join and whether two Revit
 * connectors already are, and declares a nine-member enum.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    interface IConnectorMatcher
    {
        bool CanConnect(ElementConnection first, ElementConnection second);
        bool AreConnected(Connector first, Connector second);
        ConnectorCompatibilityRule Connectors { get; }
    }
    internal enum ValueKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5,
        Value6,
        Value7,
        Value8
    }
}
