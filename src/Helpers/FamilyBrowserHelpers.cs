// The obfuscator's helpers of the family browser: each stands for one call, constructor or property access.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.FamilyBrowser;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;

namespace alleBex
{
    internal static class GorseHolder
    {
        internal static FamilyContentItem[] Get() => DashboardForm.ContentItems;
        internal static FamilyContentItem[] GetItems() => DashboardForm.ContentItems;
    }

    internal static class ContentRegistry
    {
        internal static void Get(FamilyContentItem[] items) => DashboardForm.ContentItems = items;
    }

    internal static class ItemListWrapper
    {
        internal static FamilyContentItem[] Invoke(List<FamilyContentItem> items) => items.ToArray();
    }

    internal static class Yew
    {
        internal static int Invoke(List<FamilyContentItem> items, System.Predicate<FamilyContentItem> match) => items.RemoveAll(match);
    }

    internal static class StaticInstanceHolder94
    {
        internal static FamilyBrowserRememberedData GetRememberedData(DocumentContext document) => Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);
    }

    internal static class ContentItemCheck
    {
        internal static bool IsLoadable(FamilyContentItem item) => item.IsFavorite;
    }

    internal static class RememberedNamesWriter
    {
        internal static void Write(FamilyBrowserRememberedData data, string[] names) => data.FavoriteNames = names;
    }

    internal static class RememberedHotKeysWriter
    {
        internal static void Write(FamilyBrowserRememberedData data, HotKeyBinding[] hotKeys) => data.HotKeyBindings = hotKeys;
    }

    internal static class HotKeyReader
    {
        internal static string GetHotKey(FamilyContentItem item) => item.Hotkey;
    }

    internal static class InstanceHolder964
    {
        internal static HotKeyBinding Create() => new HotKeyBinding();
    }

    internal static class HotKeyBindingNameSetter
    {
        internal static void SetName(HotKeyBinding binding, string name) => binding.CompanyName = name;
    }

    internal static class InstanceHolder045
    {
        internal static void SetKeys(HotKeyBinding binding, string keys) => binding.HotKeyList = keys;
    }

    internal static class RequestDocumentReader
    {
        internal static Document GetDocument(FamilyLinkageData request) => request.Target.Document;
    }

    internal static class SingletonHolder843
    {
        internal static FamilyContentItem GetItem(FamilyLinkageData request) => request.Item;
    }

    internal static class Harbor
    {
        internal static UIDocument GetTarget(FamilyLinkageData request) => request.Target;
    }

    internal static class Holder23
    {
        /// <summary>Lets the user place <paramref name="symbol"/> in <paramref name="target"/> until Esc.</summary>
        internal static void Place(UIDocument target, FamilySymbol symbol)
        {
            try
            {
                target.PromptForFamilyInstancePlacement(symbol, new PromptForFamilyInstancePlacementOptions());
            }
            catch (OperationCanceledException)
            {
            }
        }
    }

    internal static class InstanceHolder208
    {
        internal static string GetLibraryPath(FamilyContentItem item) => item.Path;
    }

    internal static class NookHolder
    {
        internal static string GetValue(FamilyContentItem item) => Path.ChangeExtension(item.Path, ".skp");
    }

    internal static class Holder0994
    {
        internal static string GetFamilyName(FamilyContentItem item) => item.Family;
    }

    internal static class TypeNameReader
    {
        internal static string GetTypeName(FamilyContentItem item) => item.TypeDisplay;
    }

    internal static class SelfInstanceHolder65
    {
        internal static ISet<ElementId> GetSymbolIds(Family family) => family.GetFamilySymbolIds();
        internal static ISet<ElementId> Invoke(Family family) => family.GetFamilySymbolIds();
    }

    internal static class AnchorCase
    {
        internal static Element GetElement(Document document, ElementId id) => document.GetElement(id);
        internal static Element Invoke(Document document, ElementId id) => document.GetElement(id);
    }

    internal static class FamilySymbolCaster
    {
        internal static FamilySymbol CastToFamilySymbol(Element element) => element as FamilySymbol;
    }

    internal static class InstanceHolder09
    {
        internal static string GetName(Element element) => element.Name;
        internal static string Invoke(Element element) => element?.Name;
        internal static string Apply(Element element) => element?.Name;
    }

    internal static class StringArrayFactories
    {
        internal static string[] CreateArray(int length) => new string[length];
    }

    internal static class TextJoiner
    {
        internal static string Join(string[] parts) => string.Concat(parts);
    }

    internal static class LibraryFolderHandler
    {
        internal static void Handle(string path) => Process.Start(Directory.Exists(path) ? path : Path.GetDirectoryName(path));
    }

    internal static class StatusTarget
    {
        internal static DashboardForm GetCurrent() => Application.OpenForms.OfType<DashboardForm>().FirstOrDefault();
    }

    internal static class InstanceHolder1175
    {
        internal static string Create(string text) => text;
    }

    internal static class StatusReporter
    {
        internal static void Report(DashboardForm form, string message) => form?.ShowStatus(message);
    }

    internal static class Holder0642
    {
        internal static TileViewOptionsTiles Invoke(TileView view) => view.OptionsTiles;
    }

    internal static class InstanceHolder0174
    {
        internal static void Invoke(TileViewOptionsTiles options, TileViewLayoutMode mode) => options.LayoutMode = mode;
    }

    internal static class InstanceHolder514
    {
        internal static void Invoke(TileViewOptionsTiles options, Orientation orientation) => options.Orientation = orientation;
    }

    internal static class SingletonHolder72
    {
        internal static void Invoke(GridControl grid, object dataSource) => grid.DataSource = dataSource;
    }

    internal static class TileColumnSetAccessor
    {
        internal static TileViewColumns Invoke(TileView view) => view.ColumnSet;
    }

    internal static class InstanceHolder403
    {
        internal static void Invoke(TileViewColumns columns, TileViewColumn column) => columns.GroupColumn = column;
    }

    internal static class InstanceHolder0219
    {
        internal static void Invoke(GridColumn column) => column.Visible = false;
    }

    internal static class Anchor112
    {
        internal static IEnumerable<GridColumn> Invoke(GridView view) => view.Columns;
    }

    internal static class TileOptionsAccessor
    {
        internal static TileViewOptionsTiles Invoke(TileView view) => view.OptionsTiles;
    }

    internal static class TileOptionSetter
    {
        internal static void Invoke(TileViewOptionsTiles options, bool value) => options.ShowGroupText = value;
    }

    internal static class StaticHolder72
    {
        internal static void Invoke(TileView view) => view.RefreshData();
    }

    internal static class MouseDownSubscriber
    {
        internal static void Invoke(BaseView view, MouseEventHandler handler) => view.MouseDown += handler;
    }

    internal static class CellValueEvents
    {
        internal static void Invoke(GridView view, CellValueChangedEventHandler handler) => view.CellValueChanged += handler;
    }

    internal static class ToolTipSubscriber
    {
        internal static void Invoke(ToolTipController controller, ToolTipControllerGetActiveObjectInfoEventHandler handler) => controller.GetActiveObjectInfo += handler;
    }

    internal static class ClickSubscriber
    {
        internal static void Invoke(SimpleButton button, System.EventHandler handler) => button.Click += handler;
    }

    internal static class CheckButtonArrayLengthReader
    {
        internal static int GetLength(CheckButton[] buttons) => buttons.Length;
    }

    internal static class ProtectedSelfHolder4
    {
        internal static void Invoke(CheckButton button, System.EventHandler handler) => button.Click += handler;
    }
}
