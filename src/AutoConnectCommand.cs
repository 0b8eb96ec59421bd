/*
 * Runs an interactive loop in which the user picks one group of elements and then a second group,
 * and wires them together. Each round builds an ElectricalUtilities from the two selections and
 * then checks whether both connectors are known. If either is missing, it asks the user whether to
 * go on and, if so, lets them click the missing connector. It then creates the two runs. The loop
 * ends as soon as any selection or connector pick yields null, and a CommandException shows an
 * error and restarts the round. The class also serves as an IConnectorMatcher, passing connector
 * comparisons to inherited helpers.
 */
namespace alleBex { 
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using Autodesk.Revit.Attributes;

    /// <summary>
    /// With manual transaction mode, Revit opens no transaction for the command, so any model
    /// changes must happen inside transactions the code starts itself, as PickConnector does.
    /// </summary>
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
            get { return AutoConnectCommand<TApp>.helpLinkUrl; }
            set { AutoConnectCommand<TApp>.helpLinkUrl = value; }
        }
        public override string HelpLink => AutoConnectCommand<TApp>.HelpLinkUrl;
        public override System.IO.Stream IconResource => ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(67034));     
        protected override bool IsEnabled => IntConstants.Get(18844) != 0;
        ConnectorCompatibilityRule IConnectorMatcher.Connectors => (ConnectorCompatibilityRule)Product;

        protected override Autodesk.Revit.UI.Result Execute(ExternalCommandData CommandData, ref string message,
            ElementSet elements)
        {
            #region Application Declarations
            UIDocument uidoc = AddinContext.ActiveUiDocument;
            Document doc = uidoc.Document;
            // The array length comes from a constant, and only the slot at the index from constant
            // 18852 is filled here, so any other slots stay null.
            Predicate<Element>[] pickPredicates = new Predicate<Element>[IntConstants.Get(18848)];
            // A fixture passes only if at least one of its connectors has an Id below the constant
            // limit and a connection state matching the constant. Any other element gets the fixed
            // result of constant 89344.
            pickPredicates[IntConstants.Get(18852)] = delegate (Element elem)
            {
                if (ElementQueries.IsFixture(elem))
                {
                    return ElementQueries.GetConnectors(elem)
                        .Where(x => x.Id < IntConstants.Get(89348))
                        .Where(x => (x.IsConnected ? 1 : 0) == IntConstants.Get(89352))
                        .Any();
                }
                return IntConstants.Get(89344) != 0;
            };
            ElementPredicateFilter pickFilter = new ElementPredicateFilter(pickPredicates);
            Connector baseConn = null;
            // Besides deciding whether a hovered reference is pickable, this filter saves the
            // resolved connector in baseConn as a side effect. PickConnector returns that captured
            // value, not the picked reference itself.
            Func<Reference, XYZ, bool> BaseConnectorsFilter = (Reference reference, XYZ point) =>
            {
                Connector c = ListOfConnections(uidoc, doc.GetElement(reference), reference);
                if (c != null)
                {
                    baseConn = c;
                    return IntConstants.Get(89328) != 0;
                }
                return IntConstants.Get(89332) != 0;
            };
            ElementPredicateFilter connectorFilter = new ElementPredicateFilter();
            connectorFilter.ReferenceFilter = BaseConnectorsFilter;

            Func<string, Element[], Connector> PickConnector = (string prompt, Element[] candidates) =>
            {
                // The finally block disposes the transaction on every path, including the early
                // null return.
                Transaction t = new Transaction(doc, ResourceStrings.GetString(262961));
                try
                {
                    TransactionStatus status = t.Start();
                    // The candidate elements are preselected before the pick, so they are
                    // highlighted while the user clicks a connector.
                    uidoc.Selection.SetElementIds(ElementQueries.GetIds(candidates).ToArray());
                    Reference pickedRef;
                    // If the pick is abandoned, null is returned instead of baseConn. The caller
                    // ends the loop when the result is null.
                    if (!ElementIteratorHelper.TryPickObject(connectorFilter, uidoc, (ObjectType)IntConstants.Get(89336), prompt, out pickedRef))
                        return null;
                    return baseConn;
                }
                finally
                {
                    if (t != null)
                        t.Dispose();
                }
            };

            Func<string, Element[]> SelectElementFromDoc = (string prompt) =>
            {
                try
                {
                    // Any exception from the selection, including one from a cancelled pick, is
                    // swallowed here and null is returned. The caller stops only when
                    // the result is null.
                    IEnumerable<Reference> pickedRefs = uidoc.Selection.PickObjects((ObjectType)IntConstants.Get(89340), pickFilter, prompt, null);
                    // Each picked reference is mapped back to its element, so the array has one
                    // entry per reference, in pick order.
                    return pickedRefs.Select(r => doc.GetElement(r)).ToArray();
                }
                catch
                {
                    return null;
                }
            };
            #endregion
            while (true)
            {
                // Both selections must succeed before any work is done, and a null from either one
                // ends the command rather than just this round.
                Element[] sensors = SelectElementFromDoc(ResourceStrings.GetString(67079));
                if (sensors == null) break;
                Element[] accPanels = SelectElementFromDoc(ResourceStrings.GetString(67221));
                if (accPanels == null) break;
                try
                {
                    ElectricalUtilities elec = new ElectricalUtilities(this, doc, sensors, accPanels);
                    // The connector checks below read elec only after this call, so they see
                    // whatever state it leaves.
                    elec.TransformCenterPointOfAccessoryPanels();
                    if (elec.SensorConnector == null || elec.PanelConnector == null)
                    {
                        // The dialog appears when either connector is still unknown. A false
                        // answer skips the rest of the round and starts again from the first
                        // selection.
                        if (!alleBexDialog.OpenMessageDialog(null, DialogSubject,
                            ResourceStrings.GetString(67365), ResourceStrings.GetString(67571),
                            ResourceStrings.GetString(3161), ResourceStrings.GetString(3101),
                            IntConstants.Get(18856) != 0, (alleBexDialog.DialogIcon)IntConstants.Get(18860)))
                            continue;
                    }
                    if (elec.SensorConnector == null)
                    {
                        Connector sensorConn = PickConnector(ResourceStrings.GetString(67606), sensors);
                        if (sensorConn == null) break;
                        // The picked connector is passed through ResolveConnector with its owner
                        // before it is stored. Cancelling the pick leaves the whole loop, not just
                        // this round.
                        elec.SensorConnector = ElementQueries.ResolveConnector(sensorConn.Owner, sensorConn, null);
                    }
                    if (elec.PanelConnector == null)
                    {
                        Connector panelConn = PickConnector(ResourceStrings.GetString(67675), accPanels);
                        if (panelConn == null) break;
                        elec.PanelConnector = ElementQueries.ResolveConnector(panelConn.Owner, panelConn, null);
                    }
                    // Both runs are created, in this order, only after both connectors are set.
                    elec.CreateRunFromSensorToPP();
                    elec.CreateRunFromSensorToBase();
                }
                catch (CommandException ex)
                {
                    MessageBoxPresenter.ShowError(ex.Message, ResourceStrings.GetString(2972));
                }
            }
            return (Result)IntConstants.Get(18864);
        }

        public bool CanConnect(ElementConnection first, ElementConnection second)
        {
            // Compatibility is tested only for connectors that are comparable. Any other pair gets
            // the fixed result of constant 18868.
            bool comparable = AreComparable(first.Connector, second.Connector);
            if (comparable)
                return AreCompatible(first.Connector, second.Connector);
            return IntConstants.Get(18868) != 0;
        }
        bool IConnectorMatcher.AreConnected(Connector con1, Connector con2)
        {
            // Connection state is checked only when both connectors share the add-in's connector
            // domain. Otherwise the fixed result of constant 18872 is returned.
            bool sameDomain = HaveSameDomain(con1, con2, AddinContext.ConnectorDomain);
            if (sameDomain)
                return AreConnected(con1, con2, AddinContext.ConnectorDomain);
            return IntConstants.Get(18872) != 0;
        }
    }
    #region ExternalCommands Exception

    /// <summary>
    /// Its message is the text that Execute's catch block shows in the error box.
    /// </summary>
    internal class CommandException : Exception
    { 
        public CommandException(string errorMessage) : base(errorMessage) { }
    }

    #endregion
}
