using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.Points;
using alleBex.UI;

namespace alleBex
{
    /// <summary>
    /// Record that also carries its source and can rebuild its point as an XYZ from the inherited
    /// coordinates.
    /// </summary>
    internal class PointLocator : PointRecord
    {
        private string _eventSource;

        public PointLocator()
        {
        }

        public string Source
        {
            get
            {
                return this._eventSource;
            }
            set
            {
                this._eventSource = value;
            }
        }

        public XYZ ComputePosition()
        {
            return new XYZ(this.X, this.Y, this.Z);
        }
    }

    /// <summary>
    /// Shared flow for marker placement. Load the settings and the symbol, then ask for a name and
    /// a value. Next, place instances interactively and name every new one in a single transaction.
    /// Last, save the settings back to the model.
    /// </summary>
    internal abstract class FamilyPlacementCommandBase : ExternalCommandBase
    {
        protected abstract string FamilyName { get; }

        protected abstract FamilyInstance Host { get; set; }

        protected abstract bool CanPlaceOn(UIDocument uiDocument);

        protected abstract string ReferenceName { get; }

        protected abstract FaceBasedPlacementType PlacementType { get; }

        protected FamilyPlacementCommandBase()
        {
        }

        protected static string DefaultTitle => FamilyLoader.FamilyFileName;

        protected override Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            UIDocument uidocument = commandData.Application.ActiveUIDocument;
            Document document = uidocument.Document;
            // Stop before loading anything, so a refused command leaves the model untouched.
            if (!this.CanPlaceOn(uidocument))
                return Result.Cancelled;
            PointGenerationData pointGenerationData = ConfigurationHelper.LoadConfiguration<PointGenerationData>(document);
            FamilySymbol familySymbol = FamilyLoader.LoadFamilySymbol(document, this.FamilyName);
            if ((object) familySymbol == null)
            {
                string errorMessage = ResourceStrings.GetString(36285) + this.FamilyName + ResourceStrings.GetString(36340) + FamilyLoader.FamilyName + ResourceStrings.GetString(36371);
                MessageBoxPresenter.ShowError(errorMessage, ResourceStrings.GetString(2972));
                return Result.Cancelled;
            }
            // Start from an empty text. A confirmed dialog replaces it.
            string parameterValue = string.Empty;
            string instanceName = pointGenerationData.NextPointNumber;
            string familyName = this.FamilyName;
            string referenceName = this.ReferenceName;
            // The dialog gets an empty string rather than null when there is no reference name.
            if (referenceName == null)
                referenceName = "";
            PointGenerationTool generationTool = new PointGenerationTool(instanceName, familyName, referenceName, this.GetType());
            try
            {
                generationTool.Icon = this.FormIcon;
                EditorEventBinder.Bind(generationTool, this, true);
                // Cancelling here returns before any placement, and the settings are not saved.
                if (generationTool.ShowDialog(AddinContext.OwnerWindow) != System.Windows.Forms.DialogResult.OK)
                    return Result.Cancelled;
                pointGenerationData.NextPointNumber = generationTool.GetInstanceName();
                parameterValue = generationTool.GetParameterValue();
            }
            finally
            {
                if (generationTool != null)
                    generationTool.Dispose();
            }
            FamilyInstance[] familyInstances;
            string[] fromFamily;
            // Take a snapshot of the existing instances before placement. Only instances missing
            // from this ID set are named later. The existing names go into the report so new names
            // avoid them.
            FamilyLoader.GetFamilyInstances(document, out familyInstances, out fromFamily, true);
            HashSet<ElementId> elementIdSet = new HashSet<ElementId>(familyInstances.Select<FamilyInstance, ElementId>(
                    (x) => x.Id));
            List<string> report = fromFamily.ToList<string>();
            // Pressing Escape ends the placement prompt with OperationCanceledException.
            // Swallowing it is the normal exit, and instances placed before that are still
            // processed.
            try
            {
                PromptForFamilyInstancePlacementOptions placementOptions = new PromptForFamilyInstancePlacementOptions();
                placementOptions.FaceBasedPlacementType = this.PlacementType;
                uidocument.PromptForFamilyInstancePlacement(familySymbol, placementOptions);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            new ParameterBuilder()
                .WithTitle(ResourceStrings.GetString(36470))
                .SetMessage(ResourceStrings.GetString(36501))
                .WithOwner(this.OwnerWindow)
                .Run(progress =>
            {
                FamilyInstance[] currentInstances;
                string[] currentNames;
                FamilyLoader.GetFamilyInstances(document, out currentInstances, out currentNames, true);
                // Only instances added during this run. If none were placed, the loop does nothing
                // and an empty transaction is committed.
                FamilyInstance[] familyInstanceList = currentInstances.Where<FamilyInstance>((x) => !
                        elementIdSet.Contains(x.Id)).ToArray<FamilyInstance>();
                progress.WithTotal(familyInstanceList.Length);
                progress.SetMessage(ResourceStrings.GetString(261767));
                // One transaction, so all the renaming is undone in a single step. Manual
                // transaction mode on the commands requires opening it here.
                using (Transaction transaction = new Transaction(document, ResourceStrings.GetString(261808)))
                {
                    TransactionStatus transactionStatus = transaction.Start();
                    bool anyAdjusted = false;
                    int index = 0;
                    while (index < familyInstanceList.Length)
                    {
                        FamilyInstance familyInstance = familyInstanceList[index];
                        // The third argument is false only for the first new instance. Each later
                        // instance is resolved against the report, which grows with every name
                        // given.
                        var tuple = 
                            FamilyLoader.ResolveUniqueName(pointGenerationData.NextPointNumber, 
                                report, 
                                index > 0);
                        pointGenerationData.NextPointNumber = tuple.Item1;
                        // Remember whether any resolution set the flag, so the warning appears
                        // once, after the commit, and not once per instance.
                        anyAdjusted |= tuple.Item2;
                        FamilyInstance fi = FamilyLoader.PlaceOrUpdateFamilyInstance(document
                                , familyInstance
                                , null
                                , pointGenerationData.NextPointNumber
                                , parameterValue
                                , null
                                , ""
                            );
                        // Add the name so the following instances cannot reuse it.
                        report.Add(pointGenerationData.NextPointNumber);
                        progress.IncrementProgress();
                        ++index;
                    }
                    TransactionStatus commitStatus = transaction.Commit();
                    if (anyAdjusted)
                        MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(261837), ResourceStrings.GetString(1889));
                }
            });
            // Resolve once more against every name, including those just given, so the saved name
            // is not one already in use.
            var uniqueName = FamilyLoader.ResolveUniqueName(pointGenerationData.NextPointNumber, report, true);
            pointGenerationData.NextPointNumber = uniqueName.Item1;
            ConfigurationHelper.StoreInDocument(document, pointGenerationData);
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Base for markers placed on any face. It always allows placement and has no reference name.
    /// </summary>
    internal abstract class FaceHostedPlacementCommand : FamilyPlacementCommandBase
    {
        private FamilyInstance _host;

        protected FaceHostedPlacementCommand()
        {
        }

        protected override string ButtonText => this.FamilyName;

        protected override string ToolTip => ResourceStrings.GetString(36546) + this.FamilyName + ResourceStrings.GetString(36569);

        protected override FamilyInstance Host
        {
            get
            {
                return this._host;
            }
            set
            {
                this._host = value;
            }
        }

        protected override bool CanPlaceOn(UIDocument commandCaller)
        {
            return true;
        }

        protected override string ReferenceName
        {
            get
            {
                return null;
            }
        }

        protected override FaceBasedPlacementType PlacementType
        {
            get
            {
                return FaceBasedPlacementType.PlaceOnFace;
            }
        }
    }

    /// <summary>
    /// Manual transaction mode: the base Execute opens its own transaction.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal class PointPlacementCommandOne : FaceHostedPlacementCommand
    {
        private static string _helpLinkUrl;

        public PointPlacementCommandOne()
        {
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this command.
        /// </summary>
        internal static string HelpLinkUrl
        {
            get
            {
                return PointPlacementCommandOne._helpLinkUrl;
            }
            set
            {
                PointPlacementCommandOne._helpLinkUrl = value;
            }
        }

        public override string HelpUrl => PointPlacementCommandOne.HelpLinkUrl;

        public override Stream IconResource => ResourceLoader.GetIcon(
            MethodBase.GetCurrentMethod().DeclaringType,
            ResourceStrings.GetString(36644));

        protected override string FamilyName
        {
            get
            {
                return ResourceStrings.GetString(36689);
            }
        }
    }

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal class PointPlacementCommandTwo : FaceHostedPlacementCommand
    {
        private static string _helpLinkUrl;

        public PointPlacementCommandTwo()
        {
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this command.
        /// </summary>
        internal static string HelpLinkUrl
        {
            get
            {
                return PointPlacementCommandTwo._helpLinkUrl;
            }
            set
            {
                PointPlacementCommandTwo._helpLinkUrl = value;
            }
        }

        public override string HelpUrl => PointPlacementCommandTwo.HelpLinkUrl;

        public override Stream IconResource => ResourceLoader.GetIcon(
            MethodBase.GetCurrentMethod().DeclaringType,
            ResourceStrings.GetString(36716));

        protected override string FamilyName
        {
            get
            {
                return ResourceStrings.GetString(36759);
            }
        }
    }

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal class PointPlacementCommandThree : FaceHostedPlacementCommand
    {
        private static string _helpLinkUrl;

        public PointPlacementCommandThree()
        {
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this command.
        /// </summary>
        internal static string HelpLinkUrl
        {
            get
            {
                return PointPlacementCommandThree._helpLinkUrl;
            }
            set
            {
                PointPlacementCommandThree._helpLinkUrl = value;
            }
        }

        public override string HelpUrl => PointPlacementCommandThree.HelpLinkUrl;

        public override Stream IconResource => ResourceLoader.GetIcon(
            MethodBase.GetCurrentMethod().DeclaringType,
            ResourceStrings.GetString(36784));

        protected override string FamilyName
        {
            get
            {
                return ResourceStrings.GetString(36835);
            }
        }
    }
}
