/*
 * Runs a Revit external command that checks the add-in license, has the user confirm the project
 * configuration, collects design element data from the active document for each configured
 * building system extension, and uploads it to a web service in batches. Element data from all
 * extensions is merged into one dictionary keyed by element unique id. Before upload, values in
 * the configured unique-value categories that the server does not already list are shown to the
 * user for confirmation and are then sent as empty strings. The upload runs as a start call, one
 * post per batch and a complete call. All of these share the id returned by start and the current
 * user name as the sync key.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Materials.Net;
using alleBex.Materials.Revit;
using alleBex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace alleBex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class MaterialsIntegrationCommand : IExternalCommand
    {
        internal const string MaterialsTabName = "Materials";
        internal const string UnusedHelpText = null;
        internal const string HelpUrl = "https://help.vendor.example/article/7p4y8oysob";
        internal const string CommandTitle = "alleBex Materials Integration";
        /// <summary>
        /// Appending a space and then replacing the line break turns "Materials\nIntegration" into
        /// "Materials Integration " with the trailing space kept.
        /// </summary>
        private static readonly string buttonTextWithNoLineBreaks =
            string.Concat("Materials\nIntegration", " ").Replace("\n", " ");
        internal static string ButtonTextWithNoLineBreaks
        {
            get { return buttonTextWithNoLineBreaks; }
        }
        /// <summary>
        /// Each read opens a new manifest resource stream, which the caller owns;
        /// GetManifestResourceStream returns null if the resource name is not embedded in the
        /// assembly.
        /// </summary>
        internal static Stream ButtonImageStream
        {
            get { return Assembly.GetExecutingAssembly().GetManifestResourceStream("alleBex.Materials.Logos.alleBexMaterialLogo.ico"); }
        }
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region License
            // The license is checked before the document or configuration is touched, and the
            // failure text is built by formatting the support sentence into the license message.
            if (!AddinLicense.IsValid())
            {
                message = string.Format(AddinLicense.GetInvalidLicenseMessage(), "Please contact alleBex support.");
                return Result.Cancelled;
            }
            #endregion License
            #region UIDocument (Active Document)
            UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
            Autodesk.Revit.DB.Document Document = activeUIDocument.Document;
            #endregion UIDocument (Active Document)
            #region Validate Configuration Data
            // Any dialog result other than OK ends the command as failed; the configuration is
            // loaded only after the dialog has returned OK.
            if (ConfigurationHelper.ShowConfigurationDialog<ProjectConfigurationData>(Document) != System.Windows.Forms.DialogResult.OK) { return Result.Failed; }
            ProjectConfigurationData ProjectConfig = ConfigurationHelper.LoadConfiguration<ProjectConfigurationData>(Document);
            #endregion Validate Configuration Data
            #region Get Design Elements
            // This stays null when no extensions are configured, which the emptiness check after
            // collection must catch.
            Dictionary<string, Dictionary<string, string>> ElementsByName = null;
            // The result of this progress dialog is not kept, so the code after it goes on with
            // whatever was merged before it returned.
            new ParameterBuilder()
            .SetTitle("Collecting Design Elements")
            .SetIterTotal(ProjectConfig.BuildingSystemExtensions.Length)
            .SetShowsCancelButton(true)
            .SetShowsProgressBar(true)
            .Display(progress =>
            {
                #region BuildingSystemExtension
                string[] buildingSystemExtensions = ProjectConfig.BuildingSystemExtensions;
                for (int i = 0; i < buildingSystemExtensions.Length; i += 1)
                {
                    string buildingSystemExtension = buildingSystemExtensions[i];
                    progress.SetMessage(string.Format("Collecting Elements For {0}", buildingSystemExtension));
                    // The outer keys of this result are later sent as each element's
                    // revitUniqueId, and the inner dictionaries are read by parameter and category
                    // name.
                    Dictionary<string, Dictionary<string, string>> newDesignElementDataDictionaryOfDictionaries = Document.GetDesignSyncElementData(buildingSystemExtension, null);
                    if (ElementsByName is null)
                    {
                        // The first extension's result is adopted as the merged dictionary itself,
                        // and later results are added into it.
                        ElementsByName = newDesignElementDataDictionaryOfDictionaries;
                    }
                    else
                    {
                        // Only ids not yet present are added, so an element returned by two
                        // extensions keeps the first extension's values; if extensions E1 and E2
                        // both return id "A", the values from E1 win.
                        newDesignElementDataDictionaryOfDictionaries.Where
                        (
                            kvp => !ElementsByName.ContainsKey(kvp.Key)
                        ).ToList().ForEach
                        (
                            kvp => ElementsByName.Add(kvp.Key, kvp.Value)
                        );
                    }
                    progress.IncrementProgress();
                }
                #endregion BuildingSystemExtension
            });
            if (ElementsByName.IsNullOrEmpty())
            {
                MessageBoxPresenter.ShowWarning("No Design Elements Found in Document. No Sync Operation Will Be Executed.", "Warning");
                return Result.Failed;
            }
            #endregion Get Design Elements
            #region Get Unknown Values
            // Despite its name, this holds, per category, the values not found on the server;
            // ResolveUniqueValue reads it later to blank those values during upload.
            Dictionary<string, HashSet<string>> DuplicateValues = new Dictionary<string, HashSet<string>>();
            if (ProjectConfig.UniqueValueCategories.Any())
            {
                Dictionary<string, HashSet<string>> existingValues = WebCommand.MaterialDesignSyncGetValues(ProjectConfig.ProjectId, ProjectConfig.UniqueValueCategories);
                // A null result is treated as a failed request and stops the command before any
                // sync is started.
                if (existingValues is null)
                {
                    MessageBoxPresenter.ShowError("Failed to Retrieve Existing Values.", "Error");
                    return Result.Failed;
                }
                foreach (KeyValuePair<string, Dictionary<string, string>> element in ElementsByName)
                {
                    string[] categories = ProjectConfig.UniqueValueCategories;
                    for (int i = 0; i < categories.Length; i += 1)
                    {
                        string category = categories[i];
                        // Both indexers throw KeyNotFoundException if an element lacks a
                        // configured category or the server response lacks that category.
                        string value = element.Value[category];
                        // Null or empty values are never reported as unknown; they are uploaded as
                        // empty strings anyway.
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (!existingValues[category].Contains(value))
                            {
                                // Unknown values are grouped by category in a set, so a value
                                // shared by many elements is listed once.
                                DuplicateValues.GetOrAdd(category, new HashSet<string>()).Add(value);
                            }
                        }
                    }
                }
                if (DuplicateValues.Any())
                {
                    // Each row reads "category: values" with values sorted and rows sorted; the
                    // appended empty item makes Join end with a newline before the question. For
                    // example, {Floor: {L2, L1}} gives "Floor: L1, L2\n".
                    string rows = string.Join("\n", DuplicateValues
                        .Select(kvp => string.Concat(kvp.Key, ": ", string.Join(", ", kvp.Value.OrderBy(value => value))))
                        .OrderBy(row => row)
                        .Append(""));
                    if (!MessageBoxPresenter.AskYesNo(string.Concat("The Following Values Were Not Found And Will Be Cleared:\n", rows, "Do You Want To Continue?"), "Confirm"))
                    {
                        return Result.Cancelled;
                    }
                }
            }
            #endregion Get Unknown Values
            #region Start Sync
            // The user name serves both as the sync key for start and complete and as the
            // workstation name in every upload.
            string SyncKey = Environment.UserName;
            int ConfigId = WebCommand.MaterialDesignSyncStart(ProjectConfig.ProjectId, SyncKey);
            // A zero id means the start call failed; the command ends without a message box.
            if (ConfigId == 0)
            {
                return Result.Failed;
            }
            // The batches are materialised into an array so their count can serve as the progress
            // total and each batch is enumerated once.
            IEnumerable<KeyValuePair<string, Dictionary<string, string>>>[] BatchedEntries = ElementsByName.Batch(UserSettingsData.Load().DesignSyncBatchSize).ToArray();
            #endregion Start Sync
            #region Sync
            // Blanks any value listed as unknown for its category and turns null into an empty
            // string. For example, Floor "L9" not known to the server is sent as "".
            string ResolveUniqueValue(string category, string value)
            {
                HashSet<string> unknownValues;
                if (DuplicateValues.TryGetValue(category, out unknownValues) && unknownValues.Contains(value))
                {
                    return "";
                }
                return value ?? "";
            }
            UserDialogResult syncResult = new ParameterBuilder()
            .SetTitle("Syncing Design Elements")
            .SetMessage(string.Format("Uploading {0} Design Elements", ElementsByName.Count))
            .SetIterTotal(BatchedEntries.Length)
            .SetShowsProgressBar(true)
            .Display(progress =>
            {
                // Every batch is posted separately with the same sync id, project id and
                // workstation name.
                for (int i = 0; i < BatchedEntries.Length; i += 1)
                {
                    IEnumerable<KeyValuePair<string, Dictionary<string, string>>> batch = BatchedEntries[i];
                    DesignSyncUploadData designSyncUploadData = new DesignSyncUploadData();
                    designSyncUploadData.designSyncId = ConfigId;
                    designSyncUploadData.projectId = ProjectConfig.ProjectId;
                    designSyncUploadData.workstationName = SyncKey;
                    designSyncUploadData.elements
                    = batch.Select
                    (
                    kvp =>
                    {
                        DesignElement designElement = new DesignElement();
                        designElement.designSyncId = ConfigId;
                        designElement.revitUniqueId = kvp.Key;
                        // These five fields are copied as read, so a null passes through, unlike
                        // the category fields resolved below.
                        designElement.description = kvp.Value[ParameterNames.DescriptionParameter];
                        designElement.length = kvp.Value[ParameterNames.LengthParameter];
                        designElement.revitCategory = kvp.Value[ParameterNames.CategoryParameter];
                        designElement.revitSubcategory = kvp.Value[ParameterNames.SubCategoryParameter];
                        designElement.uom = kvp.Value[ParameterNames.UomParameter];
                        designElement.area = ResolveUniqueValue(CategoryNames.AreaCategory, kvp.Value[CategoryNames.AreaCategory]);
                        designElement.drawing = ResolveUniqueValue(CategoryNames.DrawingCategory, kvp.Value[CategoryNames.DrawingCategory]);
                        designElement.floor = ResolveUniqueValue(CategoryNames.FloorCategory, kvp.Value[CategoryNames.FloorCategory]);
                        designElement.kit = ResolveUniqueValue(CategoryNames.KitCategory, kvp.Value[CategoryNames.KitCategory]);
                        designElement.phase = ResolveUniqueValue(CategoryNames.PhaseCategory, kvp.Value[CategoryNames.PhaseCategory]);
                        designElement.system = ResolveUniqueValue(CategoryNames.SystemCategory, kvp.Value[CategoryNames.SystemCategory]);
                        return designElement;
                    }
                    ).ToList();
                    // The exception stops the loop at the failed batch, and batches already posted
                    // are not undone here.
                    if (!WebCommand.MaterialDesignSyncPost(designSyncUploadData)) { throw new ApplicationException("Failed to Post Design Elements."); }
                    progress.IncrementProgress();
                }
            });
            // Complete is called only when the upload dialog reports success; a cancel or any
            // other result skips it.
            switch (syncResult)
            {
                case UserDialogResult.Cancelled:
                    {
                        MessageBoxPresenter.ShowInformation("Sync Process Canceled.", "Information");
                        break;
                    }
                case UserDialogResult.Succeeded:
                    {
                        if (WebCommand.MaterialDesignSyncComplete(ConfigId, ProjectConfig.ProjectId, SyncKey))
                        {
                            MessageBoxPresenter.ShowInformation(string.Format("Sync Worked. {0} Design Elements Synced.", ElementsByName.Count), "Information");
                        }
                        else
                        {
                            MessageBoxPresenter.ShowError("Failed to Sync.", "Error");
                        }
                        break;
                    }
                default:
                    {
                        MessageBoxPresenter.ShowError("Failed to Sync.", "Error");
                        break;
                    }
            }
            #endregion Sync
            // Every switch branch reaches this line, so Revit receives Succeeded even after a
            // cancelled or failed sync; those outcomes are reported only through the message
            // boxes.
            return Result.Succeeded;
        }
        /// <summary>
        /// These names are keys into each element's data dictionary; the same strings are compared
        /// with the server's known values when they appear among the configured unique-value
        /// categories.
        /// </summary>
        internal struct CategoryNames { public const string AreaCategory = "Area"; public const string DrawingCategory = "Drawing"; public const string FloorCategory = "Floor"; public const string KitCategory = "Kit"; public const string PhaseCategory = "Phase"; public const string SystemCategory = "System"; }
        /// <summary>
        /// Keys into each element's data dictionary for the fields that are uploaded unchanged.
        /// </summary>
        internal struct ParameterNames { public const string DescriptionParameter = "Description"; public const string LengthParameter = "Length"; public const string CategoryParameter = "Category"; public const string SubCategoryParameter = "SubCategory"; public const string UomParameter = "UOM"; }
    }
}
