// Stand-in for the control suite's grid (DevExpress.XtraGrid): a GridControl hosts a DataGridView that its
// GridView fills from the data source, one row a record, with the view's columns, sort and row clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
    /// <summary>The direction of a sort.</summary>
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>The grid control: shows its main view's rows.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        private object dataSource;

        public GridControl()
        {
            Table.Dock = DockStyle.Fill;
            Controls.Add(Table);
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

        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>The records; the main view shows one row each.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                (MainView as GridView)?.RefreshData();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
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
    }

    /// <summary>A column of a view: the record's member that it shows.</summary>
    public class GridColumn
    {
        private string caption;

        public string FieldName { get; set; }
        public string Name { get; set; }

        /// <summary>The header; the field name when none is set.</summary>
        public string Caption
        {
            get => caption ?? FieldName;
            set => caption = value;
        }

        public bool Visible { get; set; }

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

        /// <summary>The editor of the column's cells; the stand-in's grid shows them read-only.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }

        /// <summary>The format string of the column's values.</summary>
        public string DisplayFormat { get; set; }

        public string ToolTip { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a grid control.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What a user may do with a view's rows.</summary>
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>What a view shows besides its rows.</summary>
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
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

    /// <summary>The columns of a view.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }
    }

    /// <summary>A click on a row.</summary>
    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }

        public int RowHandle { get; }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    /// <summary>The plain grid view: a row a record, sorted by its sort keys.</summary>
    public class GridView : BaseView
    {
        private GridControl gridControl;
        private List<object> rows = new List<object>();

        public GridView()
        {
            SortInfo.Changed += (s, e) => RefreshData();
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowClickEventHandler RowClick;

        public GridControl GridControl
        {
            get => gridControl;
            set
            {
                gridControl = value;
                gridControl.Table.CellMouseClick += (s, e) =>
                {
                    if (e.RowIndex >= 0)
                    {
                        RowClick?.Invoke(this, new RowClickEventArgs(e, e.RowIndex));
                    }
                };
                gridControl.Table.CellMouseDoubleClick += (s, e) =>
                {
                    if (e.RowIndex >= 0)
                    {
                        RowClick?.Invoke(this, new RowClickEventArgs(new MouseEventArgs(e.Button, 2, e.X, e.Y, e.Delta), e.RowIndex));
                    }
                };
            }
        }

        /// <summary>The handles of the selected rows.</summary>
        public int[] GetSelectedRows() => gridControl.Table.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();

        /// <summary>The record of a row.</summary>
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;

        /// <summary>Fills the table from the grid's data source, with the shown columns, in the sort's order.</summary>
        public void RefreshData()
        {
            if (gridControl == null)
            {
                return;
            }
            DataGridView table = gridControl.Table;
            List<GridColumn> shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            IEnumerable<object> records = (gridControl.DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            IOrderedEnumerable<object> sorted = records.OrderBy(r => 0);
            foreach (GridColumnSortInfo sort in SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None))
            {
                Func<object, object> key = r => Value(r, sort.Column);
                sorted = sort.SortOrder == ColumnSortOrder.Ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key);
            }
            rows = sorted.ToList();
            table.Columns.Clear();
            foreach (GridColumn column in shown)
            {
                var tableColumn = new DataGridViewTextBoxColumn { Name = column.Name ?? column.FieldName, HeaderText = column.Caption, ToolTipText = column.ToolTip, SortMode = DataGridViewColumnSortMode.NotSortable, Resizable = column.OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True };
                tableColumn.DefaultCellStyle.Format = column.DisplayFormat;
                table.Columns.Add(tableColumn);
            }
            foreach (object record in rows)
            {
                table.Rows.Add(shown.Select(c => Value(record, c)).ToArray());
            }
            table.ClearSelection();
        }

        private static object Value(object record, GridColumn column) =>
            TypeDescriptor.GetProperties(record).Find(column.FieldName, false)?.GetValue(record);
    }
}
