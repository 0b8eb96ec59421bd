using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace alleBex
{
    /// <summary>The unit that a column's values are stored in, by the host's id of the unit's type.</summary>
    internal readonly struct StorageKey
    {
        internal StorageKey(string typeId) { TypeId = typeId; }

        internal string TypeId { get; }

        /// <summary>No unit: values as they are stored.</summary>
        internal static StorageKey Default => default(StorageKey);

        /// <summary>The unit of a fabrication dimension of the global kind.</summary>
        internal static StorageKey Global => new StorageKey(nameof(Global));

        /// <summary>Lengths, shown in the document's length unit.</summary>
        internal static StorageKey Length => new StorageKey(nameof(Length));
    }

    /// <summary>
    /// Binds a view's columns (or the columns of other views that show the same records), one by one, to the properties
    /// of its records of the type <typeparamref name="T"/>: each column is unbound, and reads and writes its property
    /// through compiled accessors.
    /// </summary>
    internal class ColumnBinding<T>
    {
        private readonly ColumnView view;
        private readonly bool throwExceptionOnMissingProperty;
        private readonly Dictionary<GridColumn, ColumnDescriptor> descriptors = new Dictionary<GridColumn, ColumnDescriptor>();
        private readonly HashSet<ColumnView> views = new HashSet<ColumnView>();

        internal ColumnBinding(ColumnView view, Autodesk.Revit.DB.Document currentDocument, bool throwExceptionOnMissingProperty)
        {
            this.view = view;
            Document = currentDocument;
            this.throwExceptionOnMissingProperty = throwExceptionOnMissingProperty;
        }

        /// <summary>The document whose units the columns show values in.</summary>
        internal Autodesk.Revit.DB.Document Document { get; }

        /// <summary>
        /// Shows in <paramref name="column"/> the selection filter that <paramref name="member"/> reads, by its summary; the
        /// column can't be edited. <paramref name="categoryFilter"/> tells which categories the filter may name.
        /// </summary>
        internal ColumnBinding<T> AddSelectionFilterColumn(GridColumn column, Expression<Func<T, alleBex.Core.Revit.SelectionFilter.SelectionFilter>> member, RepositoryItem columnEdit, Func<string, bool> categoryFilter) =>
            AddColumn(column, member, columnEdit, readOnly: true);

        /// <summary>
        /// Binds <paramref name="column"/> to the property that <paramref name="member"/> reads, with the editor
        /// <paramref name="columnEdit"/>; a property without a setter, <paramref name="readOnly"/>, or a row that
        /// <paramref name="readOnlyPredicate"/> accepts can't be edited. A member that is no property is skipped, or
        /// throws when the binding was asked to.
        /// </summary>
        internal ColumnBinding<T> AddColumn<V>(GridColumn column, Expression<Func<T, V>> member, RepositoryItem columnEdit = null, bool allowGroup = true, bool allowSort = true, bool isOrdered = false, bool readOnly = false, Func<object, bool> readOnlyPredicate = null, Func<object, RepositoryItem> columnEditorFunction = null, StorageKey? storageKey = null)
        {
            (System.Reflection.PropertyInfo Property, Func<T, V> Getter, Action<T, V> Setter) accessors;
            try
            {
                accessors = ColumnViewExtensions.CompileAccessors(member);
            }
            catch (InvalidOperationException) when (!throwExceptionOnMissingProperty)
            {
                return this;
            }
            column.FieldName = accessors.Property.Name;
            column.UnboundType = ColumnViewExtensions.GetUnboundColumnType<V>();
            column.ColumnEdit = columnEdit ?? column.ColumnEdit;
            column.OptionsColumn.AllowGroup = allowGroup;
            column.OptionsColumn.AllowSort = allowSort;
            column.OptionsColumn.AllowEdit = !readOnly && accessors.Setter != null;
            descriptors[column] = new ColumnDescriptor(column)
            {
                BindingGetter = row => accessors.Getter((T)row),
                BindingSetter = (row, value) => accessors.Setter((T)row, value is V typed ? typed : typeof(V).IsEnum ? (V)Enum.Parse(typeof(V), value.ToString()) : (V)Convert.ChangeType(value, typeof(V), System.Globalization.CultureInfo.CurrentCulture)),
                ReadOnlyPredicate = readOnlyPredicate,
                ColumnEditorFunction = columnEditorFunction,
                IsOrdered = isOrdered,
                UnitType = storageKey
            };
            if (column.View == null)
            {
                view.Columns.Add(column);
            }
            if (views.Add(column.View))
            {
                column.View.CustomUnboundColumnData += OnCustomUnboundColumnData;
                column.View.ShowingEditor += OnShowingEditor;
            }
            column.View.RefreshData();
            return this;
        }

        /// <summary>Ends the binding: the view, with its columns bound.</summary>
        internal ColumnView Build() => view;

        /// <summary>Ends the columns; the binding goes on to its rows.</summary>
        internal ColumnBinding<T> EndColumns() => this;

        /// <summary>Shows the data source's rows.</summary>
        internal ColumnBinding<T> Load()
        {
            view.RefreshData();
            return this;
        }

        /// <summary>Shows only the rows that <paramref name="include"/> accepts, now and whenever the rows are shown again.</summary>
        internal ColumnBinding<T> Filter(Func<T, bool> include)
        {
            view.CustomRowFilter += (sender, e) =>
            {
                if ((System.Windows.Forms.ListBindingHelper.GetList(view.GridControl.DataSource) as System.Collections.IList)?[e.ListSourceRow] is T row && !include(row))
                {
                    e.Visible = false;
                    e.Handled = true;
                }
            };
            view.RefreshData();
            return this;
        }

        private void OnCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!descriptors.TryGetValue(e.Column, out ColumnDescriptor descriptor) || !(e.Row is T))
            {
                return;
            }
            if (e.IsGetData)
            {
                e.Value = descriptor.BindingGetter(e.Row);
            }
            else
            {
                descriptor.BindingSetter(e.Row, e.Value);
            }
        }

        private void OnShowingEditor(object sender, CancelEventArgs e)
        {
            var editing = (ColumnView)sender;
            object row = editing.GetFocusedRow();
            e.Cancel |= editing.FocusedColumn != null && descriptors.TryGetValue(editing.FocusedColumn, out ColumnDescriptor descriptor) && descriptor.ReadOnlyPredicate != null && row != null && descriptor.ReadOnlyPredicate(row);
        }
    }
}
