// Stand-in for the control suite's banded grid view (DevExpress.XtraGrid.Views.BandedGrid): the suite groups the
// columns under bands (captioned headers above them); the stand-in's banded view is a plain grid view, its columns
// grid columns, and its bands carry only their captions and header appearances (the table shows no band headers).
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>A grid view whose columns stand under bands; it works as a grid view does.</summary>
    public class BandedGridView : GridView
    {
    }

    /// <summary>A column of a banded grid view; it works as a grid column does.</summary>
    public class BandedGridColumn : GridColumn
    {
    }

    /// <summary>A band of a banded grid view: a captioned header over some of its columns.</summary>
    public class GridBand
    {
        /// <summary>The band's header text.</summary>
        public string Caption { get; set; }

        /// <summary>The appearance of the band's header; the stand-in keeps it, as its table shows no band headers.</summary>
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject(() => null);
    }
}
