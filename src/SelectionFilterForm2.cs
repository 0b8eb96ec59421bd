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
    internal partial class SelectionFilterForm2 : SelectionFilterFormBase
    {
        public SelectionFilterForm2(SelectionFilter filter, string title = null, bool allowMultiple = false, Predicate<Category> categoryPredicate = null)
        {
            // Set before InitializeComponent, so the set exists before any later setup code or
            // handler can use it.
            operands = new HashSet<SelectionFilterOperand>();
            InitializeComponent();
            categoryFilter = PredicateCombiner.Combine<Category>(categoryPredicate, category => !string.IsNullOrEmpty(category.Name));
            Text = string.Concat(title, new ResourceLocator().DefaultTitle);
            nameLabel.Text = nameof(SelectionFilter.Group);
            valueLabel.Text = nameof(SelectionFilter.SubGroup);
            allowsMultiple = allowMultiple;
            EditorEventBinder.Attach(invertCheck);

            operandStore = new ItemStore2<FilterItem>(operationTree);
            // The sample is used only to read property names, so its empty name has no effect.
            FilterItem sample = new FilterItem("");
            // Binding names come from the properties, so renaming a property keeps the tree bound.
            operationTree.CheckBoxFieldName = ResourceLoader.NameOf(sample, x => x.IsSelected);
            operationColumn.FieldName = ResourceLoader.NameOf(sample, x => x.Name);
            operationTree.OptionsView.ShowIndicator = IntConstants.Get(17516) != 0;
            operationTree.OptionsView.ShowColumns = IntConstants.Get(17520) != 0;
            operationTree.OptionsView.ShowHorzLines = IntConstants.Get(17524) != 0;
            operationTree.OptionsBehavior.Editable = IntConstants.Get(17528) != 0;
            operationTree.OptionsBehavior.ImmediateEditor = IntConstants.Get(17532) != 0;
            operationTree.BestFitColumns();
            ShowInTaskbar = IntConstants.Get(17536) != 0;
            operationTree.NodeChanged += OnNodeChanged;
            operationTree.CustomRowFilter += OnCustomRowFilter;

            embedCheck.Text = string.Format(embedCheck.Text, nameGroup.Text);
            embedCheck.CheckedChanged += new EventHandler(OnTreeListChanged);

            // This instance also serves only to read property names for the column bindings.
            SelectionFilterOperation operation = new SelectionFilterOperation();
            // Each column binds to the property given here, not to the one its variable name
            // suggests.
            nameColumn.FieldName = ResourceLoader.NameOf(operation, o => o.AndOr);
            valueColumn.FieldName = ResourceLoader.NameOf(operation, o => o.ParameterName);
            typeColumn.FieldName = ResourceLoader.NameOf(operation, o => o.Operator);
            operatorColumn.FieldName = ResourceLoader.NameOf(operation, o => o.InputType);
            parameterColumn.FieldName = ResourceLoader.NameOf(operation, o => o.Value);
            operations = new ItemStore2<SelectionFilterOperation>(operandTree);
            CollectionHelper.ForEach<TreeListColumn>(operandTree.Columns, FormHandlers.FormHandlerCache.ConfigureColumn);

            categoryEditor.DataSource = LookupTable.From(new FilteredElementCollector(ActiveDocumentProvider.Invoke()).Where(e => e.Category != null).Select(e => e.Category.Name).Distinct().OrderBy(n => n).ToDictionary(n => n));
            categoryEditor.DisplayMember = ResourceStrings.GetString(5588);
            categoryEditor.ValueMember = ResourceStrings.GetString(5595);
            categoryEditor.DropDownRows = new FilteredElementCollector(ActiveDocumentProvider.Invoke()).Where(e => e.Category != null).Select(e => e.Category.Name).Distinct().OrderBy(n => n).ToDictionary(n => n).Count;
            categoryEditor.TextEditStyle = (TextEditStyles)IntConstants.Get(17580);

            // Only operands passing IsOperandAvailable reach the editor, and each goes through
            // TrackOperand. ToDictionary throws ArgumentException if two operands yield the same
            // key.
            parameterEditor.DataSource = LookupTable.From(CollectionHelper.Each(Enum.GetValues(typeof(SelectionFilterOperand)).Cast<SelectionFilterOperand>().Where(IsOperandAvailable), TrackOperand)
                .ToDictionary(FormHandlers.FormHandlerCache.SelectOperand, FormHandlers.FormHandlerCache.SelectOperandText));
            parameterEditor.DisplayMember = ResourceStrings.GetString(5588);
            parameterEditor.ValueMember = ResourceStrings.GetString(5595);
            parameterEditor.ShowHeader = IntConstants.Get(17584) != 0;
            parameterEditor.TextEditStyle = (TextEditStyles)IntConstants.Get(17588);

            operandTree.Validating += OnOperationsValidating;
            operandTree.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(OnGetCellEditor);
            operandTree.GetNodeDisplayValue += OnGetDisplayValue;
            operandTree.SelectionChanged += new EventHandler(OnOperationsChanged);
            operandTree.MouseDown += new MouseEventHandler(OnOperationsMouseDown);
            operandTree.AfterDropNode += OnNodeDropped;

            EditorEventBinder.Link(invertCheck, typeCombo);
            typeCombo.Properties.Items.AddRange(Enum.GetValues(typeof(SelectionFilterAction)).Cast<SelectionFilterAction>().Where(a => a != SelectionFilterAction.None).Select(FormHandlers.FormHandlerCache.SelectActionText).ToList());
            typeCombo.Properties.TextEditStyle = (TextEditStyles)IntConstants.Get(17592);

            // The menu items copy their captions from buttons, so the wording is kept in one
            // place.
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

            // A null filter is swapped for an empty one, so LoadFilter and all later steps always
            // get a filter.
            LoadFilter(filter ?? new SelectionFilter());

            // The closing handler is attached only in the else branch. When this check is true,
            // the form gets a changed title and no closing handler.
            if (ActiveDocumentProvider.Invoke() == null)
            {
                Text = string.Concat(Text, ResourceStrings.GetString(61340));
                activeSelection.IsActive = IntConstants.Get(17596) != 0;
            }
            else
            {
                FormClosing += OnFormClosing;
            }

            CollectionHelper.ForEach(new SimpleButton[] { removeButton, addButton }, StyleButton);

            // This branch runs after LoadFilter, so it appends to the name that was loaded, not to
            // an empty box.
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

            // Rules are added last, after the filter has loaded and every control is filled.
            BindingExtensions.Get(this).AddRule(IsFilterValid, string.Concat(ResourceStrings.GetString(4651), nameGroup.Text, ResourceStrings.GetString(61434)));
            BindingExtensions.Get(this).AddRule(CanApply, string.Concat(
                ResourceStrings.GetString(61455),
                filterGroup.Text,
                ResourceStrings.GetString(61480),
                operatorColumn.Caption,
                ResourceStrings.GetString(2969)));
            // The required-name rule takes its caption from operandGroup, not from nameBox's own
            // label.
            BindingExtensions.Get(this).Require<TextEdit>(nameBox, nameof(SelectionFilter.Name)).WithCaption(operandGroup.Text);
        }
    }
}
