// Stand-in for the host's file format: the stand-in's own plain XML model file, one <Element> a line
// with its class, category, name, level, location and parameters.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    internal static class ModelXml
    {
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
                Type type = typeof(Element).Assembly.GetType(typeof(Element).Namespace + "." + className);
                var element = (Element)Activator.CreateInstance(type != null && typeof(Element).IsAssignableFrom(type) ? type : typeof(Element), true);
                element.Id = new ElementId((int)node.Attribute("Id"));
                element.ModelClassName = className;
                element.Category = document.GetCategory((string)node.Attribute("Category"));
                element.LevelId = new ElementId((int?)node.Attribute("Level") ?? -1);
                element.ReadAttributes(name => (string)node.Attribute(name));
                element.Location = ReadLocation(node);
                if (element.Location != null)
                {
                    element.Location.Owner = element;
                }
                foreach (XElement p in node.Elements("Parameter"))
                {
                    var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)p.Attribute("StorageType") ?? nameof(StorageType.String));
                    element.Parameters.Add(new Parameter(element, (string)p.Attribute("Name"), storage, ReadValue(storage, (string)p.Attribute("Value")), (bool?)p.Attribute("ReadOnly") ?? false));
                }
                document.Add(element);
                SetName(element, (string)node.Attribute("Name"));
            }
            document.ActiveView = (View)document.GetElement(new ElementId((int?)model.Attribute("ActiveView") ?? -1)) ?? new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().FirstOrDefault();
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
                element.WriteAttributes((name, value) => node.Add(new XAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture))));
                if (element.Location is LocationPoint point)
                {
                    node.Add(new XElement("Point", Coordinates("", point.Point), new XAttribute("BasisX", ToText(point.Orientation.BasisX)), new XAttribute("BasisY", ToText(point.Orientation.BasisY))));
                }
                else if (element.Location is LocationCurve curve)
                {
                    node.Add(new XElement("Line", Coordinates("0", curve.Curve.GetEndPoint(0)), Coordinates("1", curve.Curve.GetEndPoint(1))));
                }
                foreach (Parameter p in element.Parameters)
                {
                    node.Add(new XElement("Parameter", new XAttribute("Name", p.Definition.Name), new XAttribute("StorageType", p.StorageType),
                        new XAttribute("Value", p.StorageType == StorageType.ElementId ? p.AsElementId().IntegerValue.ToString() : p.AsValueString() ?? ""),
                        new XAttribute("ReadOnly", p.IsReadOnly)));
                }
                root.Add(node);
            }
            new XDocument(root).Save(path);
        }

        private static void SetName(Element element, string name)
        {
            element.Document.BeginChanges();
            element.Name = name;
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
