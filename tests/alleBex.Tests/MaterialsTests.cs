/*
 * Covers the materials features: the ribbon command, the project configuration dialog, the batched
 * design-sync upload and the external integration editor. A local licence server refuses the
 * command, and WebCommand uploads to a local materials server that records each sync. The editor
 * test drives the dialog's grids through reflection and a queue of steps. Each step's When test
 * waits until the grids show the row counts that the previous step should leave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Integration;
using alleBex.Materials.Net;
using alleBex.Materials.Revit;
using alleBex.Utils;
using Host;
using LicenseServer;
using MaterialsService;
using Xunit;

namespace alleBex.Tests
{
    public class MaterialsTests
    {
        /// <summary>
        /// Three pipes on floors L1, L2 and L1 plus one fitting; only Pipe A has a Length
        /// parameter.
        /// </summary>
        private const string PipesModel =
            "<Model>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='10' Class='Element' Category='Pipes' Name='Pipe A'><Parameter Name='Floor' StorageType='String' Value='L1' ReadOnly='false' /><Parameter Name='Length' StorageType='String' Value='10' ReadOnly='false' /></Element>" +
            "<Element Id='11' Class='Element' Category='Pipes' Name='Pipe B'><Parameter Name='Floor' StorageType='String' Value='L2' ReadOnly='false' /></Element>" +
            "<Element Id='12' Class='Element' Category='Pipes' Name='Pipe C'><Parameter Name='Floor' StorageType='String' Value='L1' ReadOnly='false' /></Element>" +
            "<Element Id='13' Class='Element' Category='Pipe Fittings' Name='Elbow'><Parameter Name='Floor' StorageType='String' Value='L1' ReadOnly='false' /></Element>" +
            "</Model>";

        [Fact]
        public void TheMaterialsButtonEndsAtTheRefusedLicence()
        {
            AddinHost host = HostSession.Start();
            using (var server = new RefusingLicenseServer("http://127.0.0.1:8731/"))
            {
                Assert.Equal("Materials", host.Ribbon.Panels.Single(p => p.Items.Contains(host.Button("MaterialsIntegrationCommand"))).TabName);
                Assert.Equal(Result.Cancelled, host.Run("MaterialsIntegrationCommand", out string message));
                Assert.Equal("The alleBex Materials licence could not be confirmed. Please contact alleBex support.", message);
                // The command asked the licence server exactly once before ending.
                Assert.Equal(1, server.Refused);
            }
            host.Shutdown();
        }

        [Fact]
        public void BehindTheCheckAModelsElementsAreCollectedAndUploadedInBatches()
        {
            AddinHost host = HostSession.Start(PipesModel);
            bool typed = false;
            HostSession.CloseDialogs(() => host.Document.ShowConfigurationDialog<ProjectConfigurationData>(), f =>
            {
                // The assignment flips typed and tests the new value, so odd calls fill the dialog
                // and even calls accept it.
                if (typed = !typed)
                {
                    Field<Control>(f, "projectIdEdit").Text = "7";
                    TextBox systems = Field<TextBox>(f, "extensionsEdit");
                    systems.Text = "Pipes";
                    // Enter, as the message loop offers it to the dialog before the box; the box then starts a line.
                    Message enter = Message.Create(systems.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
                    systems.PreProcessMessage(ref enter);
                    systems.AppendText(Environment.NewLine + "Pipe Fittings");
                }
                else
                {
                    f.AcceptButton.PerformClick();
                }
            });
            // The two lines of the box are stored as two extensions, in order.
            Assert.Equal(new[] { "Pipes", "Pipe Fittings" }, host.Document.LoadConfiguration<ProjectConfigurationData>().BuildingSystemExtensions);
            // Project 7 offers the value L1 for its Floor field. Project 8 is not among the
            // server's projects.
            var projects = new Dictionary<int, Dictionary<string, List<string>>> { [7] = new Dictionary<string, List<string>> { ["Floor"] = new List<string> { "L1" } } };
            using (var service = new MaterialsServer("http://127.0.0.1:8732/", projects))
            {
                Dictionary<string, Dictionary<string, string>> data = host.Document.GetDesignSyncElementData("Pipes", null);
                // Indexing by Length would throw on a missing key, so Pipe B, which has no such
                // parameter, still gets the key with an empty string.
                Assert.Equal(new[] { "10", "" }, data.Values.Take(2).Select(v => v["Length"]));
                Assert.Equal(new[] { "L1" }, WebCommand.MaterialDesignSyncGetValues(7, new[] { "Floor" })["Floor"]);
                // A project the server doesn't know gets 0 in place of a sync id.
                Assert.Equal(0, WebCommand.MaterialDesignSyncStart(8, "ws"));
                int id = WebCommand.MaterialDesignSyncStart(7, "ws");
                // Only the three elements of the Pipes category were collected, so batches of two
                // give two uploads, one of two elements and one of one. Each dictionary key is
                // sent as the element's unique id.
                foreach (IEnumerable<KeyValuePair<string, Dictionary<string, string>>> batch in data.Batch(2))
                {
                    Assert.True(WebCommand.MaterialDesignSyncPost(new DesignSyncUploadData { designSyncId = id, projectId = 7, workstationName = "ws",
                        elements = batch.Select(e => new DesignElement { designSyncId = id, revitUniqueId = e.Key, floor = e.Value["Floor"], revitCategory = e.Value["Category"] }).ToList() }));
                }
                Assert.True(WebCommand.MaterialDesignSyncComplete(id, 7, "ws"));
                Sync sync = Assert.Single(service.Syncs);
                // The server recorded one sync for project 7 with both batches and the completion.
                Assert.Equal((7, 2, true), (sync.ProjectId, sync.Batches, sync.Completed));
                // Elements arrive in collection order, matching the floors of Pipe A, B and C.
                Assert.Equal(new[] { "L1", "L2", "L1" }, sync.Elements.Select(e => (string)e["floor"]));
                Assert.All(sync.Elements, e => Assert.Equal("Pipes", (string)e["revitCategory"]));
            }
            host.Shutdown();
        }

        /// <summary>
        /// Reads a private field of the form's runtime type, so it serves whichever dialog is
        /// passed.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        /// <summary>Clicks the new-item row of the grid <paramref name="name"/>, as a user adds a row.</summary>
        private static void ClickNewRow(Form form, string name)
        {
            // Takes the grid control's single inner DataGridView, whose last row is the new-item
            // row. OnCellClick is protected, so reflection calls it with column 0 of that row.
            DataGridView table = Field<GridControl>(form, name).Controls.OfType<DataGridView>().Single();
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { new DataGridViewCellEventArgs(0, table.Rows.Count - 1) });
        }

        /// <summary>
        /// Clicks the fields grid's navigator item with the given text. The steps use + to add a
        /// field row and - to remove one.
        /// </summary>
        private static void Navigate(Form form, string text) =>
            Field<GridControl>(form, "fieldsGridControl").EmbeddedNavigator.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();

        /// <summary>Writes the cells of the row <paramref name="row"/> of the grid view <paramref name="view"/>, by the columns' fields.</summary>
        private static void Write(Form form, string view, int row, params (string Column, string Value)[] cells)
        {
            foreach ((string column, string value) in cells)
            {
                // SetRowCellValue writes the value straight into the row, without going through
                // the cell's editor.
                Field<GridView>(form, view).SetRowCellValue(row, Field<GridColumn>(form, column), value);
            }
        }

        /// <summary>Types <paramref name="text"/> into a cell of the grid <paramref name="name"/> through the cell's editor, as a user does; the editor stays open.</summary>
        private static void Type(Form form, string name, int row, string column, string text)
        {
            DataGridView table = Field<GridControl>(form, name).Controls.OfType<DataGridView>().Single();
            // Finds the table column whose Tag is the named GridColumn; Single throws when none or
            // several match.
            table.CurrentCell = table[table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == Field<GridColumn>(form, column)).Index, row];
            // BeginEdit(true) opens the cell's editor with its text selected, and the new text
            // replaces it.
            table.BeginEdit(true);
            table.EditingControl.Text = text;
        }

        [Fact]
        public void TheEditorKeepsTheIntegrationsAndTheirColumnsAndMarksAnUnknownList()
        {
            AddinHost host = HostSession.Start();
            Color listColour = Color.Empty;
            // The script adds Takeoff, validated against Materials, with the fields Length and
            // Floor, then removes Floor. It then adds Export, validated against Nowhere, with
            // direction Import, scope Model and the field Mark.
            var steps = new Queue<(Func<Form, bool> When, Action<Form> Act)>(new (Func<Form, bool>, Action<Form>)[]
            {
                (f => true, f => ClickNewRow(f, "definitionsGridControl")),
                (f => Field<GridView>(f, "gridView").RowCount == 1, f =>
                {
                    Write(f, "gridView", 0, ("nameColumn", "Takeoff"), ("validatedColumn", "Materials"));
                    Navigate(f, "+");
                }),
                (f => Field<GridView>(f, "bandedGridView").RowCount == 1, f =>
                {
                    Write(f, "bandedGridView", 0, ("columnNameColumn", "Length"));
                    Navigate(f, "+");
                }),
                (f => Field<GridView>(f, "bandedGridView").RowCount == 2, f =>
                {
                    Write(f, "bandedGridView", 1, ("columnNameColumn", "Floor"));
                    // Removing Floor leaves Takeoff with only Length, stored below with field
                    // order 1.
                    Navigate(f, "-");
                }),
                (f => Field<GridView>(f, "bandedGridView").RowCount == 1, f => ClickNewRow(f, "definitionsGridControl")),
                (f => Field<GridView>(f, "gridView").RowCount == 2, f =>
                {
                    // Nowhere is the validated value that the editor marks as an unknown list.
                    Write(f, "gridView", 1, ("nameColumn", "Export"), ("validatedColumn", "Nowhere"));
                    Type(f, "definitionsGridControl", 1, "directionColumn", "Import");
                    Type(f, "definitionsGridControl", 1, "selectionScopeColumn", "Model");
                    Navigate(f, "+");
                }),
                (f => Field<GridView>(f, "bandedGridView").RowCount == 1, f =>
                {
                    Type(f, "fieldsGridControl", 0, "columnNameColumn", "Mark");
                    // Focuses the first definition and then the second again, so the definitions
                    // view leaves the edited row and comes back onto it.
                    Field<GridView>(f, "gridView").FocusedRowHandle = 0;
                    Field<GridView>(f, "gridView").FocusedRowHandle = 1;
                    DataGridView table = Field<GridControl>(f, "definitionsGridControl").Controls.OfType<DataGridView>().Single();
                    DataGridViewColumn list = table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Column list");
                    // Records the back colour that cell formatting gives the Column list cell of
                    // the Export row.
                    table.CellFormatting += (s, e) => listColour = e.ColumnIndex == list.Index && e.RowIndex == 1 ? e.CellStyle.BackColor : listColour;
                    // Reading FormattedValue raises CellFormatting for that cell, which runs the
                    // handler above.
                    _ = table[list.Index, 1].FormattedValue;
                    f.AcceptButton.PerformClick();
                })
            });
            HostSession.CloseDialogs(() => Assert.Equal(Result.Succeeded, host.Run("ExternalIntegrationConfigurationCommand")), form =>
            {
                // Only forms of the integration editor run steps, each when its When test holds,
                // so other forms that appear are passed over.
                if (steps.Count > 0 && form is ExternalIntegrationConfigView && steps.Peek().When(form))
                {
                    steps.Dequeue().Act(form);
                }
            });
            Assert.Empty(steps);
            // Yellow marks the Export row, whose list Nowhere is unknown.
            Assert.Equal(Color.Yellow, listColour);
            List<ExternalIntegrationDefinition> stored = host.Document.LoadConfiguration<ExternalIntegrationConfigurationData>().Definitions;
            Assert.Equal(new[] { "Takeoff", "Export" }, stored.Select(d => d.Name));
            Assert.Equal(new[] { ("Length", 1) }, stored[0].ToolFields.Select(t => (t.ColumnName, t.FieldOrderId)));
            Assert.Equal(new[] { "Mark" }, stored[1].ToolFields.Select(t => t.ColumnName));
            Assert.Equal((IntegrationDirection.Import, SelectionScope.Model), (stored[1].Direction, stored[1].SelectionScope));
            int shown = -1;
            // Reopens the editor and counts the rows the fields view shows before closing it; each
            // stored definition has one field.
            HostSession.CloseDialogs(() => host.Run("ExternalIntegrationConfigurationCommand"), f => { shown = Field<GridView>(f, "bandedGridView").RowCount; f.Close(); });
            Assert.Equal(1, shown);
            host.Shutdown();
        }
    }
}
