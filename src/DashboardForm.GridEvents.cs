/*
 * Handles mouse, tooltip and grouping events for the dashboard's list and tile views of
 * FamilyContentItem rows. A left double click on a list cell, or a left click on a tile, places
 * the item through the active document's loader and raises item activation. A right click asks
 * before toggling the item's favorite flag. The group buttons act as one exclusive set that sets
 * or clears the tile view's group column.
 */
#nullable disable
namespace alleBex
{
  using DevExpress.Utils;
  using DevExpress.XtraEditors;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;
  using DevExpress.XtraGrid.Views.Tile.ViewInfo;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;

  internal partial class DashboardForm : BaseForm
  {
    private void GridMouseDown(object sender, MouseEventArgs e)
    {
      if (e == null)
        return;

      object row = null;
      if (sender == (object)gridView)
      {
        // Only double clicks or right clicks go on, so a single left click in the list view does
        // nothing here; tiles take any click.
        if (e.Clicks != 2 && e.Button != MouseButtons.Right)
          return;

        GridHitInfo info = gridView.CalcHitInfo(e.Location);
        if (info.HitTest == GridHitTest.RowCell)
          row = gridView.GetRow(info.RowHandle);
      }
      else if (sender == (object)tileView)
      {
        TileViewHitInfo info = tileView.CalcHitInfo(e.Location);
        if (info.HitTest == TileViewHitTest.Item)
          row = tileView.GetRow(info.RowHandle);
      }

      // A click outside a row cell or tile leaves row null, and the cast also drops rows of other
      // types.
      FamilyContentItem item = row as FamilyContentItem;
      if (item == null)
        return;

      switch (e.Button)
      {
        case MouseButtons.Left:
          ActiveDocumentProvider.GetCurrent().FamilyLoader.Place(item);
          OnItemActivated(item);
          return;
        // Declining a dialog leaves IsFavorite unchanged but still falls through to the filter
        // refresh below.
        case MouseButtons.Right:
          if (item.IsFavorite)
          {
            if (MessageBoxPresenter.Confirm(ResourceStrings.GetString(103495) + item.Name + ResourceStrings.GetString(103572), ResourceStrings.GetString(2386)))
              item.IsFavorite = false;
          }
          else if (MessageBoxPresenter.Confirm(ResourceStrings.GetString(103625) + item.Name + ResourceStrings.GetString(103696), ResourceStrings.GetString(2386)))
          {
            item.IsFavorite = true;
          }
          break;
        default:
          return;
      }

      // Only the right-click path gets here; re-running the filter lets a changed favorite flag
      // affect the rows shown.
      if (filterButtonSecond.Checked)
        FilterChanged(null, EventArgs.Empty);
    }

    private void ShowToolTip(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      if (e.SelectedControl == tileGrid)
      {
        TileViewHitInfo info = tileView.CalcHitInfo(e.ControlMousePosition);
        if (info.HitTest != TileViewHitTest.Item)
          return;

        // The tooltip uses the first element whose text bounds hold the cursor; with none, no
        // tooltip appears.
        TileItemElementViewInfo element = info.ItemInfo.Elements
          .Cast<TileItemElementViewInfo>()
          .Where(x => x.TextBounds.Contains(e.ControlMousePosition))
          .FirstOrDefault();

        if (element == null)
          return;

        e.Info = new ToolTipControlInfo(element, element.Text);
        return;
      }

      if (e.SelectedControl == gridControl)
      {
        GridHitInfo info = gridView.CalcHitInfo(e.ControlMousePosition);
        if (!info.InRowCell)
          return;

        FamilyContentItem item = (FamilyContentItem)gridView.GetRow(info.RowHandle);

        var titles = new string[2];
        titles[0] = item.Name;
        titles[1] = item.Description;

        // Distinct drops the description when it equals the name, so name "Door" with description
        // "Door" shows one line.
        IEnumerable<string> descriptions = titles.Distinct();

        var tip = new ToolTipControlInfo(item, string.Join(ResourceStrings.GetString(4804), descriptions));

        tip.ToolTipImage = item.Preview;
        e.Info = tip;
      }
    }

    private void BindColumnButtons(object sender, EventArgs e)
    {
      (CheckButton Button, TileViewColumn Column)[] tuples = new (CheckButton Button, TileViewColumn Column)[]
      {
        (groupButtonFirst, libraryColumn),
        (groupButton, priceColumn),
        (groupButtonThird, stockColumn),
        (categoryButton, categoryColumn),
      };

      // The subscriptions are off while the other buttons' Checked values change below, and are
      // restored afterwards.
      CollectionHelper.ForEach(tuples, UnsubscribeGroupButton);

      CheckButton clickedButton = (CheckButton)sender;
      foreach (var tuple in tuples)
      {
        // Unchecking the clicked button clears grouping, and the other buttons are forced off, so
        // at most one grouping stays active.
        if (clickedButton == tuple.Button)
          tileView.ColumnSet.GroupColumn = tuple.Button.Checked ? tuple.Column : null;
        else
          tuple.Button.Checked = false;
      }

      CollectionHelper.ForEach(tuples, SubscribeGroupButton);
    }
  }
}
