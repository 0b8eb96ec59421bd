using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace alleBex
{
    /// <summary>An empty panel that keeps room in a layout.</summary>
    internal class SpacerPanel : Panel
    {
    }

    /// <summary>The records of a tree list, a node each, in their order.</summary>
    internal class TreeListItems<T> where T : class
    {
        private readonly TreeList treeList;

        internal TreeListItems(TreeList treeList)
        {
            this.treeList = treeList;
            treeList.DataSource = Items;
        }

        internal BindingList<T> Items { get; } = new BindingList<T>();

        /// <summary>The record of the focused node; null when none is.</summary>
        internal T Focused => treeList.GetDataRecordByNode(treeList.FocusedNode) as T;

        /// <summary>Shows <paramref name="items"/> in place of the records.</summary>
        internal void Load(IEnumerable<T> items)
        {
            Items.RaiseListChangedEvents = false;
            Items.Clear();
            foreach (T item in items)
            {
                Items.Add(item);
            }
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();
        }

        /// <summary>Moves <paramref name="item"/> by <paramref name="offset"/> places, within the list.</summary>
        internal void Move(T item, int offset)
        {
            int index = Items.IndexOf(item);
            int target = index + offset;
            if (index < 0 || target < 0 || target >= Items.Count)
            {
                return;
            }
            Items.RaiseListChangedEvents = false;
            Items.RemoveAt(index);
            Items.Insert(target, item);
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();
            treeList.FocusedNode = treeList.FindNodeByID(target);
        }
    }

    /// <summary>The rows that a look-up editor offers: a dictionary's values shown, its keys given.</summary>
    internal static class LookupTable
    {
        /// <summary>
        /// A table of <paramref name="items"/> whose columns bear the editor's display member (the values)
        /// and value member (the keys).
        /// </summary>
        internal static DataTable From(IDictionary items)
        {
            var table = new DataTable();
            table.Columns.Add(ResourceStrings.GetString(5588), typeof(object));
            table.Columns.Add(ResourceStrings.GetString(5595), typeof(object));
            foreach (DictionaryEntry item in items)
            {
                table.Rows.Add(item.Value, item.Key);
            }
            return table;
        }
    }
}
