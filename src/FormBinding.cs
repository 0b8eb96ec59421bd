using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace alleBex
{
    /// <summary>A form's rules, which its OK must pass, and its status message.</summary>
    internal class FormBinding
    {
        private readonly Form form;

        /// <summary>The form's grid of <typeparamref name="T"/> records in <paramref name="view"/>, which the form shows under <paramref name="label"/>.</summary>
        internal IGridBinding<T> ToControl<T>(GridView view, string label) => new GridBinding<T>(view, label);
        private readonly List<KeyValuePair<Func<bool>, Func<string>>> rules = new List<KeyValuePair<Func<bool>, Func<string>>>();

        internal FormBinding(Form form) { this.form = form; }

        /// <summary>Shows <paramref name="message"/>'s text at the foot of the form, as it changes.</summary>
        internal void SetMessage(Func<string> message)
        {
            var label = new Label { Dock = DockStyle.Bottom, AutoEllipsis = true };
            form.Controls.Add(label);
            EventHandler update = (sender, e) => label.Text = message();
            Application.Idle += update;
            form.Disposed += (sender, e) => Application.Idle -= update;
        }

        /// <summary>Adds a rule; <paramref name="message"/> tells the user when it fails.</summary>
        internal FormBinding AddRule(Func<bool> rule, string message)
        {
            rules.Add(new KeyValuePair<Func<bool>, Func<string>>(rule, () => message));
            return this;
        }

        /// <summary>As <see cref="AddRule"/>: the rule of a page, which <paramref name="message"/> names.</summary>
        internal VisibilityBinding Bind(Func<bool> rule, string message)
        {
            AddRule(rule, message);
            return new VisibilityBinding();
        }

        /// <summary>Adds the rule that <paramref name="control"/> is filled in; <paramref name="label"/> names it.</summary>
        internal RequiredRule Require<T>(T control, string label) where T : Control
        {
            var required = new RequiredRule(label);
            rules.Add(new KeyValuePair<Func<bool>, Func<string>>(() => !string.IsNullOrWhiteSpace(control.Text), () => required.Message));
            return required;
        }

        /// <summary>Whether every rule passes; tells the user of the first that fails.</summary>
        internal bool Validate()
        {
            foreach (KeyValuePair<Func<bool>, Func<string>> rule in rules.Where(r => !r.Key()))
            {
                MessageBoxPresenter.ShowWarning(rule.Value(), form.Text);
                return false;
            }
            return true;
        }
    }

    /// <summary>The rule that a field is filled in.</summary>
    /// <summary>A rule that a form's page is bound to.</summary>
    internal class VisibilityBinding
    {
    }

    internal class RequiredRule
    {
        private readonly string label;
        private string caption;

        internal RequiredRule(string label) { this.label = label; }

        internal string Message => caption + ": " + label + " is required.";

        /// <summary>Names the part of the form that the field is in.</summary>
        internal RequiredRule WithCaption(string caption)
        {
            this.caption = caption;
            return this;
        }
    }

    /// <summary>The rules of each form.</summary>
    internal static class BindingExtensions
    {
        private static readonly ConditionalWeakTable<Form, FormBinding> Bindings = new ConditionalWeakTable<Form, FormBinding>();

        /// <summary>The rules of <paramref name="form"/>, made on first use.</summary>
        internal static FormBinding GetBinding(this Form form) => Bindings.GetValue(form, f => new FormBinding(f));
    }

    /// <summary>Binds a grid view's columns to the members of its records.</summary>
    internal static class GridViewExtensions
    {
        /// <summary>
        /// Starts binding <paramref name="view"/>'s columns to <typeparamref name="T"/>: shows
        /// <paramref name="records"/> when given, and with <paramref name="replaceColumns"/> drops the columns first.
        /// </summary>
        internal static ColumnQuery<T> ToColumnQuery<T>(this GridView view, IEnumerable<T> records, bool replaceColumns)
        {
            if (records != null)
            {
                view.GridControl.DataSource = records.ToList();
            }
            if (replaceColumns)
            {
                view.Columns.Clear();
            }
            return new ColumnQuery<T>(view);
        }

        /// <summary>The records of the view's selected rows.</summary>
        internal static IEnumerable<T> GetSelectedItems<T>(this GridView view) => view.GetSelectedRows().Select(view.GetRow).OfType<T>();
    }

    /// <summary>The columns of a grid view, bound one by one.</summary>
    internal class ColumnQuery<T>
    {
        private readonly GridView view;

        internal ColumnQuery(GridView view) { this.view = view; }

        /// <summary>Binds <paramref name="column"/> to the member that <paramref name="member"/> reads, with what the user may do with it.</summary>
        internal ColumnQuery<T> Column(GridColumn column, Expression<Func<T, object>> member, string caption, bool allowEdit, bool allowSort, bool allowGroup, bool fixedWidth, RepositoryItem columnEdit, string displayFormat, string toolTip)
        {
            column.FieldName = ResourceLoader.NameOf(default(T), member);
            column.Caption = caption ?? column.Caption;
            column.OptionsColumn.AllowEdit = allowEdit;
            column.OptionsColumn.AllowSort = allowSort;
            column.OptionsColumn.AllowGroup = allowGroup;
            column.OptionsColumn.FixedWidth = fixedWidth;
            column.ColumnEdit = columnEdit;
            column.DisplayFormat = displayFormat;
            column.ToolTip = toolTip;
            if (!view.Columns.Contains(column))
            {
                view.Columns.Add(column);
            }
            view.RefreshData();
            return this;
        }
    }

    /// <summary>A form's grid of records.</summary>
    internal interface IGridBinding<T>
    {
        GridView View { get; }
    }

    /// <summary>A form's grid of <typeparamref name="T"/> records, and the label that the form shows it under.</summary>
    internal sealed class GridBinding<T> : IGridBinding<T>
    {
        internal GridBinding(GridView view, string label)
        {
            View = view;
            Label = label;
        }

        public GridView View { get; }

        internal string Label { get; }
    }
}
