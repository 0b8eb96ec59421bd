/*
 * Wires DevExpress grid and editor events to Revit-aware value formatting and to setup values read
 * from IntConstants. BindFilterPopupTemplate hooks a column's view so that, when the Excel-style
 * filter popup builds its template for that column, BindEditValueConverters puts the same format
 * and parse handlers on that template. Each bind call creates its own small state object holding
 * the document and storage key, and the subscribed handler delegate is the only reference the
 * shown code keeps to it. EditorFactory holds shared static delegate slots and the methods that
 * build editors and read constants, while the other nested classes carry the state needed by
 * form-closing, input-box, grid-view and help events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Framework;
using Document = Autodesk.Revit.DB.Document;
using ReferencePlane = Autodesk.Revit.DB.ReferencePlane;
using TreeListNode = DevExpress.XtraTreeList.Nodes.TreeListNode;

namespace alleBex
{
    internal static partial class EditorEventBinder
    {
        /// <summary>
        /// The column's View must be a GridView, or the cast throws. Each call subscribes a new
        /// state object, so binding the same column twice makes the popup template get two pairs of
        /// converters.
        /// </summary>
        public static void BindFilterPopupTemplate(this GridColumn column, Document doc, StorageKey storageKey)
        {
            ColumnBindingState state = new ColumnBindingState();
            state.Column = column;
            state.Document = doc;
            state.StorageKey = storageKey;
            ((GridView)state.Column.View).FilterPopupExcelPrepareTemplate += state.OnFilterPopupExcelPrepareTemplate;
        }

        /// <summary>
        /// Any RepositoryItem can be passed. The handlers stack: calling this twice on one item
        /// formats and parses each value twice over.
        /// </summary>
        public static void BindEditValueConverters(this RepositoryItem repositoryItem, Document doc, StorageKey storageKey)
        {
            RepositoryItemBindingState state = new RepositoryItemBindingState();
            state.Document = doc;
            state.StorageKey = storageKey;
            repositoryItem.FormatEditValue += state.OnFormatEditValue;
            repositoryItem.ParseEditValue += state.OnParseEditValue;
        }

        /// <summary>Whether the editors' flags are on; <see cref="EditorFactory.LoadFlags"/> sets it.</summary>
        internal static bool Loaded { get; set; }

        /// <summary>As <see cref="Bind(Form, System.IO.Stream, string, bool)"/>, without a help file.</summary>
        internal static void ConfigureForm(Form form, System.IO.Stream icon, bool centerOnOwner) => Bind(form, icon, null, centerOnOwner);

        /// <summary>
        /// Gives the Excel-style filter of <see cref="Column"/> the same unit-aware editing as the column's cells.
        /// </summary>
        private sealed class ColumnBindingState
        {
            public GridColumn Column;
            public Document Document;
            public StorageKey StorageKey;

            /// <summary>
            /// The view raises this for the filter popup of every column, because the handler sits
            /// on the whole view, so the comparison keeps the work to the one bound column.
            /// </summary>
            internal void OnFilterPopupExcelPrepareTemplate(object sender, FilterPopupExcelPrepareTemplateEventArgs e)
            {
                if (e.Column == Column)
                {
                    // The template gets the same Document and StorageKey as the column, so values
                    // in the filter list show and parse like the cells.
                    e.Template.BindEditValueConverters(Document, StorageKey);
                }
            }
        }

        /// <summary>
        /// Shows an editor's numbers in the unit of <see cref="StorageKey"/> (a length in inches), and reads a typed
        /// length back in feet.
        /// </summary>
        private sealed class RepositoryItemBindingState
        {
            public Document Document;
            public StorageKey StorageKey;

            internal void OnFormatEditValue(object sender, ConvertEditValueEventArgs e)
            {
                // Only boxed doubles are formatted; null, strings or ints leave e.Value as it is
                // with Handled false, so the editor falls back to its own formatting.
                if (e.Value is double value)
                {
                    e.Value = ElementQueries.FormatValue(value, Document, StorageKey, false);
                    // Handled tells the editor to show the replaced value instead of formatting
                    // the raw double itself.
                    e.Handled = true;
                }
            }

            internal void OnParseEditValue(object sender, ConvertEditValueEventArgs e)
            {
                // Text is converted only when the key's TypeId equals that of StorageKey.Length;
                // for any other key the typed text goes through the editor's default parsing.
                if (e.Value is string text && StorageKey.TypeId == StorageKey.Length.TypeId)
                {
                    // The typed text is read as inches; the unit of the number stored back depends
                    // on ConvertDouble.
                    e.Value = ElementQueries.ConvertDouble(text, Autodesk.Revit.DB.UnitTypeId.Inches);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The class has no instance fields, and static fields are not serialized, so serializing
        /// an instance carries no state.
        /// </summary>
        [Serializable]
        internal sealed class EditorFactory
        {
            /// <summary>
            /// Static slots shared by every caller; GetDescendantNodes is the only shown method
            /// that reads one, ChildNodesSelector, filling it on first use when it is null.
            /// </summary>
            public static Action OnLoadAction;
            public static Action<GridView> ConfigureGridView;
            public static Func<Control, bool> ControlFilter;
            public static Func<Control, bool> ControlSelector;
            public static Func<EditorButton, bool> ButtonFilter;
            public static Action<Bar> BarInitializer;
            public static Func<ReferencePlane, string> PlaneNameSelector;
            public static Func<ReferencePlane, int> PlaneIdSelector;
            public static Func<ReferencePlane, string> PlaneLabelSelector;
            public static Action<CheckEdit> CheckEditInitializer;
            public static Func<CheckEdit, bool> CheckEditFilter;
            public static Action<CheckEdit> CheckEditStyler;
            public static EventHandler<XtraMessageShowingArgs> MessageShowingHandler;
            public static Func<TreeListNode, IEnumerable<TreeListNode>> ChildNodesSelector;
            public static Func<TreeListNode, IEnumerable<TreeListNode>> DescendantNodesSelector;
            public static Func<TreeListNode, bool> NodeFilter;
            public static Func<RepositoryItemCheckEdit> CheckEditFactory;
            public static Func<RepositoryItemSpinEdit> SpinEditFactory;
            public static Func<RepositoryItemTextEdit> TextEditFactory;
            public static Func<RepositoryItemTextEdit> PlainTextEditFactory;
            public static Func<RepositoryItemMemoExEdit> MemoEditFactory;
            public static Func<RepositoryItemTextEdit> ReadOnlyTextEditFactory;
            public static Func<RepositoryItemTextEdit> FormattedTextEditFactory;
            public static Func<string, string> TextPassThrough;
            public static Func<string, bool> TextPredicate;
            public static Func<BaseEdit, bool> EditFilter;

            /// <summary>
            /// Single shared instance; its GetChildNodes is the method cached into
            /// ChildNodesSelector.
            /// </summary>
            public static readonly EditorFactory Instance = new EditorFactory();

            internal void LoadFlags()
            {
                // Any nonzero constant turns the flag on; the same int-to-bool test is used by the
                // other setters below.
                EditorEventBinder.Loaded = IntConstants.Get(87028) != 0;
            }

            /// <summary>
            /// Each call subscribes a new handler, so ColumnAutoWidth is set again after every
            /// data-source change rather than once.
            /// </summary>
            internal void AttachGridHandler(GridView gridView)
            {
                GridViewHandler handler = new GridViewHandler();
                handler.GridView = gridView;
                handler.GridView.DataSourceChanged += handler.OnGridViewEvent;
            }

            internal bool IsButtonOfKind(EditorButton button)
            {
                // The enum is compared as an int, so this is true for exactly one button kind.
                return (int)button.Kind == IntConstants.Get(87040);
            }

            internal void SetBarVisible(Bar bar)
            {
                // Sets the bar's AllowQuickCustomization option from a constant; the bar's
                // visibility is not touched.
                bar.OptionsBar.AllowQuickCustomization = IntConstants.Get(87044) != 0;
            }

            internal string GetPlaneName(ReferencePlane plane)
            {
                // Returns the same Name as GetPlaneLabel, so name and label are identical text.
                return plane.Name;
            }

            internal int GetPlaneId(ReferencePlane plane)
            {
                return plane.Id.IntegerValue;
            }

            internal string GetPlaneLabel(ReferencePlane plane)
            {
                return plane.Name;
            }

            internal void ApplyCheckState(CheckEdit checkEdit)
            {
                // ApplyCheckStyle sets the same Checked property, but from a different constant,
                // so whichever runs last decides the state.
                checkEdit.Checked = IntConstants.Get(87048) != 0;
            }

            internal bool IsCheckedValue(CheckEdit checkEdit)
            {
                return checkEdit.Checked;
            }

            internal void ApplyCheckStyle(CheckEdit checkEdit)
            {
                checkEdit.Checked = IntConstants.Get(87052) != 0;
            }

            internal void OnMessageShowing(object sender, XtraMessageShowingArgs e)
            {
                // Every message form gets the setup of ConfigureForm with no icon and no help
                // file; only centering on the owner comes from a constant.
                EditorEventBinder.ConfigureForm(e.Form, null, IntConstants.Get(87056) != 0);
            }

            internal IEnumerable<TreeListNode> GetDescendantNodes(TreeListNode node)
            {
                // On the first call ChildNodesSelector is null, so the ??= stores
                // Instance.GetChildNodes and later calls reuse it; a delegate already placed in
                // the field is used instead.
                return CollectionHelper.Flatten<TreeListNode>(node, ChildNodesSelector ?? (ChildNodesSelector = Instance.GetChildNodes));
            }

            internal IEnumerable<TreeListNode> GetChildNodes(TreeListNode node)
            {
                // Nodes is a non-generic collection, so Cast gives it a typed sequence.
                return node.Nodes.Cast<TreeListNode>();
            }

            internal bool HasChildNodes(TreeListNode node)
            {
                return node.HasChildren;
            }

            internal RepositoryItemCheckEdit CreateCheckEditor()
            {
                return new RepositoryItemCheckEdit();
            }

            internal RepositoryItemSpinEdit CreateSpinEditor()
            {
                RepositoryItemSpinEdit item = new RepositoryItemSpinEdit();
                // The constant decides whether the spin editor accepts fractional values.
                item.IsFloatValue = IntConstants.Get(87060) != 0;
                return item;
            }

            internal RepositoryItemTextEdit CreateTextEditor()
            {
                RepositoryItemTextEdit item = new RepositoryItemTextEdit();
                // ReadOnly comes from a constant; CreateFormattedTextEditor does the same from its
                // own constant.
                item.ReadOnly = IntConstants.Get(87064) != 0;
                return item;
            }

            internal RepositoryItemTextEdit CreateReadOnlyTextEditor()
            {
                // Returns a default text editor; no ReadOnly setting is applied here.
                return new RepositoryItemTextEdit();
            }

            internal RepositoryItemMemoExEdit CreateMemoEditor()
            {
                return new RepositoryItemMemoExEdit();
            }

            internal RepositoryItemTextEdit CreatePlainTextEditor()
            {
                return new RepositoryItemTextEdit();
            }

            internal RepositoryItemTextEdit CreateFormattedTextEditor()
            {
                RepositoryItemTextEdit item = new RepositoryItemTextEdit();
                item.ReadOnly = IntConstants.Get(87068) != 0;
                return item;
            }

            internal string PassThroughText(string text)
            {
                return text;
            }

            internal bool IsFeatureEnabled(string name)
            {
                return IntConstants.Get(87072) != 0;
            }

            internal bool HasExcludedValue(BaseEdit edit)
            {
                string text = edit.Text;
                // The array's length and both slot indexes come from constants; any slot not
                // filled stays null.
                string[] values = new string[IntConstants.Get(87076)];
                values[IntConstants.Get(87080)] = ResourceStrings.GetString(260607);
                values[IntConstants.Get(87084)] = ResourceStrings.GetString(260632);
                // Contains uses default string equality, which is ordinal and case-sensitive: text
                // must match one resource string exactly, so a difference in case alone gives
                // false.
                return values.Contains(text);
            }
        }

        /// <summary>
        /// Adds a spacer to a shown input box so content lines up beside the anchor control.
        /// </summary>
        private sealed class InputBoxLayout
        {
            public XtraInputBoxForm InputBoxForm;
            public Control AnchorControl;

            internal void OnInputBoxShown(object sender, EventArgs e)
            {
                Size formSize = InputBoxForm.Size;
                // Example: a form 400 wide with an anchor control 300 wide gives a 100-wide panel.
                int widthPadding = formSize.Width - AnchorControl.Width;
                Control.ControlCollection formControls = InputBoxForm.Controls;
                SpacerPanel panel = new SpacerPanel();
                panel.Anchor = (AnchorStyles)IntConstants.Get(87088);
                panel.Width = widthPadding;
                panel.Height = AnchorControl.Height;
                panel.Top = AnchorControl.Top;
                formSize = InputBoxForm.Size;
                // Left is the form width divided by a constant, so with a 400-wide form the
                // panel's position scales from that width.
                panel.Left = formSize.Width / IntConstants.Get(87092);
                formControls.Add(panel);
            }
        }

        /// <summary>
        /// Writes a form's position, size and maximized state into its configuration entry when it
        /// closes, then saves all configurations as JSON.
        /// </summary>
        private sealed class FormStateSaver
        {
            public string ConfigKey;
            public UserFormConfigurationData FormConfiguration;
            public XtraForm Form;
            public UserFormConfigurations FormConfigurations;
            public string ConfigFilePath;

            internal bool IsMatchingConfig(UserFormConfigurationData data)
            {
                // Entries match on FormName by ordinal, case-sensitive comparison, and a null
                // FormName matches a null ConfigKey.
                return string.Equals(data.FormName, ConfigKey);
            }

            internal void OnFormClosed(object sender, FormClosedEventArgs e)
            {
                // Writing the key back keeps this entry findable by IsMatchingConfig the next time
                // the form opens.
                FormConfiguration.FormName = ConfigKey;
                Point location = Form.Location;
                FormConfiguration.X = location.X;
                location = Form.Location;
                FormConfiguration.Y = location.Y;
                // Maximized is true only when the window state's int value equals the constant.
                FormConfiguration.Maximized = (int)Form.WindowState == IntConstants.Get(87096);
                Size size = Form.Size;
                FormConfiguration.Width = size.Width;
                size = Form.Size;
                FormConfiguration.Height = size.Height;
                // Save writes the whole FormConfigurations object, so the values above reach the
                // file only through that collection.
                JsonLoader.Save(FormConfigurations, ConfigFilePath);
            }
        }

        private sealed class GridViewHandler
        {
            public GridView GridView;

            internal void OnGridViewEvent(object sender, EventArgs e)
            {
                // Runs on each DataSourceChanged of the grid view.
                GridView.OptionsView.ColumnAutoWidth = IntConstants.Get(87100) != 0;
            }
        }

        private sealed partial class HelpLauncher
        {
            public string HelpTopic;
            public SelectionFilterFormBase HelpProvider;
            public Control HelpControl;
            public int HelpIndex;

            internal void OpenHelpTopic()
            {
                // Process.Start receives HelpTopic as given, so it may name a file or address to
                // open.
                Process.Start(HelpTopic);
            }

            internal void OnHelpRequested(object sender, HelpEventArgs e)
            {
                // Marking the event handled stops the help request from passing on to parent
                // controls.
                e.Handled = true;
                OpenHelpTopic();
            }

            internal void ValidateAndConfirm()
            {
                // A null path skips the existence check and goes straight to the selection dialog.
                string filePath = HelpProvider.GetSelectedFile();
                if (filePath != null)
                {
                    if (!System.IO.File.Exists(filePath))
                    {
                        // For a missing file the path and a resource message are shown, and the
                        // method returns without opening the selection.
                        MessageBoxPresenter.Show(filePath, ResourceStrings.GetString(2972));
                        return;
                    }
                }

                DialogResult result = HelpProvider.ShowSelection();
                // ApplySelection runs only when the selection is confirmed with OK.
                if (result == DialogResult.OK)
                    HelpProvider.ApplySelection();
            }
        }
    }
}
