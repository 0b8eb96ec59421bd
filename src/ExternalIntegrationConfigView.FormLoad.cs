/*
 * Sets up the external integration editor when its form loads. It binds the definitions grid to
 * ConfigurationData.Definitions and the fields grid to FieldDefinitions, registers a typed column
 * for each property shown, and fills the combo boxes and the lookup editor with their choices.
 * Tooltips for two definition columns are built from resource strings, the included category set
 * and other columns' captions. Grid event handlers are attached only after the columns are bound.
 * The method ends by setting the edit state, row count and field pick list from the definitions
 * grid's row count and focused row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Integration;
using alleBex.Core.Revit.SelectionFilter;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using StorageType = Autodesk.Revit.DB.StorageType;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;

namespace alleBex {
    internal partial class ExternalIntegrationConfigView : SelectionFilterFormBase, IConfigurable<ExternalIntegrationConfigurationData>, IDocumentSource {
        /// <summary>
        /// Order matters here: each grid gets its data source, then its columns, then its event
        /// handlers. The final refresh calls come last so they read a grid that is already
        /// populated and configured.
        /// </summary>
        void HandleFormLoad(object sender, EventArgs e) {
            // The grid takes the Definitions collection itself as its source, so rows in gridView
            // are those definition objects.
            definitionsGridControl.DataSource = ConfigurationData.Definitions;
            // ToColumnQuery opens a fluent binding over gridView. Each AddColumn returns that
            // binding, so the calls below chain. Every flag argument is an IntConstants value
            // turned into a bool by comparing it with zero.
            ColumnBinding<ExternalIntegrationDefinition> 
                definitionColumns
                = ColumnViewExtensions
                    .ToColumnQuery<ExternalIntegrationDefinition> //create table for external integrations
                    (gridView,
                     null,
                     IntConstants.Value(25564) != 0);
            // Each AddColumn pairs a column with a property selector, and its type argument must
            // match that property's type. validatedColumn is bound to ColumnNameSelectionList, not
            // to a property named after the column.
            definitionColumns.AddColumn<string>
                (nameColumn, //Name
                 definition => definition.Name,
                 default,
                 IntConstants.Value(25576) != 0,
                 IntConstants.Value(25580) != 0,
                 IntConstants.Value(25584) != 0,
                 IntConstants.Value(25588) != 0,
                null, null, default(StorageKey?))
            .AddColumn<string> //Description
                (descriptionColumn,
                 definition => definition.Description,
                 default,
                 IntConstants.Value(25600) != 0,
                 IntConstants.Value(25604) != 0,
                 IntConstants.Value(25608) != 0,
                 IntConstants.Value(25612) != 0,
                null, null, default(StorageKey?))
            .AddColumn<SelectionFilter>// Selection Filter
                (selectionFilterColumn,
                 definition => definition.SelectionFilter,
                 default,
                 IntConstants.Value(25624) != 0,
                 IntConstants.Value(25628) != 0,
                 IntConstants.Value(25632) != 0,
                 IntConstants.Value(25636) != 0,
                null, null, default(StorageKey?))
            .AddColumn<IntegrationDirection> // Integration Direction
                (directionColumn,
                 definition => definition.Direction,
                 default,
                 IntConstants.Value(25648) != 0,
                 IntConstants.Value(25652) != 0,
                 IntConstants.Value(25656) != 0,
                 IntConstants.Value(25660) != 0,
                null, null, default(StorageKey?))
                .AddColumn<SelectionScope>// Selection Scope
                (selectionScopeColumn,
                 definition => definition.SelectionScope,
                 default,
                 IntConstants.Value(25672) != 0,
                 IntConstants.Value(25676) != 0,
                 IntConstants.Value(25680) != 0,
                 IntConstants.Value(25684) != 0,
                null, null, default(StorageKey?))
                .AddColumn<ExpansionOption>// Expansion Option
                (expansionOptionColumn,
                 definition => definition.ExpansionOption,
                 default,
                 IntConstants.Value(25696) != 0,
                 IntConstants.Value(25700) != 0,
                 IntConstants.Value(25704) != 0,
                 IntConstants.Value(25708) != 0,
                null, null, default(StorageKey?))
            .AddColumn<string> // Column Name Selection List
                (validatedColumn,
                 definition => definition.ColumnNameSelectionList,
                 default,
                 IntConstants.Value(25720) != 0,
                 IntConstants.Value(25724) != 0,
                 IntConstants.Value(25728) != 0,
                 IntConstants.Value(25732) != 0,
                null, null, default(StorageKey?));

            // Only the two enum-valued columns get an explicit cell alignment. The other columns
            // keep whatever their appearance already sets.
            directionColumn.AppearanceCell.TextOptions.HAlignment = (HorzAlignment)IntConstants.Value(25736);
            selectionScopeColumn.AppearanceCell.TextOptions.HAlignment = (HorzAlignment)IntConstants.Value(25740);
            layoutView.Text = Text;
            // With no Content stream the layout view shows no image. GDI+ can read from the source
            // stream after Image.FromStream returns, so Content must stay open while the image is
            // shown.
            layoutView.Image = Content == null ? null : System.Drawing.Image.FromStream(Content);
            directionComboBox.TextEditStyle = (TextEditStyles)IntConstants.Value(25744);
            // Items are cleared before AddRange so that the list holds exactly the enum values and
            // nothing already present in the collection.
            directionComboBox.Items.Clear();
            ComboBoxItemCollection
                directionItems
                = directionComboBox.Items;
            // The enum values are added as boxed objects, not strings, so a selected item is an
            // IntegrationDirection value matching the column type. Enum.GetValues returns them
            // ordered by underlying value.
            directionItems.AddRange(Enum.GetValues(typeof(IntegrationDirection)).Cast<object>().ToArray());
            selectionScopeComboBox.TextEditStyle = (TextEditStyles)IntConstants.Value(25748);
            selectionScopeComboBox.Items.Clear();
            ComboBoxItemCollection scopeItems
                = selectionScopeComboBox.Items;
            // Same pattern as the direction list: selection scope choices are the boxed
            // SelectionScope values, in underlying-value order.
            scopeItems.AddRange(Enum.GetValues(typeof(SelectionScope)).Cast<object>().ToArray());
            // The included category set is used here only to list category names in the expansion
            // option tooltip.
            HashSet<BuiltInCategory> categories = ElementQueries.GetIncludedCategories();
            // The tooltip is intro text, then each category passed through FormatCategory and
            // joined with a resource separator, then more text. It closes with a clause that names
            // the selection scope column's caption and one SelectionScope value. string.Concat
            // calls ToString on that value, so the enum's name appears in the text.
            expansionOptionColumn.ToolTip =
                string.Concat(
                    ResourceStrings.GetString(82245),
                    string.Join(ResourceStrings.GetString(4019),
                                categories.Select<BuiltInCategory, string>(FormatCategory)),
                    ResourceStrings.GetString(82491),
                    string.Concat(ResourceStrings.GetString(82723),
                                  selectionScopeColumn.Caption,
                                  (SelectionScope)IntConstants.Value(25752)));
            // Each expansion option key maps to its display text. Dictionary.Add throws on a
            // duplicate key, so the three casts below must produce three distinct ExpansionOption
            // values.
            Dictionary<ExpansionOption, string> expansionOptions = new Dictionary<ExpansionOption, string>();
            expansionOptions.Add((ExpansionOption)IntConstants.Value(25756), ResourceStrings.GetString(82961));
            expansionOptions.Add((ExpansionOption)IntConstants.Value(25760), ResourceStrings.GetString(82986));
            expansionOptions.Add((ExpansionOption)IntConstants.Value(25764), ResourceStrings.GetString(83037));
            // Bind attaches the lookup editor to the dictionary, so the editor offers exactly
            // these three options with their texts.
            EditorEventBinder
                .Bind<ExpansionOption>
                (
                    expansionOptionLookUpEdit, expansionOptions,
                    ResourceStrings.GetString(5595), string.Empty);
            // The tooltip names the fields grid's column-name caption, which ties a definition's
            // ColumnNameSelectionList to the ColumnName values of its fields.
            validatedColumn.ToolTip =
                string.Concat(ResourceStrings.GetString(83094),
                         columnNameColumn.Caption,
                         ResourceStrings.GetString(83250));
            columnNameSelectionComboBox.TextEditStyle = (TextEditStyles)IntConstants.Value(25768);
            columnNameSelectionComboBox.Items.Clear();
            // ToArray materializes the sorted names once, so the Any check and the blank entry below
            // work on the same snapshot and don't re-run GetFieldChoicesUIDictionary.
            var columnNames = ExternalIntegrationHelper.GetFieldChoicesUIDictionary().Keys
                                                      .OrderBy<string, string>(PassThrough)
                                                      .ToArray();
            // The blank entry is prepended only when at least one name exists. For example, three
            // names give four items with "" first, while an empty dictionary leaves the combo box
            // with no items at all, not even a blank.
            if (columnNames.Any()) {
                columnNames
                    = new[] { "" }.Concat(columnNames)
                                                         .ToArray();
            }
            // AddRange takes the array as it stands, so the combo box order is the PassThrough
            // ordering with any blank entry first.
            columnNameSelectionComboBox.Items.AddRange(columnNames);

            gridView.ViewCaption = ResourceStrings.GetString(83371);
            // These handlers are subscribed only after the definition columns are bound, so they
            // never fire for a grid that is only partly set up.
            gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(OnFocusedRowChanged);
            gridView.RowUpdated += new RowObjectEventHandler(OnRowObjectChanged);
            gridView.RowCellStyle += new RowCellStyleEventHandler(OnRowCellStyle);
            // The minimum size stops the user from shrinking the form below 640 by 420 pixels.
            MinimumSize = new System.Drawing.Size(640, 420);
            // The fields grid is a second, separate binding, to FieldDefinitions.
            fieldsGridControl.DataSource = FieldDefinitions;
            #region Column Setup
            // Same fluent binding as the definitions grid, here over bandedGridView and
            // ExternalIntegrationFieldDefinition. Nine columns follow. As with the first grid, the
            // column names do not always match the bound properties: insertBandColumn shows
            // FieldOrderId and bandColumn shows IsTypeScope.
            ColumnBinding<ExternalIntegrationFieldDefinition>
                fieldColumns
                = ColumnViewExtensions
                    .ToColumnQuery<ExternalIntegrationFieldDefinition>
                    (bandedGridView,
                     null,
                     IntConstants.Value(25772) != 0);
            fieldColumns.AddColumn<int>
                (insertBandColumn, // Order
                 field => field.FieldOrderId,
                 default,
                 IntConstants.Value(25784) != 0,
                 IntConstants.Value(25788) != 0,
                 IntConstants.Value(25792) != 0,
                 IntConstants.Value(25796) != 0,
                null, null, default(StorageKey?))
            .AddColumn<string> // Column Name
                (columnNameColumn,
                 field => field.ColumnName,
                 default,
                 IntConstants.Value(25808) != 0,
                 IntConstants.Value(25812) != 0,
                 IntConstants.Value(25816) != 0,
                 IntConstants.Value(25820) != 0,
                null, null, default(StorageKey?))
            .AddColumn<string>// Description
                (fieldDescriptionColumn,
                 field => field.Description,
                 default,
                 IntConstants.Value(25832) != 0,
                 IntConstants.Value(25836) != 0,
                 IntConstants.Value(25840) != 0,
                 IntConstants.Value(25844) != 0,
                null, null, default(StorageKey?))
            .AddColumn<string> // Parameter Name
                (parameterNameColumn,
                 field => field.ParameterName,
                 default,
                 IntConstants.Value(25856) != 0,
                 IntConstants.Value(25860) != 0,
                 IntConstants.Value(25864) != 0,
                 IntConstants.Value(25868) != 0,
                null, null, default(StorageKey?))
            .AddColumn<bool> //Use Display Value
                (useDisplayValueColumn,
                 field => field.UseDisplayValue,
                 default,
                 IntConstants.Value(25880) != 0,
                 IntConstants.Value(25884) != 0,
                 IntConstants.Value(25888) != 0,
                 IntConstants.Value(25892) != 0,
                null, null, default(StorageKey?))
            .AddColumn<bool>// Type Scope
                (bandColumn,
                 field => field.IsTypeScope,
                 default,
                 IntConstants.Value(25904) != 0,
                 IntConstants.Value(25908) != 0,
                 IntConstants.Value(25912) != 0,
                 IntConstants.Value(25916) != 0,
                null, null, default(StorageKey?))
            .AddColumn<bool> // Instance Scope
                (isInstanceScopeColumn,
                 field => field.IsInstanceScope,
                 default,
                 IntConstants.Value(25928) != 0,
                 IntConstants.Value(25932) != 0,
                 IntConstants.Value(25936) != 0,
                 IntConstants.Value(25940) != 0,
                null, null, default(StorageKey?))
            .AddColumn<bool> // Built-in Scope
                (isBuiltInScopeColumn,
                 field => field.IsBuiltInScope,
                 default,
                 IntConstants.Value(25952) != 0,
                 IntConstants.Value(25956) != 0,
                 IntConstants.Value(25960) != 0,
                 IntConstants.Value(25964) != 0,
                null, null, default(StorageKey?))
            .AddColumn<bool> // Shared Scope
                (isSharedScopeColumn,
                 field => field.IsSharedScope,
                 default,
                 IntConstants.Value(25976) != 0,
                 IntConstants.Value(25980) != 0,
                 IntConstants.Value(25984) != 0,
                 IntConstants.Value(25988) != 0,
                null, null, default(StorageKey?));
            // The alignment is set on the band header, not on any single column.
            fieldsBand.AppearanceHeader.TextOptions.HAlignment = (HorzAlignment)IntConstants.Value(25992);
            #endregion
            bandedGridView.InitNewRow += new InitNewRowEventHandler(OnInitNewRow);
            bandedGridView.RowUpdated += new RowObjectEventHandler(OnDefinitionRowChanged);
            bandedGridView.RowDeleted += new DevExpress.Data.RowDeletedEventHandler(OnRowDeleted);
            // Two handlers are subscribed to CustomRowCellEdit. A multicast event calls them in
            // subscription order for every cell. If both assign an editor, the assignment made by
            // OnCustomRowCellEditLookup is the one that remains.
            bandedGridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(OnCustomRowCellEdit);
            bandedGridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(OnCustomRowCellEditLookup);
            // The edit state is set once here, from a flag derived the same way as the column
            // flags.
            UpdateEditState(IntConstants.Value(25996) != 0);
            // This refresh reads gridView.RowCount after the data source is assigned, so the count
            // matches the loaded definitions.
            RefreshRowCount(gridView.RowCount);
            // The field pick list is built for whichever definition row has focus once loading is
            // done. Later focus changes go through OnFocusedRowChanged, subscribed above.
            UpdateFieldChoicePickList(gridView.FocusedRowHandle);
        }
    }
}
