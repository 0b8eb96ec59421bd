// The obfuscator's helpers of the selection filters: each stands for one call, constructor or property access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using alleBex.Core.Revit.SelectionFilter;
using alleBex.Core.Revit.UI;

namespace alleBex
{
    internal static class ElementSetNameFormatter
    {
        internal static string Get(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Create(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Invoke(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Format(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Combine(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Call(string first, string second, string third) => string.Concat(first, second, third);
    }

    internal static class PaneTitleTemplate
    {
        internal static string Get() => string.Empty;
    }

    internal static class PaneNameSource
    {
        internal static string Get() => nameof(SelectionFilterPane);
    }

    internal static class SingletonHolder514
    {
        internal static string Get() => string.Empty;
    }

    internal static class Planner
    {
        internal static DockablePaneId Get() => new DockablePaneId(new Guid("5f0d6d3e-2c4b-4e8a-9b1f-7a3c2e9d4b61"));
    }

    internal static class StaticHolder101
    {
        internal static string Get(string first, string second, string third) => Path.Combine(first, second, third);
    }

    internal static class SingletonHolder844
    {
        internal static bool Get(string path) => File.Exists(path);
        internal static bool Check(string path) => File.Exists(path);
    }

    internal static class StaticHolder66
    {
        internal static string Get() => SelectionFilterRememberedData.UserStoragePath;
    }

    internal static class DefaultHolder15
    {
        internal static string Get() => new CommandContext().UserFolder;
        internal static string Invoke() => new CommandContext().UserFolder;
    }

    internal static class FileRelocator
    {
        internal static void Get(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Move(source, target);
        }
    }

    internal static class SingletonHolder394
    {
        internal static string Get() => "*" + SelectionFilterApplication.FilterFileExtension + "|*" + SelectionFilterApplication.FilterFileExtension;
    }

    internal static class SingletonHolder0812
    {
        internal static string Get() => SingletonHolder394.Get();
    }

    internal static class Sentinel069
    {
        internal static DialogResult Apply(XtraFileDialogBase dialog) => dialog.ShowDialog();
    }

    internal static class InstanceHolder0615
    {
        internal static string Apply(XtraFileDialogBase dialog) => dialog.FileName;
    }

    internal static class CollectionHelper
    {
        internal static IEnumerable<T> ForEach<T>(IEnumerable<T> source, Action<T> action) => source.Select(item => { action(item); return item; }).ToList();
        internal static IEnumerable<T> Each<T>(IEnumerable<T> source, Action<T> action) => ForEach(source, action);
        internal static IEnumerable<T> Flatten<T>(T root, Func<T, IEnumerable<T>> children) => new[] { root }.Concat(children(root).SelectMany(child => Flatten(child, children)));
        internal static string Join(IEnumerable<string> parts, string separator) => string.Join(separator, parts);
        internal static bool None<T>(IEnumerable<T> source) => !source.Any();
        internal static bool None<T>(IEnumerable<T> source, Func<T, bool> match) => !source.Any(match);
        internal static HashSet<T> ToHashSet<T>(IEnumerable<T> source) => ViewSheetCaster.ToHashSet(source);
        internal static IEnumerable<T> Filter<T>(IEnumerable<T> source, T[] excluded, int comparison) => source.Where(item => !excluded.Any(x => string.Equals(Convert.ToString(item), Convert.ToString(x), (StringComparison)comparison)));
    }

    internal static class FilterPropertySetter
    {
        internal static void Apply(SelectionFilter filter, bool isNetworkFilter) => filter.IsNetworkFilter = isNetworkFilter;
    }

    internal static class InstanceHolder10713
    {
        internal static SelectionFilter Get() => new SelectionFilter();
    }

    internal static class Holder067
    {
        internal static bool Get(SelectionFilter filter) => filter.IsNetworkFilter;
    }

    internal static class BuiltInCategoryArrayFactory
    {
        internal static BuiltInCategory[] CreateCategoryArray(int length) => new BuiltInCategory[length];
    }

    internal static class InstanceHolder12710
    {
        internal static HotKeySettings Invoke(Document document) => DocumentUserSettings.Of(document).HotKeySettings;
    }

    internal static class Sentinel109
    {
        internal static void Invoke(RepositoryItemCheckEdit properties, bool value) => properties.AutoWidth = value;
    }

    internal static class SingletonHolder0842
    {
        internal static void Invoke(RepositoryItemCheckEdit properties, bool value) => properties.AllowFocused = value;
    }

    internal static class ActionHolder
    {
        internal static UIDocument Action => ActiveDocumentProvider.Application?.ActiveUIDocument;
    }

    internal static class PredicateCombiner
    {
        internal static Predicate<T> Combine<T>(Predicate<T> first, Predicate<T> second) => item => (first == null || first(item)) && (second == null || second(item));
    }

    internal static class DefaultCategoryPredicate
    {
        internal static Predicate<Category> Get() => category => !string.IsNullOrEmpty(category.Name);
    }

    internal static class Holder1083
    {
        internal static string Get() => nameof(SelectionFilter.Group);
    }

    internal static class Cove
    {
        internal static string Get() => nameof(SelectionFilter.SubGroup);
    }

    internal static class TreeViewOptions
    {
        internal static TreeListOptionsView Get(TreeList treeList) => treeList.OptionsView;
    }

    internal static class InstanceHolder368
    {
        internal static TreeListOptionsBehavior Get(TreeList treeList) => treeList.OptionsBehavior;
    }

    internal static class ViewFlagA
    {
        internal static void Set(TreeListOptionsView options, bool value) => options.ShowIndicator = value;
    }

    internal static class Brook
    {
        internal static void Set(TreeListOptionsView options, bool value) => options.ShowColumns = value;
    }

    internal static class InstanceHolder1103
    {
        internal static void Set(TreeListOptionsView options, bool value) => options.ShowHorzLines = value;
    }

    internal static class BehaviorFlagA
    {
        internal static void Set(TreeListOptionsBehavior options, bool value) => options.Editable = value;
    }

    internal static class BehaviorFlagB
    {
        internal static void Set(TreeListOptionsBehavior options, bool value) => options.ImmediateEditor = value;
    }

    internal static class TreeListSetup
    {
        internal static void Apply(TreeList treeList) => treeList.BestFitColumns();
    }

    internal static class FormFlag
    {
        internal static void Set(Form form, bool value) => form.ShowInTaskbar = value;
    }

    internal static class Anchor057
    {
        internal static void Set(Form form, bool value) => form.MaximizeBox = value;
    }

    internal static class Holder1064
    {
        internal static void Add(CheckEdit checkEdit, EventHandler handler) => checkEdit.CheckedChanged += handler;
    }

    internal static class SplitterBar
    {
        internal static void Set(RepositoryItemLookUpEdit editor, object source) => editor.DataSource = LookupTable.From((IDictionary)source);
    }

    internal static class CategorySource
    {
        internal static Dictionary<string, string> Get() =>
            new FilteredElementCollector(ActiveDocumentProvider.Invoke()).Where(e => e.Category != null).Select(e => e.Category.Name).Distinct().OrderBy(n => n).ToDictionary(n => n);
    }

    internal static class ShoalHolder
    {
        internal static int Get(ICollection source) => source.Count;
    }

    internal static class InstanceHolder473
    {
        internal static void Set(RepositoryItemLookUpEdit editor, int rows) => editor.DropDownRows = rows;
    }

    internal static class EditorMemberA
    {
        internal static void Set(RepositoryItemLookUpEdit editor, string member) => editor.DisplayMember = member;
    }

    internal static class EditorMemberB
    {
        internal static void Set(RepositoryItemLookUpEdit editor, string member) => editor.ValueMember = member;
    }

    internal static class EditorFlag
    {
        internal static void Set(RepositoryItemLookUpEdit editor, bool value) => editor.ShowHeader = value;
    }

    internal static class InstanceHolder299
    {
        internal static IEnumerable<SelectionFilterOperand> Get() => Enum.GetValues(typeof(SelectionFilterOperand)).Cast<SelectionFilterOperand>();
    }

    internal static class SingletonHolder225
    {
        internal static void Add(TreeList treeList, GetCustomNodeCellEditEventHandler handler) => treeList.CustomNodeCellEdit += handler;
    }

    internal static class ZephyrNode
    {
        internal static void Add(TreeList treeList, EventHandler handler) => treeList.SelectionChanged += handler;
    }

    internal static class InstanceHolder1059
    {
        internal static void Add(TreeList treeList, MouseEventHandler handler) => treeList.MouseDown += handler;
    }

    internal static class SingletonHolder1084
    {
        internal static IEnumerable<SelectionFilterAction> Get() => Enum.GetValues(typeof(SelectionFilterAction)).Cast<SelectionFilterAction>().Where(a => a != SelectionFilterAction.None);
    }

    internal static class SelfHolder0982
    {
        internal static Document Get(Form form) => ActiveDocumentProvider.Invoke();
    }

    internal static class Holder0962
    {
        internal static bool Get(Document document) => document == null;
    }

    internal static class FormState
    {
        internal static bool Get(Form form) => ((SelectionFilterForm2)form).LoadedFilter.IsNetworkFilter;
    }

    internal static class SingletonHolder130
    {
        internal static string Invoke(string format, object argument) => string.Format(format, argument);
        internal static string Get(string format, object argument) => string.Format(format, argument);
    }

    internal static class BarItemImages
    {
        internal static BarItemImageOptions Get(BarItem item) => item.ImageOptions;
    }

    internal static class Holder0563
    {
        internal static void Set(BarItemImageOptions options, Image image) => options.Image = image;
        internal static void Invoke(BarItemImageOptions options, Image image) => options.Image = image;
    }

    internal static class LabelHolder
    {
        internal static string Label => nameof(SelectionFilter.Name);
    }

    internal static class ImageFactory
    {
        internal static Image CreateImage(Stream stream) => stream == null ? null : Image.FromStream(stream);
        internal static Image Get(Stream stream) => CreateImage(stream);
    }
}
