/*
 * Sets up the point grid and its toolbar when the form's initialization event fires.
 * Settings.Points becomes the grid's data source, and a fluent column query over SurveyPoint binds
 * columns, loads them and filters rows through IncludePoint. Grid, form and bar-item events are
 * then routed to this form's handlers. The origin-point lookup and the check item are filled from
 * Settings and get their change handlers last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Points;

namespace alleBex
{
    internal partial class ElementGridForm : SelectionFilterFormBase
    {
        #region EVENTS
        private void InitializeGrid(object sender, EventArgs e)
        {
            // The data source is assigned before the column query below, which loads and filters
            // the view.
            gridControl.DataSource = Settings.Points;

            // Each AddColumn ties one column to a SurveyPoint property through a lambda. Each of
            // its four flags is an IntConstants value tested against zero. nameColumn, valueColumn
            // and unitColumn carry X, Y and Z, and Filter hands each point to IncludePoint.
            ColumnViewExtensions.ToColumnQuery<SurveyPoint>(gridView, null, IntConstants.Get(10212) != 0)
                .AddColumn<string>(captionColumn, p => p.Number, null, IntConstants.Get(10224) != 0, IntConstants.Get(10228) != 0, IntConstants.Get(10232) != 0, IntConstants.Get(10236) != 0, null, null, null)
                .AddColumn<string>(valuesColumn, p => p.Description, null, IntConstants.Get(10248) != 0, IntConstants.Get(10252) != 0, IntConstants.Get(10256) != 0, IntConstants.Get(10260) != 0, null, null, null)
                .AddColumn<string>(codeColumn, p => p.Code, null, IntConstants.Get(10272) != 0, IntConstants.Get(10276) != 0, IntConstants.Get(10280) != 0, IntConstants.Get(10284) != 0, null, null, null)
                .AddColumn<string>(remarkColumn, p => p.Remark, null, IntConstants.Get(10296) != 0, IntConstants.Get(10300) != 0, IntConstants.Get(10304) != 0, IntConstants.Get(10308) != 0, null, null, null)
                .AddColumn<string>(layerColumn, p => p.Layer, null, IntConstants.Get(10320) != 0, IntConstants.Get(10324) != 0, IntConstants.Get(10328) != 0, IntConstants.Get(10332) != 0, null, null, null)
                .AddColumn<bool>(activeColumn, p => p.IsActive, null, IntConstants.Get(10344) != 0, IntConstants.Get(10348) != 0, IntConstants.Get(10352) != 0, IntConstants.Get(10356) != 0, null, null, null)
                .AddColumn<double>(nameColumn, p => p.X, null, IntConstants.Get(10368) != 0, IntConstants.Get(10372) != 0, IntConstants.Get(10376) != 0, IntConstants.Get(10380) != 0, null, null, null)
                .AddColumn<double>(valueColumn, p => p.Y, null, IntConstants.Get(10392) != 0, IntConstants.Get(10396) != 0, IntConstants.Get(10400) != 0, IntConstants.Get(10404) != 0, null, null, null)
                .AddColumn<double>(unitColumn, p => p.Z, null, IntConstants.Get(10416) != 0, IntConstants.Get(10420) != 0, IntConstants.Get(10424) != 0, IntConstants.Get(10428) != 0, null, null, null)
                .EndColumns()
                .Load()
                .Filter(IncludePoint);

            gridView.OptionsView.ShowGroupPanel = IntConstants.Get(10432) != 0;
            // activeColumn and codeColumn stay bound to IsActive and Code but are hidden once the
            // query has built them.
            activeColumn.Visible = false;
            codeColumn.Visible = false;

            // The three columns bound to X, Y and Z are each passed to ConfigureCoordinateColumn.
            var coordinateColumns = new GridColumn[] { nameColumn, valueColumn, unitColumn };
            CollectionHelper.ForEach<GridColumn>(coordinateColumns, ConfigureCoordinateColumn);

            gridControl.EmbeddedNavigator.ButtonClick += new NavigatorButtonClickEventHandler(HandleNavigatorClick);
            gridView.InitNewRow += new InitNewRowEventHandler(OnInitNewRow);
            // ShowingEditor supplies a CancelEventArgs, so ValidateSelection can stop a cell
            // editor from opening.
            gridView.ShowingEditor += new CancelEventHandler(ValidateSelection);
            gridView.ValidateRow += new ValidateRowEventHandler(OnValidateRow);
            gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(OnCustomColumnDisplayText);
            gridView.RowUpdated += new RowObjectEventHandler(OnRowObjectChanged);
            // OnDeferredLoad is handed to DeferredActions.Schedule rather than run inline here.
            DeferredActions.Schedule(new Action(OnDeferredLoad));
            // ConfirmClose gets FormClosingEventArgs and can cancel the close.
            FormClosing += new FormClosingEventHandler(ConfirmClose);

            // Each bar item gets its icon from ImageLibrary and its click handler.
            applyValueItem.ImageOptions.Image = ImageLibrary.Image15054;
            applyValueItem.ItemClick += new ItemClickEventHandler(PromptAndApplyValue);
            showValuesItem.ImageOptions.Image = ImageLibrary.Image15083;
            showValuesItem.ItemClick += new ItemClickEventHandler(ShowParameterValues);
            exportItem.ImageOptions.Image = ImageLibrary.Image15484;
            exportItem.ItemClick += new ItemClickEventHandler(ExportToExcel);
            selectItem.ImageOptions.Image = ImageLibrary.Image15521;
            selectItem.ItemClick += new ItemClickEventHandler(SelectMatchingElements);
            applyValueItem.ImageOptions.Image = ImageLibrary.Image15054;
            showValuesItem.ImageOptions.Image = ImageLibrary.Image15083;
            exportItem.ImageOptions.Image = ImageLibrary.Image15484;
            selectItem.ImageOptions.Image = ImageLibrary.Image15521;

            // The lookup offers three OriginPoint keys, each mapped to a resource caption. The
            // keys must differ, or the collection initializer throws ArgumentException.
            originPointLookUpEdit.DataSource = new Dictionary<OriginPoint, string>
            {
                {(OriginPoint)IntConstants.Get(10452), ResourceStrings.GetString(39120)},
                {(OriginPoint)IntConstants.Get(10456), ResourceStrings.GetString(39151)},
                {(OriginPoint)IntConstants.Get(10460), ResourceStrings.GetString(39188)}
            };
            // DisplayMember and ValueMember are read from resource strings and pick which member
            // of each entry is shown and which becomes the edit value.
            originPointLookUpEdit.DisplayMember = ResourceStrings.GetString(5595);
            originPointLookUpEdit.ValueMember = ResourceStrings.GetString(5588);
            // Default lookup columns are cleared and only the display member is added back, so the
            // dropdown shows a single caption column.
            originPointLookUpEdit.Columns.Clear();
            originPointLookUpEdit.Columns.Add(new LookUpColumnInfo(originPointLookUpEdit.DisplayMember));
            originPointLookUpEdit.TextEditStyle = (TextEditStyles)IntConstants.Get(10464);
            originPointLookUpEdit.ShowHeader = IntConstants.Get(10468) != 0;

            // Both editors take their start values from Settings before the handlers below are
            // attached, so these assignments cannot reach OnOriginPointChanged.
            originPointItem.EditValue = Settings.OriginPoint;
            checkItem.Checked = Settings.UseTrueNorth;
            // A new origin point and a toggle of checkItem both go to OnOriginPointChanged.
            originPointItem.EditValueChanged += new EventHandler(OnOriginPointChanged);
            checkItem.CheckedChanged += new ItemClickEventHandler(OnOriginPointChanged);
            EditorEventBinder.Register(editorHost);
        }
        #endregion
    }
}
