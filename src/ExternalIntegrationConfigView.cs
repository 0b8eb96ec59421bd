/*
 * Edits the field definitions of an external integration in a banded grid. The grid works on a
 * list copy of the definition's tool fields, and row changes write that list back into the
 * definition. Focus changes refresh the choice pick list, and cells with unknown choice keys are
 * highlighted.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Integration;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
	internal partial class ExternalIntegrationConfigView : SelectionFilterFormBase, IConfigurable<ExternalIntegrationConfigurationData>, IDocumentSource
	{
		// -------------------------------------------------------------------------

		#region Properties

		private string GetDisplayName() => ConfigurationData.GetName();

		#endregion

		// -------------------------------------------------------------------------

		#region Event Handlers

		private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Refreshes the pick list for the row that just gained focus.
			UpdateFieldChoicePickList(e.FocusedRowHandle);
		}

		private void OnRowObjectChanged(object sender, RowObjectEventArgs e)
		{
			UpdateFieldChoicePickList(gridView.FocusedRowHandle);
		}

		private void OnRowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			if (ReferenceEquals(e.Column, validatedColumn))
			{
				Dictionary<string, string[]> FieldUIDictionary = ExternalIntegrationHelper.GetFieldChoicesUIDictionary();
				// A null cell value is checked as an empty string; any value not found as a key
				// gets a yellow background.
				if (!FieldUIDictionary.ContainsKey(e.CellValue?.ToString() ?? ""))
					e.Appearance.BackColor = System.Drawing.Color.Yellow;
			}
		}

		private void OnInitNewRow(object sender, InitNewRowEventArgs e)
		{
			bandedGridView.SetRowCellValue(e.RowHandle, bandColumn, IsNewRowAllowed);

			// The new row's order id is the current highest FieldOrderId plus an offset taken from
			// IntConstants.
			bandedGridView.SetRowCellValue(e.RowHandle, insertBandColumn, FieldDefinitions.Max(p => p.FieldOrderId) + IntConstants.Get(26836));
		}

		private void OnDefinitionRowChanged(object sender, RowObjectEventArgs e)
		{
			// Copies the grid's working list back into the definition, then reports the change.
			Definition.ToolFields = FieldDefinitions.ToArray();
			DataChanged(IntConstants.Get(26840) != 0);
		}

		private void OnRowDeleted(object sender, DevExpress.Data.RowDeletedEventArgs e)
		{
			// Keeps only the fields whose match flag against the deleted row equals a value from
			// IntConstants.
			Definition.ToolFields = (from Field in Definition.ToolFields where (Equals(Field, e.Row) ? 1 : 0) == IntConstants.Get(91288) select Field).ToArray();
		}

		private void ApplyFieldVisibility(ExternalIntegrationFieldDefinition item)
		{
			if (ExternalIntegrationHelper.IsChoiceField(item))
			{
				// Visibility is changed only for choice fields, and only while the band column
				// allows editing.
				if (bandColumn.OptionsColumn.AllowEdit)
					item.IsVisible = IntConstants.Get(26844) != 0;
			}
		}

		#endregion // Event Handlers

		// -------------------------------------------------------------------------

		#region Methods

		private void BindFieldDefinitions(ExternalIntegrationDefinition item)
		{
			// The grid gets a new list rather than the ToolFields array itself, so row edits reach
			// the definition only when OnDefinitionRowChanged copies them back.
			bandedGridView.GridControl.DataSource = new List<ExternalIntegrationFieldDefinition>(item.ToolFields);
		}

		#endregion // Methods

		// -------------------------------------------------------------------------

	}
}
