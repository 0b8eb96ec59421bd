/*
 * Sealed concrete rule that supplies the three abstract members and leaves IsCompatibleByDefault
 * to the base class, so that check still follows the IntConstants lookup.
 */
namespace alleBex
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;

    internal sealed class DefaultConnectorCompatibilityRule : ConnectorCompatibilityRule
    {
        internal override HashSet<BuiltInCategory> AllowedCategories
        {
            get { throw new System.NotImplementedException(); }
        }
        internal override bool AreCompatible(
            Connector first, Connector second)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Same-assembly overrides must repeat the base's protected internal access.
        /// </summary>
        protected internal override bool AreCompatibleInDocument(
            Connector first, Connector second, Document document)
        {
            throw new System.NotImplementedException();
        }
    }
}
