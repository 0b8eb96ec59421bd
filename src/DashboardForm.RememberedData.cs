/*
 * Restores the dashboard's remembered browser state into its controls and saves it back later.
 * BindControls loads the remembered data, selects the tab, checks the saved filter button, fills
 * the four combo boxes, clears stale values, then wires the change handlers. SaveBrowserState
 * reads the same controls back into the remembered data and writes it out. OnCellValueChanged
 * rebuilds the hot-key bindings whenever an item's notes cell is edited.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using alleBex.Core.Revit.FamilyBrowser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
  internal partial class DashboardForm : BaseForm
  {
    #region Static Variables

    /// <summary>
    /// Static, so every DashboardForm instance sees the same item array.
    /// </summary>
    internal static FamilyContentItem[] ContentItems
    {
      get
      {
        return contentItems;
      }
      set => contentItems = value;
    }

    #endregion

    #region Private Variables

    private CheckButton[] FilterCheckButtons
    {
      get
      {
        return filterCheckButtons;
      }
      set => filterCheckButtons = value;
    }
    private CheckButton[] CardViewGroupCheckButtons
    {
      get
      {
        return cardViewGroupCheckButtons;
      }
      set => cardViewGroupCheckButtons = value;
    }
    private CheckedComboBoxEdit[] CardViewGroupComboBoxes
    {
      get
      {
        return cardViewGroupComboBoxes;
      }
      set => cardViewGroupComboBoxes = value;
    }

    #endregion

    #region Initializations

    private void BindControls()
    {
      // Order matters: the saved CardViewGroupIndex and FilterButtonIndex are positions in these
      // arrays, so reordering them changes what a stored index restores.
      CardViewGroupCheckButtons = new CheckButton[] { groupButtonFirst, groupButton, groupButtonThird, categoryButton };
      CardViewGroupComboBoxes = new CheckedComboBoxEdit[] { familyComboBox, nameComboBox, monthFilter, parameterComboBox };
      FilterCheckButtons = new CheckButton[] { exportButton, filterButtonSecond, applyButton };

      FamilyBrowserRememberedData rememberedData = Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);

      //TabPane control
      mainTabs.SelectedPage = !rememberedData.ShowAlternatePage ? gridPage : alternatePage;

      //CardView Filtering
      if (rememberedData.FilterButtonIndex >= 0 && rememberedData.FilterButtonIndex < FilterCheckButtons.Length)
        FilterCheckButtons[rememberedData.FilterButtonIndex].Checked = true;

      //Card View Group comboboxes
      CardViewGroupComboBoxes.ForEach(SetPopupItemHeight);

      // SaveBrowserState reads the same four fields from the same boxes, so this pairing must stay
      // in step with it.
      Util.SetEditValue(familyComboBox, rememberedData.AutoFilterBy);
      Util.SetEditValue(nameComboBox, rememberedData.CategoryFilter);
      Util.SetEditValue(monthFilter, rememberedData.TypeFilter);
      Util.SetEditValue(parameterComboBox, rememberedData.ManufacturerFilter);

      // Calls the combo boxes' change handler once by hand, before the subscription below attaches
      // it.
      ComboSmartSetMatches_SelectedValueChanged(Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath), EventArgs.Empty);

      // If the restored family value is not among the box's items, it is blanked; when the box has
      // no items at all, the other three filters are blanked too.
      if (!familyComboBox.Properties.Items.Contains(familyComboBox.EditValue.ToString()))
      {
        Util.SetEditValue(familyComboBox, "");
        if (familyComboBox.Properties.Items.IsEmpty())
        {
          Util.SetEditValue(nameComboBox, "");
          Util.SetEditValue(monthFilter, "");
          Util.SetEditValue(parameterComboBox, "");
        }
      }

      //Card View Group checkButtons
      if (rememberedData.CardViewGroupIndex >= 0 && rememberedData.CardViewGroupIndex < CardViewGroupCheckButtons.Length)
        Shown += (sender, e) => CardViewGroupCheckButtons[rememberedData.CardViewGroupIndex].Checked = true;

      // Keeps ShowAlternatePage on the loaded object in step with the tab the user picks.
      mainTabs.SelectedPageChanged += (object sender, DevExpress.XtraBars.Navigation.SelectedPageChangedEventArgs e) =>
      {
        rememberedData.ShowAlternatePage = mainTabs.SelectedPage == alternatePage;
      };

      CardViewGroupComboBoxes.ForEach(comboSmartSetMatches => comboSmartSetMatches.SelectedValueChanged += ComboSmartSetMatches_SelectedValueChanged);

      CardViewGroupCheckButtons.ForEach(checkButton =>
      {
        checkButton.CheckedChanged += CardViewGroupCheckButton_CheckedChanged;
        OverrideCheckButtonWithCustomImagePainter(checkButton);
      });
    }
    /// <summary>
    /// Control values are copied onto a freshly loaded remembered-data object, and then that data
    /// is written out to the same JSON path.
    /// </summary>
    private void SaveBrowserState()
    {
      FamilyBrowserRememberedData frd = Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);

      frd.AutoFilterBy = familyComboBox.EditValue.ToString();
      frd.CategoryFilter = nameComboBox.EditValue.ToString();
      frd.TypeFilter = monthFilter.EditValue.ToString();
      frd.ManufacturerFilter = parameterComboBox.EditValue.ToString();

      // IndexOf(true) gives the first checked button, so checked states [false, true, false,
      // false] store 1. With none checked it stores -1, which the range check in BindControls
      // ignores.
      frd.CardViewGroupIndex = CardViewGroupCheckButtons.Select(cb => cb.Checked).ToList().IndexOf(true);
      frd.FilterButtonIndex = FilterCheckButtons.Select(cb => cb.Checked).ToList().IndexOf(true);
      Revit.FamilyBrowser.RememberedDataToJSON(Revit.FamilyBrowser.RememberedDataJSONPath);
    }
    #endregion

    #region Private Methods
    internal void RefreshCardView()
    {
      // Reloads the grid rows first, then commits the focused row's pending edits.
      gridView.RefreshData();
      gridView.UpdateCurrentRow();
    }
    #endregion

    /// <summary>
    /// Only edits to the notes column have any effect; all other columns are ignored.
    /// </summary>
    private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      if (e is null) return;
      if (e.Column.FieldName == notesColumn.FieldName)
      {
        FamilyContentItem selectedItem = gridView.GetRow(e.RowHandle) as FamilyContentItem;
        HashSet<HotKeyBinding> hotKeysSet = Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath).HotKeyBindings.ToHashSet();
        // Drops the first binding whose CompanyName equals the item's Name; if there is no match,
        // FirstOrDefault yields null and nothing is removed.
        hotKeysSet.Remove(hotKeysSet.Where(h => h.CompanyName == selectedItem.Name).FirstOrDefault());

        // Blank or whitespace notes leave the binding removed; for example, clearing item "A"'s
        // notes deletes A's hot keys.
        if (!string.IsNullOrWhiteSpace(selectedItem.Notes))
        {
          HotKeyBinding companyHotKeys = new HotKeyBinding()
          {
            CompanyName = selectedItem.Name,
            HotKeyList = selectedItem.Notes
          };
          hotKeysSet.Add(companyHotKeys);
        }

        // Stores the rebuilt set as an array on the object returned by this fresh load call.
        Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath).HotKeyBindings = hotKeysSet.ToArray();
      }
    }
  }
}
