// Small helpers of the sleeves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
    internal static class IncrementByRepository
    {
        /// <summary>A list of the ways a width increment is given.</summary>
        internal static RepositoryItem Create()
        {
            // DisableTextEditor lets the user only pick from the list, not type a value.
            var editor = new RepositoryItemComboBox { TextEditStyle = TextEditStyles.DisableTextEditor };
            // The items are the boxed IncrementByOption values, ordered by value, so the edit
            // value is the enum value itself and its shown text is the enum name.
            editor.Items.AddRange(Enum.GetValues(typeof(IncrementByOption)).Cast<object>().ToArray());
            return editor;
        }
    }
}
