/*
 * Generates Revit sheets for selected spool items and applies names to selected prefabrication
 * packages from a panel that works with any spool sheet type. TryCreateSheet primes SheetGenerator
 * with the active document and an item's name, aligns the item's views inside a transaction, then
 * builds one sheet and reports failure through a message instead of throwing. GenerateSheets and
 * GenerateSpools follow the same flow: read the grid selection, confirm reprocessing of items
 * already done, and ask for an assignment through the picker dialog. They then choose a name
 * selector from the answer and end with FinishGeneration.
 */
using Autodesk.Revit.DB;
using alleBex.Core.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase where TSpool : SpoolSheetBase, new()
    {
        #region TryCreateSheet
        /// <summary>
        /// Returns true only when failureMessage is still null or empty. sheetGenerated is non-null
        /// only when GenerateNewSheet returns without throwing.
        /// </summary>
        private bool TryCreateSheet(TSpool item, IEnumerable<ElementId> viewIds, out ViewSheet sheetGenerated, out string failureMessage)
        {
            var request = new SheetRequest();
            request.Item = item;
            sheetGenerated = null;
            failureMessage = null;

            var logger = AddinContext.CreateLogger(GetType(), Text);

            // This call must come before CanGenerateSheets and GenerateNewSheet, because those
            // calls take no document or item name and rely on the state set here.
            SheetGenerator.SetSheetData(AddinContext.ActiveDocument, request.Item.Name, logger);

            if (!SheetGenerator.CanGenerateSheets())
            {
                failureMessage = NameColumn.Caption + ResourceStrings.GetString(14833) + request.Item.Name + ResourceStrings.GetString(31508);
            }
            else
            {
                try
                {
                    // View alignment runs in its own named transaction before sheet creation. If
                    // it throws, GenerateNewSheet is skipped and the exception's message becomes
                    // the failure text.
                    ElementQueries.RunInTransaction(AddinContext.ActiveDocument, ResourceStrings.GetString(31535) + request.Item.SheetNumber, new Action(request.AutoAlignViews));

                    sheetGenerated = SheetGenerator.GenerateNewSheet(request.Item.SheetName, request.Item.SheetNumber, viewIds);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    // A Revit argument exception gets a fixed resource message instead of its own
                    // text. Any other exception passes its message through unchanged.
                    failureMessage = ResourceStrings.GetString(31580);
                }
                catch (Exception e)
                {
                    failureMessage = e.Message;
                }
            }

            // For example, a cannot-generate result fills failureMessage, so the method returns
            // false and sheetGenerated stays null.
            return string.IsNullOrEmpty(failureMessage);
        }
        #endregion

        #region GenerateSheets
        private void GenerateSheets()
        {
            var context = new SheetBuildContext();
            // ToArray takes the selection once, so every check and the stamping loop work on the
            // same set of items.
            var items = EditorEventBinder.GetSelectedItems<TSpool>(ItemsView).ToArray();

            // When nothing is selected or the cancel check returns true, the method stops before
            // any dialog is shown.
            if (items.Length == 0 || ShouldCancelGeneration(IntConstants.Get(8092) != 0))
                return;

            // The warning dialog's result is not checked, so generation continues after it closes.
            if (items.Any(DelegateCache.Instance.HasWarning))
                WarningDialog.Show(this, Text, ResourceStrings.GetString(31748), ResourceStrings.GetString(31890),
                    ResourceStrings.GetString(3161), ResourceStrings.GetString(3101),
                    IntConstants.Get(8096) != 0, (WarningDialog.DialogKind)IntConstants.Get(8100));

            // The HashSet removes duplicate names, so each name is listed once in the
            // confirmation. Declining the confirmation ends the run.
            var processedNames = new HashSet<string>(items.Where(DelegateCache.Instance.IsAlreadyProcessed).Select(DelegateCache.Instance.GetName));

            if (processedNames.Any() &&
                !MessageBoxPresenter.Confirm(ResourceStrings.GetString(31933) + string.Join(ResourceStrings.GetString(4019), processedNames), ResourceStrings.GetString(2386)))
                return;

            context.Result2 = AssignmentPickerForm.ShowAssignmentDialog(AddinContext.ActiveDocument, this, GenerateButton.Caption,
                ResourceStrings.GetString(32032), IconResource, IntConstants.Get(8104) != 0, IntConstants.Get(8108) != 0);

            // A null or empty result means the picker was dismissed, and nothing is changed.
            if (string.IsNullOrEmpty(context.Result2))
                return;

            // This selector is replaced only when the answer equals the same resource string the
            // dialog was opened with.
            Func<TSpool, string> selector = context.GetAssignment;

            if (context.Result2 == ResourceStrings.GetString(32032))
            {
                // If any item lacks an assignment, the user is told and asked again with
                // SpoolGenerationConfig.DefaultAssignment preselected. Either way the selector
                // becomes GetDefaultAssignment.
                if (items.Any(DelegateCache.Instance.LacksAssignment))
                {
                    MessageBoxPresenter.Show(ResourceStrings.GetString(32073) + NameColumn.Caption + ResourceStrings.GetString(32106)
                        + SheetsTab.Text + ResourceStrings.GetString(32131), ResourceStrings.GetString(1889));

                    context.Result2 = AssignmentPickerForm.ShowAssignmentDialog(AddinContext.ActiveDocument, this, GenerateButton.Caption,
                        SpoolGenerationConfig.DefaultAssignment, IconResource, IntConstants.Get(8136) != 0, IntConstants.Get(8140) != 0);

                    if (string.IsNullOrEmpty(context.Result2))
                        return;
                }

                selector = context.GetDefaultAssignment;
            }

            foreach (var item in items)
            {
                // Every item gets its assignment, a display suffix and a status before
                // FinishGeneration runs.
                item.Assignment = selector(item);
                item.DisplayText = item.Name + ResourceStrings.GetString(32216);
                ((IStatusInfoProvider)item).StatusInfo.Status = (ChangeTrackerState)IntConstants.Get(8148);
            }

            // The sheet path passes the current document's view cropping setting to
            // FinishGeneration, whereas GenerateSpools passes a constant flag.
            FinishGeneration(ActiveDocumentProvider.GetCurrent().Settings.ViewCropping);
        }
        #endregion

        #region GenerateSpools
        private void GenerateSpools()
        {
            var context = new SpoolBuildContext();
            context.Owner = this;
            // The selected packages are stored on the context, which is handed to ApplyNames
            // through the builder run below.
            context.Spools = EditorEventBinder.GetSelectedItems<IPreFabPackage>(PreFabGridView).ToArray();

            if (context.Spools.Length == 0)
                return;

            var processedNames = new HashSet<string>(context.Spools.Where(DelegateCache.Instance.IsPackageAlreadyProcessed).Select(DelegateCache.Instance.GetPackageName));

            if (processedNames.Any() &&
                !MessageBoxPresenter.Confirm(ResourceStrings.GetString(31933) + string.Join(ResourceStrings.GetString(4019), processedNames), ResourceStrings.GetString(2386)))
                return;

            var caption = SpoolsTab.Text + ResourceStrings.GetString(3539) + GenerateButton.Caption;
            var icon = new SpoolGenerationCommand().IconResource;

            context.Result2 = AssignmentPickerForm.ShowAssignmentDialog(AddinContext.ActiveDocument, this, caption,
                ResourceStrings.GetString(32032), icon, IntConstants.Get(8156) != 0, IntConstants.Get(8160) != 0);

            if (string.IsNullOrEmpty(context.Result2))
                return;

            // The selector is stored on the context rather than in a local, so it goes with the
            // context into ApplyNames.
            context.NameSelector = context.GetAssignment;

            if (context.Result2 == ResourceStrings.GetString(32032))
            {
                if (context.Spools.Any(DelegateCache.Instance.PackageLacksAssignment))
                {
                    MessageBoxPresenter.Show(ResourceStrings.GetString(32073) + NameColumn.Caption + ResourceStrings.GetString(32106)
                        + SpoolsTab.Text + ResourceStrings.GetString(32131), ResourceStrings.GetString(1889));

                    // Unlike the sheet path, this re-prompt opens with an empty default.
                    context.Result2 = AssignmentPickerForm.ShowAssignmentDialog(AddinContext.ActiveDocument, this, caption,
                        "", icon, IntConstants.Get(8188) != 0, IntConstants.Get(8192) != 0);

                    if (string.IsNullOrEmpty(context.Result2))
                        return;
                }

                context.NameSelector = context.GetDefaultAssignment;
            }

            // The progress total equals the number of selected packages, and ApplyNames receives
            // the configured builder.
            new ParameterBuilder()
                .WithTotal(context.Spools.Length)
                .WithTitle(caption)
                .Run(new Action<ParameterBuilder>(context.ApplyNames));

            // The grid is refreshed after all names are applied and before generation finishes.
            RefreshItems();
            FinishGeneration(IntConstants.Get(8196) != 0);
        }
        #endregion
    }
}
