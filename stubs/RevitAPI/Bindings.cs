// Stand-in for the host's API (parameter bindings): the document's map from parameter definitions to the
// categories whose elements carry them, shared parameter groups and definitions, the categories by built-in id,
// and the parameters that the elements of categories have in common. The map is kept in the session; a change
// needs an open transaction. The stand-in reads no shared parameter file.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>How a parameter is bound to elements.</summary>
    public abstract class Binding
    {
    }

    /// <summary>A binding to the elements of a set of categories.</summary>
    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories) { Categories = categories; }

        public CategorySet Categories { get; set; }
    }

    /// <summary>A binding of a parameter to each instance of the categories.</summary>
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>A named group of a shared parameter file.</summary>
    public class DefinitionGroup
    {
        public string Name { get; internal set; }
    }

    /// <summary>A definition of a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name) : base(name) { }
    }

    /// <summary>The document's parameter bindings, one for each definition's name.</summary>
    public class BindingMap
    {
        private readonly Document document;
        private readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();

        internal BindingMap(Document document) { this.document = document; }

        public bool Contains(Definition definition) => bindings.ContainsKey(definition.Name);

        /// <summary>Binds <paramref name="definition"/>; false when it is bound already.</summary>
        public bool Insert(Definition definition, Binding binding) => !Contains(definition) && ReInsert(definition, binding);

        /// <summary>Binds <paramref name="definition"/>, replacing the binding that it has.</summary>
        public bool ReInsert(Definition definition, Binding binding)
        {
            string name = definition.Name;
            bool had = bindings.TryGetValue(name, out Binding old);
            document.Changing(() =>
            {
                if (had)
                {
                    bindings[name] = old;
                }
                else
                {
                    bindings.Remove(name);
                }
            });
            bindings[name] = binding;
            return true;
        }
    }

    public partial class Document
    {
        private BindingMap parameterBindings;

        public BindingMap ParameterBindings => parameterBindings ?? (parameterBindings = new BindingMap(this));

        /// <summary>The category of the built-in id <paramref name="category"/>; null when the document has none.</summary>
        internal Category GetCategory(BuiltInCategory category) =>
            categories.Values.FirstOrDefault(c => c.Id.IntegerValue == (int)category) ?? GetCategory(BuiltInCategories.NameOf(category));
    }

    public partial class Category
    {
        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.GetCategory(categoryId);
    }

    /// <summary>The parameters that filters may test.</summary>
    public static class ParameterFilterUtilities
    {
        /// <summary>The ids of the parameters that the elements of every one of <paramref name="categories"/> have.</summary>
        public static ICollection<ElementId> GetFilterableParametersInCommon(Document document, ICollection<ElementId> categories)
        {
            IEnumerable<string> common = null;
            foreach (ElementId categoryId in categories)
            {
                IEnumerable<string> names = new FilteredElementCollector(document).OfCategoryId(categoryId)
                    .SelectMany(e => e.Parameters).Select(p => p.Definition.Name).Distinct().ToList();
                common = common == null ? names : common.Intersect(names).ToList();
            }
            return (common ?? Enumerable.Empty<string>()).Select(document.ParameterIdOf).ToList();
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    /// <summary>Creates the application's objects.</summary>
    public class Application
    {
        public InstanceBinding NewInstanceBinding(CategorySet categories) => new InstanceBinding(categories);
    }
}
