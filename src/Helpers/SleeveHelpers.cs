// The obfuscator's helpers of the sleeves: each stands for one call, constructor or property access.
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
    internal static class SleevesPanel
    {
        internal static string GetName() => nameof(PlaceSleevesCommand);
    }

    internal static class Velvet
    {
        internal static string AllebexSleeves() => nameof(SleeveConfigurationCommand);
    }

    internal static class DialogResultValues
    {
        internal static UIDocument Current => DialogResultProvider.ActiveUiDocument;
    }

    internal static class Holder102
    {
        internal static SleevePlacer Get() => SleevePlacer.Instance;
        internal static SleevePlacer ecbcfeac134f8c2a5d307ebd71686654fc0() => SleevePlacer.Instance;
    }

    internal static class InstanceHolder0918
    {
        internal static Dictionary<Document, (RevitLinkInstance, Document)[]> ec572926f8685387fe5338aa574159d7270(SleevePlacer placer) => placer.LinkedDocuments;
    }

    internal static class RevitLinkInstanceHolder
    {
        /// <summary>No link: the host is in the document itself.</summary>
        internal static RevitLinkInstance RevitLink => null;
    }

    internal static class ReferenceFilterBinder
    {
        internal static void Bind(ElementPredicateFilter filter, Func<Reference, XYZ, bool> callback) => FilterCallbackBinder.Invoke(filter, callback);
    }

    internal static class InstanceHolder667
    {
        /// <summary>Whether some linked models of the document are not loaded, so that the hosts in them are missed.</summary>
        internal static bool Invoke(SleevesConfigurationData configuration, Document document) => ElementQueries.GetLinkedDocuments(document).Any(link => link.Value == null);
    }

    internal static class WallAs
    {
        internal static Wall AsWall(Element element) => element as Wall;
    }

    internal static class WallFoundationCasts
    {
        internal static WallFoundation TryCast(Element element) => element as WallFoundation;
    }

    internal static class FloorCaster
    {
        internal static Floor TryCastToFloor(Element element) => element as Floor;
    }

    internal static class FaceWallCast
    {
        internal static FaceWall AsFaceWall(Element element) => element as FaceWall;
    }

    internal static class WallTypeCaster
    {
        internal static WallType CastToWallType(Element element) => element as WallType;
    }

    internal static class StaticInstanceHolder98
    {
        internal static object Invoke(SleevePlacementGridBuilder form) => form.SleeveDefinitions;
    }

    internal static class Holder0064
    {
        internal static Dictionary<string, string[]> Invoke(SleevePlacementGridBuilder form) => form.SleeveFamilyLookup;
    }

    internal static class Thistle
    {
        internal static Dictionary<string, string[]> Invoke(SleevePlacementGridBuilder form) => form.BoxOutFamilyLookup;
    }

    internal static class SingletonHolder605
    {
        internal static IEnumerable<string> Invoke(Dictionary<string, string[]> lookup) => lookup.Keys;
    }

    internal static class EnumValues
    {
        internal static IEnumerable Get<T>() => Enum.GetValues(typeof(T));
    }

    internal static class InputStore
    {
        internal static Document Invoke() => DialogResultProvider.ActiveDocument;
    }

    internal static class StyleItems
    {
        /// <summary>The names of the document's fill patterns.</summary>
        internal static IEnumerable Invoke(Document document) => new FilteredElementCollector(document).OfClass(typeof(FillPatternElement)).Select(e => e.Name).ToList();
    }

    internal static class IncrementByRepository
    {
        /// <summary>A list of the ways a width increment is given.</summary>
        internal static RepositoryItem Create()
        {
            var editor = new RepositoryItemComboBox { TextEditStyle = TextEditStyles.DisableTextEditor };
            editor.Items.AddRange(Enum.GetValues(typeof(IncrementByOption)).Cast<object>().ToArray());
            return editor;
        }
    }

    internal static class DefaultProvider
    {
        internal static StorageKey? Get() => StorageKey.Length;
    }

    internal static class Holder074
    {
        internal static IEnumerable<GridColumn> Invoke(GridView view) => Anchor112.Invoke(view);
    }

    internal static class ListBoxOptionSetter
    {
        internal static void Invoke(CheckedListBoxControl list, bool checkOnClick) => list.CheckOnClick = checkOnClick;
    }

    internal static class CheckedItemsAccessor
    {
        internal static System.Windows.Forms.CheckedListBox.ObjectCollection Invoke(CheckedListBoxControl list) => list.Items;
    }

    internal static class ItemRangeAdder
    {
        internal static void Invoke(System.Windows.Forms.CheckedListBox.ObjectCollection items, string[] names) => items.AddRange(names);
    }

    internal static class ConstantGroup002
    {
        internal static List<EditorButton> Invoke(RepositoryItemComboBox editor) => editor.Buttons;
    }

    internal static class ItemAccessor
    {
        internal static EditorButton Invoke(List<EditorButton> buttons, int index) => buttons[index];
    }

    internal static class InstanceHolder0314
    {
        internal static void Invoke(EditorButton button, bool visible) => button.Visible = visible;
    }

    internal static class InstanceHolder0117
    {
        internal static void Invoke(CheckEdit check, bool value) => check.Checked = value;
    }
}
