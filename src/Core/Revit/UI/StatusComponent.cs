/*
 * Colours grid rows and combo-box items by status, looking up each status name among named colours
 * held in a binding source. DataSource fills the binding source, and GetStatusColor matches an
 * item's Name against a status string, falling back to white. Handlers are attached only in
 * EndInit, so GridView, StatusComboBox and both flags must be set before initialisation ends;
 * changing them later attaches nothing. AddColoringToView adds row colouring to further views at
 * any time.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace alleBex.Core.Revit.UI
{
	[DefaultProperty("DataSource")]
	public class StatusComponent : Component, ISupportInitialize
	{
		/// <summary>
		/// Both flags start true to match their DefaultValue attributes, and the brush exists
		/// before InitializeComponent builds the binding source.
		/// </summary>
		public StatusComponent()
		{
			this.colorGridRows = true;
			this.colorComboBoxRows = true;
			this.blackBrush = new SolidBrush(Color.Black);
			this.InitializeComponent();
		}

		public StatusComponent(IContainer container)
		{
			this.colorGridRows = true;
			this.colorComboBoxRows = true;
			this.blackBrush = new SolidBrush(Color.Black);
			// Registering with the container lets that container dispose this component along with
			// the form.
			container.Add(this);
			this.InitializeComponent();
		}

		[Category("Data")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[Description("The collection of IStatusDefinition items.")]
		public object DataSource
		{
			get
			{
				return this.bindingSource.DataSource;
			}
			set
			{
				// GetStatusColor casts every item to INamedColor, so items that do not implement
				// it make the lookup throw.
				this.bindingSource.DataSource = value;
			}
		}

		[Category("Controls")]
		[DefaultValue(null)]
		[Description("The combo box where the user selects a status from the status definitions provided to this component.")]
		public RepositoryItemComboBox StatusComboBox
		{
			get
			{
				return this.statusComboBox;
			}
			set
			{
				this.statusComboBox = value;
			}
		}

		[DefaultValue(null)]
		[Description("The GridView that has its rows colored by status. Additional GridViews can be added with the AddColoringToView method.")]
		[Category("Controls")]
		public GridView GridView
		{
			get
			{
				return this.gridView;
			}
			set
			{
				this.gridView = value;
			}
		}

		[Category("Appearance")]
		[Description("Should the rows of GridView be colored by their status?")]
		[DefaultValue(true)]
		public bool ColorGridRows
		{
			get
			{
				return this.colorGridRows;
			}
			set
			{
				this.colorGridRows = value;
			}
		}

		[Description("Should status names in the StatusComboBox be colored?")]
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool ColorComboBoxRows
		{
			get
			{
				return this.colorComboBoxRows;
			}
			set
			{
				this.colorComboBoxRows = value;
			}
		}

		private Color GetStatusColor(string status)
		{
			// A linear scan runs for every styled row and drawn item; with duplicate names the
			// first match wins, and a null or unknown status gives white.
			INamedColor statusDefinition = this.bindingSource.Cast<INamedColor>().FirstOrDefault((INamedColor definition) => definition.Name == status);
			if (statusDefinition == null)
			{
				return Color.White;
			}
			return statusDefinition.Color;
		}

		/// <summary>Colours the rows of <paramref name="view"/> by their status.</summary>
		internal void AddColoringToView(GridView view)
		{
			// Unlike EndInit, this ignores ColorGridRows and design mode.
			view.RowStyle += this.CreateRowStyleHandler(view);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
			// Inside the designer no handlers are attached, so design-time grids keep their normal
			// look.
			if (this.GridView?.GridControl?.IsDesignMode == true)
			{
				return;
			}
			if (this.ColorGridRows)
			{
				if (this.GridView != null)
				{
					this.GridView.RowStyle += this.CreateRowStyleHandler(this.GridView);
				}
			}
			if (this.ColorComboBoxRows)
			{
				if (this.StatusComboBox != null)
				{
					this.StatusComboBox.DrawItem += this.OnStatusComboBoxDrawItem;
					// The dotted pen for the selected item is created only here, so combo drawing
					// depends on EndInit having run with ColorComboBoxRows true.
					Pen pen = new Pen(this.BlackBrush);
					pen.Alignment = PenAlignment.Center;
					pen.DashStyle = DashStyle.Dot;
					this.SelectedPen = pen;
				}
			}
		}

		private Brush BlackBrush
		{
			get
			{
				return this.blackBrush;
			}
		}

		private Pen SelectedPen { get; set; }

		private void OnStatusComboBoxDrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			string text = e.Item.ToString();
			Color color = this.GetStatusColor(text);
			using (SolidBrush brush = new SolidBrush(color))
			{
				e.Graphics.FillRectangle(brush, e.Bounds);
			}
			Font font = e.Appearance.Font;
			if (e.State.HasFlag(DrawItemState.Selected))
			{
				// A selected item uses the focused font when that option is enabled, otherwise the
				// editor's normal font.
				font = (this.StatusComboBox.AppearanceFocused.Options.UseFont ? this.StatusComboBox.AppearanceFocused.Font : this.StatusComboBox.Appearance.Font);
				Graphics graphics = e.Graphics;
				Pen selectedPen = this.SelectedPen;
				int x = e.Bounds.X;
				int y = e.Bounds.Y;
				int width = e.Bounds.Width - 2;
				// The outline is shrunk so it stays inside the item: bounds 100×20 at (0,0) give a
				// 98×17 rectangle.
				graphics.DrawRectangle(selectedPen, x, y, width, e.Bounds.Height - 3);
			}
			SizeF textSize = e.Graphics.MeasureString(text, font);
			float textWidth = textSize.Width;
			// Over-wide text is clamped: bounds width 100 and measured width 120 give 98, so text
			// starting at x+2 ends at the right edge.
			if (textWidth > e.Bounds.Width - 4f)
			{
				textWidth = e.Bounds.Width - 2f;
			}
			float textX = e.Bounds.X + 2f;
			float textY = e.Bounds.Y;
			// Text is centred vertically: item height 20 and text height 14 place it 3 pixels
			// down.
			RectangleF textBounds = new RectangleF(textX, textY + (e.Bounds.Height - textSize.Height) / 2f, textWidth, textSize.Height);
			e.Graphics.DrawString(text, font, this.BlackBrush, textBounds);
			// Marking the event handled keeps the default drawing from painting over this item.
			e.Handled = true;
		}

		private RowStyleEventHandler CreateRowStyleHandler(GridView view)
		{
			return delegate(object sender, RowStyleEventArgs e)
			{
				// Rows that are not IStatusHolder keep their default appearance.
				IStatusHolder statusHolder = view.GetRow(e.RowHandle) as IStatusHolder;
				if (statusHolder == null)
				{
					return;
				}
				e.Appearance.BackColor = this.GetStatusColor(statusHolder.Status);
			};
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					// Disposing the container also disposes the binding source created in
					// InitializeComponent.
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.bindingSource = new BindingSource(this.components);
			((ISupportInitialize)this.bindingSource).BeginInit();
			((ISupportInitialize)this.bindingSource).EndInit();
		}

		private RepositoryItemComboBox statusComboBox;

		private GridView gridView;

		private bool colorGridRows;

		private bool colorComboBoxRows;

		/// <summary>
		/// Shared by the item text and the selection pen.
		/// </summary>
		private readonly Brush blackBrush;

		private IContainer components;

		private BindingSource bindingSource;
	}
}
