using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal sealed class ConnectorPairCommand<TRule> : CommandBase<TRule> where TRule : ConnectorCompatibilityRule, new()
    {
        private static string helpLinkUrl;
        public ConnectorPairCommand()
        {
        }
        /// <summary>
        /// The text that appears under button in Revit ribbon
        /// </summary>
        protected override string ButtonText => ResourceStrings.GetString(62841);
        public override string ClassName => ResourceStrings.GetString(62874);
        /// <summary>
        /// Static fields of a generic type are separate for each TRule, so every rule type has its
        /// own help link.
        /// </summary>
        internal static string HelpLinkUrl
        {
            get => ConnectorPairCommand<TRule>.helpLinkUrl;
            set => ConnectorPairCommand<TRule>.helpLinkUrl = value;
        }

        public override string HelpUrl => ConnectorPairCommand<TRule>.HelpLinkUrl;

        public override System.IO.Stream IconResource
        {
            get
            {
                return ResourceLoader.GetStream(StaticInstanceHolder89.Call(), ResourceStrings.GetString(63034));
            }
        }
        protected override bool ConnectorsMatch(Connector firstConnector, Connector secondConnector)
        {
            // When ShouldCompare declines the pair, AreCompatible is skipped and a fixed constant
            // decides the result.
            return ShouldCompare(firstConnector, secondConnector) ? AreCompatible(firstConnector, secondConnector) : IntConstants.Get(18312) != 0;
        }
        private bool TrySelectConnectors(Autodesk.Revit.UI.UIDocument uiDocument, out Connector firstConnector, out Connector secondConnector, ref string message)
        {
            firstConnector = null;
            secondConnector = null;
            // Any existing selection is cleared so the pick starts from an empty set.
            if (InstanceHolder11411.Invoke(Holder50.Invoke(uiDocument)).Any())
            {
                ElementQueries.ClearSelection(Holder50.Invoke(uiDocument));
            }
            Predicate<Element>[] filters = PredicateArrayFactory.CreateArray(IntConstants.Get(18316));
            filters[IntConstants.Get(18320)] = IsCandidate;
            if (!ElementIteratorHelper.TryPickElements(new ElementPredicateFilter(filters), uiDocument, IntConstants.Get(18324) != 0, ResourceStrings.GetString(63091), out IEnumerable<Element> pickedElements, null, IntConstants.Get(18328) != 0))
            {
                return IntConstants.Get(18332) != 0;
            }
            var activeDocument = uiDocument;
            IEnumerable<Element> candidates = pickedElements;
            // Delegates are created once and cached in static fields, so repeated picks reuse
            // them.
            Func<Element, ElementConnectors> wrap = Callbacks.WrapFunc;
            if (wrap == null)
            {
                wrap = new Func<Element, ElementConnectors>(Callbacks.Instance.WrapElement);
                Callbacks.WrapFunc = wrap;
            }
            if (!TryChooseConnector(activeDocument, candidates.Select(wrap).ToArray(), out firstConnector, out message))
            {
                return IntConstants.Get(18336) != 0;
            }
            // The ids of the elements picked in the first step are passed along with the first
            // connector to the second pick.
            return TryPickMatchingConnector(uiDocument, firstConnector, ResourceStrings.GetString(63140), out secondConnector, ViewSheetCaster.ToCollection<ElementId>(pickedElements.Select<Element, ElementId>(Callbacks.ElementIdSelector ?? (Callbacks.ElementIdSelector = new Func<Element, ElementId>(Callbacks.Instance.GetElementId)))));
        }
        protected override Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string commandMessage, ElementSet elements)
        {
            Document document = InstanceHolder051.Invoke(Anchor108.Invoke(ConstantGroup101.Invoke(commandData)));
            string text = TextHolder.Text;
            // The command runs until a selection attempt fails. Only that failure ends it, with
            // the text from TrySelectConnectors shown first when StringChecker.Call rejects it.
            while (true)
            {
                if (!TrySelectConnectors(Anchor108.Invoke(ConstantGroup101.Invoke(commandData)), out var firstConnector, out var secondConnector, ref text))
                {
                    if (!StringChecker.Call(text))
                    {
                        MessageBoxPresenter.Show(text, ResourceStrings.GetString(2972));
                    }
                    return (Autodesk.Revit.UI.Result)IntConstants.Get(18340);
                }
                Transaction transaction = InstanceHolder1074.Call(document, TransactionName);
                try
                {
                    TransactionStarter.Invoke(transaction);
                    // Commit only when both the align and the connect steps succeed. Otherwise the
                    // transaction is rolled back and the loop asks for the next pair, so a failed
                    // pair leaves no partial change.
                    if (AlignConnectors(firstConnector, secondConnector, document) && ConnectConnectors(firstConnector, secondConnector, document))
                    {
                        IvyHolder.Invoke(transaction);
                        continue;
                    }
                    InstanceHolder213.Invoke(transaction);
                }
                finally
                {
                    // The transaction is disposed on every path, including continue and exceptions
                    // thrown by the align or connect steps.
                    if (transaction != null)
                    {
                        InstanceHolder658.Invoke(transaction);
                    }
                }
            }
        }
        private bool IsCandidate(Element element)
        {
            // An element qualifies only if it passes validation, fails Holder1292, and has a
            // connector accepted by IsConnected. Its category must also be one of
            // Product.AllowedCategories.
            if (element != null && ElementValidator.Call(element) && !Holder1292.Invoke(element) && ElementQueries.GetConnectors(element).Any<Connector>(Callbacks.ConnectedFilter ?? (Callbacks.ConnectedFilter = new Func<Connector, bool>(Callbacks.Instance.IsConnected))))
            {
                return CategoryFilter.Invoke(Product.AllowedCategories, ElementQueries.GetCategory(element));
            }
            return IntConstants.Get(18344) != 0;
        }

        [Serializable]
        private sealed class Callbacks
        {
            public static readonly Callbacks Instance = new Callbacks();
            public static Func<Connector, bool> ConnectedFilter;
            public static Func<Element, ElementConnectors> WrapFunc;
            public static Func<Element, ElementId> ElementIdSelector;
            internal bool IsConnected(Connector connector)
            {
                return (InstanceHolder0265.Invoke(connector) ? 1 : 0) == IntConstants.Get(89216);
            }
            internal ElementConnectors WrapElement(Element element)
            {
                return new ElementConnectors(element, IntConstants.Get(89220) != 0);
            }

            internal ElementId GetElementId(Element element)
            {
                return Holder019.Invoke(element);
            }
        }
    }
}
