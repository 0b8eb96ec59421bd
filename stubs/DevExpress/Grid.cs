// Stand-in for the control suite's grid (DevExpress.XtraGrid): a GridControl hosts a DataGridView that its
// GridView fills from the data source, one row a record, with the view's columns, sort and row clicks. When the
// view is editable the table's cells edit the records (the typed text converted to the member's type), a
// new-item row or the grid's embedded navigator (a ToolStrip under the table) adds a record to the data source,
// and a changed row is validated when it loses the focus; the view raises its events from the table's own.
// A tile view (Tiles.cs) shows the records as tiles in the table's place. A click raises the view's MouseDown
// with the grid's coordinates, which CalcHitInfo turns into the row and column under them. As the table formats
// a row's cells for painting, the grid view raises RowStyle for the row and RowCellStyle for each cell, and paints
// the cells in the appearance that the handlers set; CustomRowCellEdit picks the editor of each cell, which shows
// and parses its value. A column's cells and header take the horizontal alignment of its appearances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Tile;

namespace DevExpress.Data
{
    /// <summary>The direction of a sort.</summary>
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>The type of an unbound column's values; Bound for a column that shows a member of the records.</summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    /// <summary>A record that the view has just removed from its data source: its row's handle and the record.</summary>
    public class RowDeletedEventArgs : EventArgs
    {
        /// <summary>An event about the removed record <paramref name="row"/>, whose row had <paramref name="rowHandle"/>.</summary>
        public RowDeletedEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        /// <summary>The handle that the record's row had before it was removed.</summary>
        public int RowHandle { get; }

        /// <summary>The removed record.</summary>
        public object Row { get; }
    }

    /// <summary>Handles a view's RowDeleted.</summary>
    public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);
}

namespace DevExpress.XtraGrid
{
    /// <summary>The grid control: shows its main view's rows, with the embedded navigator under them when used.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        /// <summary>The handle of the new-item row.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        private object dataSource;
        private IBindingList boundList;
        private bool useEmbeddedNavigator;
        private BaseView mainView;
        private ToolTipController toolTipController;

        public GridControl()
        {
            Table.Dock = DockStyle.Fill;
            EmbeddedNavigator = new GridControlNavigator(this) { Dock = DockStyle.Bottom, Visible = false };
            Controls.Add(Table);
            Controls.Add(EmbeddedNavigator);
        }

        internal DataGridView Table { get; } = new DataGridView
        {
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            RowHeadersVisible = false
        };

        /// <summary>The view that the grid shows: the table for a grid view, the tiles for a tile view.</summary>
        public BaseView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                ShowMainView();
            }
        }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>The navigator under the rows; shown when <see cref="UseEmbeddedNavigator"/> is set.</summary>
        public GridControlNavigator EmbeddedNavigator { get; }

        public bool UseEmbeddedNavigator
        {
            get => useEmbeddedNavigator;
            set
            {
                useEmbeddedNavigator = value;
                EmbeddedNavigator.Visible = value;
            }
        }

        /// <summary>The records; the main view shows one row each, and a binding list's changes show at once.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (boundList != null)
                {
                    boundList.ListChanged -= OnListChanged;
                }
                dataSource = value;
                boundList = ListBindingHelper.GetList(value) as IBindingList;
                if (boundList != null)
                {
                    boundList.ListChanged += OnListChanged;
                }
                (MainView as ColumnView)?.OnDataSourceChanged();
            }
        }

        /// <summary>Shows the data source's records again.</summary>
        public void RefreshDataSource() => (MainView as ColumnView)?.RefreshData();

        /// <summary>Whether the grid is on a form that a designer is editing.</summary>
        public bool IsDesignMode => DesignMode;

        /// <summary>
        /// The controller that shows the grid's tips: it asks its GetActiveObjectInfo for the object under the
        /// mouse, with the position in the grid's coordinates.
        /// </summary>
        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set
            {
                toolTipController?.Detach(this);
                toolTipController = value;
                toolTipController?.Attach(this);
            }
        }

        /// <summary>Shows the table when the main view is a grid view, else the main tile view's tiles.</summary>
        internal void ShowMainView()
        {
            Table.Visible = !(mainView is TileView);
            foreach (TileView.TilePanel tiles in Controls.OfType<TileView.TilePanel>())
            {
                tiles.Visible = tiles.View == mainView;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => (MainView as ColumnView)?.OnListChanged();
    }

    /// <summary>The grid's navigator: its buttons move the main view's focus, add a record and remove the selected ones.</summary>
    public class GridControlNavigator : ControlNavigator
    {
        private readonly GridControl gridControl;

        internal GridControlNavigator(GridControl gridControl) { this.gridControl = gridControl; }

        internal override void DoAction(NavigatorButtonType buttonType) => (gridControl.MainView as ColumnView)?.DoNavigatorAction(buttonType);
    }

    /// <summary>One sort key of a view.</summary>
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>What a user may do with a column.</summary>
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool FixedWidth { get; set; }

        /// <summary>Whether the column is offered among the columns that a user may show or hide.</summary>
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    /// <summary>A column of a view: the record's member that it shows, or an unbound column whose values the view asks for.</summary>
    public class GridColumn
    {
        private string caption;

        /// <summary>A column whose cells and header show the horizontal alignment of its appearances as it changes.</summary>
        public GridColumn()
        {
            AppearanceCell.TextOptions.Changed += (s, e) => View?.ShowAlignment(this);
            AppearanceHeader.TextOptions.Changed += (s, e) => View?.ShowAlignment(this);
        }

        /// <summary>The appearance of the column's cells; its TextOptions.HAlignment aligns their text.</summary>
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject(() => null);

        /// <summary>The appearance of the column's header; its TextOptions.HAlignment aligns the header's text.</summary>
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject(() => null);

        public string FieldName { get; set; }
        public string Name { get; set; }

        /// <summary>The header; the field name when none is set.</summary>
        public string Caption
        {
            get => caption ?? FieldName;
            set => caption = value;
        }

        private bool visible;

        /// <summary>Whether the column shows; a change shows at once.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                View?.RefreshData();
            }
        }

        /// <summary>The position among the shown columns; a negative one hides the column, another shows it.</summary>
        public int VisibleIndex
        {
            get => Visible ? visibleIndex : -1;
            set
            {
                visibleIndex = value;
                Visible = value >= 0;
            }
        }

        private int visibleIndex = -1;

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        /// <summary>The editor of the column's cells: a check editor shows check boxes, a look-up editor its rows' display member.</summary>
        public RepositoryItem ColumnEdit { get; set; }

        /// <summary>The format of the column's values: a format string such as "N2", or a composite one such as "{0:N2} m".</summary>
        public string DisplayFormat { get; set; }

        public string ToolTip { get; set; }

        /// <summary>The type of an unbound column's values, which the view's CustomUnboundColumnData gives and takes.</summary>
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>The view whose columns hold this one.</summary>
        public ColumnView View { get; internal set; }

        /// <summary>The text of the column's header.</summary>
        public string GetCaption() => Caption ?? "";
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a grid control.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private int lastDownTime;
        private Point lastDownPoint;
        private MouseButtons lastDownButton;

        public string Name { get; set; }

        /// <summary>The view's caption; the stand-in's table has no caption panel, so the view only keeps the text.</summary>
        public string ViewCaption { get; set; }

        /// <summary>A mouse button went down on the view, at a point in its grid control's coordinates; Clicks is 2 for a double click.</summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Raises MouseDown for a press on <paramref name="source"/>, one of the grid's inner controls: the point
        /// in the grid's coordinates, and a second press within the double-click time and distance counted as a
        /// double click.
        /// </summary>
        internal void RaiseMouseDown(GridControl grid, Control source, MouseEventArgs e)
        {
            Point point = ToGrid(grid, source, e.Location);
            int now = Environment.TickCount;
            Size near = SystemInformation.DoubleClickSize;
            bool second = e.Button == lastDownButton && unchecked(now - lastDownTime) <= SystemInformation.DoubleClickTime
                && Math.Abs(point.X - lastDownPoint.X) <= near.Width && Math.Abs(point.Y - lastDownPoint.Y) <= near.Height;
            int clicks = Math.Max(e.Clicks, second ? 2 : 1);
            lastDownButton = clicks >= 2 ? MouseButtons.None : e.Button;
            lastDownTime = now;
            lastDownPoint = point;
            MouseDown?.Invoke(this, new MouseEventArgs(e.Button, clicks, point.X, point.Y, e.Delta));
        }

        /// <summary>A point of one of the grid's inner controls in the grid's coordinates.</summary>
        internal static Point ToGrid(GridControl grid, Control source, Point point)
        {
            Point inGrid = point;
            for (Control control = source; control != null; control = control.Parent)
            {
                if (control == grid)
                {
                    return inGrid;
                }
                inGrid.Offset(control.Location);
            }
            return grid.PointToClient(source.PointToScreen(point));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>An event about a row.</summary>
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }

        public int RowHandle { get; }
    }

    /// <summary>An event about a row and its record.</summary>
    public class RowObjectEventArgs : RowEventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) : base(rowHandle) { Row = row; }

        public object Row { get; }
    }

    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    /// <summary>Whether a record of the data source is shown.</summary>
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow) { ListSourceRow = listSourceRow; }

        public int ListSourceRow { get; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>Asks whether a changed row may be kept; an invalid one keeps the focus and shows <see cref="ErrorText"/>.</summary>
    public class ValidateRowEventArgs : RowObjectEventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle, row)
        {
        }

        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    /// <summary>Asks what a cell shows for its value.</summary>
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex)
        {
            Column = column;
            Value = value;
            DisplayText = displayText;
            ListSourceRowIndex = listSourceRowIndex;
        }

        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }

        /// <summary>The record's index in the data source.</summary>
        public int ListSourceRowIndex { get; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>Asks for an unbound cell's value, or gives the value that a user typed into it.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Row = row;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    /// <summary>The focus moved from one row to another.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>A user changed a cell's value, which is now in the record.</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>
    /// A view of records in columns, on its grid control's table. A row's handle is its position in the view's
    /// order; the new-item row has <see cref="GridControl.NewItemRowHandle"/>. A changed row is validated
    /// (ValidateRow, then RowUpdated) when the focus leaves it or a record is added.
    /// </summary>
    public abstract class ColumnView : BaseView
    {
        private const string NewItemRowText = "Click here to add a new row";
        private GridControl gridControl;
        private List<object> rows = new List<object>();
        private List<int> sourceIndexes = new List<int>();
        private int newItemRow = -1;
        private object modifiedRow;
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private int currentRow = -1;
        private bool filling;
        private bool writing;
        private bool adding;
        private int tableEvents;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo.Changed += (s, e) => RefreshData();
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        /// <summary>Raised with a record that the new-item row or the navigator has just added.</summary>
        public event InitNewRowEventHandler InitNewRow;

        public event ValidateRowEventHandler ValidateRow;

        /// <summary>Raised when a changed row has passed ValidateRow.</summary>
        public event RowObjectEventHandler RowUpdated;

        /// <summary>Raised once for each record that DeleteSelectedRows (or the navigator's Remove) took out of the data source.</summary>
        public event RowDeletedEventHandler RowDeleted;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>Raised before a cell's editor opens; cancel to keep the cell as it is.</summary>
        public event CancelEventHandler ShowingEditor;

        /// <summary>Raised for each record of the data source as the rows are read; a handled one that is not visible is not shown.</summary>
        public event RowFilterEventHandler CustomRowFilter;

        public event EventHandler DataSourceChanged;

        public GridControl GridControl
        {
            get => gridControl;
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                gridControl = value;
                Attach(gridControl.Table);
            }
        }

        /// <summary>The handle of the current row; <see cref="GridControl.InvalidRowHandle"/> when there is none.</summary>
        public virtual int FocusedRowHandle
        {
            get
            {
                DataGridViewRow current = gridControl?.Table.CurrentRow;
                return current == null ? GridControl.InvalidRowHandle : HandleOf(current.Index);
            }
            set
            {
                DataGridView table = gridControl?.Table;
                int index = TableIndex(value);
                if (table == null || index < 0 || index >= table.Rows.Count || table.Columns.Count == 0)
                {
                    return;
                }
                try
                {
                    table.CurrentCell = table[Math.Max(table.CurrentCell?.ColumnIndex ?? 0, 0), index];
                }
                catch (InvalidOperationException)
                {
                    // The open cell edit could not be ended, and the current cell keeps the focus.
                    return;
                }
                if (!table.Rows[index].Selected)
                {
                    table.ClearSelection();
                    table.Rows[index].Selected = true;
                }
            }
        }

        /// <summary>The column of the current cell.</summary>
        public GridColumn FocusedColumn => gridControl?.Table.CurrentCell?.OwningColumn?.Tag as GridColumn;

        /// <summary>Whether the view's cells can be edited.</summary>
        internal virtual bool Editable => true;

        internal virtual NewItemRowPosition NewItemRowPosition => NewItemRowPosition.None;

        /// <summary>Whether the columns share the table's width.</summary>
        internal virtual bool ColumnAutoWidth => true;

        /// <summary>The handles of the selected rows.</summary>
        public int[] GetSelectedRows() =>
            gridControl == null ? new int[0] : gridControl.Table.SelectedRows.Cast<DataGridViewRow>().Where(r => r.Index != newItemRow).Select(r => HandleOf(r.Index)).OrderBy(i => i).ToArray();

        /// <summary>The record of a row.</summary>
        public object GetRow(int rowHandle) => IsDataRow(rowHandle) ? rows[rowHandle] : null;

        /// <summary>The record of the current row; null when there is none.</summary>
        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        /// <summary>Whether a handle is a record's row.</summary>
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;

        /// <summary>The value of a cell; null for a handle that is no record's row.</summary>
        public object GetRowCellValue(int rowHandle, GridColumn column) => IsDataRow(rowHandle) && column != null ? Value(rowHandle, column) : null;

        /// <summary>The text that a cell shows.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => IsDataRow(rowHandle) && column != null ? DisplayText(rowHandle, column) : "";

        /// <summary>
        /// Writes <paramref name="value"/> (converted to the column's type where it can be) into a record's member that
        /// <paramref name="column"/> shows, or gives it to CustomUnboundColumnData for an unbound column, as an edited
        /// cell is written; raises CellValueChanged and shows the row's values again. The focused row counts as
        /// changed, and is validated when it loses the focus.
        /// </summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (gridControl == null || column == null || !IsDataRow(rowHandle))
            {
                return;
            }
            object record = rows[rowHandle];
            object converted = ConvertValue(column, value);
            Write(rowHandle, column, converted);
            if (rowHandle == FocusedRowHandle)
            {
                modifiedRow = record;
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, converted));
            UpdateRow(record);
        }

        /// <summary>Fills the table from the grid's data source, with the shown columns, in the sort's order; the focused record keeps the focus.</summary>
        public virtual void RefreshData()
        {
            if (gridControl == null)
            {
                return;
            }
            if (tableEvents > 0)
            {
                Later(RefreshData);
                return;
            }
            DataGridView table = gridControl.Table;
            if (table.IsCurrentCellInEditMode && !table.EndEdit())
            {
                table.CancelEdit();
            }
            object focused = table.SelectedRows.Count > 0 ? GetFocusedRow() : null;
            int focusedColumn = table.CurrentCell?.ColumnIndex ?? 0;
            filling = true;
            try
            {
                table.CurrentCell = null;
                ReadRows();
                FillColumns(table);
                FillRows(table);
                int index = TableIndex(rows.IndexOf(focused));
                if (focused != null && index >= 0 && index < table.Rows.Count && focusedColumn < table.Columns.Count)
                {
                    table.CurrentCell = table[focusedColumn, index];
                }
                else
                {
                    table.ClearSelection();
                }
            }
            finally
            {
                filling = false;
            }
            currentRow = table.CurrentCell?.RowIndex ?? -1;
            if (!rows.Contains(modifiedRow))
            {
                modifiedRow = null;
            }
            OnFocusedRowMoved();
        }

        /// <summary>Ends the open cell edit and validates the focused row's changes; false when either fails.</summary>
        public bool UpdateCurrentRow()
        {
            if (gridControl == null)
            {
                return true;
            }
            if (!PostEditor())
            {
                return false;
            }
            UpdateRow(GetFocusedRow());
            return true;
        }

        /// <summary>The number of records that the view shows (the new-item row not counted).</summary>
        public int RowCount => rows.Count;

        /// <summary>The handle of a record's row; negative when the view doesn't show it.</summary>
        internal int HandleOfRecord(object record) => record == null ? -1 : rows.IndexOf(record);

        /// <summary>A row's value in a column: its record's member's, or an unbound column's from CustomUnboundColumnData.</summary>
        internal object RowCellValue(int rowHandle, GridColumn column) => IsDataRow(rowHandle) && column != null ? Value(rowHandle, column) : null;

        /// <summary>Hooks the view to its grid's table.</summary>
        internal virtual void Attach(DataGridView table)
        {
            table.CellClick += (s, e) => InTableEvent(() =>
            {
                if (!filling && e.RowIndex >= 0 && e.RowIndex == newItemRow)
                {
                    QueueAddNewRow(e.ColumnIndex);
                }
            });
            table.CellBeginEdit += (s, e) => InTableEvent(() => OnCellBeginEdit(e));
            table.EditingControlShowing += (s, e) => InTableEvent(() => OnEditingControlShowing(table, e));
            table.CellValidating += (s, e) => InTableEvent(() => OnCellValidating(table, e));
            table.CellValueChanged += (s, e) => InTableEvent(() => OnCellValueChanged(table, e));
            table.CellEndEdit += (s, e) => InTableEvent(() => OnCellEndEdit(table, e));
            table.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (table.IsCurrentCellDirty && table.CurrentCell is DataGridViewCheckBoxCell)
                {
                    table.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            table.CurrentCellChanged += (s, e) => InTableEvent(() => OnCurrentCellChanged(table));
            table.DataError += (s, e) => e.ThrowException = false;
        }

        /// <summary>The handle of a table row.</summary>
        internal int HandleOf(int tableIndex) =>
            tableIndex < 0 ? GridControl.InvalidRowHandle : tableIndex == newItemRow ? GridControl.NewItemRowHandle : tableIndex - (newItemRow == 0 ? 1 : 0);

        internal void OnDataSourceChanged()
        {
            RefreshData();
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnListChanged()
        {
            if (!writing && !filling)
            {
                RefreshData();
            }
        }

        /// <summary>A navigator button's own action.</summary>
        internal void DoNavigatorAction(NavigatorButtonType buttonType)
        {
            int handle = Math.Max(FocusedRowHandle, -1);
            switch (buttonType)
            {
                case NavigatorButtonType.First:
                    FocusedRowHandle = 0;
                    break;
                case NavigatorButtonType.Prev:
                    FocusedRowHandle = Math.Max(handle - 1, 0);
                    break;
                case NavigatorButtonType.Next:
                    FocusedRowHandle = Math.Min(handle + 1, rows.Count - 1);
                    break;
                case NavigatorButtonType.Last:
                    FocusedRowHandle = rows.Count - 1;
                    break;
                case NavigatorButtonType.Append:
                    AddNewRow();
                    break;
                case NavigatorButtonType.Remove:
                    DeleteSelectedRows();
                    break;
            }
        }

        /// <summary>
        /// Adds a new record to the data source (a list that can grow) and focuses its row, then raises
        /// InitNewRow with its handle; the row is validated when it loses the focus. Nothing is added while the
        /// changed row fails its validation.
        /// </summary>
        internal void AddNewRow()
        {
            if (gridControl == null || !PostEditor())
            {
                return;
            }
            var list = ListBindingHelper.GetList(gridControl.DataSource) as IList;
            if (list == null || list.IsReadOnly || list.IsFixedSize)
            {
                return;
            }
            Type itemType = ListBindingHelper.GetListItemType(gridControl.DataSource);
            object record;
            writing = true;
            try
            {
                if (list is IBindingList bindingList && bindingList.AllowNew)
                {
                    record = bindingList.AddNew();
                    (list as ICancelAddNew)?.EndNew(list.IndexOf(record));
                    (record as IEditableObject)?.EndEdit();
                }
                else if (itemType.GetConstructor(Type.EmptyTypes) != null)
                {
                    record = Activator.CreateInstance(itemType);
                    list.Add(record);
                }
                else
                {
                    return;
                }
            }
            finally
            {
                writing = false;
            }
            RefreshData();
            int handle = rows.IndexOf(record);
            FocusedRowHandle = handle;
            modifiedRow = record;
            InitNewRow?.Invoke(this, new InitNewRowEventArgs(handle));
            UpdateRow(record);
        }

        /// <summary>Removes the records of the selected rows (or of the focused row) from the data source.</summary>
        internal void DeleteSelectedRows()
        {
            var list = ListBindingHelper.GetList(gridControl?.DataSource) as IList;
            if (list == null || list.IsReadOnly || list.IsFixedSize)
            {
                return;
            }
            int[] handles = GetSelectedRows();
            int[] deleting = (handles.Length > 0 ? handles : new[] { FocusedRowHandle }).Where(IsDataRow).ToArray();
            if (gridControl.Table.IsCurrentCellInEditMode)
            {
                gridControl.Table.CancelEdit();
            }
            var deleted = new List<RowDeletedEventArgs>();
            writing = true;
            try
            {
                foreach (int handle in deleting)
                {
                    object record = rows[handle];
                    if (list.IndexOf(record) >= 0)
                    {
                        list.Remove(record);
                        deleted.Add(new RowDeletedEventArgs(handle, record));
                    }
                }
            }
            finally
            {
                writing = false;
            }
            RefreshData();
            foreach (RowDeletedEventArgs e in deleted)
            {
                RowDeleted?.Invoke(this, e);
            }
        }

        /// <summary>
        /// The editor of a cell, which shows and parses its value: the column's ColumnEdit, or the one that the
        /// grid view's CustomRowCellEdit gives.
        /// </summary>
        internal virtual RepositoryItem CellEdit(int rowHandle, GridColumn column) => column.ColumnEdit;

        /// <summary>Shows a column's horizontal alignments on its table column's cells and header.</summary>
        internal void ShowAlignment(GridColumn column)
        {
            DataGridView table = gridControl?.Table;
            if (table == null)
            {
                return;
            }
            foreach (DataGridViewColumn tableColumn in table.Columns)
            {
                if (tableColumn.Tag == column)
                {
                    ShowAlignment(tableColumn, column);
                }
            }
        }

        private void InTableEvent(Action action)
        {
            tableEvents++;
            try
            {
                action();
            }
            finally
            {
                tableEvents--;
            }
        }

        /// <summary>Runs an action once the table's event is over.</summary>
        private void Later(Action action)
        {
            if (gridControl.IsHandleCreated)
            {
                gridControl.BeginInvoke((Action)(() =>
                {
                    if (!gridControl.IsDisposed)
                    {
                        action();
                    }
                }));
            }
            else
            {
                action();
            }
        }

        private int TableIndex(int rowHandle) =>
            rowHandle == GridControl.NewItemRowHandle ? newItemRow : rowHandle < 0 ? -1 : rowHandle + (newItemRow == 0 ? 1 : 0);

        /// <summary>Reads the records in the sort's order, each with its index in the data source.</summary>
        /// <summary>Whether the record at <paramref name="listSourceRow"/> of the data source is shown: unless a CustomRowFilter handler hides it.</summary>
        private bool IsRowVisible(int listSourceRow)
        {
            var e = new RowFilterEventArgs(listSourceRow);
            CustomRowFilter?.Invoke(this, e);
            return !e.Handled || e.Visible;
        }

        internal void ReadRows()
        {
            IEnumerable source = ListBindingHelper.GetList(gridControl.DataSource) as IEnumerable ?? Enumerable.Empty<object>();
            IOrderedEnumerable<KeyValuePair<object, int>> sorted = source.Cast<object>().Select((r, i) => new KeyValuePair<object, int>(r, i)).Where(r => IsRowVisible(r.Value)).OrderBy(r => 0);
            foreach (GridColumnSortInfo sort in SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None))
            {
                Func<KeyValuePair<object, int>, object> key = r => Value(r.Key, r.Value, sort.Column);
                sorted = sort.SortOrder == ColumnSortOrder.Ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key);
            }
            List<KeyValuePair<object, int>> read = sorted.ToList();
            rows = read.Select(r => r.Key).ToList();
            sourceIndexes = read.Select(r => r.Value).ToList();
        }

        /// <summary>A table column for each shown column: check boxes for a bool member or a check editor, text otherwise.</summary>
        private void FillColumns(DataGridView table)
        {
            table.Rows.Clear();
            table.Columns.Clear();
            table.ReadOnly = false;
            table.RowHeadersVisible = Editable;
            table.AutoSizeColumnsMode = ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                PropertyDescriptor member = Member(column);
                Type type = column.UnboundType == UnboundColumnType.Boolean ? typeof(bool) : member?.PropertyType;
                bool check = column.ColumnEdit is RepositoryItemCheckEdit || (column.ColumnEdit == null && (type == typeof(bool) || type == typeof(bool?)));
                DataGridViewColumn tableColumn = check ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                tableColumn.Name = column.Name ?? column.FieldName;
                tableColumn.HeaderText = column.Caption;
                tableColumn.ToolTipText = column.ToolTip;
                tableColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                tableColumn.Resizable = column.OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
                tableColumn.ReadOnly = !column.OptionsColumn.AllowEdit || (member?.IsReadOnly ?? false);
                tableColumn.Tag = column;
                if (column.ColumnEdit is RepositoryItemMemoExEdit)
                {
                    tableColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                }
                ShowAlignment(tableColumn, column);
                table.Columns.Add(tableColumn);
            }
            table.ReadOnly = !Editable;
        }

        /// <summary>The cells and the header of a table column aligned as its column's appearances say.</summary>
        private static void ShowAlignment(DataGridViewColumn tableColumn, GridColumn column)
        {
            tableColumn.DefaultCellStyle.Alignment = Alignment(column.AppearanceCell.TextOptions.HAlignment);
            tableColumn.HeaderCell.Style.Alignment = Alignment(column.AppearanceHeader.TextOptions.HAlignment);
        }

        private static DataGridViewContentAlignment Alignment(HorzAlignment alignment)
        {
            switch (alignment)
            {
                case HorzAlignment.Near:
                    return DataGridViewContentAlignment.MiddleLeft;
                case HorzAlignment.Center:
                    return DataGridViewContentAlignment.MiddleCenter;
                case HorzAlignment.Far:
                    return DataGridViewContentAlignment.MiddleRight;
                default:
                    return DataGridViewContentAlignment.NotSet;
            }
        }

        /// <summary>A row a record, between the new-item row where the view shows one.</summary>
        private void FillRows(DataGridView table)
        {
            newItemRow = -1;
            if (table.Columns.Count == 0)
            {
                return;
            }
            if (Editable && NewItemRowPosition == NewItemRowPosition.Top)
            {
                AddNewItemRow(table);
            }
            for (int handle = 0; handle < rows.Count; handle++)
            {
                table.Rows.Add(table.Columns.Cast<DataGridViewColumn>().Select(c => CellValue(handle, c)).ToArray());
            }
            if (Editable && NewItemRowPosition == NewItemRowPosition.Bottom)
            {
                AddNewItemRow(table);
            }
        }

        private void AddNewItemRow(DataGridView table)
        {
            newItemRow = table.Rows.Add();
            DataGridViewRow row = table.Rows[newItemRow];
            row.DefaultCellStyle.ForeColor = SystemColors.GrayText;
            DataGridViewCell first = row.Cells.OfType<DataGridViewTextBoxCell>().FirstOrDefault();
            if (first != null)
            {
                first.Value = NewItemRowText;
            }
        }

        /// <summary>Shows a record's values again, with their display texts.</summary>
        private void UpdateRow(object record)
        {
            int handle = rows.IndexOf(record);
            DataGridView table = gridControl?.Table;
            int index = TableIndex(handle);
            if (table == null || handle < 0 || index >= table.Rows.Count)
            {
                return;
            }
            filling = true;
            try
            {
                foreach (DataGridViewCell cell in table.Rows[index].Cells)
                {
                    if (!(cell == table.CurrentCell && table.IsCurrentCellInEditMode))
                    {
                        cell.Value = CellValue(handle, cell.OwningColumn);
                    }
                }
            }
            finally
            {
                filling = false;
            }
        }

        private object CellValue(int rowHandle, DataGridViewColumn tableColumn)
        {
            var column = (GridColumn)tableColumn.Tag;
            return tableColumn is DataGridViewCheckBoxColumn ? (object)(Value(rowHandle, column) is bool value && value) : DisplayText(rowHandle, column);
        }

        /// <summary>The text of a cell: what its editor shows, in the display format, then CustomColumnDisplayText's.</summary>
        private string DisplayText(int rowHandle, GridColumn column)
        {
            object value = Value(rowHandle, column);
            var e = new CustomColumnDisplayTextEventArgs(column, value, FormatValue(Shown(CellEdit(rowHandle, column), value), column.DisplayFormat), sourceIndexes[rowHandle]);
            CustomColumnDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        /// <summary>The text that a cell's editor starts with: what the editor shows, unformatted.</summary>
        private string EditText(int rowHandle, GridColumn column) => Convert.ToString(Shown(CellEdit(rowHandle, column), Value(rowHandle, column)), CultureInfo.CurrentCulture);

        /// <summary>What a cell's editor shows for a value: FormatEditValue's value, then a look-up row's display member.</summary>
        private static object Shown(RepositoryItem edit, object value)
        {
            object shown = edit == null ? value : edit.Format(value);
            return edit is RepositoryItemLookUpEdit lookUp ? lookUp.GetDisplayValue(shown) : shown;
        }

        private static string FormatValue(object value, string format)
        {
            if (value == null || string.IsNullOrEmpty(format))
            {
                return Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            }
            if (format.Contains("{"))
            {
                return string.Format(CultureInfo.CurrentCulture, format, value);
            }
            return value is IFormattable formattable ? formattable.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
        }

        private object Value(int rowHandle, GridColumn column) => Value(rows[rowHandle], sourceIndexes[rowHandle], column);

        /// <summary>A record's value in a column: its member's, or an unbound column's from CustomUnboundColumnData.</summary>
        private object Value(object record, int sourceIndex, GridColumn column)
        {
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var e = new CustomColumnDataEventArgs(column, sourceIndex, record, null, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            return TypeDescriptor.GetProperties(record).Find(column.FieldName ?? "", false)?.GetValue(record);
        }

        /// <summary>Puts a value into a record's member, or gives it to CustomUnboundColumnData for an unbound column.</summary>
        private void Write(int rowHandle, GridColumn column, object value)
        {
            object record = rows[rowHandle];
            writing = true;
            try
            {
                if (column.UnboundType != UnboundColumnType.Bound)
                {
                    CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, sourceIndexes[rowHandle], record, value, false));
                    return;
                }
                PropertyDescriptor member = TypeDescriptor.GetProperties(record).Find(column.FieldName ?? "", false);
                if (member != null && !member.IsReadOnly)
                {
                    member.SetValue(record, value);
                }
            }
            finally
            {
                writing = false;
            }
        }

        /// <summary>The member of the data source's records that a bound column shows.</summary>
        private PropertyDescriptor Member(GridColumn column) =>
            column.UnboundType != UnboundColumnType.Bound || gridControl.DataSource == null ? null : ListBindingHelper.GetListItemProperties(gridControl.DataSource).Find(column.FieldName ?? "", false);

        /// <summary>The type of a column's values.</summary>
        private Type ValueType(GridColumn column)
        {
            switch (column.UnboundType)
            {
                case UnboundColumnType.Bound:
                    return Member(column)?.PropertyType ?? typeof(object);
                case UnboundColumnType.Integer:
                    return typeof(int);
                case UnboundColumnType.Decimal:
                    return typeof(decimal);
                case UnboundColumnType.DateTime:
                    return typeof(DateTime);
                case UnboundColumnType.Boolean:
                    return typeof(bool);
                case UnboundColumnType.String:
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// The value that a text typed into a cell stands for: its editor's ParseEditValue's, a look-up row's value,
        /// or the text converted to the column's type.
        /// </summary>
        private bool TryParse(GridColumn column, RepositoryItem edit, object text, out object value)
        {
            if (edit != null && edit.TryParse(text, out value))
            {
                return true;
            }
            if (edit is RepositoryItemLookUpEdit lookUp)
            {
                foreach (KeyValuePair<object, object> row in lookUp.GetRows())
                {
                    if (Convert.ToString(row.Value, CultureInfo.CurrentCulture) == Convert.ToString(text, CultureInfo.CurrentCulture))
                    {
                        value = row.Key;
                        return true;
                    }
                }
            }
            Type type = ValueType(column);
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            value = text;
            string typed = Convert.ToString(text, CultureInfo.CurrentCulture);
            if (type == typeof(object) || type.IsInstanceOfType(text))
            {
                return true;
            }
            if (string.IsNullOrEmpty(typed) && (!type.IsValueType || underlying != type))
            {
                value = null;
                return true;
            }
            try
            {
                value = underlying.IsEnum ? Enum.Parse(underlying, typed, true) : Convert.ChangeType(typed, underlying, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>A value given to SetRowCellValue in the column's type: converted where it is of another convertible type.</summary>
        private object ConvertValue(GridColumn column, object value)
        {
            Type type = ValueType(column);
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type == typeof(object) || type.IsInstanceOfType(value) || !(value is IConvertible))
            {
                return value;
            }
            try
            {
                return underlying.IsEnum ? Enum.ToObject(underlying, value) : Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return value;
            }
        }

        private void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            if (filling)
            {
                return;
            }
            if (e.RowIndex == newItemRow)
            {
                e.Cancel = true;
                QueueAddNewRow(e.ColumnIndex);
                return;
            }
            var showing = new CancelEventArgs(gridControl.Table.Columns[e.ColumnIndex].Tag is GridColumn column
                && (!column.OptionsColumn.AllowEdit || (CellEdit(HandleOf(e.RowIndex), column)?.ReadOnly ?? false)));
            ShowingEditor?.Invoke(this, showing);
            e.Cancel = showing.Cancel;
        }

        /// <summary>
        /// A text cell's editor starts with the value as the editor shows it, not with the cell's display text; where
        /// the cell's editor is a combo box, the text box offers its items as the text is typed.
        /// </summary>
        private void OnEditingControlShowing(DataGridView table, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewCell cell = table.CurrentCell;
            if (!(e.Control is TextBox textBox) || cell == null || !(cell.OwningColumn.Tag is GridColumn column) || !IsDataRow(HandleOf(cell.RowIndex)))
            {
                return;
            }
            int handle = HandleOf(cell.RowIndex);
            if (CellEdit(handle, column) is RepositoryItemComboBox combo && !textBox.Multiline)
            {
                var items = new AutoCompleteStringCollection();
                items.AddRange(combo.Items.Texts());
                textBox.AutoCompleteCustomSource = items;
                textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            }
            else
            {
                textBox.AutoCompleteMode = AutoCompleteMode.None;
            }
            textBox.Text = EditText(handle, column);
        }

        /// <summary>A typed text that its column's type cannot take keeps the editor open, with its error.</summary>
        private void OnCellValidating(DataGridView table, DataGridViewCellValidatingEventArgs e)
        {
            if (filling || !table.IsCurrentCellInEditMode || e.RowIndex == newItemRow || !(table.CurrentCell is DataGridViewTextBoxCell cell) || !(cell.OwningColumn.Tag is GridColumn column))
            {
                return;
            }
            bool valid = TryParse(column, CellEdit(HandleOf(e.RowIndex), column), e.FormattedValue, out object _);
            cell.ErrorText = valid ? "" : "Invalid value";
            e.Cancel = !valid;
        }

        /// <summary>Puts an edited cell's value into the record, then raises CellValueChanged.</summary>
        private void OnCellValueChanged(DataGridView table, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.RowIndex == newItemRow || !(table.Columns[e.ColumnIndex].Tag is GridColumn column))
            {
                return;
            }
            int handle = HandleOf(e.RowIndex);
            object record = GetRow(handle);
            DataGridViewCell cell = table[e.ColumnIndex, e.RowIndex];
            object value;
            if (cell is DataGridViewCheckBoxCell)
            {
                value = cell.Value is bool isChecked && isChecked;
            }
            else if (!TryParse(column, CellEdit(handle, column), cell.Value, out value) || Equals(value, Value(handle, column)))
            {
                Later(() => UpdateRow(record));
                return;
            }
            Write(handle, column, value);
            modifiedRow = record;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(handle, column, value));
            Later(() => UpdateRow(record));
        }

        private void OnCellEndEdit(DataGridView table, DataGridViewCellEventArgs e)
        {
            table[e.ColumnIndex, e.RowIndex].ErrorText = "";
            object record = GetRow(HandleOf(e.RowIndex));
            if (!filling && record != null)
            {
                Later(() => UpdateRow(record));
            }
        }

        /// <summary>
        /// The focus leaving a changed row validates it; a row that fails ValidateRow takes the focus back once the
        /// table's event is over (the table has no row validation of its own under Mono).
        /// </summary>
        private void OnCurrentCellChanged(DataGridView table)
        {
            if (filling)
            {
                return;
            }
            int left = currentRow;
            currentRow = table.CurrentCell?.RowIndex ?? -1;
            object record = modifiedRow;
            if (left != currentRow && record != null && left >= 0 && GetRow(HandleOf(left)) == record && !ValidateModifiedRow())
            {
                Later(() => FocusedRowHandle = rows.IndexOf(record));
                return;
            }
            OnFocusedRowMoved();
        }

        /// <summary>Raises ValidateRow for the changed row: an invalid row shows its error; a valid one raises RowUpdated.</summary>
        private bool ValidateModifiedRow()
        {
            object record = modifiedRow;
            int handle = rows.IndexOf(record);
            int index = TableIndex(handle);
            DataGridViewRow row = index >= 0 && index < gridControl.Table.Rows.Count ? gridControl.Table.Rows[index] : null;
            var e = new ValidateRowEventArgs(handle, record);
            ValidateRow?.Invoke(this, e);
            if (!e.Valid)
            {
                if (row != null)
                {
                    row.ErrorText = string.IsNullOrEmpty(e.ErrorText) ? "Invalid row" : e.ErrorText;
                }
                return false;
            }
            if (row != null)
            {
                row.ErrorText = "";
            }
            modifiedRow = null;
            RowUpdated?.Invoke(this, new RowObjectEventArgs(handle, record));
            return true;
        }

        /// <summary>Ends the open cell edit and validates the changed row; false when either fails.</summary>
        private bool PostEditor()
        {
            DataGridView table = gridControl.Table;
            if (table.IsCurrentCellInEditMode && !table.EndEdit())
            {
                return false;
            }
            return modifiedRow == null || ValidateModifiedRow();
        }

        /// <summary>Adds a record once the table's event is over, then opens the clicked column's editor on it.</summary>
        private void QueueAddNewRow(int columnIndex)
        {
            if (adding)
            {
                return;
            }
            adding = true;
            Later(() =>
            {
                adding = false;
                AddNewRow();
                DataGridView table = gridControl.Table;
                int index = TableIndex(FocusedRowHandle);
                if (GetFocusedRow() != null && columnIndex >= 0 && columnIndex < table.Columns.Count && index >= 0)
                {
                    table.CurrentCell = table[columnIndex, index];
                    table.BeginEdit(true);
                }
            });
        }

        /// <summary>Raises FocusedRowChanged when the focused row is not the one that it last told of.</summary>
        internal void OnFocusedRowMoved()
        {
            int handle = FocusedRowHandle;
            if (handle == focusedRowHandle)
            {
                return;
            }
            int previous = focusedRowHandle;
            focusedRowHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What the user may copy from a view's rows: the rows (unless AllowCopy is False), with the column headers when CopyColumnHeaders is True.</summary>
    public class GridOptionsClipboard
    {
        internal event EventHandler Changed;

        private DefaultBoolean allowCopy = DefaultBoolean.Default;
        private DefaultBoolean copyColumnHeaders = DefaultBoolean.Default;

        public DefaultBoolean AllowCopy
        {
            get => allowCopy;
            set
            {
                allowCopy = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public DefaultBoolean CopyColumnHeaders
        {
            get => copyColumnHeaders;
            set
            {
                copyColumnHeaders = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        internal DataGridViewClipboardCopyMode CopyMode =>
            allowCopy == DefaultBoolean.False ? DataGridViewClipboardCopyMode.Disable
            : copyColumnHeaders == DefaultBoolean.True ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText
            : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
    }

    /// <summary>What a user may do with a view's rows: edit them when editable and not read-only.</summary>
    public class GridOptionsBehavior
    {
        private bool editable = true;
        private bool readOnly;

        internal event EventHandler Changed;

        public bool Editable
        {
            get => editable;
            set
            {
                editable = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                readOnly = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Where a view shows the row that adds a record.</summary>
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    /// <summary>What a view shows besides its rows.</summary>
    public class GridOptionsView
    {
        private bool columnAutoWidth = true;
        private NewItemRowPosition newItemRowPosition;

        internal event EventHandler Changed;

        /// <summary>Whether the panel to group rows by is shown; the stand-in's view has none.</summary>
        public bool ShowGroupPanel { get; set; } = true;

        /// <summary>Whether the columns share the view's width.</summary>
        public bool ColumnAutoWidth
        {
            get => columnAutoWidth;
            set
            {
                columnAutoWidth = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Where the row that adds a record is; an editable view only shows it.</summary>
        public NewItemRowPosition NewItemRowPosition
        {
            get => newItemRowPosition;
            set
            {
                newItemRowPosition = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The sort keys of a view.</summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        internal event EventHandler Changed;

        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos)
        {
            Clear();
            foreach (GridColumnSortInfo sortInfo in sortInfos)
            {
                Add(sortInfo);
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The columns of a view; each column knows its view.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;

        internal GridColumnCollection(ColumnView view) { this.view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, GridColumn item)
        {
            this[index].View = null;
            item.View = view;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this)
            {
                column.View = null;
            }
            base.ClearItems();
        }
    }

    /// <summary>A click on a row.</summary>
    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }

        public int RowHandle { get; }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    /// <summary>A record that the view has just added, by its handle.</summary>
    public class InitNewRowEventArgs : RowEventArgs
    {
        public InitNewRowEventArgs(int rowHandle) : base(rowHandle)
        {
        }
    }

    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    /// <summary>Asks for the editor of a column's filter list.</summary>
    public class FilterPopupExcelPrepareTemplateEventArgs : EventArgs
    {
        public FilterPopupExcelPrepareTemplateEventArgs(GridColumn column, RepositoryItem template)
        {
            Column = column;
            Template = template;
        }

        public GridColumn Column { get; }
        public RepositoryItem Template { get; set; }
    }

    public delegate void FilterPopupExcelPrepareTemplateEventHandler(object sender, FilterPopupExcelPrepareTemplateEventArgs e);

    /// <summary>Asks how a row is painted: the colours and font that a handler sets in <see cref="Appearance"/> paint the row's cells.</summary>
    public class RowStyleEventArgs : RowEventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) : base(rowHandle) { Appearance = appearance; }

        public AppearanceObject Appearance { get; }
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    /// <summary>
    /// Asks how a cell is painted: its appearance starts with its row's (what RowStyle's handlers set), and the
    /// colours and font that a handler sets in <see cref="Appearance"/> paint the cell.
    /// </summary>
    public class RowCellStyleEventArgs : EventArgs
    {
        /// <summary>An event about the cell of <paramref name="column"/> in the row <paramref name="rowHandle"/>, which holds <paramref name="cellValue"/>.</summary>
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            Appearance = appearance;
        }

        /// <summary>The handle of the cell's row.</summary>
        public int RowHandle { get; }

        /// <summary>The cell's column.</summary>
        public GridColumn Column { get; }

        /// <summary>The cell's value (not its display text).</summary>
        public object CellValue { get; }

        /// <summary>The cell's appearance, which a handler may change.</summary>
        public AppearanceObject Appearance { get; }
    }

    /// <summary>Handles a grid view's RowCellStyle.</summary>
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>Asks for the editor of a cell; it starts as the column's ColumnEdit, and the one that the handlers leave is used.</summary>
    public class CustomRowCellEditEventArgs : EventArgs
    {
        /// <summary>An event about the cell of <paramref name="column"/> in the row <paramref name="rowHandle"/>, whose editor is <paramref name="repositoryItem"/> so far.</summary>
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        /// <summary>The handle of the cell's row.</summary>
        public int RowHandle { get; }

        /// <summary>The cell's column.</summary>
        public GridColumn Column { get; }

        /// <summary>The cell's editor; null for the view's plain text editing.</summary>
        public RepositoryItem RepositoryItem { get; set; }
    }

    /// <summary>Handles a grid view's CustomRowCellEdit.</summary>
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>The plain grid view: a row a record, sorted by its sort keys, with its options, row clicks and hit tests.</summary>
    public class GridView : ColumnView
    {
        private int styledRow = -1;
        private AppearanceObject styledAppearance;

        public GridView()
        {
            OptionsBehavior.Changed += (s, e) => RefreshData();
            OptionsView.Changed += (s, e) => RefreshData();
            OptionsClipboard.Changed += (s, e) =>
            {
                if (GridControl != null)
                {
                    GridControl.Table.ClipboardCopyMode = OptionsClipboard.CopyMode;
                }
            };
        }

        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowClickEventHandler RowClick;

        /// <summary>
        /// Raised for a row each time its cells are formatted for painting (once a row while the table paints
        /// it); the back colour, fore colour and font that a handler sets paint the row's cells. A selected row
        /// keeps its selection colours.
        /// </summary>
        public event RowStyleEventHandler RowStyle;

        /// <summary>
        /// Raised for each data cell each time it is formatted for painting, after RowStyle for its row; the back
        /// colour, fore colour and font that a handler sets paint the cell. A selected row keeps its selection colours.
        /// </summary>
        public event RowCellStyleEventHandler RowCellStyle;

        /// <summary>
        /// Raised with a cell's row and column, and the column's ColumnEdit, wherever the view uses the cell's
        /// editor: to show the cell's value (FormatEditValue, a look-up's display member), to start its editing
        /// (a combo box's items are offered as the text is typed, a read-only editor keeps the cell as it is) and
        /// to parse the typed text (ParseEditValue, a look-up's rows). The editor that the handlers leave is used.
        /// Whether a cell is a check box or a text cell follows its column's ColumnEdit.
        /// </summary>
        public event CustomRowCellEditEventHandler CustomRowCellEdit;

#pragma warning disable CS0067 // The stand-in's columns have no filter list, so nothing asks for its editor.
        public event FilterPopupExcelPrepareTemplateEventHandler FilterPopupExcelPrepareTemplate;
#pragma warning restore CS0067

        internal override bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;

        internal override NewItemRowPosition NewItemRowPosition => OptionsView.NewItemRowPosition;

        internal override bool ColumnAutoWidth => OptionsView.ColumnAutoWidth;

        /// <summary>The editor of a cell: the column's ColumnEdit, as CustomRowCellEdit's handlers leave it.</summary>
        internal override RepositoryItem CellEdit(int rowHandle, GridColumn column)
        {
            if (CustomRowCellEdit == null)
            {
                return column.ColumnEdit;
            }
            var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            CustomRowCellEdit(this, e);
            return e.RepositoryItem;
        }

        /// <summary>What is at a point of the grid control: a row's cell (its handle and column), a header, or nothing.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            DataGridView table = GridControl?.Table;
            if (table == null || (GridControl.MainView != null && GridControl.MainView != this) || !table.Bounds.Contains(pt))
            {
                return info;
            }
            DataGridView.HitTestInfo hit = table.HitTest(pt.X - table.Left, pt.Y - table.Top);
            info.Column = hit.ColumnIndex >= 0 && hit.ColumnIndex < table.Columns.Count ? table.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            info.RowHandle = hit.RowIndex >= 0 && hit.RowIndex < table.Rows.Count ? HandleOf(hit.RowIndex) : GridControl.InvalidRowHandle;
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell:
                    info.HitTest = GridHitTest.RowCell;
                    break;
                case DataGridViewHitTestType.RowHeader:
                    info.HitTest = GridHitTest.RowIndicator;
                    break;
                case DataGridViewHitTestType.ColumnHeader:
                    info.HitTest = GridHitTest.Column;
                    break;
                case DataGridViewHitTestType.TopLeftHeader:
                    info.HitTest = GridHitTest.ColumnButton;
                    break;
                case DataGridViewHitTestType.HorizontalScrollBar:
                    info.HitTest = GridHitTest.HScrollBar;
                    break;
                case DataGridViewHitTestType.VerticalScrollBar:
                    info.HitTest = GridHitTest.VScrollBar;
                    break;
                default:
                    info.HitTest = GridHitTest.EmptyRow;
                    break;
            }
            return info;
        }

        internal override void Attach(DataGridView table)
        {
            base.Attach(table);
            table.MouseDown += (s, e) => RaiseMouseDown(GridControl, table, e);
            table.CellMouseClick += (s, e) =>
            {
                if (e.RowIndex >= 0)
                {
                    RowClick?.Invoke(this, new RowClickEventArgs(e, HandleOf(e.RowIndex)));
                }
            };
            table.CellMouseDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0)
                {
                    RowClick?.Invoke(this, new RowClickEventArgs(new MouseEventArgs(e.Button, 2, e.X, e.Y, e.Delta), HandleOf(e.RowIndex)));
                }
            };
            table.RowPrePaint += (s, e) =>
            {
                styledRow = e.RowIndex;
                styledAppearance = RowStyle == null ? null : RowAppearance(table, e.RowIndex);
            };
            table.RowPostPaint += (s, e) => styledRow = -1;
            table.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0 || (RowStyle == null && RowCellStyle == null))
                {
                    return;
                }
                AppearanceObject appearance = RowStyle == null ? null : e.RowIndex == styledRow && styledAppearance != null ? styledAppearance : RowAppearance(table, e.RowIndex);
                int handle = HandleOf(e.RowIndex);
                if (RowCellStyle != null && IsDataRow(handle) && e.ColumnIndex >= 0 && table.Columns[e.ColumnIndex].Tag is GridColumn column)
                {
                    appearance = CellAppearance(table, appearance, handle, column);
                }
                if (appearance == null)
                {
                    return;
                }
                if (appearance.Options.UseBackColor)
                {
                    e.CellStyle.BackColor = appearance.BackColor;
                }
                if (appearance.Options.UseForeColor)
                {
                    e.CellStyle.ForeColor = appearance.ForeColor;
                }
                if (appearance.Options.UseFont)
                {
                    e.CellStyle.Font = appearance.Font;
                }
            };
        }

        /// <summary>The appearance that RowStyle's handlers give a table row; its font is the table's until one is set.</summary>
        private AppearanceObject RowAppearance(DataGridView table, int tableIndex)
        {
            var appearance = new AppearanceObject(() => table.DefaultCellStyle.Font ?? table.Font);
            RowStyle?.Invoke(this, new RowStyleEventArgs(HandleOf(tableIndex), appearance));
            return appearance;
        }

        /// <summary>The appearance that RowCellStyle's handlers give a data cell, starting with its row's appearance where there is one.</summary>
        private AppearanceObject CellAppearance(DataGridView table, AppearanceObject rowAppearance, int rowHandle, GridColumn column)
        {
            var appearance = new AppearanceObject(() => table.DefaultCellStyle.Font ?? table.Font);
            if (rowAppearance != null)
            {
                if (rowAppearance.Options.UseBackColor)
                {
                    appearance.BackColor = rowAppearance.BackColor;
                }
                if (rowAppearance.Options.UseForeColor)
                {
                    appearance.ForeColor = rowAppearance.ForeColor;
                }
                if (rowAppearance.Options.UseFont)
                {
                    appearance.Font = rowAppearance.Font;
                }
            }
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, RowCellValue(rowHandle, column), appearance));
            return appearance;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What a point of a grid view is on.</summary>
    public enum GridHitTest
    {
        None,
        ColumnButton,
        Column,
        RowIndicator,
        RowCell,
        EmptyRow,
        VScrollBar,
        HScrollBar
    }

    /// <summary>What a point of a grid view is on: the row's handle and the column, where it is on a row or a header.</summary>
    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }

        /// <summary>The handle of the row; <see cref="GridControl.InvalidRowHandle"/> off the rows.</summary>
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;

        public GridColumn Column { get; internal set; }

        /// <summary>Whether the point is on a row's cell.</summary>
        public bool InRowCell => HitTest == GridHitTest.RowCell;

        /// <summary>Whether the point is on a row: a cell or its indicator.</summary>
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator;
    }
}
