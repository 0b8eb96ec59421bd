// Stand-in for the control suite's tree list (DevExpress.XtraTreeList): a flat list of nodes, a node a
// record of the data source, shown in a DataGridView with the list's columns, an optional check box bound
// to a record's member, and the cell editors, display texts and row filter that the list's events give.
// A look-up cell offers its rows in a menu when clicked (the suite drops a list down).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: one record of the list's data source.</summary>
    public class TreeListNode
    {
        internal TreeListNode(TreeList treeList, int id, object record)
        {
            TreeList = treeList;
            Id = id;
            Record = record;
        }

        public TreeList TreeList { get; }
        public int Id { get; }
        internal object Record { get; }

        /// <summary>The node's children: none, the stand-in's list being flat.</summary>
        public TreeListNodes Nodes { get; } = new TreeListNodes();

        public bool HasChildren => Nodes.Count > 0;

        /// <summary>The node's value in a column.</summary>
        public object GetValue(TreeListColumn column) => TreeList.ReadMember(Record, column.FieldName);
    }

    /// <summary>The children of a node.</summary>
    public class TreeListNodes : ReadOnlyCollection<TreeListNode>
    {
        internal TreeListNodes() : base(new List<TreeListNode>())
        {
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list: the record's member that it shows.</summary>
    public class TreeListColumn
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

        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int MinWidth { get; set; } = 20;
    }

    /// <summary>The columns of a tree list.</summary>
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                Add(column);
            }
        }
    }
}

namespace DevExpress.XtraTreeList
{
    /// <summary>What a tree list shows besides its nodes.</summary>
    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
    }

    /// <summary>What a user may do with a tree list.</summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;

        /// <summary>Whether a click opens a cell's editor at once.</summary>
        public bool ImmediateEditor { get; set; } = true;
    }

    /// <summary>What changed in a node.</summary>
    public enum NodeChangeTypeEnum
    {
        CheckedState,
        Value
    }

    public class NodeChangedEventArgs : EventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType)
        {
            Node = node;
            ChangeType = changeType;
        }

        public TreeListNode Node { get; }
        public NodeChangeTypeEnum ChangeType { get; }
    }

    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    /// <summary>Asks whether a node is shown.</summary>
    public class CustomRowFilterEventArgs : EventArgs
    {
        public CustomRowFilterEventArgs(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }

    public delegate void CustomRowFilterEventHandler(object sender, CustomRowFilterEventArgs e);

    /// <summary>Asks which editor a node's cell takes.</summary>
    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column)
        {
            Node = node;
            Column = column;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    /// <summary>Asks what a node's cell shows.</summary>
    public class GetNodeDisplayValueEventArgs : EventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value)
        {
            Node = node;
            Column = column;
            Value = value;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }

    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    /// <summary>A node dropped after a drag.</summary>
    public class AfterDropNodeEventArgs : EventArgs
    {
        public AfterDropNodeEventArgs(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; }
    }

    public delegate void AfterDropNodeEventHandler(object sender, AfterDropNodeEventArgs e);

    /// <summary>What lies under a point of a tree list.</summary>
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; }
    }

    /// <summary>The tree list: a row a node, with a check box column where one is bound.</summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        private const string CheckColumnName = "\u2611";
        private readonly DataGridView table = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = SystemColors.Window
        };
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private object dataSource;
        private bool filling;

        public TreeList()
        {
            Controls.Add(table);
            table.CellBeginEdit += (s, e) =>
            {
                DataGridViewCell cell = table[e.ColumnIndex, e.RowIndex];
                e.Cancel = cell.Tag != null;
                if (!e.Cancel && table.Columns[e.ColumnIndex].Tag is TreeListColumn column)
                {
                    cell.Value = Convert.ToString(nodes[e.RowIndex].GetValue(column));
                }
            };
            table.CellContentClick += (s, e) =>
            {
                if (table.CurrentCell is DataGridViewCheckBoxCell)
                {
                    table.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            table.CellValueChanged += (s, e) => OnCellChanged(e.RowIndex, e.ColumnIndex);
            table.CellClick += (s, e) => ShowLookUp(e.RowIndex, e.ColumnIndex);
            table.CellEndEdit += (s, e) => BeginInvoke((Action)RefreshDataSource);
            table.DataError += (s, e) => e.ThrowException = false;
            table.SelectionChanged += (s, e) =>
            {
                if (!filling)
                {
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            };
            table.MouseDown += (s, e) => OnMouseDown(e);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        /// <summary>The record's bool member that each node's check box shows.</summary>
        public string CheckBoxFieldName { get; set; }

        public event NodeChangedEventHandler NodeChanged;
        public event CustomRowFilterEventHandler CustomRowFilter;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
#pragma warning disable CS0067 // The stand-in has no node dragging, so nothing drops a node.
        public event AfterDropNodeEventHandler AfterDropNode;
#pragma warning restore CS0067
        public event EventHandler SelectionChanged;

        /// <summary>The records, a node each; a binding list's changes show at once.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList oldList)
                {
                    oldList.ListChanged -= OnListChanged;
                }
                dataSource = value;
                if (dataSource is IBindingList newList)
                {
                    newList.ListChanged += OnListChanged;
                }
                RefreshDataSource();
            }
        }

        /// <summary>The node of the current row; null when there is none.</summary>
        public TreeListNode FocusedNode
        {
            get => table.CurrentRow == null || table.CurrentRow.Index >= nodes.Count ? null : nodes[table.CurrentRow.Index];
            set
            {
                if (value != null && value.Id < table.Rows.Count && table.Rows[value.Id].Visible)
                {
                    table.CurrentCell = table.Rows[value.Id].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                }
            }
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.Record;

        public TreeListNode FindNodeByID(int nodeId) => nodeId >= 0 && nodeId < nodes.Count ? nodes[nodeId] : null;

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            DataGridView.HitTestInfo hit = table.HitTest(point.X, point.Y);
            return new TreeListHitInfo(hit.RowIndex >= 0 && hit.RowIndex < nodes.Count ? nodes[hit.RowIndex] : null);
        }

        /// <summary>Ends the open cell edit, keeping its value.</summary>
        public void PostEditor() => table.EndEdit();

        public void BestFitColumns() => table.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

        /// <summary>
        /// Does nothing in this stub, so changes made between BeginInit and EndInit are not held
        /// back as in DevExpress; only EndInit acts, by refreshing.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit() => RefreshDataSource();

        /// <summary>Shows the data source's records again, with their editors, texts and filter.</summary>
        public void RefreshDataSource()
        {
            if (IsDisposed)
            {
                return;
            }
            filling = true;
            int current = table.CurrentRow?.Index ?? -1;
            int currentColumn = table.CurrentCell?.ColumnIndex ?? -1;
            table.CurrentCell = null;
            table.Rows.Clear();
            table.Columns.Clear();
            table.RowHeadersVisible = OptionsView.ShowIndicator;
            table.ColumnHeadersVisible = OptionsView.ShowColumns;
            table.CellBorderStyle = OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
            table.EditMode = OptionsBehavior.ImmediateEditor ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
            if (!string.IsNullOrEmpty(CheckBoxFieldName))
            {
                table.Columns.Add(new DataGridViewCheckBoxColumn { Name = CheckColumnName, HeaderText = "", AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Width = 24 });
            }
            foreach (TreeListColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                table.Columns.Add(new DataGridViewTextBoxColumn { Name = column.Name ?? column.FieldName, HeaderText = column.Caption, MinimumWidth = Math.Max(column.MinWidth, 2), Tag = column, ReadOnly = !OptionsBehavior.Editable });
            }
            nodes.Clear();
            foreach (object record in (dataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var node = new TreeListNode(this, nodes.Count, record);
                nodes.Add(node);
                var row = new DataGridViewRow();
                for (int index = 0; index < table.Columns.Count; index++)
                {
                    if (!(table.Columns[index].Tag is TreeListColumn column))
                    {
                        row.Cells.Add(new DataGridViewCheckBoxCell { Value = Convert.ToBoolean(ReadMember(record, CheckBoxFieldName)) });
                        continue;
                    }
                    var edit = new GetCustomNodeCellEditEventArgs(node, column);
                    CustomNodeCellEdit?.Invoke(this, edit);
                    var lookUp = edit.RepositoryItem as RepositoryItemLookUpEdit;
                    object value = node.GetValue(column);
                    var display = new GetNodeDisplayValueEventArgs(node, column, lookUp == null ? value : lookUp.GetRows().FirstOrDefault(r => Equals(r.Key, value)).Value);
                    GetNodeDisplayValue?.Invoke(this, display);
                    row.Cells.Add(new DataGridViewTextBoxCell { Value = Convert.ToString(display.Value), Tag = lookUp });
                }
                table.Rows.Add(row);
                var filter = new CustomRowFilterEventArgs(node);
                CustomRowFilter?.Invoke(this, filter);
                row.Visible = filter.Visible;
            }
            if (current >= 0 && current < table.Rows.Count && table.Rows[current].Visible)
            {
                table.CurrentCell = table.Rows[current].Cells[Math.Max(currentColumn, 0)];
            }
            filling = false;
        }

        /// <summary>Offers a look-up cell's rows in a menu; the row chosen becomes the node's value.</summary>
        private void ShowLookUp(int rowIndex, int columnIndex)
        {
            if (!OptionsBehavior.Editable || rowIndex < 0 || rowIndex >= nodes.Count || !(table[columnIndex, rowIndex].Tag is RepositoryItemLookUpEdit lookUp))
            {
                return;
            }
            var menu = new ContextMenuStrip();
            foreach (KeyValuePair<object, object> lookUpRow in lookUp.GetRows())
            {
                menu.Items.Add(Convert.ToString(lookUpRow.Value), null, (s, e) =>
                {
                    WriteMember(nodes[rowIndex].Record, ((TreeListColumn)table.Columns[columnIndex].Tag).FieldName, lookUpRow.Key);
                    NodeChanged?.Invoke(this, new NodeChangedEventArgs(nodes[rowIndex], NodeChangeTypeEnum.Value));
                    RefreshDataSource();
                });
            }
            Rectangle cell = table.GetCellDisplayRectangle(columnIndex, rowIndex, false);
            menu.Show(table, new Point(cell.Left, cell.Bottom));
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (!filling)
            {
                RefreshDataSource();
            }
        }

        private void OnCellChanged(int rowIndex, int columnIndex)
        {
            if (filling || rowIndex < 0 || rowIndex >= nodes.Count)
            {
                return;
            }
            TreeListNode node = nodes[rowIndex];
            DataGridViewCell cell = table[columnIndex, rowIndex];
            filling = true;
            if (table.Columns[columnIndex].Tag is TreeListColumn column)
            {
                WriteMember(node.Record, column.FieldName, cell.Value);
                filling = false;
                NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.Value));
                return;
            }
            WriteMember(node.Record, CheckBoxFieldName, cell.Value);
            filling = false;
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.CheckedState));
        }

        internal static object ReadMember(object record, string name) =>
            TypeDescriptor.GetProperties(record).Find(name ?? "", false)?.GetValue(record);

        private static void WriteMember(object record, string name, object value)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(record).Find(name ?? "", false);
            if (property == null || property.IsReadOnly)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(record, value == null || type.IsInstanceOfType(value) ? value : type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
