/*
 * Wires the sleeve placement grid to its list of SleevePlacementDefinition rows and builds its
 * columns. A fluent column query on the banded view binds each column to one property of a
 * definition, sometimes with its own editor or selection filter check. The view's edit and focus
 * events are then hooked, four combo box editors are filled, and appearance is applied to every
 * column last, once the columns exist.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
    internal partial class SleevePlacementGridBuilder : SelectionFilterFormBase, IConfigurable<SleevesConfigurationData>, IDocumentSource
    {
        private void InitializeColumns()
        {
            // The data source is assigned before the column query so the columns being bound have
            // rows of the matching type.
            sleeveGrid.DataSource = SleeveDefinitions;

            // Each chained call returns the query, so columns are added in this order; the boolean
            // flags here and below come from IntConstants lookups rather than literals.
            ColumnViewExtensions.ToColumnQuery<SleevePlacementDefinition>(sleeveBandedView, null, IntConstants.Get(21064) != 0)
                .AddSelectionFilterColumn(sleeveNoteColumn, d => d.HostSelectionFilter, null, IsHostCategory)
                .AddSelectionFilterColumn(sleeveDepthColumn, d => d.RunSelectionFilter, null, IsRunCategory)
                .AddColumn<string>(sleeveFamilyColumn, d => d.SleeveFamilyName, null,
                    IntConstants.Get(21092) != 0, IntConstants.Get(21096) != 0, IntConstants.Get(21100) != 0, IntConstants.Get(21104) != 0,
                    null, null, null)
                .AddColumn<string>(sleeveTypeColumn, d => d.SleeveFamilyType, null,
                    IntConstants.Get(21116) != 0, IntConstants.Get(21120) != 0, IntConstants.Get(21124) != 0, IntConstants.Get(21128) != 0,
                    null, null, null)
                .AddColumn<string>(sleeveHeightColumn, d => d.SleeveFamilyFilePathExpanded, null,
                    IntConstants.Get(21140) != 0, IntConstants.Get(21144) != 0, IntConstants.Get(21148) != 0, IntConstants.Get(21152) != 0,
                    null, null, null)
                .AddColumn<bool>(sleeveIdColumn, d => d.EvaluateInsulation, null,
                    IntConstants.Get(21164) != 0, IntConstants.Get(21168) != 0, IntConstants.Get(21172) != 0, IntConstants.Get(21176) != 0,
                    null, null, null)
                .AddColumn<string>(levelsColumn, d => d.BoxOutRuleName, null,
                    IntConstants.Get(21188) != 0, IntConstants.Get(21192) != 0, IntConstants.Get(21196) != 0, IntConstants.Get(21200) != 0,
                    null, null, null)
                .AddColumn<IncrementByOption>(sleeveLevelColumn, d => d.IncrementWidthBy, IncrementByRepository.Create())
                .AddColumn<string>(sleeveOffsetColumn, d => d.IncrementWidthValueDisplayValue, GetIncrementWidthRepositoryItem,
                    IntConstants.Get(21220) != 0, IntConstants.Get(21224) != 0, IntConstants.Get(21228) != 0, IntConstants.Get(21232) != 0,
                    null, null, null)
                .AddColumn<double>(sleeveWidthColumn, d => d.IncrementLengthValue, null,
                    IntConstants.Get(21244) != 0, IntConstants.Get(21248) != 0, IntConstants.Get(21252) != 0, IntConstants.Get(21256) != 0,
                    null, null, StorageKey.Length);

            sleeveBandedView.CellValueChanged += SleeveBandedView_CellValueChanged;
            sleeveBandedView.FocusedRowChanged += SleeveBandedView_FocusedRowChanged;

            // The first two combos list the keys of the family lookups, and the third lists every
            // IncrementByOption value.
            ConfigureComboBox(repoAlignCombo, SleeveFamilyLookup.Keys, (TextEditStyles)IntConstants.Get(21260));
            ConfigureComboBox(repoLevelType, BoxOutFamilyLookup.Keys, (TextEditStyles)IntConstants.Get(21264));
            ConfigureComboBox(repoFamilyCombo, Enum.GetValues(typeof(IncrementByOption)), (TextEditStyles)IntConstants.Get(21268));
            // Lists the Name of each FillPatternElement in the active Revit document.
            ConfigureComboBox(repoStyleCombo, new FilteredElementCollector(AddinContext.ActiveDocument).OfClass(typeof(FillPatternElement)).Select(e => e.Name).ToList(), (TextEditStyles)IntConstants.Get(21272));

            CollectionHelper.ForEach<GridColumn>(sleeveBandedView.Columns, ApplyColumnAppearance);
        }
    }
}
