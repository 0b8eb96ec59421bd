using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal partial class FamilyLoader
    {
        /// <summary>The names of <paramref name="element"/>'s parameters; none for no element.</summary>
        internal static IEnumerable<string> GetParameterNames(Element element) =>
            element == null ? Enumerable.Empty<string>() : element.Parameters.Cast<Parameter>().Select(parameter => parameter.Definition.Name).Distinct().ToList();
    }
}
