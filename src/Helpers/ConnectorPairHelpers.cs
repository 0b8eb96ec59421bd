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
