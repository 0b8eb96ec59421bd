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
			InstanceHolder0174.Invoke(Holder0642.Invoke(tileView), DevExpress.XtraGrid.Views.Tile.TileViewLayoutMode.Kanban);
			InstanceHolder514.Invoke(Holder0642.Invoke(tileView), System.Windows.Forms.Orientation.Horizontal);

			List<FamilyContentItem> items = ContentLibrary.LoadItems().ToList();
			int matchCount = Yew.Invoke(items, new Predicate<FamilyContentItem>(Cache.callbacks.MatchItem));
			if (matchCount > IntConstants.GetValue(34540)) {
				MessageBoxPresenter.Show(
					FileNames.Get(MessageResolver.Resolve(SingletonHolder130.Get(ResourceStrings.GetString(106189), (object)matchCount)), ResourceStrings.GetString(106212)),
					FileNames.Get(new ApplicationInfo().Title, ResourceStrings.GetString(106342)));
			}
			ContentRegistry.Get(ItemListWrapper.Invoke(items));

			SingletonHolder72.Invoke(gridControl, new BindingList<FamilyContentItem>(GorseHolder.Get().ToList()));
			BindControls();

			ColumnViewExtensions.ToColumnQuery<FamilyContentItem>(gridView, null, true)
				.AddColumn<string>(nameColumn, item => item.LibraryName, null, true, true, true, false, null, null, null)
				.AddColumn<System.Drawing.Image>(tileImageColumn, item => item.Image, null, false, true, false, false, null, null, null)
				.AddColumn<string>(tileSubtitleColumn, item => item.Family, null, true, true, true, false, null, null, null)
				.AddColumn<string>(tileDateColumn, item => item.TypeDisplay, null, true, false, false, false, null, null, null)
				.AddColumn<string>(categoryColumn, item => item.Manufacturer, null, true, true, true, false, null, null, null)
				.AddColumn<string>(tileStatusColumn, item => item.Model, null, true, true, true, false, null, null, null)
				.AddColumn<string>(priceColumn, item => item.CategoryId, null, true, true, true, false, null, null, null)
				.AddColumn<string>(stockColumn, item => item.SubCategoryId, null, true, true, true, false, null, null, null)
				.AddColumn<string>(statusColumn, item => item.CategoryId, null, false, true, false, false, null, null, null)
				.AddColumn<string>(countColumn, item => item.SubCategoryId, null, false, true, false, false, null, null, null)
				.AddColumn<string>(nameColumn2, item => item.Family, null, false, true, false, false, null, null, null)
				.AddColumn<string>(typeColumn, item => item.Manufacturer, null, true, true, true, false, null, null, null)
				.AddColumn<string>(ownerColumn, item => item.LibraryName, null, true, false, false, false, null, null, null)
				.AddColumn<string>(pathColumn, item => item.TypeDisplay, null, true, false, false, false, null, null, null)
				.AddColumn<string>(sizeColumn, item => item.Model, null, true, true, true, false, null, null, null)
				.AddColumn<string>(dateColumn, item => item.Path, null, false, false, false, false, null, null, null)
				.AddColumn<string>(priorityColumn, item => item.HardwareFinish, null, false, true, false, false, null, null, null)
				.AddColumn<string>(ratingColumn, item => item.HardwareSize, null, false, true, false, false, null, null, null)
				.AddColumn<string>(linkColumn, item => item.HardwareType, null, false, true, false, false, null, null, null)
				.AddColumn<string>(notesColumn, item => item.Hotkey, null, false, true, false, false, null, null, null);

			InstanceHolder403.Invoke(TileColumnSetAccessor.Invoke(tileView), priceColumn);
			InstanceHolder0219.Invoke(statusColumn);
			CollectionHelper.ForEach<GridColumn>(
				((IEnumerable<GridColumn>)Anchor112.Invoke(gridView)).AsEnumerable().Except(ViewSheetCaster.AsSequence<GridColumn>(notesColumn)),
				new Action<GridColumn>(Cache.callbacks.ApplyColumnOption));
			TileOptionSetter.Invoke(TileOptionsAccessor.Invoke(tileView), true);
			StaticHolder72.Invoke(tileView);

			MouseDownSubscriber.Invoke(tileView, new MouseEventHandler(GridMouseDown));
			MouseDownSubscriber.Invoke(gridView, new MouseEventHandler(GridMouseDown));
			CellValueEvents.Invoke(gridView, new CellValueChangedEventHandler(OnCellValueChanged));
			ToolTipSubscriber.Invoke(toolTips, new ToolTipControllerGetActiveObjectInfoEventHandler(ShowToolTip));
			ClickSubscriber.Invoke(resetButton, new EventHandler(Cache.callbacks.OnToggleClicked));

			CheckButton[] buttons = Fjord.Get(this);
			for (int index = 0; index < (int)CheckButtonArrayLengthReader.GetLength(buttons); index++) {
				CheckButtonHandler handler = new CheckButtonHandler();
				handler.Owner = this;
				handler.Button = buttons[index];
				ProtectedSelfHolder4.Invoke(handler.Button, new EventHandler(handler.OnClick));
			}

			buttons = ConstantGroup022.Get(this);
			for (int index = 0; index < (int)CheckButtonArrayLengthReader.GetLength(buttons); index++) {
				SecondaryButtonHandler handler = new SecondaryButtonHandler();
				handler.Owner = this;
				handler.Button = buttons[index];
				ProtectedSelfHolder4.Invoke(handler.Button, new EventHandler(handler.OnClick));
			}
		}
	}
}
