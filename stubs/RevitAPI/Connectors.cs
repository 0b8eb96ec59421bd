// Stand-in for the host's API (Autodesk.Revit.DB MEP connectors): the connectors that an element declares in
// the model file, reached through a family instance's MEPModel or a pipe's or duct's own ConnectorManager, and
// their connections. The host's connector also has a shape, size, flow and system; the stand-in keeps its
// owner, id, type, domain, flow direction and place, and what it is connected to. A connector moves with its element: a point-placed
// element's connectors move and turn with it, and a pipe's or duct's end connectors stay at its curve's ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The kinds of connector (the host's values; Physical is End, Curve and Surface together).</summary>
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Logical = 4,
        Reference = 8,
        Surface = 16,
        EndSurface = 17,
        Physical = 19,
        NonEnd = 30,
        MasterSurface = 32,
        Family = 49,
        NodeReference = 64,
        BlankEnd = 128,
        AnyEnd = 129,
        AllModes = 0xFFFFFF
    }

    /// <summary>What a connector carries.</summary>
    public enum Domain
    {
        Undefined = 0,
        DomainHvac = 1,
        DomainElectrical = 2,
        DomainPiping = 3,
        DomainCableTrayConduit = 4
    }

    /// <summary>The shape of a connector's profile.</summary>
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
        Oval = 2
    }

    /// <summary>Which way a connector's flow goes.</summary>
    public enum FlowDirectionType
    {
        Bidirectional = 0,
        In = 1,
        Out = 2
    }

    /// <summary>A connector of an element, by which it connects to the connectors of other elements.</summary>
    public class Connector
    {
        // Where the connector is: the end of the owner's curve (end >= 0), else a point in the owner's own
        // coordinates when it stands at a point, else a point of the model.
        private readonly int end = -1;
        private readonly XYZ place;
        private readonly List<Connector> refs = new List<Connector>();

        internal Connector(Element owner, int id, ConnectorType type, XYZ origin)
        {
            Owner = owner;
            Id = id;
            ConnectorType = type;
            if (owner.Location is LocationCurve curve && type == ConnectorType.End)
            {
                end = Enumerable.Range(0, 2).Cast<int?>().FirstOrDefault(i => curve.Curve.GetEndPoint(i.Value).IsAlmostEqualTo(origin))
                    ?? throw new InvalidDataException($"End connector {id} of element {owner.Id} is at neither end of its curve.");
            }
            else if (owner.Location is LocationPoint point)
            {
                place = point.Orientation.Inverse.OfVector(origin - point.Point);
            }
            else
            {
                place = origin;
            }
        }

        public Element Owner { get; }

        /// <summary>The connector's id, unique among its element's connectors.</summary>
        public int Id { get; }

        public ConnectorType ConnectorType { get; }

        /// <summary>What the connector carries; a pipe's connectors carry piping unless the model file says otherwise.</summary>
        public Domain Domain { get; internal set; }

        /// <summary>Which way the connector's flow goes (Bidirectional unless the model file says otherwise).</summary>
        public FlowDirectionType Direction { get; internal set; }

        /// <summary>The shape of the connector's profile (Round unless the model file says otherwise).</summary>
        public ConnectorProfileType Shape { get; internal set; }

        /// <summary>
        /// The connector's axes at its origin: Z points out of the element (along the curve at an end connector, along
        /// the orientation's Z for an element at a point, else up).
        /// </summary>
        public Transform CoordinateSystem
        {
            get
            {
                XYZ z = Owner.Location is LocationCurve curve && end >= 0 ? (curve.Curve.GetEndPoint(end) - curve.Curve.GetEndPoint(1 - end)).Normalize()
                    : Owner.Location is LocationPoint point ? point.Orientation.OfVector(XYZ.BasisZ) : XYZ.BasisZ;
                XYZ x = z.CrossProduct(Math.Abs(z.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize();
                return Transform.CreateBasis(x, z.CrossProduct(x), z, Origin);
            }
        }

        /// <summary>Where the connector is in the model, as its element now stands.</summary>
        public XYZ Origin
        {
            get
            {
                switch (Owner.Location)
                {
                    case LocationCurve curve when end >= 0: return curve.Curve.GetEndPoint(end);
                    case LocationPoint point: return point.Point + point.Orientation.OfVector(place);
                    default: return place;
                }
            }
        }

        /// <summary>Whether the connector is connected to any other.</summary>
        public bool IsConnected => refs.Count > 0;

        /// <summary>The connectors that this one is connected to.</summary>
        public ConnectorSet AllRefs => ConnectorSet.Of(refs);

        public bool IsConnectedTo(Connector connector) => refs.Contains(connector ?? throw new ArgumentNullException(nameof(connector)));

        /// <summary>
        /// Connects this connector and <paramref name="connector"/> to each other; needs an open transaction. Both
        /// must be physical (end, curve or surface) connectors of different elements of one document, not connected
        /// to each other yet, and an end connector takes one connection only.
        /// </summary>
        public void ConnectTo(Connector connector)
        {
            string wrong = WhyNotConnectable(connector ?? throw new ArgumentNullException(nameof(connector)));
            if (wrong != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException(wrong);
            }
            Owner.Document.Changing(() => Link(connector, false));
            Link(connector, true);
        }

        /// <summary>Takes apart the connection of this connector and <paramref name="connector"/>; needs an open transaction.</summary>
        public void DisconnectFrom(Connector connector)
        {
            if (!IsConnectedTo(connector))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors are not connected to each other.");
            }
            Owner.Document.Changing(() => Link(connector, true));
            Link(connector, false);
        }

        /// <summary>Why this connector cannot connect to <paramref name="other"/>; null when it can.</summary>
        internal string WhyNotConnectable(Connector other)
        {
            if (!Owner.IsValidObject || !other.Owner.IsValidObject || Owner.Document != other.Owner.Document || Owner == other.Owner)
            {
                return "The connectors are not of two different elements of one document.";
            }
            if ((ConnectorType & ConnectorType.Physical) == 0 || (other.ConnectorType & ConnectorType.Physical) == 0)
            {
                return "Only physical (end, curve or surface) connectors connect.";
            }
            if (IsConnectedTo(other))
            {
                return "The connectors are connected to each other already.";
            }
            return new[] { this, other }.Any(c => c.ConnectorType == ConnectorType.End && c.IsConnected) ? "An end connector is connected already." : null;
        }

        /// <summary>Makes or takes apart the connection, on both sides.</summary>
        internal void Link(Connector other, bool connect)
        {
            if (connect)
            {
                refs.Add(other);
                other.refs.Add(this);
            }
            else
            {
                refs.Remove(other);
                other.refs.Remove(this);
            }
        }
    }

    /// <summary>A set of connectors.</summary>
    public class ConnectorSet : ObjectSet<Connector>
    {
        internal static ConnectorSet Of(IEnumerable<Connector> connectors)
        {
            var set = new ConnectorSet();
            foreach (Connector connector in connectors)
            {
                set.Insert(connector);
            }
            return set;
        }
    }

    /// <summary>The connectors of an element.</summary>
    public class ConnectorManager
    {
        internal ConnectorManager(Element owner) { Owner = owner; }

        public Element Owner { get; }

        public ConnectorSet Connectors => ConnectorSet.Of(Owner.ConnectorList);
    }

    /// <summary>What makes a family instance part of an MEP system: here, its connectors.</summary>
    public class MEPModel
    {
        internal MEPModel(Element owner) { ConnectorManager = new ConnectorManager(owner); }

        public ConnectorManager ConnectorManager { get; }
    }

    /// <summary>An element of an MEP system along a curve (a pipe, a duct), with an end connector at each end.</summary>
    public abstract class MEPCurve : Element
    {
        public ConnectorManager ConnectorManager => new ConnectorManager(this);

        /// <summary>The run's outer diameter (feet), as the model file's Diameter gives it.</summary>
        public double Diameter { get; internal set; }

        internal override void ReadAttributes(Func<string, string> attribute) => Diameter = ModelXml.ToDouble(attribute("Diameter"));

        internal override void WriteAttributes(Action<string, object> attribute) => attribute("Diameter", Diameter);
    }

    public partial class Document
    {
        /// <summary>Takes apart the connections of a deleted element's connectors.</summary>
        private void Disconnect(Element element)
        {
            foreach (Connector connector in element.ConnectorList)
            {
                foreach (Connector other in connector.AllRefs.Cast<Connector>())
                {
                    Changing(() => connector.Link(other, true));
                    connector.Link(other, false);
                }
            }
        }
    }

    internal static partial class ModelXml
    {
        /// <summary>Reads an element's connectors; a pipe or duct that declares none gets an end connector at each end of its curve, 0 and 1.</summary>
        private static void ReadConnectors(XElement node, Element element)
        {
            foreach (XElement c in node.Elements(nameof(Connector)))
            {
                var type = (ConnectorType)Enum.Parse(typeof(ConnectorType), (string)c.Attribute("Type") ?? nameof(ConnectorType.End));
                var connector = new Connector(element, (int)c.Attribute("Id"), type, ReadPoint(c, ""))
                {
                    Domain = (Domain)Enum.Parse(typeof(Domain), (string)c.Attribute(nameof(Domain)) ?? (element is Plumbing.Pipe ? nameof(Domain.DomainPiping) : nameof(Domain.Undefined))),
                    Direction = (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), (string)c.Attribute(nameof(Connector.Direction)) ?? nameof(FlowDirectionType.Bidirectional)),
                    Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), (string)c.Attribute(nameof(Connector.Shape)) ?? nameof(ConnectorProfileType.Round))
                };
                if (element.ConnectorList.Any(o => o.Id == connector.Id))
                {
                    throw new InvalidDataException($"Element {element.Id} has two connectors {connector.Id}.");
                }
                element.ConnectorList.Add(connector);
            }
            if (element is MEPCurve && element.Location is LocationCurve curve && element.ConnectorList.Count == 0)
            {
                element.ConnectorList.AddRange(Enumerable.Range(0, 2).Select(i => new Connector(element, i, ConnectorType.End, curve.Curve.GetEndPoint(i)) { Domain = element is Plumbing.Pipe ? Domain.DomainPiping : element is Electrical.CableTray ? Domain.DomainCableTrayConduit : Domain.DomainHvac }));
            }
        }

        /// <summary>Restores the connections that the model file names ("element:connector", on either side or both).</summary>
        private static void ReadConnections(XElement model, Document document)
        {
            Func<string, Connector> find = reference =>
            {
                string[] ids = reference.Split(':');
                return document.GetElement(new ElementId(int.Parse(ids[0], CultureInfo.InvariantCulture)))?.ConnectorList
                    .FirstOrDefault(c => ids.Length == 2 && c.Id == int.Parse(ids[1], CultureInfo.InvariantCulture))
                    ?? throw new InvalidDataException($"The model has no connector {reference}.");
            };
            foreach (XElement c in model.Elements("Element").Elements(nameof(Connector)).Where(c => c.Attribute("ConnectedTo") != null))
            {
                Connector connector = find(c.Parent.Attribute("Id").Value + ":" + c.Attribute("Id").Value);
                foreach (Connector other in ((string)c.Attribute("ConnectedTo")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(find).Where(o => !connector.IsConnectedTo(o)))
                {
                    string wrong = connector.WhyNotConnectable(other);
                    if (wrong != null)
                    {
                        throw new InvalidDataException($"Connector {connector.Owner.Id}:{connector.Id} cannot connect to {other.Owner.Id}:{other.Id}: {wrong}");
                    }
                    connector.Link(other, true);
                }
            }
        }

        /// <summary>Writes an element's connectors, each with its connections (so each connection is written on both sides).</summary>
        private static IEnumerable<XElement> WriteConnectors(Element element) =>
            element.ConnectorList.Select(c => new XElement(nameof(Connector), new XAttribute("Id", c.Id), Coordinates("", c.Origin), new XAttribute("Type", c.ConnectorType),
                new XAttribute(nameof(Domain), c.Domain), new XAttribute(nameof(Connector.Direction), c.Direction), new XAttribute(nameof(Connector.Shape), c.Shape),
                c.IsConnected ? new XAttribute("ConnectedTo", string.Join(" ", c.AllRefs.Cast<Connector>().Select(o => $"{o.Owner.Id}:{o.Id}").OrderBy(r => r, StringComparer.Ordinal))) : null));
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>A pipe (the model file's Class="Pipe").</summary>
    public class Pipe : MEPCurve
    {
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>A duct (the model file's Class="Duct").</summary>
    public class Duct : MEPCurve
    {
    }
}
