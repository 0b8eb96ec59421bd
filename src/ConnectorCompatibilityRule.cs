/*
 * Base for rules that judge whether two Revit connectors are compatible, either on their own or
 * within a given document.
 */
namespace alleBex
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;

    internal abstract class ConnectorCompatibilityRule
    {
        internal abstract HashSet<BuiltInCategory> AllowedCategories { get; }
        internal abstract bool AreCompatible(
            Connector first, Connector second);
        internal virtual bool IsCompatibleByDefault(
            Connector first, Connector second)
        {
            // Any nonzero IntConstants value counts as compatible; zero does not.
            return (IntConstants.Get(0x4B38) != 0);
        }
        protected internal abstract bool AreCompatibleInDocument(
            Connector first, Connector second, Document document);
    }
}
