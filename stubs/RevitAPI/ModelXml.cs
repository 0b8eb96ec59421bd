// Stand-in for the host's file format: the stand-in's own plain XML model file, one <Element> a line
// with its class, category, name, level, owner view, pin, location, parameters and connectors (a family also with its
// instance parameters and nested instances, an assembly with its members, a view with its type, assembly and box,
// a sheet with its number, a schedule with its fields and filters, a viewport with its view, a view sheet set with
// its views), and one <Setting> for each text that an add-in stored in the model. A family file is a model file
// of the same format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    internal static partial class ModelXml
    {
        /// <summary>The element classes by the names that a model file gives them: Autodesk.Revit.DB's first, then its namespaces' (Plumbing.Pipe).</summary>
        private static readonly Dictionary<string, Type> ElementClasses = typeof(Element).Assembly.GetTypes()
            .Where(t => typeof(Element).IsAssignableFrom(t) && !t.IsAbstract && (t.Namespace == typeof(Element).Namespace || t.Namespace.StartsWith(typeof(Element).Namespace + ".")))
            .OrderBy(t => t.Namespace.Length).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        internal static double ToDouble(string text) => text == null ? 0 : double.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>A vector written as "x,y,z"; null for no text.</summary>
        internal static XYZ ToXYZ(string text)
        {
            double[] c = text?.Split(',').Select(ToDouble).ToArray();
            return c == null ? null : new XYZ(c[0], c[1], c[2]);
        }

        internal static string ToText(XYZ v) => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.X, v.Y, v.Z);

        internal static Document Load(Application application, string path)
        {
            var document = new Document(application, System.IO.Path.GetFullPath(path));
            XElement model = XDocument.Load(path).Root;
            foreach (XElement node in model.Elements("Element"))
            {
                string className = (string)node.Attribute("Class") ?? nameof(Element);
                var element = (Element)Activator.CreateInstance(ElementClasses.TryGetValue(className, out Type type) ? type : typeof(Element), true);
                element.Id = new ElementId((int)node.Attribute("Id"));
                element.ModelClassName = className;
                element.Category = document.GetCategory((string)node.Attribute("Category"));
                element.LevelId = new ElementId((int?)node.Attribute("Level") ?? -1);
                element.OwnerViewId = new ElementId((int?)node.Attribute("OwnerView") ?? -1);
                element.Pinned = (bool?)node.Attribute(nameof(Element.Pinned)) ?? false;
                element.ReadAttributes(name => (string)node.Attribute(name));
                if (element is ViewSchedule schedule)
                {
                    schedule.Definition.Read(node);
                }
                element.Location = ReadLocation(node);
                if (element.Location != null)
                {
                    element.Location.Owner = element;
                }
                ReadConnectors(node, element);
                foreach (XElement p in node.Elements("Parameter"))
                {
                    element.Parameters.Add(ReadParameter(p, element));
                }
                if (element is Family family)
                {
                    family.InstanceParameters.AddRange(node.Elements("InstanceParameter").Select(p => ReadParameter(p, family)));
                    family.Components = node.Elements("Component").Select(c => new FamilyComponent(new ElementId((int)c.Attribute("Symbol")), ReadPoint(c, ""))).ToList();
                }
                document.Add(element);
                if (!(element is FamilyInstance))
                {
                    SetName(element, (string)node.Attribute("Name"));
                }
            }
            ReadConnections(model, document);
            AssemblyInstance.CheckModel(document);
            string sharedNumber = document.Elements.OfType<ViewSheet>().GroupBy(s => s.SheetNumber).FirstOrDefault(g => g.Key != null && g.Count() > 1)?.Key;
            if (sharedNumber != null)
            {
                throw new System.IO.InvalidDataException($"More than one sheet has the number {sharedNumber}.");
            }
            foreach (XElement setting in model.Elements("Setting"))
            {
                document.StoredSettings[(Guid.Parse((string)setting.Attribute("Schema")), (string)setting.Attribute("Field"))] = setting.Value;
            }
            document.ActiveView = (View)document.GetElement(new ElementId((int?)model.Attribute("ActiveView") ?? -1)) ?? new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().FirstOrDefault();
            document.IsModified = false;
            return document;
        }

        internal static void Save(Document document, string path)
        {
            var root = new XElement("Model");
            if (document.ActiveView != null)
            {
                root.Add(new XAttribute("ActiveView", document.ActiveView.Id.IntegerValue));
            }
            foreach (Element element in document.Elements)
            {
                var node = new XElement("Element", new XAttribute("Id", element.Id.IntegerValue), new XAttribute("Class", element.ModelClassName ?? element.GetType().Name));
                if (element.Category != null)
                {
                    node.Add(new XAttribute("Category", element.Category.Name));
                }
                if (element.Name != null)
                {
                    node.Add(new XAttribute("Name", element.Name));
                }
                if (element.LevelId.IntegerValue >= 0)
                {
                    node.Add(new XAttribute("Level", element.LevelId.IntegerValue));
                }
                if (element.OwnerViewId.IntegerValue >= 0)
                {
                    node.Add(new XAttribute("OwnerView", element.OwnerViewId.IntegerValue));
                }
                if (element.Pinned)
                {
                    node.Add(new XAttribute(nameof(Element.Pinned), true));
                }
                element.WriteAttributes((name, value) => node.Add(new XAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture))));
                if (element.Location is LocationPoint point)
                {
                    node.Add(new XElement("Point", Coordinates("", point.Point), new XAttribute("BasisX", ToText(point.Orientation.BasisX)), new XAttribute("BasisY", ToText(point.Orientation.BasisY))));
                }
                else if (element.Location is LocationCurve curve)
                {
                    // A location curve is always saved as its two end points and read back as a
                    // straight bound line, so an arc or other curve comes back straight, whereas
                    // Revit keeps the real curve of a location.
                    node.Add(new XElement("Line", Coordinates("0", curve.Curve.GetEndPoint(0)), Coordinates("1", curve.Curve.GetEndPoint(1))));
                }
                node.Add(element.Parameters.Select(p => WriteParameter("Parameter", p)));
                node.Add(WriteConnectors(element));
                if (element is Family family)
                {
                    node.Add(family.InstanceParameters.Select(p => WriteParameter("InstanceParameter", p)));
                    node.Add(family.Components.Select(c => new XElement("Component", new XAttribute("Symbol", c.SymbolId.IntegerValue), Coordinates("", c.Point))));
                }
                if (element is ViewSchedule schedule)
                {
                    node.Add(schedule.Definition.Write());
                }
                root.Add(node);
            }
            foreach (KeyValuePair<(Guid Schema, string Field), string> setting in document.StoredSettings.OrderBy(s => s.Key.Schema).ThenBy(s => s.Key.Field, StringComparer.Ordinal))
            {
                root.Add(new XElement("Setting", new XAttribute("Schema", setting.Key.Schema), new XAttribute("Field", setting.Key.Field), setting.Value));
            }
            new XDocument(root).Save(path);
        }

        private static Parameter ReadParameter(XElement node, Element element)
        {
            var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)node.Attribute("StorageType") ?? nameof(StorageType.String));
            return new Parameter(element, (string)node.Attribute("Name"), storage, ReadValue(storage, (string)node.Attribute("Value")), (bool?)node.Attribute("ReadOnly") ?? false);
        }

        private static XElement WriteParameter(string tag, Parameter p) =>
            new XElement(tag, new XAttribute("Name", p.Definition.Name), new XAttribute("StorageType", p.StorageType),
                new XAttribute("Value", p.StorageType == StorageType.ElementId ? p.AsElementId().IntegerValue.ToString() : p.AsValueString() ?? ""),
                new XAttribute("ReadOnly", p.IsReadOnly));

        /// <summary>Names a read element; a view's name that another view of the file has already makes the file invalid.</summary>
        private static void SetName(Element element, string name)
        {
            element.Document.BeginChanges();
            try
            {
                element.Name = name;
            }
            catch (ArgumentException)
            {
                throw new System.IO.InvalidDataException($"More than one view is named {name}.");
            }
            element.Document.EndChanges(true);
        }

        private static Location ReadLocation(XElement node)
        {
            XElement point = node.Element("Point");
            if (point != null)
            {
                XYZ basisX = ToXYZ((string)point.Attribute("BasisX")) ?? XYZ.BasisX, basisY = ToXYZ((string)point.Attribute("BasisY")) ?? XYZ.BasisY;
                return new LocationPoint(ReadPoint(point, ""), Transform.CreateBasis(basisX, basisY, basisX.CrossProduct(basisY), XYZ.Zero));
            }
            XElement line = node.Element("Line");
            return line == null ? null : new LocationCurve(Line.CreateBound(ReadPoint(line, "0"), ReadPoint(line, "1")));
        }

        private static XYZ ReadPoint(XElement node, string suffix) =>
            new XYZ(ToDouble((string)node.Attribute("X" + suffix)), ToDouble((string)node.Attribute("Y" + suffix)), ToDouble((string)node.Attribute("Z" + suffix)));

        private static object[] Coordinates(string suffix, XYZ point) =>
            new object[] { new XAttribute("X" + suffix, point.X), new XAttribute("Y" + suffix, point.Y), new XAttribute("Z" + suffix, point.Z) };

        private static object ReadValue(StorageType storage, string text)
        {
            switch (storage)
            {
                case StorageType.Double: return ToDouble(text);
                case StorageType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.ElementId: return new ElementId(int.Parse(text, CultureInfo.InvariantCulture));
                case StorageType.None: return null;
                default: return text;
            }
        }
    }
}
