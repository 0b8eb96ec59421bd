// Stand-in for the control suite's tile view (DevExpress.XtraGrid.Views.Tile): a grid control's view that shows
// each record as a tile in the place of the grid's table. The view's panel, a scrolling Panel, draws one bordered
// tile per record: the image of a shown column whose value is an image, and the display texts of the other
// shown columns, one a line (the suite lays a tile out by its tile template, which the stand-in has not). With
// a group column the tiles are grouped under captions of its values; the layout mode and the orientation decide
// how the tiles and the groups flow. A press raises the view's MouseDown in the grid's coordinates, and
// CalcHitInfo finds the tile and its text elements under a point of the grid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Tile.ViewInfo;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a tile view.</summary>
    public class TileViewColumn : GridColumn
    {
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A text of a drawn tile, and where the text is, in the grid control's coordinates.</summary>
    public class TileItemElementViewInfo
    {
        internal TileItemElementViewInfo(GridColumn column, string text, bool title)
        {
            Column = column;
            Text = text;
            Title = title;
        }

        public string Text { get; }

        /// <summary>
        /// The bounds of the text as drawn, in the grid control's coordinates when a hit test gave the element;
        /// empty for a text that its tile has no room for.
        /// </summary>
        public Rectangle TextBounds { get; internal set; }

        /// <summary>The column whose value the text shows.</summary>
        internal GridColumn Column { get; }

        /// <summary>Whether the text is the tile's first line, drawn bold.</summary>
        internal bool Title { get; }

        /// <summary>The bounds of the text within its tile; empty when the tile has no room for it.</summary>
        internal Rectangle InTile { get; set; }
    }

    /// <summary>The texts of a drawn tile.</summary>
    public class TileItemElementViewInfoCollection : ReadOnlyCollection<TileItemElementViewInfo>
    {
        internal TileItemElementViewInfoCollection(IList<TileItemElementViewInfo> elements) : base(elements)
        {
        }
    }

    /// <summary>A drawn tile: its bounds and its texts, in the grid control's coordinates when a hit test gave it.</summary>
    public class TileItemViewInfo
    {
        internal TileItemViewInfo(IList<TileItemElementViewInfo> elements) { Elements = new TileItemElementViewInfoCollection(elements); }

        public Rectangle Bounds { get; internal set; }
        public TileItemElementViewInfoCollection Elements { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Tile.ViewInfo
{
    /// <summary>What a point of a tile view is on.</summary>
    public enum TileViewHitTest
    {
        None,
        Item,
        GroupCaption
    }

    /// <summary>What a point of a tile view is on: a tile (its row and how it is drawn), a group's caption, or nothing.</summary>
    public class TileViewHitInfo
    {
        public TileViewHitTest HitTest { get; internal set; }

        /// <summary>The handle of the tile's row; <see cref="GridControl.InvalidRowHandle"/> off the tiles.</summary>
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;

        /// <summary>The tile as drawn; null off the tiles.</summary>
        public TileItemViewInfo ItemInfo { get; internal set; }

        public bool InItem => HitTest == TileViewHitTest.Item;
    }
}

namespace DevExpress.XtraGrid.Views.Tile
{
    /// <summary>How a tile view arranges its tiles.</summary>
    public enum TileViewLayoutMode
    {
        /// <summary>Tiles fill the view's height (horizontal orientation) or width (vertical) and wrap to the next line.</summary>
        Default,

        /// <summary>All tiles in one line, along the orientation.</summary>
        List,

        /// <summary>Each group's tiles in one line across the orientation: side by side columns when horizontal.</summary>
        Kanban
    }

    /// <summary>The columns that play a part of their own in a tile view.</summary>
    public class TileViewColumns
    {
        private GridColumn groupColumn;
        private GridColumn checkedColumn;
        private GridColumn backgroundImageColumn;

        internal event EventHandler Changed;

        /// <summary>The column whose values group the tiles; null for no groups.</summary>
        public GridColumn GroupColumn
        {
            get => groupColumn;
            set => Set(ref groupColumn, value);
        }

        /// <summary>The bool column whose true values show a tile checked.</summary>
        public GridColumn CheckedColumn
        {
            get => checkedColumn;
            set => Set(ref checkedColumn, value);
        }

        /// <summary>The column whose images fill the tiles' backgrounds.</summary>
        public GridColumn BackgroundImageColumn
        {
            get => backgroundImageColumn;
            set => Set(ref backgroundImageColumn, value);
        }

        private void Set(ref GridColumn field, GridColumn value)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>How a tile view lays its tiles out.</summary>
    public class TileViewOptionsTiles
    {
        private TileViewLayoutMode layoutMode;
        private Orientation orientation = Orientation.Horizontal;
        private Size itemSize = new Size(248, 120);
        private int indentBetweenItems = 10;
        private int indentBetweenGroups = 30;
        private bool showGroupText = true;

        internal event EventHandler Changed;

        public TileViewLayoutMode LayoutMode
        {
            get => layoutMode;
            set => Set(ref layoutMode, value);
        }

        /// <summary>The direction in which lines of tiles, and groups, follow each other.</summary>
        public Orientation Orientation
        {
            get => orientation;
            set => Set(ref orientation, value);
        }

        public Size ItemSize
        {
            get => itemSize;
            set => Set(ref itemSize, value);
        }

        public int IndentBetweenItems
        {
            get => indentBetweenItems;
            set => Set(ref indentBetweenItems, value);
        }

        public int IndentBetweenGroups
        {
            get => indentBetweenGroups;
            set => Set(ref indentBetweenGroups, value);
        }

        /// <summary>Whether each group shows its caption, the group column's text.</summary>
        public bool ShowGroupText
        {
            get => showGroupText;
            set => Set(ref showGroupText, value);
        }

        private void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A view that shows each record as a tile, on its grid control in the table's place. A row's handle is its
    /// position in the view's order, as in a grid view; a press on a tile focuses it.
    /// </summary>
    public class TileView : ColumnView
    {
        private readonly TilePanel panel;
        private int focusedHandle = GridControl.InvalidRowHandle;

        public TileView()
        {
            panel = new TilePanel(this) { Dock = DockStyle.Fill, Visible = false };
            ColumnSet.Changed += (s, e) => panel.Fill();
            OptionsTiles.Changed += (s, e) => panel.ArrangeTiles();
        }

        public TileViewColumns ColumnSet { get; } = new TileViewColumns();
        public TileViewOptionsTiles OptionsTiles { get; } = new TileViewOptionsTiles();

        /// <summary>The handle of the focused tile's row; <see cref="GridControl.InvalidRowHandle"/> when there is none.</summary>
        public override int FocusedRowHandle
        {
            get => IsDataRow(focusedHandle) ? focusedHandle : GridControl.InvalidRowHandle;
            set
            {
                if (!IsDataRow(value))
                {
                    return;
                }
                focusedHandle = value;
                panel.ShowTile(value);
                OnFocusedRowMoved();
            }
        }

        /// <summary>Reads the data source's records in the sort's order and draws their tiles; the focused record keeps the focus.</summary>
        public override void RefreshData()
        {
            if (GridControl == null)
            {
                return;
            }
            object focused = GetRow(focusedHandle);
            ReadRows();
            focusedHandle = RowCount == 0 ? GridControl.InvalidRowHandle : Math.Max(HandleOfRecord(focused), 0);
            panel.Fill();
            OnFocusedRowMoved();
        }

        /// <summary>What is at a point of the grid control: a tile, with its row and its texts' bounds, a group's caption, or nothing.</summary>
        public TileViewHitInfo CalcHitInfo(Point pt)
        {
            var info = new TileViewHitInfo();
            if (GridControl == null || panel.Parent == null)
            {
                return info;
            }
            Point origin = ToGrid(GridControl, panel, Point.Empty);
            if (!new Rectangle(origin, panel.ClientSize).Contains(pt))
            {
                return info;
            }
            Point scroll = panel.AutoScrollPosition;
            var inContent = new Point(pt.X - origin.X - scroll.X, pt.Y - origin.Y - scroll.Y);
            TilePanel.Tile tile = panel.TileAt(inContent);
            if (tile != null)
            {
                var offset = new Point(origin.X + scroll.X, origin.Y + scroll.Y);
                tile.Info.Bounds = new Rectangle(tile.Bounds.X + offset.X, tile.Bounds.Y + offset.Y, tile.Bounds.Width, tile.Bounds.Height);
                foreach (TileItemElementViewInfo element in tile.Info.Elements.Where(el => !el.InTile.IsEmpty))
                {
                    element.TextBounds = new Rectangle(tile.Info.Bounds.X + element.InTile.X, tile.Info.Bounds.Y + element.InTile.Y, element.InTile.Width, element.InTile.Height);
                }
                info.HitTest = TileViewHitTest.Item;
                info.RowHandle = tile.RowHandle;
                info.ItemInfo = tile.Info;
            }
            else if (panel.IsOnCaption(inContent))
            {
                info.HitTest = TileViewHitTest.GroupCaption;
            }
            return info;
        }

        /// <summary>Puts the view's tiles on its grid, in the table's place while the view is the grid's main view.</summary>
        internal override void Attach(DataGridView table)
        {
            GridControl.Controls.Add(panel);
            panel.BringToFront();
            GridControl.ShowMainView();
            RefreshData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                panel.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>A press on the tiles: the tile under it takes the focus, then the view raises MouseDown.</summary>
        private void OnPanelMouseDown(MouseEventArgs e)
        {
            TileViewHitInfo hit = CalcHitInfo(ToGrid(GridControl, panel, e.Location));
            if (hit.InItem)
            {
                FocusedRowHandle = hit.RowHandle;
            }
            RaiseMouseDown(GridControl, panel, e);
        }

        /// <summary>The panel that draws a tile view's tiles and group captions, scrolling when they outgrow it.</summary>
        internal sealed class TilePanel : Panel
        {
            private const int Edge = 10;
            private const int Inner = 6;
            private const int CheckSize = 13;
            private readonly List<Tile> tiles = new List<Tile>();
            private readonly List<KeyValuePair<string, Rectangle>> captions = new List<KeyValuePair<string, Rectangle>>();
            private Font titleFont;

            internal TilePanel(TileView view)
            {
                View = view;
                AutoScroll = true;
                BackColor = SystemColors.Control;
                TabStop = true;
                SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            }

            internal TileView View { get; }

            private Font TitleFont => titleFont ?? (titleFont = new Font(Font, FontStyle.Bold));

            /// <summary>Reads each row's tile: its texts, image, check and group, then arranges the tiles.</summary>
            internal void Fill()
            {
                tiles.Clear();
                TileViewColumns set = View.ColumnSet;
                GridColumn[] shown = View.Columns.Where(c => c.Visible && c != set.CheckedColumn && c != set.BackgroundImageColumn).OrderBy(c => c.VisibleIndex).ToArray();
                for (int handle = 0; handle < View.RowCount; handle++)
                {
                    var tile = new Tile { RowHandle = handle };
                    var elements = new List<TileItemElementViewInfo>();
                    foreach (GridColumn column in shown)
                    {
                        if (View.RowCellValue(handle, column) is Image image)
                        {
                            tile.Image = tile.Image ?? image;
                            continue;
                        }
                        string text = View.GetRowCellDisplayText(handle, column);
                        if (!string.IsNullOrEmpty(text))
                        {
                            elements.Add(new TileItemElementViewInfo(column, text, elements.Count == 0));
                        }
                    }
                    tile.Group = set.GroupColumn == null ? "" : View.GetRowCellDisplayText(handle, set.GroupColumn);
                    tile.Checked = set.CheckedColumn != null && View.RowCellValue(handle, set.CheckedColumn) is bool isChecked && isChecked;
                    tile.Background = set.BackgroundImageColumn == null ? null : View.RowCellValue(handle, set.BackgroundImageColumn) as Image;
                    tile.Info = new TileItemViewInfo(elements);
                    tiles.Add(tile);
                }
                ArrangeTiles();
            }

            /// <summary>Places each tile's image and texts within the tile, then lays the tiles out.</summary>
            internal void ArrangeTiles()
            {
                Size size = View.OptionsTiles.ItemSize;
                int right = size.Width - Inner - (View.ColumnSet.CheckedColumn != null ? CheckSize + 4 : 0);
                foreach (Tile tile in tiles)
                {
                    int side = Math.Min(size.Height - 2 * Inner, size.Width / 2);
                    tile.ImageBounds = tile.Image == null ? Rectangle.Empty : new Rectangle(Inner, Inner, side, side);
                    int left = tile.Image == null ? Inner : 2 * Inner + side;
                    int top = Inner;
                    foreach (TileItemElementViewInfo element in tile.Info.Elements)
                    {
                        Font font = element.Title ? TitleFont : Font;
                        Size text = TextRenderer.MeasureText(element.Text, font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                        bool fits = top + font.Height <= size.Height - Inner / 2 && right > left;
                        element.InTile = fits ? new Rectangle(left, top, Math.Min(text.Width, right - left), font.Height) : Rectangle.Empty;
                        top += font.Height + 2;
                    }
                }
                LayoutTiles();
            }

            /// <summary>
            /// Lays the tiles out, group after group along the orientation (under each group's caption): in the
            /// default mode a group's tiles fill the panel's height (horizontal) or width (vertical) and wrap; in
            /// the list mode they make one line along the orientation; in the Kanban mode one line across it.
            /// </summary>
            internal void LayoutTiles()
            {
                TileViewOptionsTiles options = View.OptionsTiles;
                Size size = options.ItemSize;
                int gap = options.IndentBetweenItems;
                bool horizontal = options.Orientation == Orientation.Horizontal;
                bool grouped = View.ColumnSet.GroupColumn != null;
                int caption = grouped && options.ShowGroupText ? TitleFont.Height + 8 : 0;
                IEnumerable<IGrouping<string, Tile>> groups = tiles.GroupBy(t => t.Group);
                if (grouped)
                {
                    groups = groups.OrderBy(g => g.Key, StringComparer.CurrentCulture);
                }
                captions.Clear();
                int along = Edge;
                int across = Edge;
                foreach (IGrouping<string, Tile> group in groups)
                {
                    Tile[] members = group.ToArray();
                    int room = horizontal ? ClientSize.Height - 2 * Edge - caption : ClientSize.Width - 2 * Edge;
                    int step = horizontal ? size.Height + gap : size.Width + gap;
                    int perLine = options.LayoutMode == TileViewLayoutMode.Kanban ? members.Length
                        : options.LayoutMode == TileViewLayoutMode.List ? 1
                        : Math.Max(1, (room + gap) / step);
                    int lines = (members.Length + perLine - 1) / perLine;
                    int inLine = Math.Min(perLine, members.Length);
                    for (int index = 0; index < members.Length; index++)
                    {
                        int line = index / perLine;
                        int place = index % perLine;
                        members[index].Bounds = horizontal
                            ? new Rectangle(along + line * (size.Width + gap), Edge + caption + place * (size.Height + gap), size.Width, size.Height)
                            : new Rectangle(Edge + place * (size.Width + gap), along + caption + line * (size.Height + gap), size.Width, size.Height);
                    }
                    if (horizontal)
                    {
                        int width = lines * (size.Width + gap) - gap;
                        AddCaption(group.Key, new Rectangle(along, Edge, width, caption));
                        along += width + options.IndentBetweenGroups;
                        across = Math.Max(across, Edge + caption + inLine * (size.Height + gap) - gap);
                    }
                    else
                    {
                        int width = inLine * (size.Width + gap) - gap;
                        AddCaption(group.Key, new Rectangle(Edge, along, Math.Max(width, ClientSize.Width - 2 * Edge), caption));
                        along += caption + lines * (size.Height + gap) - gap + options.IndentBetweenGroups;
                        across = Math.Max(across, Edge + width);
                    }
                }
                int length = tiles.Count == 0 ? 0 : along - options.IndentBetweenGroups + Edge;
                AutoScrollMinSize = horizontal ? new Size(length, across + Edge) : new Size(across + Edge, length);
                Invalidate();
            }

            /// <summary>The tile at a point of the laid out tiles; null when none is.</summary>
            internal Tile TileAt(Point point) => tiles.FirstOrDefault(t => t.Bounds.Contains(point));

            /// <summary>Whether a point of the laid out tiles is on a group's caption.</summary>
            internal bool IsOnCaption(Point point) => captions.Any(c => c.Value.Contains(point));

            /// <summary>Scrolls a row's tile into sight and draws it focused.</summary>
            internal void ShowTile(int rowHandle)
            {
                Tile tile = tiles.FirstOrDefault(t => t.RowHandle == rowHandle);
                if (tile != null && IsHandleCreated && !new Rectangle(Point.Empty, ClientSize).Contains(Shift(tile.Bounds)))
                {
                    AutoScrollPosition = new Point(Math.Max(0, tile.Bounds.X - Edge), Math.Max(0, tile.Bounds.Y - Edge));
                }
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Graphics graphics = e.Graphics;
                foreach (KeyValuePair<string, Rectangle> caption in captions.Where(c => e.ClipRectangle.IntersectsWith(Shift(c.Value))))
                {
                    Rectangle bounds = Shift(caption.Value);
                    TextRenderer.DrawText(graphics, caption.Key, TitleFont, bounds, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                    graphics.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 2, bounds.Right, bounds.Bottom - 2);
                }
                foreach (Tile tile in tiles.Where(t => e.ClipRectangle.IntersectsWith(Shift(t.Bounds))))
                {
                    DrawTile(graphics, tile);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                Focus();
                base.OnMouseDown(e);
                View.OnPanelMouseDown(e);
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                LayoutTiles();
            }

            protected override void OnFontChanged(EventArgs e)
            {
                titleFont?.Dispose();
                titleFont = null;
                base.OnFontChanged(e);
                ArrangeTiles();
            }

            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                Invalidate();
            }

            protected override void OnLostFocus(EventArgs e)
            {
                base.OnLostFocus(e);
                Invalidate();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    titleFont?.Dispose();
                }
                base.Dispose(disposing);
            }

            private void AddCaption(string text, Rectangle bounds)
            {
                if (bounds.Height > 0)
                {
                    captions.Add(new KeyValuePair<string, Rectangle>(text, bounds));
                }
            }

            /// <summary>A tile: its background and background image, image, texts, check box, and the focus frame while the panel has the focus.</summary>
            private void DrawTile(Graphics graphics, Tile tile)
            {
                Rectangle bounds = Shift(tile.Bounds);
                graphics.FillRectangle(SystemBrushes.Window, bounds);
                if (tile.Background != null)
                {
                    graphics.DrawImage(tile.Background, Fit(tile.Background.Size, bounds));
                }
                if (tile.Image != null)
                {
                    graphics.DrawImage(tile.Image, Fit(tile.Image.Size, InTile(bounds, tile.ImageBounds)));
                }
                foreach (TileItemElementViewInfo element in tile.Info.Elements.Where(el => !el.InTile.IsEmpty))
                {
                    TextRenderer.DrawText(graphics, element.Text, element.Title ? TitleFont : Font, InTile(bounds, element.InTile), SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                }
                if (View.ColumnSet.CheckedColumn != null)
                {
                    ControlPaint.DrawCheckBox(graphics, new Rectangle(bounds.Right - Inner - CheckSize, bounds.Top + Inner, CheckSize, CheckSize), tile.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                }
                bool focused = ContainsFocus && tile.RowHandle == View.FocusedRowHandle;
                using (var pen = new Pen(focused ? SystemColors.Highlight : SystemColors.ControlDark, focused ? 2 : 1))
                {
                    graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }

            /// <summary>A rectangle of the laid out tiles where the panel, scrolled, draws it.</summary>
            private Rectangle Shift(Rectangle bounds) => new Rectangle(bounds.X + AutoScrollPosition.X, bounds.Y + AutoScrollPosition.Y, bounds.Width, bounds.Height);

            private static Rectangle InTile(Rectangle tile, Rectangle part) => new Rectangle(tile.X + part.X, tile.Y + part.Y, part.Width, part.Height);

            /// <summary>The largest rectangle of an image's proportions that fits a box, centred in it.</summary>
            private static Rectangle Fit(Size image, Rectangle box)
            {
                if (image.Width <= 0 || image.Height <= 0)
                {
                    return box;
                }
                float scale = Math.Min((float)box.Width / image.Width, (float)box.Height / image.Height);
                var size = new Size((int)(image.Width * scale), (int)(image.Height * scale));
                return new Rectangle(box.X + (box.Width - size.Width) / 2, box.Y + (box.Height - size.Height) / 2, size.Width, size.Height);
            }

            /// <summary>A row's tile: what it shows, and where it is among the laid out tiles.</summary>
            internal sealed class Tile
            {
                internal int RowHandle;
                internal string Group;
                internal Image Image;
                internal Image Background;
                internal bool Checked;
                internal TileItemViewInfo Info;
                internal Rectangle Bounds;
                internal Rectangle ImageBounds;
            }
        }
    }
}
