/*
 * Lays out and drives the selection filter editor dialog. LoadFilter fills the controls from a
 * filter, offering categories found in the model alongside those the filter names, and
 * deep-cloning its rules. The user then edits the category and rule tree lists, and each read of
 * Filter builds a new SelectionFilter from the controls. Two index mappings tie controls to data:
 * typeCombo's index selects an entry of actions, and a rule node's id matches its position in
 * operations. OK posts the open cell edit, and the closing is cancelled while the binding's
 * validation fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using alleBex.Core.Revit.SelectionFilter;

namespace alleBex
{
    /// <summary>
    /// The filter editor: the filter's name, group and sub-group, its own action, the categories that it
    /// searches (one, or several where allowed) and its rules, a row each.
    /// </summary>
    internal partial class SelectionFilterEditorForm
    {
        /// <summary>
        /// Operands already in use: IsOperandAvailable is true only for one that TrackOperand has
        /// not added yet, and adding the same operand twice keeps a single entry.
        /// </summary>
        private readonly HashSet<SelectionFilterOperand> operands;
        /// <summary>
        /// Decides which of the model's categories LoadFilter offers; categories that the loaded
        /// filter already names are offered even when this rejects them.
        /// </summary>
        private readonly Predicate<Category> categoryFilter;
        /// <summary>
        /// When false, OnNodeChanged keeps at most one category checked.
        /// </summary>
        private readonly bool allowsMultiple;
        /// <summary>
        /// One item per offered category name; the checked items become the Categories of Filter.
        /// </summary>
        private readonly TreeListItems<FilterItem> categories;
        /// <summary>
        /// The rules being edited, in order. LoadFilter fills it with copies of the loaded filter's
        /// rules, and the focused rule is the one that delete and move act on.
        /// </summary>
        private readonly TreeListItems<SelectionFilterOperation> operations;
        /// <summary>
        /// Every action except None, in the enum's declaration order. typeCombo's selected index i
        /// stands for actions[i], both when Filter reads it and when LoadFilter sets it through
        /// IndexOf.
        /// </summary>
        private readonly List<SelectionFilterAction> actions = Enum.GetValues(typeof(SelectionFilterAction)).Cast<SelectionFilterAction>().Where(a => a != SelectionFilterAction.None).ToList();
        /// <summary>
        /// Set by each LoadFilter, imports included. Edits never change it, so it still holds what
        /// the editor last loaded.
        /// </summary>
        private SelectionFilter loadedFilter;

        private IContainer components;
        private BarManager toolbarManager;
        private BarButtonItem copyItem;
        private BarButtonItem pasteItem;
        private BarButtonItem deleteItem;
        private BarButtonItem moveUpItem;
        private BarButtonItem moveDownItem;
        private BarButtonItem removeOperandItem;
        private BarButtonItem addOperandItem;
        private BarButtonItem saveItem;
        private BarButtonItem redoItem;
        private BarButtonItem undoItem;
        private SimpleButton applyButton;
        private SimpleButton clearButton;
        private SimpleButton helpButton;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private GroupControl operandGroup;
        private TextEdit nameBox;
        private GroupControl detailsGroup;
        private LabelControl nameLabel;
        private TextEdit filterNameBox;
        private LabelControl valueLabel;
        private TextEdit valueBox;
        private GroupControl optionsGroup;
        private CheckEdit invertCheck;
        private ComboBoxEdit typeCombo;
        private GroupControl nameGroup;
        private CheckEdit embedCheck;
        private TreeList categoryTree;
        private TreeListColumn categoryColumn;
        private GroupControl filterGroup;
        private TreeList operationTree;
        private TreeListColumn andOrColumn;
        private TreeListColumn parameterNameColumn;
        private TreeListColumn operatorColumn;
        private TreeListColumn inputTypeColumn;
        private TreeListColumn valueColumn;
        private SimpleButton addButton;
        private SimpleButton removeButton;
        private RepositoryItemLookUpEdit categoryEditor;
        private RepositoryItemLookUpEdit parameterEditor;
        private RepositoryItemLookUpEdit joinEditor;
        private RepositoryItemLookUpEdit operatorEditor;
        private ActionButton activeSelection;

        /// <summary>The filter as the editor holds it.</summary>
        internal SelectionFilter Filter => new SelectionFilter
        {
            Name = nameBox.Text.Trim(),
            Group = filterNameBox.Text,
            SubGroup = valueBox.Text,
            SelectionFilterAction = invertCheck.Checked && typeCombo.SelectedIndex >= 0 ? actions[typeCombo.SelectedIndex] : SelectionFilterAction.None,
            Categories = categories.Items.Where(i => i.IsSelected).Select(i => i.Name).ToList(),
            Operations = operations.Items.ToList()
        };

        /// <summary>The filter that the editor opened on.</summary>
        internal SelectionFilter LoadedFilter => loadedFilter;

        /// <summary>
        /// Builds the controls at fixed positions in a 600 by 550 client area and wires the add,
        /// remove and select-matching clicks. The rule columns are added in one order, but their
        /// VisibleIndex values show them as And/Or, Input, Parameter, Operator, Value. The
        /// select-matching click builds a new Filter from the controls as they are at that moment
        /// and runs Select on the active UI document; it passes null when
        /// ActiveDocumentProvider.Application is null.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolbarManager = new BarManager();
            copyItem = new BarButtonItem();
            pasteItem = new BarButtonItem();
            deleteItem = new BarButtonItem();
            moveUpItem = new BarButtonItem();
            moveDownItem = new BarButtonItem();
            removeOperandItem = new BarButtonItem { Caption = "Move down" };
            addOperandItem = new BarButtonItem { Caption = "OK" };
            saveItem = new BarButtonItem();
            redoItem = new BarButtonItem();
            undoItem = new BarButtonItem();
            applyButton = new SimpleButton { Text = "Export" };
            clearButton = new SimpleButton { Text = "Import" };
            helpButton = new SimpleButton { Text = "Add rule" };
            okButton = new SimpleButton { Text = "Delete rule" };
            cancelButton = new SimpleButton { Text = "Move up" };
            operandGroup = new GroupControl { Text = "Name", Location = new Point(10, 35), Size = new Size(280, 55) };
            nameBox = new TextEdit { Name = nameof(nameBox), Location = new Point(10, 22), Width = 260 };
            detailsGroup = new GroupControl { Text = "Group", Location = new Point(300, 35), Size = new Size(290, 115) };
            nameLabel = new LabelControl { Location = new Point(10, 25) };
            filterNameBox = new TextEdit { Name = nameof(filterNameBox), Location = new Point(90, 22), Width = 190 };
            valueLabel = new LabelControl { Location = new Point(10, 55) };
            valueBox = new TextEdit { Name = nameof(valueBox), Location = new Point(90, 52), Width = 190 };
            optionsGroup = new GroupControl { Text = "Action", Location = new Point(10, 95), Size = new Size(280, 55) };
            invertCheck = new CheckEdit { Name = nameof(invertCheck), Text = "Own action", Location = new Point(10, 22) };
            typeCombo = new ComboBoxEdit { Name = nameof(typeCombo), Location = new Point(120, 22), Width = 150 };
            nameGroup = new GroupControl { Text = "Categories", Location = new Point(10, 155), Size = new Size(580, 150) };
            embedCheck = new CheckEdit { Name = nameof(embedCheck), Text = "Only checked {0}", Location = new Point(10, 20), AutoSize = true };
            categoryTree = new TreeList { Name = nameof(categoryTree), Location = new Point(10, 45), Size = new Size(560, 95) };
            categoryColumn = new TreeListColumn { Caption = "Category", VisibleIndex = 0 };
            filterGroup = new GroupControl { Text = "Rules", Location = new Point(10, 310), Size = new Size(580, 190) };
            operationTree = new TreeList { Name = nameof(operationTree), Location = new Point(10, 20), Size = new Size(480, 160) };
            andOrColumn = new TreeListColumn { Caption = "And/Or", VisibleIndex = 0 };
            parameterNameColumn = new TreeListColumn { Caption = "Parameter", VisibleIndex = 2 };
            operatorColumn = new TreeListColumn { Caption = "Operator", VisibleIndex = 3 };
            inputTypeColumn = new TreeListColumn { Caption = "Input", VisibleIndex = 1 };
            valueColumn = new TreeListColumn { Caption = "Value", VisibleIndex = 4 };
            addButton = new SimpleButton { Name = nameof(addButton), Text = "Add", Location = new Point(500, 20), Size = new Size(70, 25) };
            removeButton = new SimpleButton { Name = nameof(removeButton), Text = "Remove", Location = new Point(500, 50), Size = new Size(70, 25) };
            categoryEditor = new RepositoryItemLookUpEdit();
            parameterEditor = new RepositoryItemLookUpEdit();
            joinEditor = CreateLookUp(new Dictionary<bool, string> { { true, "And" }, { false, "Or" } });
            operatorEditor = CreateLookUp(SelectionFilterStrings.OperatorStrings);
            activeSelection = new ActionButton { Name = nameof(activeSelection), ButtonText = "Select matching", Description = "Selects the model's elements that the filter matches.", Location = new Point(10, 510), Size = new Size(150, 30) };

            categoryTree.Columns.Add(categoryColumn);
            operationTree.Columns.AddRange(new[] { andOrColumn, inputTypeColumn, parameterNameColumn, operatorColumn, valueColumn });
            operandGroup.Controls.Add(nameBox);
            detailsGroup.Controls.AddRange(new Control[] { nameLabel, filterNameBox, valueLabel, valueBox });
            optionsGroup.Controls.AddRange(new Control[] { invertCheck, typeCombo });
            nameGroup.Controls.AddRange(new Control[] { embedCheck, categoryTree });
            filterGroup.Controls.AddRange(new Control[] { operationTree, addButton, removeButton });
            ClientSize = new Size(600, 550);
            Controls.AddRange(new Control[] { operandGroup, detailsGroup, optionsGroup, nameGroup, filterGroup, activeSelection });
            toolbarManager.Form = this;
            var bar = new Bar(toolbarManager, "Tools");
            foreach (BarItem item in new[] { copyItem, pasteItem, deleteItem, moveUpItem, moveDownItem, removeOperandItem, addOperandItem })
            {
                bar.AddItem(item);
            }
            addButton.Click += OnAddClicked;
            removeButton.Click += OnDeleteClicked;
            activeSelection.Click += (sender, e) => Filter.FilterAction(SelectionFilterAction.Select, ActiveDocumentProvider.Application?.ActiveUIDocument);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Turns a dictionary into a look-up editor: its pairs become a LookupTable data source
        /// whose display and value members are named by ResourceStrings entries. The join and
        /// operator editors come from here; the category and parameter editors start empty.
        /// </summary>
        private static RepositoryItemLookUpEdit CreateLookUp(System.Collections.IDictionary items)
        {
            var editor = new RepositoryItemLookUpEdit();
            editor.DataSource = LookupTable.From(items);
            editor.DisplayMember = ResourceStrings.GetString(5588);
            editor.ValueMember = ResourceStrings.GetString(5595);
            return editor;
        }

        /// <summary>Shows <paramref name="filter"/>: its fields, its categories among the model's and its rules.</summary>
        private void LoadFilter(SelectionFilter filter)
        {
            loadedFilter = filter;
            nameBox.Text = filter.Name;
            filterNameBox.Text = filter.Group;
            valueBox.Text = filter.SubGroup;
            // The box shows whether the filter has an action of its own. With None, the combo is
            // still set to Select's index, so ticking the box starts from Select, while Filter
            // keeps giving None as long as the box stays clear.
            invertCheck.Checked = filter.SelectionFilterAction != SelectionFilterAction.None;
            typeCombo.SelectedIndex = actions.IndexOf(filter.SelectionFilterAction == SelectionFilterAction.None ? SelectionFilterAction.Select : filter.SelectionFilterAction);
            // Model categories that pass categoryFilter, joined with the filter's own names so
            // that a saved category missing from the model still appears. Union drops duplicates,
            // and the result is sorted by name. For example, model categories Walls and Doors with
            // filter categories Doors and Pipes give Doors, Pipes, Walls, with Walls left
            // unchecked.
            IEnumerable<string> names = ModelCategories().Where(c => categoryFilter(c)).Select(c => c.Name).Union(filter.Categories).OrderBy(n => n);
            // A name is checked only when the filter lists it exactly, as Contains compares.
            categories.Load(names.Select(n => new FilterItem(n) { IsSelected = filter.Categories.Contains(n) }).ToList());
            // The rules are deep clones, so editing and then cancelling leaves the loaded filter's
            // rules as they were.
            operations.Load(filter.Operations.Select(ResourceLoader.DeepClone).ToList());
            // Sets the remove and move controls for whatever rule is focused after the load.
            OnOperationsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes the category of each element the collector yields from the active document, skips
        /// elements that have none, and keeps the first category seen for each name.
        /// </summary>
        private static IEnumerable<Category> ModelCategories() =>
            new FilteredElementCollector(ActiveDocumentProvider.Get()).Select(e => e.Category).Where(c => c != null).GroupBy(c => c.Name).Select(g => g.First());

        /// <summary>Keeps one category checked unless several are allowed.</summary>
        private void OnNodeChanged(object sender, NodeChangedEventArgs e)
        {
            var changed = (FilterItem)categoryTree.GetDataRecordByNode(e.Node);
            // Acts only when a box becomes checked in single-choice mode. Unchecking, value
            // changes and multi-choice mode fall through, so zero categories may remain checked.
            if (e.ChangeType == NodeChangeTypeEnum.CheckedState && changed.IsSelected && !allowsMultiple)
            {
                // Clears every other item: with A checked, checking B leaves only B checked.
                foreach (FilterItem item in categories.Items.Where(i => i != changed))
                {
                    item.IsSelected = false;
                }
                // Redraws so that the cleared boxes show.
                categoryTree.RefreshDataSource();
            }
        }

        /// <summary>With the embed box checked, shows only the checked categories.</summary>
        private void OnCustomRowFilter(object sender, CustomRowFilterEventArgs e) =>
            e.Visible = !embedCheck.Checked || ((FilterItem)categoryTree.GetDataRecordByNode(e.Node)).IsSelected;

        /// <summary>
        /// Redraws the category tree from its items.
        /// </summary>
        private void OnTreeListChanged(object sender, EventArgs e) => categoryTree.RefreshDataSource();

        private bool IsOperandAvailable(SelectionFilterOperand operand) => !operands.Contains(operand);

        private void TrackOperand(SelectionFilterOperand operand) => operands.Add(operand);

        /// <summary>Keeps the rule being typed when the rules lose the focus.</summary>
        private void OnOperationsValidating(object sender, CancelEventArgs e) => operationTree.PostEditor();

        /// <summary>Gives each rule's cell its editor: look-ups for the join, the input, the operator and a category value.</summary>
        private void OnGetCellEditor(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // The node's record is the rule shown in that row.
            var operation = (SelectionFilterOperation)operationTree.GetDataRecordByNode(e.Node);
            // Columns not matched here get null and keep the default editor. The value column gets
            // the category look-up only for rules whose input is a category, so other values are
            // typed as text.
            e.RepositoryItem = e.Column == andOrColumn ? joinEditor
                : e.Column == inputTypeColumn ? parameterEditor
                : e.Column == operatorColumn ? operatorEditor
                : e.Column == valueColumn && operation.InputType == SelectionFilterOperand.Category ? categoryEditor
                : null;
        }

        /// <summary>Shows a rule's yes-or-no value in words.</summary>
        private void OnGetDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (e.Column == valueColumn)
            {
                // Runs for every value cell, not only yes-or-no ones; Convert.ToString turns a
                // null value into an empty string first.
                e.Value = SelectionFilterStrings.LocalizeBoolean(Convert.ToString(e.Value));
            }
        }

        /// <summary>Lets a rule be removed or moved only while one is focused.</summary>
        private void OnOperationsChanged(object sender, EventArgs e)
        {
            // Called after a load, an add and a delete so that these controls match the focus left
            // behind.
            bool focused = operations.Focused != null;
            removeButton.Enabled = focused;
            moveUpItem.Enabled = focused;
            moveDownItem.Enabled = focused;
            removeOperandItem.Enabled = focused;
        }

        /// <summary>A double click below the rules adds one.</summary>
        private void OnOperationsMouseDown(object sender, MouseEventArgs e)
        {
            // A double click whose point hits no node, such as the space under the last rule, adds
            // a rule.
            if (e.Clicks == 2 && operationTree.CalcHitInfo(e.Location).Node == null)
            {
                OnAddClicked(sender, e);
            }
        }

        /// <summary>
        /// Redraws the rules after a node is dropped.
        /// </summary>
        private void OnNodeDropped(object sender, AfterDropNodeEventArgs e) => operationTree.RefreshDataSource();

        /// <summary>Exports the filter as the editor holds it.</summary>
        private void OnSaveClicked(object sender, EventArgs e) => SelectionFilterApplication.ExportFilters(new[] { Filter }, new CommandContext().UserFolder);

        /// <summary>Shows the first filter of an exported file in place of the one being edited.</summary>
        private void OnLoadClicked(object sender, EventArgs e)
        {
            // Reads filters from the user folder and takes the first. An empty result gives null,
            // and the editor keeps its current filter.
            SelectionFilter imported = SelectionFilterApplication.ImportFilters(new CommandContext().UserFolder).FirstOrDefault();
            if (imported != null)
            {
                // Replaces every field and rule, and LoadedFilter too.
                LoadFilter(imported);
            }
        }

        private void OnAddClicked(object sender, EventArgs e)
        {
            // Appends an empty rule at the end of the list.
            operations.Items.Add(new SelectionFilterOperation());
            // Node ids follow positions in the list, so the new rule's id is Count - 1: with three
            // rules before the add, the new rule is id 3.
            operationTree.FocusedNode = operationTree.FindNodeByID(operations.Items.Count - 1);
            // Enables remove and move now that a rule is focused.
            OnOperationsChanged(sender, e);
        }

        private void OnDeleteClicked(object sender, EventArgs e)
        {
            // Removes the focused rule; the next call then sets the buttons for whatever focus is
            // left.
            operations.Items.Remove(operations.Focused);
            OnOperationsChanged(sender, e);
        }

        /// <summary>
        /// Moves the focused rule one place toward the top; the move-down handler uses +1 for the
        /// other direction.
        /// </summary>
        private void OnMoveUpClicked(object sender, EventArgs e) => operations.Move(operations.Focused, -1);

        private void OnMoveDownClicked(object sender, EventArgs e) => operations.Move(operations.Focused, 1);

        /// <summary>Closes with OK; the closing checks the filter first.</summary>
        private void OnOkClicked(object sender, EventArgs e)
        {
            // Commits the cell being typed into its rule first, so that the validation run during
            // the closing sees it.
            operationTree.PostEditor();
            // Setting DialogResult on a modal form closes it, which raises OnFormClosing.
            DialogResult = DialogResult.OK;
        }

        /// <summary>Keeps the editor open while an OK meets a rule that fails.</summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e) =>
            e.Cancel = DialogResult == DialogResult.OK && !BindingExtensions.GetBinding(this).Validate();

        private static void StyleButton(SimpleButton button) => button.FlatStyle = FlatStyle.Flat;

        /// <summary>Whether the filter searches a category or has a rule.</summary>
        private bool IsFilterValid() => categories.Items.Any(i => i.IsSelected) || operations.Items.Any();

        /// <summary>Whether each rule has an operator, and a parameter where it reads one.</summary>
        private bool CanApply() => operations.Items.All(o => o.Operator.IsOperatorValid() && (o.InputType != SelectionFilterOperand.Parameter || !string.IsNullOrWhiteSpace(o.ParameterName)));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                // The BarManager is created without the components container, so it is disposed
                // here on its own.
                toolbarManager.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The editor's column setup, display texts and styles.</summary>
        private static class FormHandlers
        {
            /// <summary>
            /// The action text is the enum member's name, the operand text comes from
            /// SelectionFilterStrings.OperandStrings, and the styling helpers paint text in the
            /// system highlight colour.
            /// </summary>
            internal static class FormHandlerCache
            {
                internal static void ConfigureColumn(TreeListColumn column) => column.MinWidth = 60;

                internal static SelectionFilterOperand SelectOperand(SelectionFilterOperand operand) => operand;

                internal static string SelectOperandText(SelectionFilterOperand operand) => SelectionFilterStrings.OperandStrings[operand];

                internal static string SelectActionText(SelectionFilterAction action) => action.ToString();

                /// <summary>
                /// The cast holds because DevExpress's BaseControl derives from Control.
                /// </summary>
                internal static void StyleControl(BaseControl control) => ((Control)control).ForeColor = SystemColors.Highlight;

                internal static void StyleGroup(GroupControl group) => group.ForeColor = SystemColors.Highlight;
            }
        }
    }
}
