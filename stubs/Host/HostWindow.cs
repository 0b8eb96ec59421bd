// Stand-in for the host program's window: the ribbon with a button for each push button that the add-ins
// registered (greyed when its availability class says no), the active model's elements (a sheet by its number
// and name; an assembly's members, an element's assembly and owner view before its parameters; greyed when a
// temporary hide/isolate of the active view hides them), and Save.
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Host
{
    /// <summary>The host's main window.</summary>
    public class HostWindow : Form
    {
        private readonly AddinHost host;
        private readonly ToolStrip ribbon = new ToolStrip { Dock = DockStyle.Top, ImageScalingSize = new Size(32, 32) };
        private readonly DataGridView elements = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
        private readonly StatusStrip status = new StatusStrip();
        private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel();
        private bool refreshing;

        public HostWindow(AddinHost host)
        {
            this.host = host;
            Size = new Size(1000, 600);
            status.Items.Add(statusText);
            var save = new Button { Text = "Save", Dock = DockStyle.Bottom, Enabled = host.Document != null };
            save.Click += (s, e) =>
            {
                host.Document.Save();
                statusText.Text = "Saved " + host.Document.PathName;
            };
            foreach (string[] column in new[] { new[] { "Id", "Id" }, new[] { "Class", "Class" }, new[] { "Category", "Category" }, new[] { "Name", "Name" }, new[] { "Level", "Level" }, new[] { "Location", "Location" }, new[] { "Parameters", "Parameters" } })
            {
                elements.Columns.Add(column[0], column[1]);
            }
            elements.SelectionChanged += (s, e) =>
            {
                if (!refreshing && !Disposing)
                {
                    host.UIApplication.ActiveUIDocument.Selection.SetElementIds(elements.SelectedRows.Cast<DataGridViewRow>().Select(r => new ElementId((int)r.Cells[0].Value)).ToList());
                }
            };
            Controls.Add(elements);
            foreach (KeyValuePair<DockablePaneId, IDockablePaneProvider> pane in host.Ribbon.DockablePanes)
            {
                var data = new DockablePaneProviderData();
                pane.Value.SetupDockablePane(data);
                // Any dock position other than left, top or bottom, floating and tabbed included,
                // docks the pane on the right here, whereas Revit would float or tab such a pane;
                // here every pane is always shown, with no way to hide it.
                DockStyle dock = data.InitialState.DockPosition == DockPosition.Left ? DockStyle.Left : data.InitialState.DockPosition == DockPosition.Top ? DockStyle.Top : data.InitialState.DockPosition == DockPosition.Bottom ? DockStyle.Bottom : DockStyle.Right;
                var box = new GroupBox { Text = host.Ribbon.DockablePaneTitles[pane.Key], Dock = dock, Width = 280, Height = 180 };
                data.FrameworkElement.Dock = DockStyle.Fill;
                box.Controls.Add(data.FrameworkElement);
                Controls.Add(box);
            }
            Controls.Add(save);
            Controls.Add(ribbon);
            Controls.Add(status);
            foreach (RibbonPanel panel in host.Ribbon.Panels)
            {
                ribbon.Items.Add(new ToolStripLabel(panel.TabName + " / " + panel.Name + ":"));
                // Only push buttons are shown: pulldown, split and other ribbon items that Revit
                // would also show are left out here.
                foreach (PushButton button in panel.Items.OfType<PushButton>().Where(b => b.Visible))
                {
                    var item = new ToolStripButton(button.ItemText, button.LargeImage ?? button.Image) { ToolTipText = button.ToolTip, Tag = button, TextImageRelation = TextImageRelation.ImageAboveText };
                    item.Click += (s, e) => Press(button);
                    ribbon.Items.Add(item);
                }
                ribbon.Items.Add(new ToolStripSeparator());
            }
            ShowStatus(null);
            Application.Idle += OnIdle;
            Disposed += (s, e) => Application.Idle -= OnIdle;
        }

        /// <summary>Shows a selection that a pane made, and runs the host command that an add-in posted.</summary>
        private void OnIdle(object sender, EventArgs e)
        {
            if (host.Document == null)
            {
                return;
            }
            RevitCommandId posted = host.UIApplication.PostedCommand;
            // Only the Properties command is run; any other posted command is cleared and dropped
            // here, unlike Revit, which runs whatever postable command was posted.
            host.UIApplication.PostedCommand = null;
            if (posted?.Command == PostableCommand.Properties)
            {
                PropertiesDialog.Show(this, host.UIApplication.ActiveUIDocument);
                ShowStatus("Properties");
                return;
            }
            var selected = new HashSet<int>(host.UIApplication.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue));
            if (!selected.SetEquals(elements.SelectedRows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[0].Value)))
            {
                ShowStatus("Selected " + selected.Count);
            }
        }

        private void Press(PushButton button)
        {
            Result result = host.Run(button.ClassName, out string message);
            ShowStatus(button.ClassName + ": " + result + (string.IsNullOrEmpty(message) ? "" : " - " + message));
        }

        private void ShowStatus(string text)
        {
            statusText.Text = text ?? "Ready";
            Autodesk.Revit.DB.View view = host.Document?.ActiveView;
            bool isolated = view != null && view.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
            Text = "Host - " + (host.Document == null ? "no model open" : host.Document.Title + " - " + view?.Name + (isolated ? " (Temporary Hide/Isolate)" : ""));
            foreach (ToolStripButton item in ribbon.Items.OfType<ToolStripButton>())
            {
                // Availability is rechecked only when the status is shown, after a press or a
                // change of selection, whereas Revit rechecks it as the selection and the active
                // view change.
                item.Enabled = host.IsAvailable((PushButton)item.Tag);
            }
            if (host.Document == null)
            {
                return;
            }
            refreshing = true;
            elements.Rows.Clear();
            ICollection<ElementId> selected = host.UIApplication.ActiveUIDocument.Selection.GetElementIds();
            var shown = new HashSet<ElementId>(isolated ? new FilteredElementCollector(host.Document, view.Id).ToElementIds() : new ElementId[0]);
            foreach (Element element in new FilteredElementCollector(host.Document))
            {
                int row = elements.Rows.Add(element.Id.IntegerValue, element.ModelClassName ?? element.GetType().Name, element.Category?.Name,
                    element is ViewSheet sheet ? sheet.SheetNumber + " - " + sheet.Name : element.Name,
                    host.Document.GetElement(element.LevelId)?.Name, Describe(element.Location),
                    string.Join("; ", Relations(element).Concat(element.Parameters.Select(p => p.Definition.Name + "=" + p.AsValueString()))));
                if (isolated && !shown.Contains(element.Id))
                {
                    elements.Rows[row].DefaultCellStyle.ForeColor = Color.Gray;
                }
            }
            elements.ClearSelection();
            foreach (DataGridViewRow row in elements.Rows)
            {
                row.Selected = selected.Contains(new ElementId((int)row.Cells[0].Value));
            }
            refreshing = false;
        }

        /// <summary>What ties the element to others: an assembly's members, the assembly and the view that the element belongs to.</summary>
        private static IEnumerable<string> Relations(Element element)
        {
            if (element is AssemblyInstance assembly)
            {
                yield return "Members=" + string.Join(",", assembly.GetMemberIds().Select(id => id.IntegerValue));
            }
            if (element.AssemblyInstanceId != ElementId.InvalidElementId)
            {
                yield return "Assembly=" + element.AssemblyInstanceId;
            }
            if (element.OwnerViewId != ElementId.InvalidElementId)
            {
                yield return "Owner View=" + element.OwnerViewId;
            }
        }

        private static string Describe(Location location) =>
            location is LocationPoint point ? point.Point + " x " + point.Orientation.BasisX + " z " + point.Orientation.BasisZ : location is LocationCurve curve ? curve.Curve.ToString() : "";
    }
}
