/*
 * Shows a modal dialog that lists selection filters in a DevExpress grid and returns the one the
 * user picks. PickSelectionFilter creates and themes the form, shows it and reads the result
 * before the form is disposed. The constructor binds the column field names and loads the filters
 * from SelectionFilterSource. The Load handler then attaches that data and sets up the columns,
 * sorting and grid behaviour. A row click with the configured click count closes the dialog with
 * OK, but only when a row is selected.
 */
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.SelectionFilter;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace alleBex
{
    internal sealed class
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
    SelectionFilterForm : SelectionFilterFormBase
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
    {
        #region Data

        public static SelectionFilter PickSelectionFilter(Form owner)
        {
            using (SelectionFilterForm
                form = new SelectionFilterForm())
            {
                ResourceLocator locator = new ResourceLocator();

                // The title is a localized resource string with the add-in version appended.
                form.Text = string.Concat(ResourceStrings.GetString(53161), locator.Version);
                EditorEventBinder.ApplyTheme(form, locator.Theme, null, IntConstants.GetInt(14920) != 0);



                // Any result other than OK, including closing the window, returns the stored
                // SelectionFilterStore.Filter rather than null. SelectedFilter() is read here,
                // inside the using block, while the grid still exists. A null owner falls back to
                // AddinContext.OwnerWindow.
                return form.ShowDialog(owner ?? AddinContext.OwnerWindow) == DialogResult.OK ? form.SelectedFilter() : SelectionFilterStore.Filter;
            }
        }


        /// <summary>
        /// Holds the filters from SelectionFilterSource in a BindingList, which the grid uses as
        /// its data source.
        /// </summary>
        private BindingList<SelectionFilter> SelectionFilterData { get; }

        private IContainer components = null;
        private ActionButton SelectButton;
        private GridControl GridMain;
        private GridView Gridview;
        private GridColumn IsNetworkFilter;
        private GridColumn NameField;
        private GridColumn GroupByField;
        private GridColumn SubGroupByField;

        #endregion

        #region Contructor

        private SelectionFilterForm()
        {
            InitializeComponent();

            // These field names come from the SelectionFilter property names and replace the
            // resource-string names set in InitializeComponent, so the bindings follow the model
            // properties.
            IsNetworkFilter.FieldName = nameof(SelectionFilter.IsNetworkFilter);
            NameField.FieldName = nameof(SelectionFilter.Name);
            GroupByField.FieldName = nameof(SelectionFilter.Group);
            SubGroupByField.FieldName = nameof(SelectionFilter.SubGroup);

            SelectionFilterData = new BindingList<SelectionFilter>(ElementCollector.Get<SelectionFilterSource>().Filters);

            Gridview.RowClick += Gridview_RowClick;

            // SelectionMessage is given to the form binding as its message source.
            this.GetBinding().SetMessage(SelectionMessage);
        }

        #endregion

        #region Button Handlers

        private void SelectionFilterForm_Load(object sender, EventArgs e)
        {
            // The data source is set only at Load, after the constructor has built the list. The
            // column and sort setup below runs against the bound data.
            GridMain.DataSource = SelectionFilterData;

            _ = Gridview.ToColumnQuery<SelectionFilter>(null, IntConstants.GetInt(14928) != 0)
                .Column(IsNetworkFilter, x => x.IsNetworkFilter, null, IntConstants.GetInt(14940) != 0, IntConstants.GetInt(14944) != 0, IntConstants.GetInt(14948) != 0, IntConstants.GetInt(14952) != 0, null, null, null)
                .Column(NameField, x => x.Name, null, IntConstants.GetInt(14964) != 0, IntConstants.GetInt(14968) != 0, IntConstants.GetInt(14972) != 0, IntConstants.GetInt(14976) != 0, null, null, null)
                .Column(GroupByField, x => x.Group, null, IntConstants.GetInt(14988) != 0, IntConstants.GetInt(14992) != 0, IntConstants.GetInt(14996) != 0, IntConstants.GetInt(15000) != 0, null, null, null)
                .Column(SubGroupByField, x => x.SubGroup, null, IntConstants.GetInt(15012) != 0, IntConstants.GetInt(15016) != 0, IntConstants.GetInt(15020) != 0, IntConstants.GetInt(15024) != 0, null, null, null);

            // ClearAndAddRange replaces any earlier sort. Rows sort by the network flag, then
            // group, then subgroup, with each direction taken from a constant.
            Gridview.SortInfo.ClearAndAddRange(new[]
            {
                new GridColumnSortInfo(IsNetworkFilter, (ColumnSortOrder)IntConstants.GetInt(15036)),
                new GridColumnSortInfo(GroupByField, (ColumnSortOrder)IntConstants.GetInt(15044)),
                new GridColumnSortInfo(SubGroupByField, (ColumnSortOrder)IntConstants.GetInt(15052)),
            });

            Gridview.OptionsBehavior.Editable = IntConstants.GetInt(15056) != 0;
            Gridview.OptionsBehavior.ReadOnly = IntConstants.GetInt(15060) != 0;
            Gridview.OptionsView.ShowGroupPanel = IntConstants.GetInt(15064) != 0;
        }

        private void Gridview_RowClick(object sender, RowClickEventArgs e)
        {
            // The click must match the configured click count. A click with no selected row leaves
            // the dialog open.
            if (e.Clicks == IntConstants.GetInt(15220))
            {
                if (SelectedFilter() != null)
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Returns null when no row is selected. If several rows are selected, only the first is
        /// returned.
        /// </summary>
        private SelectionFilter SelectedFilter() => Gridview.GetSelectedItems<SelectionFilter>().Cast<SelectionFilter>().FirstOrDefault();

        #endregion

        #region Helper

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Returns an empty string when nothing is selected, otherwise a localized message.
        /// </summary>
        private string SelectionMessage()
        {
            if (!Gridview.GetSelectedItems<SelectionFilter>().Cast<SelectionFilter>().Any())
            {
                return "";
            }

            return ResourceStrings.GetString(53319);
        }

        /// <summary>
        /// The grid and view stay inside BeginInit/EndInit and SuspendLayout/ResumeLayout, so their
        /// settings are applied as one batch. The Load handler is attached at the end of this
        /// setup.
        /// </summary>
        private void InitializeComponent()
        {
            SelectButton = new ActionButton();
            GridMain = new GridControl();
            Gridview = new GridView();
            IsNetworkFilter = new GridColumn();
            NameField = new GridColumn();
            GroupByField = new GridColumn();
            SubGroupByField = new GridColumn();
            ((ISupportInitialize)GridMain).BeginInit();
            ((ISupportInitialize)Gridview).BeginInit();
            SuspendLayout();

            SelectButton.Anchor = (AnchorStyles)IntConstants.GetInt(15068);
            SelectButton.ButtonText = ResourceStrings.GetString(3090);
            SelectButton.CloseForm = IntConstants.GetInt(15072) != 0;
            SelectButton.Description = ResourceStrings.GetString(3101);
            SelectButton.HasBorder = IntConstants.GetInt(15076) != 0;
            SelectButton.IsPrimary = IntConstants.GetInt(15080) != 0;
            SelectButton.Location = new Point(IntConstants.GetInt(15084), IntConstants.GetInt(15088));
            SelectButton.Margin = new Padding(IntConstants.GetInt(15092));
            SelectButton.Name = ResourceStrings.GetString(3114);
            SelectButton.ResourceKey = ResourceStrings.GetString(3161);
            SelectButton.ShowIcon = IntConstants.GetInt(15096) != 0;
            SelectButton.Size = new Size(IntConstants.GetInt(15100), IntConstants.GetInt(15104));
            SelectButton.TabIndex = IntConstants.GetInt(15108);

            GridMain.Anchor = (AnchorStyles)IntConstants.GetInt(15112);
            GridMain.Location = new Point(IntConstants.GetInt(15116), IntConstants.GetInt(15120));
            GridMain.MainView = Gridview;
            GridMain.Name = ResourceStrings.GetString(53172);
            GridMain.Size = new Size(IntConstants.GetInt(15124), IntConstants.GetInt(15128));
            GridMain.TabIndex = IntConstants.GetInt(15132);
            GridMain.ViewCollection.AddRange(new BaseView[] { Gridview });

            Gridview.Columns.AddRange(new GridColumn[] { IsNetworkFilter, NameField, GroupByField, SubGroupByField });
            Gridview.GridControl = GridMain;
            Gridview.Name = ResourceStrings.GetString(53227);

            IsNetworkFilter.FieldName = ResourceStrings.GetString(50371);
            IsNetworkFilter.Name = ResourceStrings.GetString(50371);
            IsNetworkFilter.Visible = IntConstants.GetInt(15164) != 0;
            IsNetworkFilter.VisibleIndex = IntConstants.GetInt(15168);

            NameField.FieldName = ResourceStrings.GetString(44481);
            NameField.Name = ResourceStrings.GetString(44481);
            NameField.Visible = IntConstants.GetInt(15172) != 0;
            NameField.VisibleIndex = IntConstants.GetInt(15176);

            GroupByField.FieldName = ResourceStrings.GetString(50263);
            GroupByField.Name = ResourceStrings.GetString(50263);
            GroupByField.Visible = IntConstants.GetInt(15180) != 0;
            GroupByField.VisibleIndex = IntConstants.GetInt(15184);

            SubGroupByField.FieldName = ResourceStrings.GetString(50313);
            SubGroupByField.Name = ResourceStrings.GetString(50313);
            SubGroupByField.Visible = IntConstants.GetInt(15188) != 0;
            SubGroupByField.VisibleIndex = IntConstants.GetInt(15192);

            AutoScaleDimensions = new SizeF(IntConstants.GetFloat(15196), IntConstants.GetFloat(15200));
            AutoScaleMode = (AutoScaleMode)IntConstants.GetInt(15204);
            ClientSize = new Size(IntConstants.GetInt(15208), IntConstants.GetInt(15212));
            Controls.Add(GridMain);
            Controls.Add(SelectButton);
            Name = ResourceStrings.GetString(53276);
            Text = ResourceStrings.GetString(53276);
            Load += SelectionFilterForm_Load;
            ((ISupportInitialize)GridMain).EndInit();
            ((ISupportInitialize)Gridview).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
