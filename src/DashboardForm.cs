/*
 * Declares the state of a dashboard form built from DevExpress controls. It holds a separator
 * constant, arrays that group related check buttons and checked combo boxes, and a static item
 * array. It also holds the individual editors, labels, buttons and two tab pages, plus two grid
 * controls: one shown through a GridView with GridColumn fields, the other through a TileView with
 * TileViewColumn fields.
 */
namespace alleBex
{
    internal partial class DashboardForm : BaseForm
    {
        /// <summary>
        /// Held as a char rather than a string, so it can be passed directly to the char overloads
        /// of string.Split or string.Join.
        /// </summary>
        private const char valueSeparator = ';';


        /// <summary>
        /// Grouping the combo boxes in an array lets them be handled in one loop instead of field
        /// by field. Like every reference field here, it is null until assigned.
        /// </summary>
        private DevExpress.XtraEditors.CheckedComboBoxEdit[] cardViewGroupComboBoxes;

        /// <summary>
        /// Filter buttons and card view group buttons live in separate arrays, so each set can be
        /// iterated or toggled without touching the other.
        /// </summary>
        private DevExpress.XtraEditors.CheckButton[] filterCheckButtons;
        private DevExpress.XtraEditors.CheckButton[] cardViewGroupCheckButtons;
        /// <summary>
        /// Static, so a single array is shared by every DashboardForm instance and outlives any one
        /// form. Assigning it from one form changes what all forms see.
        /// </summary>
        private static FamilyContentItem[] contentItems;

        /// <summary>
        /// Windows Forms container that components created with it can be registered in and
        /// disposed through.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SpacerPanel spacerPanel;
        private DevExpress.Utils.ToolTipController toolTips;
        private DevExpress.XtraEditors.SimpleButton resetButton;
        private DevExpress.XtraEditors.LabelControl statusLabel;
        private DevExpress.XtraBars.Navigation.TabPane mainTabs;
        private DevExpress.XtraBars.Navigation.TabNavigationPage gridPage;
        private DevExpress.XtraBars.Navigation.TabNavigationPage alternatePage;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        /// <summary>
        /// familyColumn is a grid view column, while libraryColumn is a tile view column.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn familyColumn;
        private DevExpress.XtraGrid.Columns.GridColumn manufacturerColumn;
        private DevExpress.XtraGrid.Columns.GridColumn sizeColumn;
        private DevExpress.XtraGrid.Columns.GridColumn dateColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ownerColumn;
        private DevExpress.XtraGrid.Columns.GridColumn statusColumn;
        private DevExpress.XtraGrid.Columns.GridColumn countColumn;
        private DevExpress.XtraGrid.Columns.GridColumn pathColumn;
        private DevExpress.XtraEditors.CheckButton groupButtonThird;
        private DevExpress.XtraEditors.CheckButton groupButton;
        private DevExpress.XtraEditors.CheckButton groupButtonFirst;
        private DevExpress.XtraEditors.CheckedComboBoxEdit familyComboBox;
        private DevExpress.XtraEditors.LabelControl tagLabel;
        private DevExpress.XtraEditors.CheckButton categoryButton;
        private DevExpress.XtraEditors.GroupControl filterGroup;
        /// <summary>
        /// A second GridControl, separate from gridControl, so the tile view and the grid view each
        /// have their own control to host data.
        /// </summary>
        private DevExpress.XtraGrid.GridControl tileGrid;
        private DevExpress.XtraGrid.Views.Tile.TileView tileView;
        private DevExpress.XtraGrid.Columns.TileViewColumn libraryColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn tileImageColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn tileSubtitleColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn tileDateColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn categoryColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn tileStatusColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn priceColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn stockColumn;
        private DevExpress.XtraEditors.CheckedComboBoxEdit parameterComboBox;
        private DevExpress.XtraEditors.LabelControl yearLabel;
        private DevExpress.XtraEditors.CheckedComboBoxEdit monthFilter;
        private DevExpress.XtraEditors.LabelControl monthLabel;
        private DevExpress.XtraEditors.CheckedComboBoxEdit nameComboBox;
        private DevExpress.XtraEditors.LabelControl regionLabel;
        private DevExpress.XtraEditors.CheckButton applyButton;
        private DevExpress.XtraEditors.CheckButton filterButtonSecond;
        private DevExpress.XtraEditors.CheckButton exportButton;
        private DevExpress.XtraGrid.Columns.GridColumn priorityColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ratingColumn;
        private DevExpress.XtraGrid.Columns.GridColumn linkColumn;
        private DevExpress.XtraGrid.Columns.GridColumn notesColumn;
        private DevExpress.XtraEditors.HyperlinkLabelControl helpLink;
    }
}
