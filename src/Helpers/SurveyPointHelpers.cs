// The obfuscator's helpers of the survey-point grid: each stands for one call, constructor or property access.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Points;

namespace alleBex
{
    internal static class FormValueAccessor
    {
        internal static object Create(ElementGridForm form) => form.Settings.Points;
    }

    internal static class Tokenizer
    {
        internal static GridOptionsView Invoke(GridView view) => view.OptionsView;
    }

    internal static class ViewOptionSetter
    {
        internal static void Invoke(GridOptionsView options, bool value) => options.ShowGroupPanel = value;
    }

    internal static class NavigatorAccessor
    {
        internal static GridControlNavigator Invoke(GridControl grid) => grid.EmbeddedNavigator;
    }

    internal static class NavigatorClickHook
    {
        internal static void Invoke(ControlNavigator navigator, NavigatorButtonClickEventHandler handler) => navigator.ButtonClick += handler;
    }

    internal static class InitNewRowHook
    {
        internal static void Invoke(ColumnView view, InitNewRowEventHandler handler) => view.InitNewRow += handler;
    }

    internal static class CancelEventHook
    {
        internal static void Invoke(ColumnView view, CancelEventHandler handler) => view.ShowingEditor += handler;
    }

    internal static class SingletonHolder633
    {
        internal static void Invoke(ColumnView view, ValidateRowEventHandler handler) => view.ValidateRow += handler;
    }

    internal static class Holder026
    {
        internal static void Invoke(ColumnView view, CustomColumnDisplayTextEventHandler handler) => view.CustomColumnDisplayText += handler;
    }

    internal static class RowObjectEventHook
    {
        internal static void Invoke(ColumnView view, RowObjectEventHandler handler) => view.RowUpdated += handler;
    }

    internal static class LookUpMemberSetter
    {
        internal static void Invoke(RepositoryItemLookUpEdit edit, string member) => edit.DisplayMember = member;
    }

    internal static class LookUpKeySetter
    {
        internal static void Invoke(RepositoryItemLookUpEdit edit, string member) => edit.ValueMember = member;
    }

    internal static class LookUpColumnsAccessor
    {
        internal static LookUpColumnInfoCollection Invoke(RepositoryItemLookUpEdit edit) => edit.Columns;
    }

    internal static class LookUpColumnAdder
    {
        internal static void Invoke(LookUpColumnInfoCollection columns, LookUpColumnInfo column) => columns.Add(column);
    }

    internal static class LookUpColumnFactory
    {
        internal static LookUpColumnInfo Create(string fieldName) => new LookUpColumnInfo(fieldName);
    }

    internal static class LookUpMemberAccessor
    {
        internal static string Invoke(RepositoryItemLookUpEdit edit) => edit.DisplayMember;
    }

    internal static class LookUpFlagSetter
    {
        internal static void Invoke(RepositoryItemLookUpEdit edit, bool value) => edit.ShowHeader = value;
    }

    internal static class EditValueSetter
    {
        internal static void Invoke(BarEditItem item, object value) => item.EditValue = value;
    }

    internal static class EditValueChangedHook
    {
        internal static void Invoke(BarEditItem item, EventHandler handler) => item.EditValueChanged += handler;
    }

    internal static class SingletonHolder504
    {
        internal static PointGridSettings Create(ElementGridForm form) => form.Settings;
    }

    internal static class InstanceHolder1244
    {
        internal static OriginPoint Invoke(PointCoordinateSystemData settings) => settings.OriginPoint;
    }

    internal static class CheckStateAccessor
    {
        internal static bool Invoke(PointCoordinateSystemData settings) => settings.UseTrueNorth;
    }

    internal static class Holder0124
    {
        internal static void Invoke(BarCheckItem item, bool value) => item.Checked = value;
    }

    internal static class SingletonHolder194
    {
        internal static void Invoke(BarCheckItem item, ItemClickEventHandler handler) => item.CheckedChanged += handler;
    }

    internal static class StringItemsHolder
    {
        internal static string[] StringItems => new[] { ElementGridForm.NumberParameter };
    }

    internal static class ElementHolder
    {
        internal static Element Element => null;
    }

    internal static class ClassNameSource
    {
        internal static string Get() => typeof(DefaultAvailability).FullName;
    }

    internal static class TransformHolder
    {
        internal static Transform Transform => Transform.Identity;
    }

    /// <summary>Runs work once the message loop is idle again, after what is under way now (a form's Load) has ended.</summary>
    internal static class DeferredActions
    {
        internal static void Schedule(Action action)
        {
            var timer = new Timer { Interval = 1 };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                action();
            };
            timer.Start();
        }
    }
}
