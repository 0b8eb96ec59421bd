using System;
using Autodesk.Revit.DB;
using Talnelia.Autodesk.Revit.PublicDefinitions;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>
        /// Gives <paramref name="target"/>'s parameter <paramref name="name"/> the value of <paramref name="source"/>'s,
        /// both found where <paramref name="scope"/> looks; needs an open transaction. A parameter that either element
        /// lacks, or that is read-only on <paramref name="target"/>, is skipped, or throws with
        /// <paramref name="throwOnMissing"/>.
        /// </summary>
        internal static void CopyParameterValue(Element source, Element target, string name, bool throwOnMissing, ParameterScope scope)
        {
            if (!TryGetParameter(source, name, out Parameter from, scope) || !TryGetParameter(target, name, out Parameter to, scope) || to.IsReadOnly)
            {
                if (throwOnMissing)
                {
                    throw new InvalidOperationException(name);
                }
                return;
            }
            switch (from.StorageType)
            {
                case StorageType.String:
                    to.Set(from.AsString());
                    break;
                case StorageType.Integer:
                    to.Set(from.AsInteger());
                    break;
                case StorageType.Double:
                    to.Set(from.AsDouble());
                    break;
                case StorageType.ElementId:
                    to.Set(from.AsElementId());
                    break;
            }
        }
    }
}
