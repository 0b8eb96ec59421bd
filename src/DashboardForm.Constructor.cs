/*
 * Builds the family browser. It loads the content library, drops the items whose family file is
 * missing and warns when too many were dropped, then binds the rest to the list and tile views.
 * ContentItems keeps the surviving set that the filter code narrows later; the grids only ever get
 * copies of it. The constructor then binds the columns, groups the tiles and makes the list
 * read-only except for the hotkey. Last it wires the mouse, tooltip, edit and button events, and
 * each filter or group button gets its own handler object that knows its button and the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace alleBex {
	internal partial class DashboardForm : BaseForm {
		public DashboardForm() {
			InitializeComponent();
			tileView.OptionsTiles.LayoutMode = DevExpress.XtraGrid.Views.Tile.TileViewLayoutMode.Kanban;
			tileView.OptionsTiles.Orientation = System.Windows.Forms.Orientation.Horizontal;

			// MatchItem is true when an item's Path names no existing file, so RemoveAll drops
			// those items and returns how many it dropped.
			List<FamilyContentItem> items = ContentLibrary.LoadItems().ToList();
			int matchCount = items.RemoveAll(new Predicate<FamilyContentItem>(Cache.callbacks.MatchItem));
			// The warning appears only when the dropped count exceeds the configured threshold,
			// and the count is formatted into its text.
			if (matchCount > IntConstants.GetValue(34540)) {
				MessageBoxPresenter.Show(
					string.Concat(MessageResolver.Resolve(string.Format(ResourceStrings.GetString(106189), matchCount)), ResourceStrings.GetString(106212)),
					string.Concat(new ApplicationInfo().Title, ResourceStrings.GetString(106342)));
			}
			// ContentItems holds the full surviving set; filtering always starts from it, never
			// from what a grid shows.
			ContentItems = items.ToArray();

			// The list grid gets its own binding list over a copy, and the filter code later
			// replaces this source rather than editing it.
			gridControl.DataSource = new BindingList<FamilyContentItem>(ContentItems.ToList());
			BindControls();

			// Each AddColumn ties a list or tile column to one item property. Several columns
			// share a property: priceColumn and statusColumn both show CategoryId.
			ColumnViewExtensions.ToColumnQuery<FamilyContentItem>(gridView, null, true)
				.AddColumn<string>(libraryColumn, item => item.LibraryName, null, true, true, true, false, null, null, null)
				.AddColumn<System.Drawing.Image>(tileImageColumn, item => item.Image, null, false, true, false, false, null, null, null)
				.AddColumn<string>(tileSubtitleColumn, item => item.Family, null, true, true, true, false, null, null, null)
				.AddColumn<string>(tileDateColumn, item => item.TypeDisplay, null, true, false, false, false, null, null, null)
				.AddColumn<string>(categoryColumn, item => item.Manufacturer, null, true, true, true, false, null, null, null)
				.AddColumn<string>(tileStatusColumn, item => item.Model, null, true, true, true, false, null, null, null)
				.AddColumn<string>(priceColumn, item => item.CategoryId, null, true, true, true, false, null, null, null)
				.AddColumn<string>(stockColumn, item => item.SubCategoryId, null, true, true, true, false, null, null, null)
				.AddColumn<string>(statusColumn, item => item.CategoryId, null, false, true, false, false, null, null, null)
				.AddColumn<string>(countColumn, item => item.SubCategoryId, null, false, true, false, false, null, null, null)
				.AddColumn<string>(familyColumn, item => item.Family, null, false, true, false, false, null, null, null)
				.AddColumn<string>(manufacturerColumn, item => item.Manufacturer, null, true, true, true, false, null, null, null)
				.AddColumn<string>(ownerColumn, item => item.LibraryName, null, true, false, false, false, null, null, null)
				.AddColumn<string>(pathColumn, item => item.TypeDisplay, null, true, false, false, false, null, null, null)
				.AddColumn<string>(sizeColumn, item => item.Model, null, true, true, true, false, null, null, null)
				.AddColumn<string>(dateColumn, item => item.Path, null, false, false, false, false, null, null, null)
				.AddColumn<string>(priorityColumn, item => item.HardwareFinish, null, false, true, false, false, null, null, null)
				.AddColumn<string>(ratingColumn, item => item.HardwareSize, null, false, true, false, false, null, null, null)
				.AddColumn<string>(linkColumn, item => item.HardwareType, null, false, true, false, false, null, null, null)
				.AddColumn<string>(notesColumn, item => item.Hotkey, null, false, true, false, false, null, null, null);

			// The tiles are grouped by priceColumn, which is bound to CategoryId, so tiles group
			// by category.
			tileView.ColumnSet.GroupColumn = priceColumn;
			statusColumn.Visible = false;
			// Every list column except notesColumn, which shows Hotkey, is made read-only, so in
			// the list only the hotkey can be edited by hand.
			CollectionHelper.ForEach<GridColumn>(
				((IEnumerable<GridColumn>)gridView.Columns).AsEnumerable().Except(new GridColumn[] { notesColumn }),
				new Action<GridColumn>(Cache.callbacks.ApplyColumnOption));
			tileView.OptionsTiles.ShowGroupText = true;
			tileView.RefreshData();

			tileView.MouseDown += new MouseEventHandler(GridMouseDown);
			gridView.MouseDown += new MouseEventHandler(GridMouseDown);
			gridView.CellValueChanged += new CellValueChangedEventHandler(OnCellValueChanged);
			toolTips.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(ShowToolTip);
			// Reset finds its form from the clicked button and clears every filter through
			// ResetFilters.
			resetButton.Click += new EventHandler(Cache.callbacks.OnToggleClicked);

			// Each filter button gets its own handler holding the form and that button, so a click
			// can uncheck the other filter buttons and then refilter.
			CheckButton[] buttons = FilterCheckButtonsReader.Get(this);
			for (int index = 0; index < buttons.Length; index++) {
				CheckButtonHandler handler = new CheckButtonHandler();
				handler.Owner = this;
				handler.Button = buttons[index];
				handler.Button.Click += new EventHandler(handler.OnClick);
			}

			// Each group button's handler switches to the tiles page, where the grouping is
			// visible.
			buttons = CardViewGroupCheckButtonsReader.Get(this);
			for (int index = 0; index < buttons.Length; index++) {
				SecondaryButtonHandler handler = new SecondaryButtonHandler();
				handler.Owner = this;
				handler.Button = buttons[index];
				handler.Button.Click += new EventHandler(handler.OnClick);
			}
		}
	}
}
