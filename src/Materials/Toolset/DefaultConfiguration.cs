/*
 * Edits a ProjectConfigurationData in a dialog: a project id, building system extensions typed one
 * per line, and a checked subset of six fixed category names. Setting Configuration keeps the
 * whole object and fills the three editors. Reading it builds a new object from the editors and
 * copies ExportProfileNames and LockedBreakdownFieldNames from the kept one, so those two survive
 * a round trip unchanged. A binding rule holds the dialog to a positive whole-number project id.
 * Save stores nothing itself: the storing is left to the settable SaveToRevit delegate.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.Framework;
using alleBex.Materials.Revit;

namespace alleBex.Toolset.DesignSync
{
    /// <summary>
    /// The editor of a project's design sync settings: the project's id at the materials service, the building
    /// systems (categories) whose elements are uploaded, one a line, and the categories whose values the service
    /// must know.
    /// </summary>
    internal class DefaultConfiguration : SelectionFilterFormBase, IConfigurable<ProjectConfigurationData>, IDocumentSource
    {
        private readonly TextEdit projectIdEdit = new TextEdit { Location = new Point(160, 10), Size = new Size(200, 22) };
        private readonly TextBox extensionsEdit = new TextBox { Multiline = true, AcceptsReturn = true, Location = new Point(160, 40), Size = new Size(200, 90), ScrollBars = ScrollBars.Vertical };
        private readonly CheckedListBoxControl categoriesList = new CheckedListBoxControl { Location = new Point(160, 140), Size = new Size(200, 110), CheckOnClick = true };
        /// <summary>
        /// Starts as an empty data object, so reading Configuration before it is set still has an
        /// object to copy the kept names from.
        /// </summary>
        private ProjectConfigurationData configuration = new ProjectConfigurationData();

        internal DefaultConfiguration()
        {
            Text = "Materials Integration";
            ClientSize = new Size(380, 300);
            StartPosition = FormStartPosition.CenterParent;
            categoriesList.Items.AddRange(new[] { "Area", "Drawing", "Floor", "Kit", "Phase", "System" });
            Controls.Add(new Label { Text = "Project id", Location = new Point(10, 13), Size = new Size(140, 20) });
            Controls.Add(new Label { Text = "Building systems", Location = new Point(10, 43), Size = new Size(140, 20) });
            Controls.Add(new Label { Text = "Values to check", Location = new Point(10, 143), Size = new Size(140, 20) });
            Controls.AddRange(new Control[] { projectIdEdit, extensionsEdit, categoriesList });
            Controls.Add(new ActionButton { ButtonText = "OK", IsDialog = true, CancelVisible = true, CancelCaption = "Cancel" });
            // A project id box that is empty, not a whole number or beyond int's range reads as 0
            // and fails this rule, as do typed values such as "12a" or "-3".
            BindingExtensions.GetBinding(this).AddRule(() => ProjectId > 0, "The project id is a whole number above 0.");
        }

        /// <summary>
        /// The Integer style accepts surrounding spaces and a leading sign under invariant culture,
        /// so " 42 " reads as 42 and "-3" reads as -3.
        /// </summary>
        private int ProjectId => int.TryParse(projectIdEdit.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) ? id : 0;

        /// <summary>The settings as the editor holds them; the profile and field names that it doesn't show are kept.</summary>
        public ProjectConfigurationData Configuration
        {
            get => new ProjectConfigurationData
            {
                ProjectId = ProjectId,
                BuildingSystemExtensions = extensionsEdit.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToArray(),
                UniqueValueCategories = categoriesList.CheckedItems.Cast<string>().ToArray(),
                ExportProfileNames = configuration.ExportProfileNames,
                LockedBreakdownFieldNames = configuration.LockedBreakdownFieldNames
            };
            set
            {
                configuration = value;
                // An id of 0 or below shows as an empty box, which the rule then rejects until a
                // positive id is typed.
                projectIdEdit.Text = value.ProjectId > 0 ? value.ProjectId.ToString(CultureInfo.InvariantCulture) : "";
                extensionsEdit.Lines = value.BuildingSystemExtensions;
                for (int i = 0; i < categoriesList.Items.Count; i++)
                {
                    // Only the six fixed names can be checked; a stored name outside them isn't
                    // shown and is lost on the next read, since only checked items are read back.
                    categoriesList.SetItemChecked(i, value.UniqueValueCategories.Contains((string)categoriesList.Items[i]));
                }
            }
        }

        public string Title => Text;

        public Stream Content => null;

        public string Path => MaterialsIntegrationCommand.HelpUrl;

        public Action SaveToRevit { get; set; }

        /// <summary>Nothing is kept outside the document: the settings are stored by <see cref="SaveToRevit"/>.</summary>
        public void Save()
        {
        }
    }
}
