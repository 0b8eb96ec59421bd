/*
 * A Revit command that joins connectors in pairs and repeats until a selection step fails. Each
 * round, TrySelectConnectors clears the current selection, asks the user to pick elements that
 * pass IsCandidate, has one connector chosen from them, and then has a matching second connector
 * picked. Execute then aligns and connects that pair inside its own transaction. TRule sets the
 * compatibility rule. The nested Callbacks class builds the delegates these steps need on first
 * use and caches them.
 */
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
        /// <summary>
        /// This is a static field of a generic class, so it holds one value per TRule argument. It
        /// stays null until HelpLinkUrl is set.
        /// </summary>
        private static string helpLinkUrl;
        public ConnectorPairCommand()
        {
        }
        /// <summary>
        /// The text that appears under button in Revit ribbon
        /// </summary>
        protected override string ButtonText => ResourceStrings.GetString(62841);
        public override string ClassName => ResourceStrings.GetString(62874);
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
                return ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(63034));
            }
        }
        /// <summary>
        /// When ShouldCompare rejects a pair, AreCompatible is skipped and the result is a fixed
        /// value from IntConstants.
        /// </summary>
        protected override bool ConnectorsMatch(Connector firstConnector, Connector secondConnector)
        {
            return ShouldCompare(firstConnector, secondConnector) ? AreCompatible(firstConnector, secondConnector) : IntConstants.Get(18312) != 0;
        }
        private bool TrySelectConnectors(Autodesk.Revit.UI.UIDocument uiDocument, out Connector firstConnector, out Connector secondConnector, ref string message)
        {
            firstConnector = null;
            secondConnector = null;
            if (uiDocument.Selection.GetElementIds().Any())
            {
                ElementQueries.ClearSelection(uiDocument.Selection);
            }
            // The array is sized by an IntConstants value, but only one slot is filled, with
            // IsCandidate.
            Predicate<Element>[] filters = new Predicate<Element>[IntConstants.Get(18316)];
            filters[IntConstants.Get(18320)] = IsCandidate;
            if (!ElementIteratorHelper.SelectElements(new ElementPredicateFilter(filters), uiDocument, IntConstants.Get(18324) != 0, ResourceStrings.GetString(63091), out IEnumerable<Element> pickedElements, null, IntConstants.Get(18328) != 0))
            {
                return IntConstants.Get(18332) != 0;
            }
            // The wrapping delegate is created once and stored in Callbacks.WrapFunc, so later
            // rounds reuse it. ElementIdSelector below is cached the same way, inline with ??.
            Func<Element, ElementConnectors> wrap = Callbacks.WrapFunc;
            if (wrap == null)
            {
                wrap = new Func<Element, ElementConnectors>(Callbacks.Instance.WrapElement);
                Callbacks.WrapFunc = wrap;
            }
            // TryChooseConnector writes message through an out parameter, so its text replaces
            // what the caller passed in. Execute shows that text when this method returns false.
            if (!TryChooseConnector(uiDocument, pickedElements.Select(wrap).ToArray(), out firstConnector, out message))
            {
                return IntConstants.Get(18336) != 0;
            }
            // The second pick gets the first connector and the ids of the elements picked in the
            // first prompt.
            return TryPickMatchingConnector(uiDocument, firstConnector, ResourceStrings.GetString(63140), out secondConnector, pickedElements.Select<Element, ElementId>(Callbacks.ElementIdSelector ?? (Callbacks.ElementIdSelector = new Func<Element, ElementId>(Callbacks.Instance.GetElementId))).ToList());
        }
        protected override Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string commandMessage, ElementSet elements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            string errorMessage = string.Empty;
            // The command runs until a selection attempt fails. Only that failure ends it, with
            // the text from TrySelectConnectors shown first when it is not empty.
            while (true)
            {
                if (!TrySelectConnectors(commandData.Application.ActiveUIDocument, out var firstConnector, out var secondConnector, ref errorMessage))
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        MessageBoxPresenter.Show(errorMessage, ResourceStrings.GetString(2972));
                    }
                    return (Autodesk.Revit.UI.Result)IntConstants.Get(18340);
                }
                // Each pair gets its own transaction, so a failed join is undone alone and pairs
                // committed in earlier rounds stay in the model.
                Transaction transaction = new Transaction(document, TransactionName);
                try
                {
                    transaction.Start();
                    // Because of &&, ConnectConnectors runs only after AlignConnectors succeeds.
                    // If either returns false, the round is rolled back and the loop asks for a
                    // new selection instead of ending.
                    if (AlignConnectors(firstConnector, secondConnector, document) && ConnectConnectors(firstConnector, secondConnector, document))
                    {
                        transaction.Commit();
                        continue;
                    }
                    transaction.RollBack();
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
            }
        }
        private bool IsCandidate(Element element)
        {
            // An element qualifies only if it passes validation, is not pinned, and has a
            // connector accepted by IsConnected. Its category must also be one of
            // Product.AllowedCategories.
            if (element != null && ElementValidator.IsValid(element) && !element.Pinned && ElementQueries.GetConnectors(element).Any<Connector>(Callbacks.ConnectedFilter ?? (Callbacks.ConnectedFilter = new Func<Connector, bool>(Callbacks.Instance.IsConnected))))
            {
                return Product.AllowedCategories.Contains(ElementQueries.GetCategory(element));
            }
            return IntConstants.Get(18344) != 0;
        }

        /// <summary>
        /// Instance supplies the target methods, and the static fields hold delegates built on
        /// first use. They are shared by every round and every command instance of one TRule.
        /// </summary>
        [Serializable]
        private sealed class Callbacks
        {
            public static readonly Callbacks Instance = new Callbacks();
            public static Func<Connector, bool> ConnectedFilter;
            public static Func<Element, ElementConnectors> WrapFunc;
            public static Func<Element, ElementId> ElementIdSelector;
            internal bool IsConnected(Connector connector)
            {
                // The connector state is turned into 1 or 0 and compared with a constant, so that
                // constant decides which state passes.
                return (connector.IsConnected ? 1 : 0) == IntConstants.Get(89216);
            }
            internal ElementConnectors WrapElement(Element element)
            {
                // Every element is wrapped with the same flag, read from IntConstants.
                return new ElementConnectors(element, IntConstants.Get(89220) != 0);
            }

            internal ElementId GetElementId(Element element)
            {
                return element.Id;
            }
        }
    }
}
