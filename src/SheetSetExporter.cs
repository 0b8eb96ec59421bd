/*
 * Saves a given group of sheets as a named view-sheet set in a Revit document. The constructor
 * collects the document's existing view-sheet sets once. PrintSheetSet rejects null sheets and
 * asks for a name through a combo-box input dialog that lists those sets. If the name matches an
 * existing set, it asks twice before deleting that set in a transaction. It then puts the sheets
 * into the print manager's current set and saves it under the name in a second transaction,
 * handing the name back through the ref parameter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace alleBex
{
    class SheetSetExporter
    {
        private readonly Document Document;
        /// <summary>
        /// Filled once in the constructor and not refreshed afterwards; both the prompt's name list
        /// and the overwrite check read it.
        /// </summary>
        private readonly ViewSheetSet[] AvailableSets;
        private readonly Stream IconResource;

        public SheetSetExporter(Document document, Stream icon)
        {
            Document = document;
            IconResource = icon;
            AvailableSets = new FilteredElementCollector(document)
                .OfClass(typeof(ViewSheetSet))
                .Cast<ViewSheetSet>().ToArray();
        }

        /// <summary>
        /// Returns false with nothing changed when any sheet is null, the prompt is cancelled or
        /// either confirmation is declined, and true once the set is saved. lastSelectedSetName
        /// seeds the prompt's default and is overwritten with the saved, prefixed name only on
        /// success.
        /// </summary>
        public bool PrintSheetSet(SelectionFilterFormBase form, IEnumerable<ViewSheet> records, ref string lastSelectedSetName)
        {
            if(records.Any(sheet => sheet == null))
            {
                MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(7084), ResourceStrings.GetString(2972));
                return false;
            }

            var setName = CreateViewSetNamePrompt(form, lastSelectedSetName);
            if (setName == null)
                return false;

            // Matches the already prefixed name exactly and case-sensitively against the names
            // captured at construction.
            var existingSet = AvailableSets.FirstOrDefault(x => x.Name == setName);
            if (existingSet != null)
            {
                if (!ConfirmationDialog.Confirm(form, ResourceStrings.GetString(7358), ResourceStrings.GetString(7379), ResourceStrings.GetString(7613), ResourceStrings.GetString(7676), ResourceStrings.GetString(3101), false, ConfirmationDialog.DefaultButton.Yes))
                {
                    return false;
                }
                // Both confirmations must be accepted before the existing set is deleted.
                if (!ConfirmationDialog.Confirm(form, ResourceStrings.GetString(7358), ResourceStrings.GetString(7691), ResourceStrings.GetString(7879), ResourceStrings.GetString(7936), ResourceStrings.GetString(3101), true, ConfirmationDialog.DefaultButton.Yes))
                {
                    return false;
                }
                // The old set is removed in its own transaction before the new one is saved under
                // the same name.
                ElementQueries.RunInTransaction(existingSet.Document, ResourceStrings.GetString(7953), () => 
                {
                    existingSet.Document.Delete(existingSet.Id);
                    existingSet.Dispose();
                });
            }

            var viewSet = new ViewSet();
            records.ForEach(x => viewSet.Insert(x));

            var printManager = Document.PrintManager;
            // Select range makes printing use the view-sheet setting's set rather than the current
            // view.
            printManager.PrintRange = PrintRange.Select;
            var currentViewSheetSetting = printManager.ViewSheetSetting;
            currentViewSheetSetting.CurrentViewSheetSet.Views = viewSet;

            ElementQueries.RunInTransaction(Document, ResourceStrings.GetString(8004), () =>
            {
                currentViewSheetSetting.SaveAs(setName);
            });

            lastSelectedSetName = setName;

            MessageBoxPresenter.ShowMessage(ResourceStrings.GetString(8037), ResourceStrings.GetString(1889));
            return true;
        }

        private string CreateViewSetNamePrompt(SelectionFilterFormBase form, string defaultInputValue)
        {
            string setName = "";
            // Loops until a non-blank name is given; a cancelled dialog gives null and returns at
            // once, while a blank entry shows a warning and reopens the dialog with the same
            // default.
            while (string.IsNullOrWhiteSpace(setName))
            {
                var xtraInputBoxArgs = new XtraInputBoxArgs(form, ResourceStrings.GetString(8074), ResourceStrings.GetString(8004), defaultInputValue);
                var comboBox = new ComboBoxEdit();
                var items = comboBox.Properties.Items;
                var setNames = AvailableSets.Select(x => x.Name).ToArray();
                items.AddRange(setNames);
                // Standard style lets the user type a new name as well as pick an existing one.
                comboBox.Properties.TextEditStyle = TextEditStyles.Standard;
                xtraInputBoxArgs.Editor = comboBox;
                xtraInputBoxArgs.Showing += ViewSheetSetSelection;
                setName = XtraInputBox.Show(xtraInputBoxArgs)?.ToString();
                if (setName == null)
                {
                    return null;
                }
                setName = setName.Trim();
                if (string.IsNullOrWhiteSpace(setName))
                {
                    MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(8103), ResourceStrings.GetString(2972));
                }
            }
            // Every name is forced to start with a fixed prefix; a name that already has it is
            // kept unchanged, so picking an existing set from the list still matches it.
            if (!setName.StartsWith(ResourceStrings.GetString(8146)))
            {
                setName = string.Concat(ResourceStrings.GetString(8146), setName);
            }
            return setName;
        }

        /// <summary>
        /// Runs as the dialog is about to show, passing its form and the icon stream to
        /// EditorEventBinder.
        /// </summary>
        private void ViewSheetSetSelection(object sender, XtraMessageShowingArgs e)
        {
            EditorEventBinder.Bind(e.Form, IconResource, null, false);
        }
    }
}
