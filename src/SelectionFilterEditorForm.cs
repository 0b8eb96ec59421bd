/*
 * Builds and wires the dialog that edits a SelectionFilter, all inside the constructor. It sets up
 * a checkbox tree of categories and an operations tree whose columns bind to
 * SelectionFilterOperation properties. It fills lookup editors from the active document's category
 * names and from the available operand values, then hooks tree, toolbar and form events. Only
 * after the controls are configured does it load the filter, and null becomes a new empty
 * SelectionFilter. The last steps read the loaded filter for network-specific styling and register
 * validation rules on the form's binding.
 */
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using alleBex.Core.Revit.SelectionFilter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace alleBex
{
    internal partial class SelectionFilterEditorForm : SelectionFilterFormBase
    {
        public SelectionFilterEditorForm(SelectionFilter filter, string title = null, bool allowMultiple = false, Predicate<Category> categoryPredicate = null)
        {
            operands = new HashSet<SelectionFilterOperand>();
            InitializeComponent();
            // A category passes only if the caller's predicate holds and its name is non-empty, so
            // unnamed categories never reach the tree.
            categoryFilter = PredicateCombiner.Combine<Category>(categoryPredicate, category => !string.IsNullOrEmpty(category.Name));
            // string.Concat treats a null title as empty, so with no title the caption is just the
            // default title.
            Text = string.Concat(title, new ResourceLocator().DefaultTitle);
            nameLabel.Text = nameof(SelectionFilter.Group);
            valueLabel.Text = nameof(SelectionFilter.SubGroup);
            allowsMultiple = allowMultiple;
            EditorEventBinder.Attach(invertCheck);

            categories = new TreeListItems<FilterItem>(categoryTree);
            // The empty-named sample exists only so NameOf can read property names from lambdas,
            // keeping the field names tied to the real properties.
            FilterItem sample = new FilterItem("");
            categoryTree.CheckBoxFieldName = ResourceLoader.NameOf(sample, x => x.IsSelected);
            categoryColumn.FieldName = ResourceLoader.NameOf(sample, x => x.Name);
            categoryTree.OptionsView.ShowIndicator = IntConstants.Get(17516) != 0;
            categoryTree.OptionsView.ShowColumns = IntConstants.Get(17520) != 0;
            categoryTree.OptionsView.ShowHorzLines = IntConstants.Get(17524) != 0;
            categoryTree.OptionsBehavior.Editable = IntConstants.Get(17528) != 0;
            categoryTree.OptionsBehavior.ImmediateEditor = IntConstants.Get(17532) != 0;
            categoryTree.BestFitColumns();
            ShowInTaskbar = IntConstants.Get(17536) != 0;
            categoryTree.NodeChanged += OnNodeChanged;
            categoryTree.CustomRowFilter += OnCustomRowFilter;

            // The check box's designer text is a format string, and its placeholder is filled with
            // the name group's caption.
            embedCheck.Text = string.Format(embedCheck.Text, nameGroup.Text);
            embedCheck.CheckedChanged += new EventHandler(OnTreeListChanged);

            SelectionFilterOperation operation = new SelectionFilterOperation();
            // Each column binds to the property that it is named after.
            andOrColumn.FieldName = ResourceLoader.NameOf(operation, o => o.AndOr);
            parameterNameColumn.FieldName = ResourceLoader.NameOf(operation, o => o.ParameterName);
            operatorColumn.FieldName = ResourceLoader.NameOf(operation, o => o.Operator);
            inputTypeColumn.FieldName = ResourceLoader.NameOf(operation, o => o.InputType);
            valueColumn.FieldName = ResourceLoader.NameOf(operation, o => o.Value);
            operations = new TreeListItems<SelectionFilterOperation>(operationTree);
            CollectionHelper.ForEach<TreeListColumn>(operationTree.Columns, FormHandlers.FormHandlerCache.ConfigureColumn);

            // Only elements with a category are kept, and their names are de-duplicated before
            // sorting. Without Distinct, ToDictionary would throw on the repeated key. For
            // example, names Walls, Doors, Walls give keys Doors and Walls, each mapped to itself.
            Dictionary<string, string> categoryNames = new FilteredElementCollector(ActiveDocumentProvider.Get()).Where(e => e.Category != null).Select(e => e.Category.Name).Distinct().OrderBy(n => n).ToDictionary(n => n);
            categoryEditor.DataSource = LookupTable.From(categoryNames);
            categoryEditor.DisplayMember = ResourceStrings.GetString(5588);
            categoryEditor.ValueMember = ResourceStrings.GetString(5595);
            // Setting the row count to the number of categories lets the drop-down show every
            // category without scrolling.
            categoryEditor.DropDownRows = categoryNames.Count;
            categoryEditor.TextEditStyle = (TextEditStyles)IntConstants.Get(17580);

            // Each enum value that passes IsOperandAvailable is handed to TrackOperand as it
            // streams through. It is then keyed and captioned for the lookup, and a duplicate key
            // would make ToDictionary throw.
            parameterEditor.DataSource = LookupTable.From(CollectionHelper.ForEach(Enum.GetValues(typeof(SelectionFilterOperand)).Cast<SelectionFilterOperand>().Where(IsOperandAvailable), TrackOperand)
                .ToDictionary(FormHandlers.FormHandlerCache.SelectOperand, FormHandlers.FormHandlerCache.SelectOperandText));
            parameterEditor.DisplayMember = ResourceStrings.GetString(5588);
            parameterEditor.ValueMember = ResourceStrings.GetString(5595);
            parameterEditor.ShowHeader = IntConstants.Get(17584) != 0;
            parameterEditor.TextEditStyle = (TextEditStyles)IntConstants.Get(17588);

            // Validation, per-cell editors, display text, selection, mouse and drag-and-drop on
            // the operations tree all go through these handlers.
            operationTree.Validating += OnOperationsValidating;
            operationTree.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(OnGetCellEditor);
            operationTree.GetNodeDisplayValue += OnGetDisplayValue;
            operationTree.SelectionChanged += new EventHandler(OnOperationsChanged);
            operationTree.MouseDown += new MouseEventHandler(OnOperationsMouseDown);
            operationTree.AfterDropNode += OnNodeDropped;

            EditorEventBinder.Link(invertCheck, typeCombo);
            // None is left out of the combo, so it can never be picked as the filter's action.
            typeCombo.Properties.Items.AddRange(Enum.GetValues(typeof(SelectionFilterAction)).Cast<SelectionFilterAction>().Where(a => a != SelectionFilterAction.None).Select(FormHandlers.FormHandlerCache.SelectActionText).ToList());
            typeCombo.Properties.TextEditStyle = (TextEditStyles)IntConstants.Get(17592);

            // Each toolbar item borrows its caption from a form button and gets its own click
            // handler.
            copyItem.Caption = applyButton.Text;
            copyItem.ItemClick += OnSaveClicked;
            pasteItem.Caption = clearButton.Text;
            pasteItem.ItemClick += OnLoadClicked;
            deleteItem.Caption = helpButton.Text;
            deleteItem.ItemClick += OnAddClicked;
            moveUpItem.Caption = okButton.Text;
            moveUpItem.ItemClick += OnDeleteClicked;
            moveDownItem.Caption = cancelButton.Text;
            moveDownItem.ItemClick += OnMoveUpClicked;
            removeOperandItem.ItemClick += OnMoveDownClicked;
            addOperandItem.ItemClick += OnOkClicked;

            // Loading runs only after every column, editor and handler is in place, so the loaded
            // data lands on configured controls.
            LoadFilter(filter ?? new SelectionFilter());

            // With no active document the title gets extra text and activeSelection is set from a
            // constant. The closing handler is attached only when a document exists.
            if (ActiveDocumentProvider.Get() == null)
            {
                Text = string.Concat(Text, ResourceStrings.GetString(61340));
                activeSelection.IsActive = IntConstants.Get(17596) != 0;
            }
            else
            {
                FormClosing += OnFormClosing;
            }

            CollectionHelper.ForEach(new SimpleButton[] { removeButton, addButton }, StyleButton);

            // LoadedFilter is read here, so this check must stay after LoadFilter. A network
            // filter gets extra name and title text and restyled detail controls.
            if (LoadedFilter.IsNetworkFilter)
            {
                nameBox.Text = string.Concat(nameBox.Text, ResourceStrings.GetString(21863));
                Text = string.Concat(Text, ResourceStrings.GetString(61397));
                CollectionHelper.ForEach(new BaseControl[] { nameLabel, filterNameBox, valueLabel, valueBox }, FormHandlers.FormHandlerCache.StyleControl);
                CollectionHelper.ForEach(new GroupControl[] { detailsGroup, optionsGroup }, FormHandlers.FormHandlerCache.StyleGroup);
            }

            EditorEventBinder.Register(toolbarManager);
            MaximizeBox = IntConstants.Get(17644) != 0;
            saveItem.ImageOptions.Image = ImageLibrary.Image15143;
            redoItem.ImageOptions.Image = ImageLibrary.Image15884;
            undoItem.ImageOptions.Image = ImageLibrary.Image15463;

            // Each rule is registered with the predicate it checks and a message built from group
            // and column captions.
            BindingExtensions.GetBinding(this).AddRule(IsFilterValid, string.Concat(ResourceStrings.GetString(4651), nameGroup.Text, ResourceStrings.GetString(61434)));
            BindingExtensions.GetBinding(this).AddRule(CanApply, string.Concat(
                ResourceStrings.GetString(61455),
                filterGroup.Text,
                ResourceStrings.GetString(61480),
                inputTypeColumn.Caption,
                ResourceStrings.GetString(2969)));
            // The name box is marked as required and bound to the filter's Name property.
            BindingExtensions.GetBinding(this).Require<TextEdit>(nameBox, nameof(SelectionFilter.Name)).WithCaption(operandGroup.Text);
        }
    }
}
