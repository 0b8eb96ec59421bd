/*
 * Drives the family browser form as a user would and checks placing a family and remembering a
 * favourite and the filter. It reaches the form's private grid fields and mouse handler through
 * reflection. Each test first forgets the browser's remembered state. The second test then checks
 * the remembered-data JSON file after shutdown and reopens the browser in a fresh host session.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using alleBex.Core.Revit.FamilyBrowser;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class FamilyBrowserTests
    {
        /// <summary>Forgets what the browser remembers.</summary>
        private static void Forget()
        {
            // Clears the filter choice and favourites on the loaded data and drops the cached
            // content items, then deletes the JSON file.
            FamilyBrowserRememberedData remembered = Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);
            remembered.FilterButtonIndex = -1;
            remembered.FavoriteNames = new string[0];
            DashboardForm.ContentItems = null;
            System.IO.File.Delete(Revit.FamilyBrowser.RememberedDataJSONPath);
        }

        /// <summary>Opens the browser from its ribbon button, on the sample content library that lies beside the add-in.</summary>
        private static DashboardForm Open(AddinHost host)
        {
            Assert.Equal(Result.Succeeded, host.Run("DashboardCommand"));
            // Single requires exactly one browser to be open, so the tests close it before opening
            // it again. DoEvents runs the messages the new form has queued before the grid is
            // read.
            DashboardForm browser = Application.OpenForms.OfType<DashboardForm>().Single();
            Application.DoEvents();
            return browser;
        }

        private static T Field<T>(DashboardForm browser, string name) => (T)typeof(DashboardForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);

        /// <summary>Presses <paramref name="button"/> on the list row of the item <paramref name="name"/>, as the mouse does.</summary>
        private static void PressRow(DashboardForm browser, string name, MouseButtons button, int clicks)
        {
            var view = Field<GridView>(browser, "gridView");
            // Scans downwards at X 150 over the first 300 pixels for a point the grid's hit test
            // places inside a cell of the named item's row. First throws if no such row is found
            // there.
            int y = Enumerable.Range(0, 300).First(at => view.CalcHitInfo(new System.Drawing.Point(150, at)) is GridHitInfo hit && hit.InRowCell && ((FamilyContentItem)view.GetRow(hit.RowHandle)).Name == name);
            // Calls the form's private mouse-down handler directly with that point, so a click
            // count of 2 stands for a double-click.
            typeof(DashboardForm).GetMethod("GridMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browser, new object[] { view, new MouseEventArgs(button, clicks, 150, y, 0) });
        }

        [Fact]
        public void ADoubleClickedRowPlacesItsFamilyAtThePickedPoint()
        {
            Forget();
            AddinHost host = HostSession.Start();
            DashboardForm browser = Open(host);
            // Placing asks for a point, so the point is queued before the double-click.
            Selection.QueuedPoints.Enqueue(new XYZ(4, 5, 0));
            PressRow(browser, "Office chair", MouseButtons.Left, 2);
            browser.Close();
            FamilyInstance chair = new FilteredElementCollector(host.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            // The row is named Office chair but places a family named Chair, at exactly the queued
            // point.
            Assert.Equal("Chair", chair.Symbol.Family.Name);
            Assert.True(((LocationPoint)chair.Location).Point.IsAlmostEqualTo(new XYZ(4, 5, 0)));
            host.Shutdown();
        }

        [Fact]
        public void AFavouriteAndTheFilterStayWhenTheBrowserOpensAgain()
        {
            Forget();
            AddinHost host = HostSession.Start();
            DashboardForm browser = Open(host);
            // Every form other than the browser that opens during the right-click is answered Yes;
            // the browser's own result is left as it is.
            HostSession.CloseDialogs(() => PressRow(browser, "Floor lamp", MouseButtons.Right, 1), form => form.DialogResult = form is DashboardForm ? form.DialogResult : DialogResult.Yes);
            var favourites = Field<CheckButton>(browser, "filterButtonSecond");
            // OnClick is protected, so reflection calls it to switch on the favourites filter.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(favourites, new object[] { System.EventArgs.Empty });
            browser.Close();
            browser = Open(host);
            Assert.Equal(new[] { "Floor lamp" }, ((System.Collections.IEnumerable)Field<DevExpress.XtraGrid.GridControl>(browser, "gridControl").DataSource).Cast<FamilyContentItem>().Select(i => i.Name));
            browser.Close();
            host.Shutdown();
            // After shutdown the remembered-data file names the favourite, and the fresh session
            // below shows the same filtered list from it.
            Assert.Contains("Floor lamp", System.IO.File.ReadAllText(Revit.FamilyBrowser.RememberedDataJSONPath));

            host = HostSession.Start();
            browser = Open(host);
            Assert.Equal(new[] { "Floor lamp" }, ((System.Collections.IEnumerable)Field<DevExpress.XtraGrid.GridControl>(browser, "gridControl").DataSource).Cast<FamilyContentItem>().Select(i => i.Name));
            browser.Close();
            host.Shutdown();
        }
    }
}
