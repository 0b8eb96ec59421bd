/*
 * Sets up the box-out grid. It binds the grid to BoxOutDefinitions, then maps each banded column
 * to a BoxOutPlacementDefinition property through a fluent column query. It then subscribes the
 * change and focus handlers and turns off in-grid editing for every column in the view.
 */
using System.Windows.Forms;

using System.Linq.Expressions;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.BandedGrid;

using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{    
    internal partial class SleevePlacementGridBuilder 
        : SelectionFilterFormBase, IConfigurable<SleevesConfigurationData>, IDocumentSource
    {
        #region Private Methods

        private void BuildBoxOutColumns()
        {
            boxOutGrid.DataSource = BoxOutDefinitions;

            // Each AddColumn pairs a column field with a property selector expression, and the
            // selector decides what is shown, not the column name: boxOutFamilyColumn shows
            // RuleName and boxOutWidthColumn shows AssociationMethod. The four properties passed
            // StorageKey.Length get that storage key, and only AssociationMethod gets a custom
            // editor from CreateAssociationMethodEditor.
            boxOutBandedView
                .ToColumnQuery<BoxOutPlacementDefinition>(null)
                .AddColumn(boxOutFamilyColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.RuleName)
                .AddColumn(boxOutTypeColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.FamilyName)
                .AddColumn(boxOutLevelColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.FamilyType)
                .AddColumn(boxOutOffsetColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.FilePath)
                .AddColumn(boxOutRefColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.EvaluateInsulation)
                .AddColumn(boxOutHeightColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.AssociationValue
                    , storageKey: StorageKey.Length)
                .AddColumn(boxOutDepthColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.IncrementHeightValue
                    , storageKey: StorageKey.Length)
                .AddColumn(boxOutNoteColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.IncrementWidthValue
                    , storageKey: StorageKey.Length)
                .AddColumn(boxOutIdColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.LengthExtensionValue
                    , storageKey: StorageKey.Length)
                .AddColumn(boxOutWidthColumn
                    , (BoxOutPlacementDefinition bodf) => bodf.AssociationMethod
                    , CreateAssociationMethodEditor());

            // OnCellValueChanged and OnFocusedRowChanged are subscribed to this view's cell-edit
            // and row-focus events.
            boxOutBandedView.CellValueChanged += OnCellValueChanged;
            boxOutBandedView.FocusedRowChanged += OnFocusedRowChanged;
            
            // This runs after every AddColumn call, so the read-only flag reaches each column then
            // in the view, including the one given the custom editor.
            boxOutBandedView
                .Columns.ForEach(column => column.OptionsColumn.AllowEdit = false);
        }
        #endregion
    }
}
