namespace alleBex { 
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using Autodesk.Revit.Attributes;

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal sealed class AutoConnectCommand<TApp> : CommandBase<TApp>, IConnectorMatcher
	where TApp : ConnectorCompatibilityRule, new()
	{
        static string helpLinkUrl;
        protected override string ButtonText => ResourceStrings.GetString(66910);
        protected override string ToolTipText => ResourceStrings.GetString(66931);
        internal static string HelpLinkUrl
        {
            // The static field belongs to each constructed generic type, so every TApp keeps its
            // own help link and setting one never changes another.
            get { return AutoConnectCommand<TApp>.helpLinkUrl; }
            set { AutoConnectCommand<TApp>.helpLinkUrl = value; }
        }
        public override string HelpLink => AutoConnectCommand<TApp>.HelpLinkUrl;
        public override System.IO.Stream IconResource => ResourceLoader.GetResourceStream(StaticInstanceHolder89.Create(), ResourceStrings.GetString(67034));     
        protected override bool IsEnabled => IntConstants.Get(18844) != 0;
        ConnectorCompatibilityRule IConnectorMatcher.Connectors => (ConnectorCompatibilityRule)Product;

        protected override Autodesk.Revit.UI.Result Execute(ExternalCommandData CommandData, ref string message,
            ElementSet elements)
        {
            #region Application Declarations
            UIDocument uidoc = DialogResultProvider.ActiveUiDocument;
            Document doc = InstanceHolder051.Invoke(uidoc);
            Predicate<Element>[] pickPredicates = PredicateArrayFactory.CreateArray(IntConstants.Get(18848));
            pickPredicates[IntConstants.Get(18852)] = delegate (Element elem)
            {
                if (ElementQueries.IsFixture(elem))
                {
                    // A fixture passes only if at least one of its connectors meets both
                    // conditions. Elements that are not fixtures all get the same fixed answer.
                    return ElementQueries.Connectors(elem)
                        .Where(x => NutmegHolder.Invoke(x) < IntConstants.Get(89348))
                        .Where(x => (InstanceHolder0265.Invoke(x) ? 1 : 0) == IntConstants.Get(89352))
                        .Any();
                }
                return IntConstants.Get(89344) != 0;
            };
            ElementPredicateFilter pickFilter = new ElementPredicateFilter(pickPredicates);
            Connector baseConn = ConnectorHolder.CurrentConnector;
            // This filter does more than accept or reject. Each element it accepts overwrites
            // baseConn, and PickConnector returns that value after a successful pick. Changing the
            // filter therefore changes which connector gets picked.
            Func<Reference, XYZ, bool> BaseConnectorsFilter = (Reference arg1, XYZ point) =>
            {
                Connector c = ListOfConnections(uidoc, DocumentElementLookup.Invoke(doc, arg1), arg1);
                if (c != null)
                {
                    baseConn = c;
                    return IntConstants.Get(89328) != 0;
                }
                return IntConstants.Get(89332) != 0;
            };
            ElementPredicateFilter connectorFilter = new ElementPredicateFilter();
            FilterCallbackBinder.Invoke(connectorFilter, BaseConnectorsFilter);

            Func<string, Element[], Connector> PickConnector = (string prompt, Element[] candidates) =>
            {
                Transaction t = InstanceHolder1074.Create(doc, ResourceStrings.GetString(262961));
                try
                {
                    TransactionStatus status = TransactionStarter.Invoke(t);
                    StaticHolder1072.Invoke(SelfInstanceHolder117.Invoke(uidoc), ElementQueries.ElementIds(candidates).ToArray());
                    Reference pickedRef;
                    // If the pick is abandoned, the current holder connector is returned instead
                    // of baseConn. The caller ends the loop when the result is null.
                    if (!ElementIteratorHelper.TryPickObject(connectorFilter, uidoc, (ObjectType)IntConstants.Get(89336), prompt, out pickedRef))
                        return ConnectorHolder.CurrentConnector;
                    return baseConn;
                }
                finally
                {
                    // The finally block runs on every path, including the early return after an
                    // abandoned pick.
                    if (t != null)
                        InstanceHolder658.Invoke(t);
                }
            };

            Func<string, Element[]> SelectElementFromDoc = (string prompt) =>
            {
                try
                {
                    // Any exception from the selection, including one from a cancelled pick, is
                    // swallowed here and the default array is returned. The caller stops only when
                    // the result is null.
                    IEnumerable<Reference> pickedRefs = (IEnumerable<Reference>)SelectionPicker.Invoke(Holder50.Invoke(uidoc), (ObjectType)IntConstants.Get(89340), pickFilter, prompt);
                    return pickedRefs.Select(r => doc.GetElement(r)).ToArray();
                }
                catch
                {
                    return ElementArrayHolder.DefaultElements;
                }
            };
            #endregion
            // The loop ends only through a break: a null selection or a null picked connector. A
            // CommandException is reported and the loop starts over. Any other exception leaves
            // the command.
            while (true)
            {
                Element[] sensors = SelectElementFromDoc(ResourceStrings.GetString(67079));
                if (sensors == null) break;
                Element[] accPanels = SelectElementFromDoc(ResourceStrings.GetString(67221));
                if (accPanels == null) break;
                try
                {
                    ElectricalUtilties elec = new ElectricalUtilties(this, doc, sensors, accPanels);
                    elec.TransformCenterPointOfAccessoryPanels();
                    // Both checks are combined here only to decide whether to warn. Answering the
                    // dialog negatively goes back to fixture selection.
                    if (!SensorConnectorCheck.Invoke(elec) || !PanelConnectorCheck.Invoke(elec))
                    {
                        if (!alleBexDialog.OpenMessageDialog(null, DialogSubject,
                            ResourceStrings.GetString(67365), ResourceStrings.GetString(67571),
                            ResourceStrings.GetString(3161), ResourceStrings.GetString(3101),
                            IntConstants.Get(18856) != 0, (alleBexDialog.DialogIcon)IntConstants.Get(18860)))
                            continue;
                    }
                    // Each check runs again separately, so the user is asked to pick only the
                    // connector that could not be found.
                    if (!SensorConnectorCheck.Invoke(elec))
                    {
                        Connector sensorConn = PickConnector(ResourceStrings.GetString(67606), sensors);
                        if (sensorConn == null) break;
                        SingletonHolder003.Invoke(elec, ElementQueries.ResolveConnector(SingletonHolder1075.Invoke(sensorConn), sensorConn, ViewHolder.DefaultView));
                    }
                    if (!PanelConnectorCheck.Invoke(elec))
                    {
                        Connector panelConn = PickConnector(ResourceStrings.GetString(67675), accPanels);
                        if (panelConn == null) break;
                        StaticHolder78.Invoke(elec, ElementQueries.ResolveConnector(SingletonHolder1075.Invoke(panelConn), panelConn, ViewHolder.DefaultView));
                    }
                    elec.CreateRunFromSensorToPP();
                    elec.CreateRunFromSensorToBase();
                }
                catch (CommandException ex)
                {
                    MessageBoxPresenter.ShowError(ExceptionFormatter.Invoke(ex), ResourceStrings.GetString(2972));
                }
            }
            return (Result)IntConstants.Get(18864);
        }

        public bool IsSameElement(Element2 first, Element2 second)
        {
            // Compatibility is tested only for comparable connectors. Otherwise the fixed result
            // is returned.
            bool rcv = AreComparable(Element2Connector.Invoke(first), Element2Connector.Invoke(second));
            if (rcv)
                return AreCompatible(Element2Connector.Invoke(first), Element2Connector.Invoke(second));
            return IntConstants.Get(18868) != 0;
        }
        bool IConnectorMatcher.AreConnected(Connector con1, Connector con2)
        {
            // Connectors in different domains are never passed to AreConnected.
            bool rcv = HaveSameDomain(con1, con2, DialogResultProvider.ConnectorDomain);
            if (rcv)
                return AreConnected(con1, con2, DialogResultProvider.ConnectorDomain);
            return IntConstants.Get(18872) != 0;
        }
    }
    #region ExternalCommands Exception

    /// <summary>
    /// This is the only exception type the command loop catches and reports without stopping.
    /// </summary>
    internal class CommandException : Exception
    { 
        public CommandException(string errorMessage) : base(errorMessage) { }
    }

    #endregion
}
