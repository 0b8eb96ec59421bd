/*
 * Builds the browser's controls and narrows ContentItems through four cascading checked-combo
 * filters plus at most one filter button. When a filter changes, each combo is refilled with the
 * values found in the items that pass the filters before it, and checked values no longer offered
 * are dropped. Both grids are then rebound to the items that pass everything. The matching flag
 * keeps this refresh from re-entering itself while the combos are rewritten. ResetFilters clears
 * everything under the same flag, then runs one full refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;

namespace alleBex
{
    /// <summary>
    /// The family browser: the content library's items as a list and as tiles, narrowed by four filters and a
    /// filter button, grouped by a group button; a click places an item's family.
    /// </summary>
    internal partial class DashboardForm
    {
        /// <summary>
        /// While true, the filter refresh returns at once, so edit values changed by the refresh
        /// itself or by ResetFilters start no second refresh.
        /// </summary>
        private bool matching;

        /// <summary>The filters' combos, each with the item value that it filters by.</summary>
        private (CheckedComboBoxEdit ComboBox, Func<FamilyContentItem, string> Value)[] Filters => new (CheckedComboBoxEdit, Func<FamilyContentItem, string>)[]
        {
            (familyComboBox, item => item.Family),
            (nameComboBox, item => item.CategoryId),
            (monthFilter, item => item.TypeDisplay),
            (parameterComboBox, item => item.Manufacturer)
        };

        /// <summary>
        /// Creates and lays out every control and hooks up the folder link. The constructor calls
        /// it first, and closing the form saves the browser state.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTips = new ToolTipController();
            filterGroup = new GroupControl { Text = "Filter", Dock = DockStyle.Top, Height = 120 };
            tagLabel = new LabelControl { Text = "Family", Location = new Point(10, 28) };
            familyComboBox = new CheckedComboBoxEdit { Name = nameof(familyComboBox), Location = new Point(100, 25), Width = 180 };
            yearLabel = new LabelControl { Text = "Category", Location = new Point(10, 58) };
            nameComboBox = new CheckedComboBoxEdit { Name = nameof(nameComboBox), Location = new Point(100, 55), Width = 180 };
            monthLabel = new LabelControl { Text = "Type", Location = new Point(300, 28) };
            monthFilter = new CheckedComboBoxEdit { Name = nameof(monthFilter), Location = new Point(390, 25), Width = 180 };
            regionLabel = new LabelControl { Text = "Manufacturer", Location = new Point(300, 58) };
            parameterComboBox = new CheckedComboBoxEdit { Name = nameof(parameterComboBox), Location = new Point(390, 55), Width = 180 };
            exportButton = new CheckButton { Name = nameof(exportButton), Text = "All", Location = new Point(590, 20), Size = new Size(100, 26) };
            filterButtonSecond = new CheckButton { Name = nameof(filterButtonSecond), Text = "Favourites", Location = new Point(590, 50), Size = new Size(100, 26) };
            applyButton = new CheckButton { Name = nameof(applyButton), Text = "With hotkey", Location = new Point(590, 80), Size = new Size(100, 26) };
            groupButtonFirst = new CheckButton { Name = nameof(groupButtonFirst), Text = "By library", Location = new Point(700, 20), Size = new Size(110, 26) };
            groupButton = new CheckButton { Name = nameof(groupButton), Text = "By category", Location = new Point(700, 50), Size = new Size(110, 26) };
            groupButtonThird = new CheckButton { Name = nameof(groupButtonThird), Text = "By subcategory", Location = new Point(700, 80), Size = new Size(110, 26) };
            categoryButton = new CheckButton { Name = nameof(categoryButton), Text = "By manufacturer", Location = new Point(820, 20), Size = new Size(120, 26) };
            resetButton = new SimpleButton { Name = nameof(resetButton), Text = "Reset", Location = new Point(820, 50), Size = new Size(120, 26) };
            helpLink = new HyperlinkLabelControl { Text = "Library folder", Location = new Point(820, 85) };
            spacerPanel = new SpacerPanel { Dock = DockStyle.Right, Width = 10 };
            statusLabel = new LabelControl { Dock = DockStyle.Bottom };
            mainTabs = new TabPane { Name = nameof(mainTabs), Dock = DockStyle.Fill };
            gridPage = new TabNavigationPage { Caption = "List" };
            alternatePage = new TabNavigationPage { Caption = "Tiles" };
            gridControl = new GridControl { Name = nameof(gridControl), Dock = DockStyle.Fill };
            gridView = new GridView { Name = nameof(gridView) };
            tileGrid = new GridControl { Name = nameof(tileGrid), Dock = DockStyle.Fill };
            tileView = new TileView { Name = nameof(tileView) };

            familyColumn = new GridColumn { Caption = "Family", VisibleIndex = 0 };
            pathColumn = new GridColumn { Caption = "Type", VisibleIndex = 1 };
            statusColumn = new GridColumn { Caption = "Category", VisibleIndex = 2 };
            countColumn = new GridColumn { Caption = "Subcategory", VisibleIndex = 3 };
            manufacturerColumn = new GridColumn { Caption = "Manufacturer", VisibleIndex = 4 };
            sizeColumn = new GridColumn { Caption = "Model", VisibleIndex = 5 };
            priorityColumn = new GridColumn { Caption = "Finish", VisibleIndex = 6 };
            ratingColumn = new GridColumn { Caption = "Size", VisibleIndex = 7 };
            linkColumn = new GridColumn { Caption = "Hardware", VisibleIndex = 8 };
            ownerColumn = new GridColumn { Caption = "Library", VisibleIndex = 9 };
            notesColumn = new GridColumn { Caption = "Hotkey", VisibleIndex = 10 };
            dateColumn = new GridColumn { Caption = "File", VisibleIndex = 11 };
            libraryColumn = new TileViewColumn { Caption = "Library", VisibleIndex = 0 };
            tileImageColumn = new TileViewColumn { Caption = "Picture", VisibleIndex = 1 };
            tileSubtitleColumn = new TileViewColumn { Caption = "Family", VisibleIndex = 2 };
            tileDateColumn = new TileViewColumn { Caption = "Type", VisibleIndex = 3 };
            categoryColumn = new TileViewColumn { Caption = "Manufacturer", VisibleIndex = 4 };
            tileStatusColumn = new TileViewColumn { Caption = "Model", VisibleIndex = 5 };
            priceColumn = new TileViewColumn { Caption = "Category", VisibleIndex = 6 };
            stockColumn = new TileViewColumn { Caption = "Subcategory", VisibleIndex = 7 };

            gridControl.MainView = gridView;
            gridView.GridControl = gridControl;
            gridView.Columns.AddRange(new[] { familyColumn, pathColumn, statusColumn, countColumn, manufacturerColumn, sizeColumn, priorityColumn, ratingColumn, linkColumn, ownerColumn, notesColumn, dateColumn });
            tileGrid.MainView = tileView;
            tileView.GridControl = tileGrid;
            tileView.Columns.AddRange(new GridColumn[] { libraryColumn, tileImageColumn, tileSubtitleColumn, tileDateColumn, categoryColumn, tileStatusColumn, priceColumn, stockColumn });
            gridControl.ToolTipController = toolTips;
            tileGrid.ToolTipController = toolTips;
            gridPage.Controls.Add(gridControl);
            alternatePage.Controls.Add(tileGrid);
            mainTabs.Pages.AddRange(new[] { gridPage, alternatePage });
            filterGroup.Controls.AddRange(new Control[] { tagLabel, familyComboBox, yearLabel, nameComboBox, monthLabel, monthFilter, regionLabel, parameterComboBox, exportButton, filterButtonSecond, applyButton, groupButtonFirst, groupButton, groupButtonThird, categoryButton, resetButton, helpLink, spacerPanel });
            Controls.AddRange(new Control[] { mainTabs, filterGroup, statusLabel });
            ClientSize = new Size(960, 600);
            Text = new ApplicationInfo().Title;
            helpLink.Click += (sender, e) => LibraryFolderHandler.Open(ContentLibrary.Folder);
            FormClosing += (sender, e) => SaveBrowserState();
        }

        /// <summary>Shows <paramref name="message"/> in the status line.</summary>
        internal void ShowStatus(string message) => statusLabel.Text = message;

        private static void SetPopupItemHeight(CheckedComboBoxEdit comboBox) => comboBox.Properties.DropDownItemHeight = 20;

        /// <summary>Marks a checked group button with a check mark.</summary>
        private static void OverrideCheckButtonWithCustomImagePainter(CheckButton button) => button.Paint += (sender, e) =>
        {
            // The check mark is drawn over the button's own painting, 3 px from its corner, and
            // only while the button is checked.
            if (button.Checked)
            {
                e.Graphics.DrawString("\u2713", button.Font, SystemBrushes.ControlText, 3, 3);
            }
        };

        /// <summary>The values checked in <paramref name="comboBox"/>; none when it filters nothing.</summary>
        private static string[] CheckedValues(CheckedComboBoxEdit comboBox) =>
            Convert.ToString(comboBox.EditValue).Split(new[] { valueSeparator, comboBox.Properties.SeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToArray();

        /// <summary>Whether <paramref name="item"/> passes the filters before the <paramref name="count"/>-th.</summary>
        private bool PassesFilters(FamilyContentItem item, int count) =>
            Filters.Take(count).All(filter => CheckedValues(filter.ComboBox) is string[] values && (values.Length == 0 || values.Contains(filter.Value(item) ?? "")));

        /// <summary>Offers in each filter the values of the items that pass the filters before it, then filters the items.</summary>
        private void ComboSmartSetMatches_SelectedValueChanged(object sender, EventArgs e)
        {
            if (matching)
            {
                return;
            }
            // The flag is set before the combos are rewritten, because their edit values change
            // below.
            matching = true;
            // A null ContentItems counts as no items, which leaves every combo empty.
            FamilyContentItem[] items = ContentItems ?? Array.Empty<FamilyContentItem>();
            for (int index = 0; index < Filters.Length; index++)
            {
                (CheckedComboBoxEdit comboBox, Func<FamilyContentItem, string> value) = Filters[index];
                // The values offered for filter index come only from items that pass the filters
                // before it, so order matters. With Family checked to Door, the Category combo
                // offers only the categories of Door items. Empty values are left out, and the
                // rest are deduplicated and sorted. A filter with nothing checked lets every item
                // through, and a null item value compares as an empty string.
                string[] values = items.Where(item => PassesFilters(item, index)).Select(value).Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).ToArray();
                // Checked values come from splitting the edit value on both separators and
                // trimming each part, so "A, B" gives A and B. Any value no longer offered is
                // dropped, and since the filters run in order, that drop already narrows the
                // filters after it.
                string[] kept = CheckedValues(comboBox).Intersect(values).ToArray();
                comboBox.Properties.Items.Clear();
                foreach (string choice in values)
                {
                    comboBox.Properties.Items.Add(choice);
                }
                // The combo's items are replaced before its value is set, so the kept values
                // always name items that are present.
                Util.SetEditValue(comboBox, string.Join(valueSeparator.ToString(), kept));
            }
            // The flag is cleared before refiltering, so later changes start a refresh again.
            matching = false;
            FilterChanged(sender, e);
        }

        /// <summary>Shows the items that pass the filters and the checked filter button: favourites, or items with a hotkey.</summary>
        private void FilterChanged(object sender, EventArgs e)
        {
            FamilyContentItem[] items = ContentItems ?? Array.Empty<FamilyContentItem>();
            // An item must pass all four filters. With the favourites button checked it must also
            // be a favourite, and with the hotkey button checked it must have a non-blank hotkey.
            FamilyContentItem[] shown = items.Where(item => PassesFilters(item, Filters.Length)
                && (!filterButtonSecond.Checked || item.IsFavorite)
                && (!applyButton.Checked || !string.IsNullOrWhiteSpace(item.Hotkey))).ToArray();
            // Each grid gets its own binding list, a fresh copy of the shown items.
            gridControl.DataSource = new BindingList<FamilyContentItem>(shown.ToList());
            tileGrid.DataSource = new BindingList<FamilyContentItem>(shown.ToList());
            // The status shows the shown count against the total, such as "12 / 40".
            ShowStatus(shown.Length + " / " + items.Length);
        }

        private void CardViewGroupCheckButton_CheckedChanged(object sender, EventArgs e) => BindColumnButtons(sender, e);

        private void SubscribeGroupButton((CheckButton Button, TileViewColumn Column) tuple) => tuple.Button.CheckedChanged += CardViewGroupCheckButton_CheckedChanged;

        private void UnsubscribeGroupButton((CheckButton Button, TileViewColumn Column) tuple) => tuple.Button.CheckedChanged -= CardViewGroupCheckButton_CheckedChanged;

        private void OnItemActivated(FamilyContentItem item) => ShowStatus(item.Name);

        /// <summary>Clears the filters and the filter buttons.</summary>
        private void ResetFilters()
        {
            // The flag keeps each cleared combo from starting its own refresh; one full refresh
            // follows once all are cleared.
            matching = true;
            Filters.ForEach(filter => Util.SetEditValue(filter.ComboBox, ""));
            FilterCheckButtons.ForEach(button => button.Checked = false);
            matching = false;
            ComboSmartSetMatches_SelectedValueChanged(this, EventArgs.Empty);
        }

        /// <summary>A filter button acts as one of a group: checking it unchecks the others.</summary>
        private sealed class CheckButtonHandler
        {
            public DashboardForm Owner;
            public CheckButton Button;

            internal void OnClick(object sender, EventArgs e)
            {
                // Checking one filter button unchecks the rest, so at most one applies. Leaving it
                // unchecked drops that condition; either way the items are refiltered.
                if (Button.Checked)
                {
                    Owner.FilterCheckButtons.Where(b => b != Button).ForEach(b => b.Checked = false);
                }
                Owner.FilterChanged(sender, e);
            }
        }

        /// <summary>A group button shows the tiles, where the grouping shows.</summary>
        private sealed class SecondaryButtonHandler
        {
            public DashboardForm Owner;
            public CheckButton Button;

            internal void OnClick(object sender, EventArgs e) => Owner.mainTabs.SelectedPage = Owner.alternatePage;
        }

        /// <summary>The browser's shared callbacks.</summary>
        private static class Cache
        {
            /// <summary>
            /// A single shared instance serves every form, since the callbacks keep no state of
            /// their own.
            /// </summary>
            internal static readonly Callbacks callbacks = new Callbacks();

            internal sealed class Callbacks
            {
                /// <summary>Whether the item's family file is missing, so that the item can't be offered.</summary>
                internal bool MatchItem(FamilyContentItem item) => !File.Exists(item.Path);

                internal void ApplyColumnOption(GridColumn column) => column.OptionsColumn.AllowEdit = false;

                /// <summary>
                /// This works from any control on the form, because it finds its form through
                /// FindForm.
                /// </summary>
                internal void OnToggleClicked(object sender, EventArgs e) => ((DashboardForm)((Control)sender).FindForm()).ResetFilters();
            }
        }

        private static class FilterCheckButtonsReader
        {
            internal static CheckButton[] Get(DashboardForm form) => form.FilterCheckButtons;
        }

        private static class CardViewGroupCheckButtonsReader
        {
            internal static CheckButton[] Get(DashboardForm form) => form.CardViewGroupCheckButtons;
        }
    }
}
