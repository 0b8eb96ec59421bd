// The obfuscator's helpers of the connector commands: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    internal static class InstanceHolder213
    {
        internal static TransactionStatus Invoke(Transaction transaction) => transaction.RollBack();
    }

    internal static class Holder1292
    {
        internal static bool Invoke(Element element) => element.Pinned;
    }

    internal static class CategoryFilter
    {
        internal static bool Invoke(HashSet<BuiltInCategory> categories, BuiltInCategory category) => categories.Contains(category);
    }

    internal static class InstanceHolder0265
    {
        internal static bool Invoke(Connector connector) => connector.IsConnected;
    }

    internal static class InstanceHolder11411
    {
        internal static ICollection<ElementId> Invoke(Selection selection) => selection.GetElementIds();
    }

    internal static class InstanceHolder051
    {
        internal static Document Invoke(UIDocument document) => ServiceHolder051.GetDocument(document);
    }

    internal static class Anchor108
    {
        internal static UIDocument Invoke(UIApplication application) => ActiveDocumentAccessor.GetUiDocument(application);
    }

    internal static class ConstantGroup101
    {
        internal static UIApplication Invoke(ExternalCommandData commandData) => AvatarCards.GetApplication(commandData);
    }

    internal static class StringChecker
    {
        internal static bool Call(string text) => ComboSelectionReader.IsNullOrEmpty(text);
    }

    internal static class TransactionStarter
    {
        internal static TransactionStatus Invoke(Transaction transaction) => TransactionRunner.Start(transaction);
    }

    internal static class DefaultHolder06
    {
        internal static NotImplementedException CreateException() => new NotImplementedException();
    }
}

namespace alleBex
{
    internal static class ElementArrayHolder
    {
        internal static Element[] DefaultElements => null;
    }

    internal static class SensorConnectorCheck
    {
        internal static bool Invoke(ElectricalUtilties utilities) => utilities.SensorConnector != null;
    }

    internal static class PanelConnectorCheck
    {
        internal static bool Invoke(ElectricalUtilties utilities) => utilities.PanelConnector != null;
    }

    internal static class SingletonHolder003
    {
        internal static void Invoke(ElectricalUtilties utilities, Connector connector) => utilities.SensorConnector = connector;
    }

    internal static class StaticHolder78
    {
        internal static void Invoke(ElectricalUtilties utilities, Connector connector) => utilities.PanelConnector = connector;
    }

    internal static class SingletonHolder1075
    {
        internal static Element Invoke(Connector connector) => connector.Owner;
    }

    internal static class ExceptionFormatter
    {
        internal static string Invoke(Exception exception) => ExceptionMessageReader.Invoke(exception);
    }

    internal static class Element2Connector
    {
        internal static Connector Invoke(Element2 element) => element.Connector;
    }

    internal static class NutmegHolder
    {
        internal static int Invoke(Connector connector) => connector.Id;
    }

    internal static class ConnectorHolder
    {
        internal static Connector CurrentConnector => null;
    }

    internal static class DocumentElementLookup
    {
        internal static Element Invoke(Document document, Reference reference) => document.GetElement(reference);
    }

    internal static class FilterCallbackBinder
    {
        internal static void Invoke(ElementPredicateFilter filter, Func<Reference, XYZ, bool> callback) => filter.ReferenceFilter = callback;
    }

    internal static class StaticHolder1072
    {
        internal static void Invoke(Selection selection, ElementId[] ids) => selection.SetElementIds(ids);
    }

    internal static class SelfInstanceHolder117
    {
        internal static Selection Invoke(UIDocument document) => Holder50.Invoke(document);
    }

    internal static class ViewHolder
    {
        internal static View DefaultView => null;
    }
}
