using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>The base of the commands that change the model in one transaction, named after the command.</summary>
    internal abstract class CommandBase : ExternalCommandBase
    {
    }

    /// <summary>
    /// The base of the commands that connect two elements by their connectors, as the rule <typeparamref name="T"/>
    /// allows: the user picks the first element, then a second one with a matching connector, which is moved onto the
    /// first and connected to it.
    /// </summary>
    internal abstract class CommandBase<T> : CommandBase where T : ConnectorCompatibilityRule, new()
    {
        /// <summary>The rule of the connections.</summary>
        protected T Product { get; } = new T();

        /// <summary>A rule that names no categories of its own (the default rule's throw) gives no button.</summary>
        protected override bool IsHidden
        {
            get
            {
                try
                {
                    return Product.AllowedCategories.Count == 0;
                }
                catch (NotImplementedException)
                {
                    return true;
                }
            }
        }

        /// <summary>Whether <paramref name="second"/> may be connected to <paramref name="first"/>.</summary>
        protected virtual bool ConnectorsMatch(Connector first, Connector second) => AreCompatible(first, second);

        /// <summary>Whether the rule is asked about the pair, rather than taking it by default.</summary>
        protected bool ShouldCompare(Connector first, Connector second) => !Product.IsCompatibleByDefault(first, second);

        /// <summary>Whether the rule allows the pair, as connectors and in their document.</summary>
        protected bool AreCompatible(Connector first, Connector second) =>
            Product.AreCompatible(first, second) && Product.AreCompatibleInDocument(first, second, first.Owner.Document);

        /// <summary>The first free connector of the picked <paramref name="candidates"/>; false, with the reason, when they have none.</summary>
        protected bool TryChooseConnector(UIDocument document, ElementConnectors[] candidates, out Connector connector, out string message)
        {
            connector = candidates.SelectMany(c => c.OpenConnectors).FirstOrDefault();
            message = connector == null ? "The picked elements have no free connector." : null;
            return connector != null;
        }

        /// <summary>
        /// Asks for a second element, not one of <paramref name="excluded"/>, with a free connector that matches
        /// <paramref name="first"/>, and gives its matching connector nearest to <paramref name="first"/>; false when the
        /// pick is cancelled.
        /// </summary>
        protected bool TryPickMatchingConnector(UIDocument document, Connector first, string prompt, out Connector second, ICollection<ElementId> excluded)
        {
            second = null;
            Func<Element, IEnumerable<Connector>> matching = e => e.GetOpenConnectors().Where(c => ConnectorsMatch(first, c));
            var filter = new ElementPredicateFilter(new Predicate<Element>[] { e => !excluded.Contains(e.Id) && matching(e).Any() });
            if (!ElementIteratorHelper.SelectElements(filter, document, false, prompt, out IEnumerable<Element> picked, null, false))
            {
                return false;
            }
            second = picked.SelectMany(matching).OrderBy(c => c.Origin.DistanceTo(first.Origin)).First();
            return true;
        }

        /// <summary>
        /// Moves <paramref name="second"/>'s element so that its connector stands on <paramref name="first"/>, and turns it
        /// about there until its connector faces against <paramref name="first"/>; needs an open transaction.
        /// </summary>
        protected bool AlignConnectors(Connector first, Connector second, Document document)
        {
            XYZ facing = second.CoordinateSystem.BasisZ, against = first.CoordinateSystem.BasisZ.Negate();
            XYZ axis = facing.CrossProduct(against).IsAlmostEqualTo(XYZ.Zero) ? first.CoordinateSystem.BasisY : facing.CrossProduct(against).Normalize();
            return second.Owner.Location != null && second.Owner.Location.Move(first.Origin - second.Origin)
                && second.Owner.Location.Rotate(Line.CreateBound(first.Origin, first.Origin + axis), facing.AngleTo(against));
        }

        /// <summary>What the command's questions are about: the command.</summary>
        protected string DialogSubject => DisplayName;

        /// <summary>The free connector of <paramref name="element"/> that a pick of it at <paramref name="reference"/> takes, the one nearest the picked point; null when it has none.</summary>
        protected Connector ListOfConnections(UIDocument document, Element element, Reference reference) =>
            element?.GetOpenConnectors().OrderBy(c => c.Origin.DistanceTo(reference.GlobalPoint)).FirstOrDefault();

        /// <summary>Whether the rule can compare the two: both given, in one domain.</summary>
        protected bool AreComparable(Connector first, Connector second) => first != null && second != null && first.Domain == second.Domain;

        /// <summary>Whether both connectors are of <paramref name="domain"/>.</summary>
        protected bool HaveSameDomain(Connector first, Connector second, Domain domain) => first.Domain == domain && second.Domain == domain;

        /// <summary>Whether the two connectors of <paramref name="domain"/> are connected to each other.</summary>
        protected bool AreConnected(Connector first, Connector second, Domain domain) => HaveSameDomain(first, second, domain) && first.IsConnectedTo(second);

        /// <summary>Connects the two connectors; needs an open transaction.</summary>
        protected bool ConnectConnectors(Connector first, Connector second, Document document)
        {
            first.ConnectTo(second);
            return first.IsConnectedTo(second);
        }
    }
}
