// The obfuscator's helpers of the spool sheet panel and its views: each stands for one call, constructor or property access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using alleBex.Core.Revit.Settings;
using alleBex.Core.Revit.UI;

namespace alleBex
{
    internal static class Holder092
    {
        internal static string Invoke(Control control) => control.Text;
        internal static string Resolve(XtraTabPage page) => page.Text;
    }

    internal static class Holder101
    {
        internal static string Invoke(BarItem item) => item.Caption;
    }

    internal static class InstanceHolder0454
    {
        internal static string Invoke(GridColumn column) => column.Caption;
    }

    internal static class SingletonHolder984
    {
        internal static BarItem Invoke(ItemClickEventArgs e) => e.Item;
    }

    internal static class InstanceHolder563
    {
        internal static void Invoke(BarItem item, ItemClickEventHandler handler) => item.ItemClick += handler;
    }

    internal static class ImageOptionsAccessor
    {
        internal static BarItemImageOptions Invoke(BarItem item) => item.ImageOptions;
    }

    internal static class Holder0243
    {
        internal static void Invoke(XtraTabControl tabControl, TabPageChangedEventHandler handler) => tabControl.SelectedPageChanged += handler;
    }

    internal static class TextEditStyleSetter
    {
        internal static void Invoke(RepositoryItemComboBox properties, TextEditStyles style) => properties.TextEditStyle = style;
        internal static void Invoke(RepositoryItemLookUpEdit properties, TextEditStyles style) => properties.TextEditStyle = style;
    }

    internal static class ComboItemsClearer
    {
        internal static void Invoke(ComboBoxItemCollection items) => items.Clear();
        internal static void Invoke(LookUpColumnInfoCollection columns) => columns.Clear();
    }

    internal static class DataSourceBinder
    {
        internal static void Invoke(BindingSource source, object data) => source.DataSource = data;
    }

    internal static class Labeler
    {
        internal static void Invoke(GridControl grid) => grid.RefreshDataSource();
    }

    internal static class SingletonHolder213
    {
        internal static void Invoke(GridView view) => view.RefreshData();
    }

    internal static class ConstantGroup025
    {
        internal static void Invoke(GridView view) => view.RefreshData();
    }

    internal static class StaticInstanceHolder16
    {
        internal static GridOptionsClipboard Invoke(GridView view) => view.OptionsClipboard;
    }

    internal static class FilterOptionSetter
    {
        internal static void Invoke(GridOptionsClipboard options, DefaultBoolean value) => options.AllowCopy = value;
    }

    internal static class InstanceHolder0864
    {
        internal static void Invoke(GridOptionsClipboard options, DefaultBoolean value) => options.CopyColumnHeaders = value;
    }

    internal static class QuillHolder
    {
        internal static GridOptionsView Invoke(ColumnView view) => ((GridView)view).OptionsView;
    }

    internal static class Holder43
    {
        internal static GridOptionsView Invoke(ColumnView view) => ((GridView)view).OptionsView;
    }

    internal static class InstanceHolder1248
    {
        internal static void Invoke(GridOptionsView options, bool showGroupPanel) => options.ShowGroupPanel = showGroupPanel;
    }

    internal static class RowCellValueReader
    {
        internal static object Invoke(GridView view, int rowHandle, GridColumn column) => view.GetRowCellValue(rowHandle, column);
    }

    internal static class StaticHolder692
    {
        internal static int Invoke(CellValueChangedEventArgs e) => e.RowHandle;
    }

    internal static class DialogResultReader
    {
        internal static DialogResult Get(Form form) => form.DialogResult;
    }

    internal static class InstanceHolder32
    {
        internal static void Invoke(FormClosingEventArgs e, bool cancel) => e.Cancel = cancel;
    }

    internal static class DialogResultSource
    {
        internal static Func<DialogResult> Get() => SpoolCommandBase.OpenSpoolConfiguration;
    }

    internal static class Holder11
    {
        internal static DialogResult Invoke(Func<DialogResult> show) => show();
    }

    internal static class SingletonHolder050
    {
        internal static Func<IItemSource2> Get() => SpoolGenerationCommand.GetSpoolingConfigData;
    }

    internal static class SingletonHolder50
    {
        internal static IItemSource2 Invoke(Func<IItemSource2> source) => source();
    }

    internal static class StringCast
    {
        internal static string ToStringValue(object value) => value as string ?? value?.ToString();
    }

    internal static class Holder0142
    {
        internal static IEnumerable<Element> Get(FilteredElementCollector collector, Type type) => collector.OfClass(type);
    }

    internal static class ViewSheetTypeHandle
    {
        internal static RuntimeTypeHandle GetTypeHandle() => typeof(ViewSheet).TypeHandle;
    }

    internal static class ListClearer
    {
        internal static void Invoke(BindingList<IPreFabPackage> list) => list.Clear();
    }

    internal static class Compiler2
    {
        internal static void Invoke(BindingList<IPreFabPackage> list, IPreFabPackage package) => list.Add(package);
    }

    internal static class AssemblyArrayLengthReader
    {
        internal static int GetLength(AssemblyInstance[] items) => items.Length;
    }

    internal static class Ecaec32ArrayLengthReader
    {
        internal static int GetLength(IPreFabPackage[] items) => items.Length;
    }

    internal static class ViewSheetArrayLengths
    {
        internal static int GetLength(ViewSheet[] items) => items.Length;
    }

    internal static class ViewSheetArrayFactory
    {
        internal static ViewSheet[] CreateArray(int length) => new ViewSheet[length];
    }

    internal static class GridColumnArrayFactory
    {
        internal static GridColumn[] CreateArray(int length) => new GridColumn[length];
    }

    internal static class HashSetFactory
    {
        internal static HashSet<ViewSheet> Get() => new HashSet<ViewSheet>();
    }

    internal static class InstanceHolder086
    {
        internal static HashSet<string> Get() => new HashSet<string>();
    }

    internal static class SingletonHolder1144
    {
        internal static IEnumerable<ViewSheet> Invoke(HashSet<ViewSheet> sheets) => sheets;
    }

    internal static class ExceptionMessageReader
    {
        internal static string Invoke(Exception exception) => exception.Message;
    }

    internal static class StringJoiner
    {
        internal static string Call(string[] parts) => string.Concat(parts);
    }

    internal static class ColumnValuesHolder
    {
        internal static ColumnValues ColumnValues => ColumnValues.DisplayText;
    }

    internal static class SheetOptionChecker
    {
        internal static bool Invoke(SheetGeneratorBase generator) => generator.GenerateSheets;
    }

    internal static class GridBinder
    {
        internal static void SetState(IStatusInfoProvider item, ChangeTrackerState state) => item.StatusInfo.Status = state;

        /// <summary>Keeps <paramref name="point"/>'s values as read from its element, to tell later edits.</summary>
        internal static void AddPlatingInfo(SurveyPoint point) => point.SavedRecord = point.Record;

        /// <summary>Shows <paramref name="items"/> in <paramref name="view"/>, in a list of their own that the grid's edits change.</summary>
        internal static void Bind<T>(GridView view, T[] items) => view.GridControl.DataSource = new List<T>(items);
    }

    internal static class SingletonHolder18
    {
        internal static DocumentUserSettings GetValue(DocumentContext document) => document.Settings;
    }

    internal static class DocumentFlagReader
    {
        internal static bool GetFlag(DocumentUserSettings settings) => settings.ViewCropping;
    }

    internal static class ViewSheetCache
    {
        internal static ViewSheet Sheet => null;
    }

    internal static class View3DHolder
    {
        internal static View3D View3D => null;
    }

    internal static class Holder1272
    {
        internal static void Invoke(View3D view) => view.Document.Regenerate();
    }

    internal static class SelfInstanceHolder18
    {
        internal static ViewSchedule Invoke(Document document, ElementId assemblyId, ElementId viewTemplateId, bool assignTemplate) =>
            AssemblyViewUtils.CreatePartList(document, assemblyId, viewTemplateId, assignTemplate);
    }

    internal static class SelfInstanceHolder35
    {
        internal static string Invoke(string text) => text.Trim();
    }

    internal static class LoadOptionsHolder
    {
        internal static IFamilyLoadOptions LoadOptions => new FamilyLoadOptions();
    }

    internal static class RangeSlider
    {
        internal static string Replace(string text, string find, string replacement) => string.IsNullOrEmpty(find) ? text : text.Replace(find, replacement ?? "");
    }

    internal static class LabelFormatter
    {
        internal static string GetPrefix() => "Rename ";
    }

    internal static class RenameItemText
    {
        internal static string GetText(RenameItem item) => item.OldName + " > " + item.NewName;
    }

    internal static class StaticHolder592
    {
        internal static string Invoke(SpoolSheetBase spool) => spool.SpoolName;
    }

    internal static class StaticHolder21
    {
        internal static string Invoke(SpoolSheetBase spool) => spool.TitleBlock;
    }

    internal static class InstanceHolder807
    {
        internal static string Invoke(SpoolSheetBase spool) => spool.TitleBlockOriginalValue;
    }

    internal static class ConstantGroup092
    {
        internal static bool Invoke(string value, string originalValue) => !string.Equals(value, originalValue);
        internal static bool HasChanged<T>(IEnumerable<T> saved, IEnumerable<T> current) => !saved.SequenceEqual(current);
    }

    internal static class ConstantGroup007
    {
        internal static AssemblyInstance Invoke(SpoolSheetBase spool) => spool.Spool;
    }

    internal static class StatusReader
    {
        internal static string Invoke(SpoolSheetBase spool) => spool.SpoolStatus;
    }

    internal static class Holder0304
    {
        internal static void Invoke(SpoolSheetBase spool, string status) => spool.SpoolStatus = status;
    }

    internal static class NameAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, string name) => spool.SpoolName = name;
    }

    internal static class PackageAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, string name) => spool.PreFabPackageName = name;
    }

    internal static class SheetAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, ViewSheet sheet) => spool.ViewSheet = sheet;
    }

    internal static class SheetReader
    {
        internal static ViewSheet Invoke(SpoolSheetBase spool) => spool.ViewSheet;
    }

    internal static class TitleBlockAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, string titleBlock) => spool.TitleBlock = titleBlock;
    }

    internal static class OriginalTitleBlockAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, string titleBlock) => spool.TitleBlockOriginalValue = titleBlock;
    }

    internal static class ConditionAccessor
    {
        internal static void Invoke(SpoolSheetBase spool, string condition) => spool.SpoolSheetCondition = condition;
    }

    internal static class TransformStack
    {
        internal static string Invoke() => SpoolSheetBase.StatusParameterName;
    }

    internal static class ParameterFilter
    {
        internal static bool Apply(ProjectParameterData parameter) => parameter.Visible;
    }

    internal static class Holder27
    {
        internal static string Apply(ProjectParameterData parameter) => parameter.Name;
    }

    internal static class StringPredicateHolder
    {
        internal static Func<string, string, bool> StringMatcher => (first, second) => string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
    }

    internal static class ProtectedSelfHolder108
    {
        internal static void Apply(HashSet<string> names, string name) => names.Add(name);
    }

    internal static class SelfInstanceHolder121
    {
        internal static string Apply(ViewSheet sheet) => sheet.SheetNumber;
    }

    internal static class StringProviderHolder
    {
        internal static Func<string> Provider => () => null;
    }
}

namespace alleBex
{
    /// <summary>The helpers that set a spool's own values, which only the spool may set.</summary>
    internal abstract partial class SpoolSheetBase
    {
        private static class InternalSelfHolder63
        {
            internal static void Invoke(SpoolSheetBase spool, AssemblyInstance assembly) => spool.Spool = assembly;
        }

        private static class IdAccessor
        {
            internal static void Invoke(SpoolSheetBase spool, ElementId id) => spool.SpoolId = id;
        }

        private static class Holder048
        {
            internal static void Invoke(SpoolSheetBase spool, ParameterStore store) => spool.ParameterCache = store;
        }

        private static class LevelAccessor
        {
            internal static void Invoke(SpoolSheetBase spool, string level) => spool.Level = level;
        }
    }
}
