/*
 * Defines the shapes that XmlSerializer uses to read and write an XML entry describing a family
 * and its types. PartAtom is the root: it holds title, id, update time, categories, a link to the
 * design file, the feature tree and the family section. Family lists each type as a Part, and
 * Features nests Feature and then FamilyParameterGroup. Type parameters and group parameters are
 * kept as raw XElement arrays rather than typed members. No XML namespace is set on any attribute,
 * so elements bind by local name in the serializer's default namespace.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;


namespace Talnelia.Autodesk.Revit.PartAtom
{
    /// <summary>
    /// Pass this type to XmlSerializer, which then expects an outer element named entry. The
    /// XmlRoot attributes on the other classes only matter when one of them is serialized on its
    /// own.
    /// </summary>
    [XmlRootAttribute(ElementName = "entry")]
    public class PartAtom
    {
        string title;
        string id;

        private DateTime updated;

        /// <summary>
        /// Because XmlElement sits on an array, each category element directly under entry becomes
        /// one item, with no wrapping element.
        /// </summary>
        private Category[] categoryValues;

        private Link link;

        private Features features;

        private Family family;

        [XmlElement(ElementName = "title")]
        public string Title { get => title; set => title = value; }
        [XmlElement(ElementName = "id")]
        public string Id { get => id; set => id = value; }
        /// <summary>
        /// The text must be in XML dateTime form. Any other text makes deserialization fail with an
        /// InvalidOperationException.
        /// </summary>
        [XmlElement(ElementName = "updated")]

        public DateTime Updated { get => updated; set => updated = value; }
        [XmlElement(ElementName = "category")]
        public Category[] CategoryValues { get => categoryValues; set => categoryValues = value; }
        [XmlElement(ElementName = "link")]
        public Link Link { get => link; set => link = value; }
        [XmlElement(ElementName = "features")]
        public Features Features { get => features; set => features = value; }
        [XmlElement(ElementName = "family")]
        public Family Family { get => family; set => family = value; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName ="part")]
    public class Part
    {
        string name;
        XElement[] typeParameters;

        [System.Xml.Serialization.XmlElementAttribute("title")]
        public string Name { get => name; set => name = value; }
        /// <summary>
        /// Receives each child element not bound to title, without mapping them to typed members. Type
        /// parameters are read from this raw XML.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XElement[] TypeParameters { get => typeParameters; set => typeParameters = value; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "family")]
    public class Family
    {
        string host;
        int typeCount;
        Part[] types;

        /// <summary>
        /// Because IsNullable is false, a null Host is written by leaving the element out rather
        /// than as an xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Host", IsNullable = false)]
        public string Host { get => host; set => host = value; }


        /// <summary>
        /// An absent variationCount leaves this at 0, and non-integer text makes deserialization
        /// fail. Nothing here compares it with the number of entries in Types.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("variationCount")]
        public int TypeCount { get => typeCount; set => typeCount = value; }
        /// <summary>
        /// Each part element directly under family becomes one Part, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("part")]
        public Part[] Types { get => types; set => types = value; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "category")]
    public class Category
    {
        string value;

        string scheme;
        /// <summary>
        /// term and scheme bind to child elements of category, not to XML attributes of it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("term")]
        public string Value { get => this.value; set => this.value = value; }
        [System.Xml.Serialization.XmlElementAttribute("scheme")]
        public string Scheme { get => scheme; set => scheme = value; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName ="design-file")]
    public class Designfile
    {
        string fileName;
        string product;
        int productVersion;
        DateTime updated;

        [System.Xml.Serialization.XmlElementAttribute("title")]
        public string FileName { get => fileName; set => fileName = value; }


        [System.Xml.Serialization.XmlElementAttribute("product")]
        public string Product { get => product; set => product = value; }

        /// <summary>
        /// Read as an int, so a product-version whose text holds dots or letters cannot be parsed
        /// and the whole read fails.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("product-version")]
        public int Productversion { get => productVersion; set => productVersion = value; }


        [System.Xml.Serialization.XmlElementAttribute("updated")]

        public DateTime Updated { get => updated; set => updated = value; }
    }


    [System.Xml.Serialization.XmlRootAttribute(ElementName = "link")]
    public class Link
    {
        Designfile designfile;

        /// <summary>
        /// A link holds at most one design-file element. If several appear, only one is bound.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("design-file")]
        public Designfile Designfile { get => designfile; set => designfile = value; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "group")]
    public class FamilyParameterGroup
    {
        string title;
        XElement[] familyParameters;

        [System.Xml.Serialization.XmlElementAttribute("title")]
        public string Title { get => title; set => title = value; }
        /// <summary>
        /// Holds each of the group's parameter elements as raw XML next to the typed title.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XElement[] FamilyParameters { get => familyParameters; set => familyParameters = value; }

    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "feature")]
    public class Feature
    {
        string title;
        FamilyParameterGroup[] parameterGroups;


        [System.Xml.Serialization.XmlElementAttribute("title")]
        public string Title { get => title; set => title = value; }


        /// <summary>
        /// Repeated group elements under a feature are gathered into this array, with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("group")]
        public FamilyParameterGroup[] ParameterGroups { get => parameterGroups; set => parameterGroups = value; }
    }
    [System.Xml.Serialization.XmlRootAttribute(ElementName ="features")]
    public class Features
    {
        Feature[] items;

        /// <summary>
        /// The features element itself is the wrapper. Each feature inside it becomes one item.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("feature")]
        public Feature[] Items { get => items; set => items = value; }

    }

   
}
