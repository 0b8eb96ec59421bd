using System;
using System.Collections.Generic;
using System.ComponentModel;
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
        /// <summary>
        /// Sets up the point grid, toolbar actions and origin-point picker; runs as an event
        /// handler.
        /// </summary>
        private void InitializeGrid(object sender, EventArgs e)
        {
            SingletonHolder72.Invoke(gridControl, FormValueAccessor.Create(this));

            // Column names do not match the members they show: nameColumn, valueColumn and
            // unitColumn hold X, Y and Z; captionColumn holds Number and valuesColumn holds
            // Description. Rows are loaded first, then limited to those IncludePoint accepts.
            ColumnViewExtensions.ToColumnQuery<SurveyPoint>(gridView, null, IntConstants.Get(10212) != 0)
                .Bind<string>(captionColumn, p => p.Number, null, IntConstants.Get(10224) != 0, IntConstants.Get(10228) != 0, IntConstants.Get(10232) != 0, IntConstants.Get(10236) != 0, null, null, null)
                .Bind<string>(valuesColumn, p => p.Description, null, IntConstants.Get(10248) != 0, IntConstants.Get(10252) != 0, IntConstants.Get(10256) != 0, IntConstants.Get(10260) != 0, null, null, null)
                .Bind<string>(codeColumn, p => p.Code, null, IntConstants.Get(10272) != 0, IntConstants.Get(10276) != 0, IntConstants.Get(10280) != 0, IntConstants.Get(10284) != 0, null, null, null)
                .Bind<string>(remarkColumn, p => p.Remark, null, IntConstants.Get(10296) != 0, IntConstants.Get(10300) != 0, IntConstants.Get(10304) != 0, IntConstants.Get(10308) != 0, null, null, null)
                .Bind<string>(layerColumn, p => p.Layer, null, IntConstants.Get(10320) != 0, IntConstants.Get(10324) != 0, IntConstants.Get(10328) != 0, IntConstants.Get(10332) != 0, null, null, null)
                .Bind<bool>(activeColumn, p => p.IsActive, null, IntConstants.Get(10344) != 0, IntConstants.Get(10348) != 0, IntConstants.Get(10352) != 0, IntConstants.Get(10356) != 0, null, null, null)
                .Bind<double>(nameColumn, p => p.X, null, IntConstants.Get(10368) != 0, IntConstants.Get(10372) != 0, IntConstants.Get(10376) != 0, IntConstants.Get(10380) != 0, null, null, null)
                .Bind<double>(valueColumn, p => p.Y, null, IntConstants.Get(10392) != 0, IntConstants.Get(10396) != 0, IntConstants.Get(10400) != 0, IntConstants.Get(10404) != 0, null, null, null)
                .Bind<double>(unitColumn, p => p.Z, null, IntConstants.Get(10416) != 0, IntConstants.Get(10420) != 0, IntConstants.Get(10424) != 0, IntConstants.Get(10428) != 0, null, null, null)
                .EndColumns()
                .Load()
                .Filter(IncludePoint);

            ViewOptionSetter.Invoke(Tokenizer.Invoke(gridView), IntConstants.Get(10432) != 0);
            InstanceHolder0219.Invoke(activeColumn);
            InstanceHolder0219.Invoke(codeColumn);

            // The three coordinate columns (X, Y, Z) all get the same setup from
            // ConfigureCoordinateColumn.
            var coordinateColumns = new GridColumn[] { nameColumn, valueColumn, unitColumn };
            CollectionHelper.ForEach<GridColumn>(coordinateColumns, ConfigureCoordinateColumn);

            // Navigator, row, validation and display-text handlers are attached only after the
            // columns are bound and the rows loaded.
            NavigatorClickHook.Invoke(NavigatorAccessor.Invoke(gridControl), new NavigatorButtonClickEventHandler(HandleNavigatorClick));
            InitNewRowHook.Invoke(gridView, new InitNewRowEventHandler(OnInitNewRow));
            CancelEventHook.Invoke(gridView, new CancelEventHandler(ValidateSelection));
            SingletonHolder633.Invoke(gridView, new ValidateRowEventHandler(OnValidateRow));
            Holder026.Invoke(gridView, new CustomColumnDisplayTextEventHandler(OnCustomColumnDisplayText));
            RowObjectEventHook.Invoke(gridView, new RowObjectEventHandler(OnRowObjectChanged));
            DeferredActions.Schedule(new Action(OnDeferredLoad));
            FormClosingHooks.Create(this, new FormClosingEventHandler(ConfirmClose));

            // Each toolbar item gets its image and its click handler as a pair.
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(applyValueItem), ImageLibrary.Image15054);
            InstanceHolder563.Invoke(applyValueItem, new ItemClickEventHandler(PromptAndApplyValue));
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(showValuesItem), ImageLibrary.Image15083);
            InstanceHolder563.Invoke(showValuesItem, new ItemClickEventHandler(ShowParameterValues));
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(exportItem), ImageLibrary.Image15484);
            InstanceHolder563.Invoke(exportItem, new ItemClickEventHandler(ExportToExcel));
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(selectItem), ImageLibrary.Image15521);
            InstanceHolder563.Invoke(selectItem, new ItemClickEventHandler(SelectMatchingElements));
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(applyValueItem), ImageLibrary.Image15054);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(showValuesItem), ImageLibrary.Image15083);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(exportItem), ImageLibrary.Image15484);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(selectItem), ImageLibrary.Image15521);

            // The keys must be distinct OriginPoint values, or the dictionary initializer's Add
            // throws ArgumentException when the form is built.
            originPointLookUpEdit.DataSource = new Dictionary<OriginPoint, string>
            {
                {(OriginPoint)IntConstants.Get(10452), ResourceStrings.GetString(39120)},
                {(OriginPoint)IntConstants.Get(10456), ResourceStrings.GetString(39151)},
                {(OriginPoint)IntConstants.Get(10460), ResourceStrings.GetString(39188)}
            };
            LookUpMemberSetter.Invoke(originPointLookUpEdit, ResourceStrings.GetString(5595));
            LookUpKeySetter.Invoke(originPointLookUpEdit, ResourceStrings.GetString(5588));
            // Existing lookup columns are cleared before adding one, so the dropdown shows only
            // the single display-member column.
            ComboItemsClearer.Invoke(LookUpColumnsAccessor.Invoke(originPointLookUpEdit));
            LookUpColumnAdder.Invoke(LookUpColumnsAccessor.Invoke(originPointLookUpEdit), LookUpColumnFactory.Create(LookUpMemberAccessor.Invoke(originPointLookUpEdit)));
            TextEditStyleSetter.Invoke(originPointLookUpEdit, (TextEditStyles)IntConstants.Get(10464));
            LookUpFlagSetter.Invoke(originPointLookUpEdit, IntConstants.Get(10468) != 0);

            // The initial edit value and check state are set before the change handlers are
            // attached below, so setting them here does not run OnOriginPointChanged.
            EditValueSetter.Invoke(originPointItem, InstanceHolder1244.Invoke(SingletonHolder504.Create(this)));
            Holder0124.Invoke(checkItem, CheckStateAccessor.Invoke(SingletonHolder504.Create(this)));
            EditValueChangedHook.Invoke(originPointItem, new EventHandler(OnOriginPointChanged));
            // The check item's click and the origin point's edit-value change both route to the
            // same OnOriginPointChanged handler.
            SingletonHolder194.Invoke(checkItem, new ItemClickEventHandler(OnOriginPointChanged));
            EditorEventBinder.Attach(editorHost);
        }
        #endregion
    }
}
