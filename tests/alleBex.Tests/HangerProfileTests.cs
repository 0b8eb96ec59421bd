/*
 * Runs the hanger families configuration editor through a scripted queue of steps, then checks the
 * profiles it stored in the document. Each step pairs a test of the form with an action. The
 * CloseDialogs callback runs the next step only when the form it is given is the most recently
 * opened one and passes that test. Steps therefore wait for the name and confirmation boxes the
 * editor opens, and Assert.Empty proves every step ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.HangerPlacement;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class HangerProfileTests
    {
        /// <summary>The editor's control of the field <paramref name="name"/>.</summary>
        private static T Field<T>(Form form, string name) => (T)typeof(HangerFamiliesConfigurationForm).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

        /// <summary>
        /// Lists every control under parent depth-first, each one before its own children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Presses the toolbar's button <paramref name="caption"/> once the editor's message loop runs again (it may open a box).</summary>
        private static void Press(Form form, string caption) =>
            form.BeginInvoke((Action)(() => All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == caption).PerformClick()));

        /// <summary>Answers a name box with <paramref name="name"/>.</summary>
        private static void Answer(Form box, string name)
        {
            All(box).OfType<TextBox>().First().Text = name;
            box.AcceptButton.PerformClick();
        }

        [Fact]
        public void ProfilesAreAddedRenamedCopiedAndDeletedAndTheEditsOfEachAreKeptInTheDocument()
        {
            AddinHost host = HostSession.Start();
            // The script adds 2in and edits it, adds 4in, renames it to 4 inch, copies that to 4
            // inch copy and deletes the copy after a Yes. It ends by selecting 2in and accepting
            // only once the diameter box shows 0.5 again, which shows the edit was kept per
            // profile.
            var steps = new Queue<(Func<Form, bool> When, Action<Form> Act)>(new (Func<Form, bool>, Action<Form>)[]
            {
                (f => f is HangerFamiliesConfigurationForm, f => Press(f, "Add")),
                (f => f is XtraInputBoxForm, f => Answer(f, "2in")),
                (f => f is HangerFamiliesConfigurationForm, f =>
                {
                    Field<TextEdit>(f, "DiameterTextBox").Text = "0.5";
                    // The clearance of 2in is left empty; it is stored as 0, as checked below.
                    Field<TextEdit>(f, "ClearanceTextBox").Text = "";
                    Press(f, "Add");
                }),
                (f => f is XtraInputBoxForm, f => Answer(f, "4in")),
                (f => f is HangerFamiliesConfigurationForm, f => Press(f, "Rename")),
                (f => f is XtraInputBoxForm, f => Answer(f, "4 inch")),
                (f => f is HangerFamiliesConfigurationForm, f => Press(f, "Copy")),
                (f => f is XtraInputBoxForm, f => Answer(f, "4 inch copy")),
                (f => f is HangerFamiliesConfigurationForm, f => Press(f, "Delete")),
                (f => All(f).OfType<Button>().Any(b => b.Text == "Yes"), f => All(f).OfType<Button>().First(b => b.Text == "Yes").PerformClick()),
                (f => f is HangerFamiliesConfigurationForm, f => Field<ComboBoxEdit>(f, "FamilyComboBox").EditValue = "2in"),
                (f => f is HangerFamiliesConfigurationForm && Field<TextEdit>(f, "DiameterTextBox").Text == "0.5", f => f.AcceptButton.PerformClick())
            });
            HostSession.CloseDialogs(() => Assert.Equal(Result.Succeeded, host.Run("HangerFamiliesConfigurationCommand")), form =>
            {
                // The last form in OpenForms is the one opened most recently, so a step never acts
                // on the editor while one of its boxes is up.
                if (steps.Count > 0 && form == Application.OpenForms.Cast<Form>().Last() && steps.Peek().When(form))
                {
                    steps.Dequeue().Act(form);
                }
            });
            Assert.Empty(steps);
            List<HangerFamiliesConfigurationProfileBase> stored = host.Document.LoadConfiguration<HangerFamiliesConfigurationData>().Profiles;
            // Default is the profile that was already there; the deleted copy is gone and the
            // rename is kept.
            Assert.Equal(new[] { "Default", "2in", "4 inch" }, stored.Select(p => p.Name));
            Assert.Equal(0.5, stored[1].Diameter);
            Assert.Equal(0, stored[1].Clearance);
            host.Shutdown();
        }
    }
}
