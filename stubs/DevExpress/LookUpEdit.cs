// Stand-in for the control suite's look-up editor (DevExpress.XtraEditors.LookUpEdit): a WinForms ComboBox that
// only drops a list down (no typing), filled from its settings' DataSource, one item a row; each item shows the
// row's display member (the row itself, by its ToString(), when there is none) and stands for the row's value
// member (the row itself when there is none), which is the editor's value.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A drop-down list of the rows of <see cref="Properties"/>' DataSource, filled again whenever the data source
    /// or its members change; its value is the selected row's value.
    /// </summary>
    public class LookUpEdit : ComboBox, BaseEdit, BaseControl
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit();
            Properties.RowsChanged += (sender, e) => FillRows();
        }

        /// <summary>The editor's settings: its data source and the members that a row shows and gives as the value.</summary>
        public RepositoryItemLookUpEdit Properties { get; }

        /// <summary>
        /// The selected row's value, null when none is selected; setting it selects the row whose value equals it,
        /// and none when no row's value does.
        /// </summary>
        public object EditValue
        {
            get => (SelectedItem as Row)?.Value;
            set => SelectedIndex = IndexOf(value);
        }

        /// <summary>The index of the item whose row's value equals <paramref name="value"/>; -1 for none or for null.</summary>
        private int IndexOf(object value)
        {
            if (value == null)
            {
                return -1;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                if (Equals(((Row)Items[i]).Value, value))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Fills the list with the rows of the data source, keeping the selected value where a row still has it.</summary>
        private void FillRows()
        {
            object value = EditValue;
            BeginUpdate();
            Items.Clear();
            foreach (KeyValuePair<object, object> row in Properties.GetRows())
            {
                Items.Add(new Row(row.Key, row.Value));
            }
            EndUpdate();
            SelectedIndex = IndexOf(value);
        }

        /// <summary>An item of the list: a row's value, shown as its display member.</summary>
        private sealed class Row
        {
            internal Row(object value, object display)
            {
                Value = value;
                Display = display;
            }

            internal object Value { get; }

            internal object Display { get; }

            public override string ToString() => Convert.ToString(Display);
        }
    }
}
