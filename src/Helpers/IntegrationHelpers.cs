// The obfuscator's helpers of the external-integration editor: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Integration;

namespace alleBex
{
    internal static class DefinitionListProvider
    {
        internal static object Create(ExternalIntegrationConfigView view) => view.ConfigurationData.Definitions;
    }

    internal static class FieldListProvider
    {
        internal static object Create(ExternalIntegrationConfigView view) => view.FieldDefinitions;
    }

    internal static class InstanceHolder382
    {
        internal static AppearanceObject Invoke(GridColumn column) => column.AppearanceCell;
    }

    internal static class InputRouter2
    {
        internal static AppearanceObject Invoke(GridBand band) => band.AppearanceHeader;
    }

    internal static class AppearanceOptionsAccessor
    {
        internal static TextOptions Invoke(AppearanceObject appearance) => appearance.TextOptions;
    }

    internal static class AlignmentSetter
    {
        internal static void Invoke(TextOptions options, HorzAlignment alignment) => options.HAlignment = alignment;
    }

    internal static class OptionSetter
    {
        internal static void Invoke(LabelControl header, string text) => header.Text = text;
    }

    internal static class ConstantGroup024
    {
        internal static void Invoke(LabelControl header, Stream image) => header.Image = image == null ? null : Image.FromStream(image);
    }

    internal static class CategoryRegistry
    {
        internal static HashSet<BuiltInCategory> Create() => ElementQueries.GetIncludedCategories();
    }

    internal static class InstanceHolder644
    {
        internal static void Invoke(GridColumn column, string toolTip) => column.ToolTip = toolTip;
    }

    internal static class InstanceHolder0425
    {
        internal static string Create(string first, string second, SelectionScope scope) => string.Concat(first, second, scope);
    }

    internal static class InstanceHolder106
    {
        internal static Dictionary<ExpansionOption, string> Create() => new Dictionary<ExpansionOption, string>();
    }

    internal static class DictionaryAdder
    {
        internal static void Invoke(Dictionary<ExpansionOption, string> options, ExpansionOption option, string label) => options.Add(option, label);
    }

    internal static class FieldValueMap
    {
        internal static Dictionary<string, string[]> Create() => ExternalIntegrationHelper.GetFieldChoicesUIDictionary();
    }

    internal static class ViewStringSetter
    {
        internal static void Invoke(GridView view, string caption) => view.ViewCaption = caption;
    }

    internal static class FocusedRowEvents
    {
        internal static void Invoke(GridView view, FocusedRowChangedEventHandler handler) => view.FocusedRowChanged += handler;
    }

    internal static class RowUpdatedSubscriber
    {
        internal static void Invoke(ColumnView view, RowObjectEventHandler handler) => view.RowUpdated += handler;
    }

    internal static class RowCellStyleSubscriber
    {
        internal static void Invoke(GridView view, RowCellStyleEventHandler handler) => view.RowCellStyle += handler;
    }

    internal static class SingletonHolder823
    {
        internal static Size Create() => new Size(640, 420);
    }

    internal static class Holder0434
    {
        internal static void Create(Form form, Size minimumSize) => form.MinimumSize = minimumSize;
    }

    internal static class InitNewRowSubscriber
    {
        internal static void Invoke(ColumnView view, InitNewRowEventHandler handler) => view.InitNewRow += handler;
    }

    internal static class RowDeletedSubscriber
    {
        internal static void Invoke(ColumnView view, DevExpress.Data.RowDeletedEventHandler handler) => view.RowDeleted += handler;
    }

    internal static class CustomRowCellEditSubscriber
    {
        internal static void Invoke(GridView view, CustomRowCellEditEventHandler handler) => view.CustomRowCellEdit += handler;
    }

    internal static class RowObjectReader
    {
        internal static int Invoke(GridView view) => view.RowCount;
    }

    internal static class EnumHelper
    {
        internal static object[] GetItems<T>() => Enum.GetValues(typeof(T)).Cast<object>().ToArray();
    }
}
