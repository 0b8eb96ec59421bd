using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>
    /// Runs a long piece of work with a progress window: its title, its total of steps, and the report of the
    /// steps that it shows when the work ends.
    /// </summary>
    internal class ParameterBuilder
    {
        private IWin32Window owner;
        private string title;
        private int total;
        private ReportTable report;
        private ProgressBar bar;
        private Label step;
        private string message;
        private bool showsCancel;
        private bool showsBar = true;
        private bool cancelled;

        /// <summary>As <see cref="WithTitle"/>.</summary>
        internal ParameterBuilder SetTitle(string text) => WithTitle(text);

        /// <summary>The text that the progress window shows: before the first step, or, while the work runs, from now on.</summary>
        internal ParameterBuilder SetMessage(string text)
        {
            message = text;
            if (step != null)
            {
                step.Text = text;
                Application.DoEvents();
            }
            return this;
        }

        /// <summary>As <see cref="WithTotal"/>.</summary>
        internal ParameterBuilder SetIterTotal(int steps) => WithTotal(steps);

        /// <summary>Whether the progress window has a Cancel button, which stops the work at its next step.</summary>
        internal ParameterBuilder SetShowsCancelButton(bool shows)
        {
            showsCancel = shows;
            return this;
        }

        /// <summary>Whether the progress window shows its bar.</summary>
        internal ParameterBuilder SetShowsProgressBar(bool shows)
        {
            showsBar = shows;
            return this;
        }

        /// <summary>Counts one more step done; throws OperationCanceledException once the user has cancelled.</summary>
        internal void IncrementProgress()
        {
            bar.Value = Math.Min(bar.Value + 1, bar.Maximum);
            Application.DoEvents();
            if (cancelled)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>Runs <paramref name="work"/> as <see cref="Run"/> does: Succeeded when it ends, Cancelled when the user stops it, Failed when it throws.</summary>
        internal UserDialogResult Display(Action<ParameterBuilder> work)
        {
            try
            {
                Run(work);
                return UserDialogResult.Succeeded;
            }
            catch (OperationCanceledException)
            {
                return UserDialogResult.Cancelled;
            }
            catch (Exception)
            {
                return UserDialogResult.Failed;
            }
        }

        internal ParameterBuilder WithOwner(IWin32Window window)
        {
            owner = window;
            return this;
        }

        internal ParameterBuilder WithTitle(string text)
        {
            title = text;
            return this;
        }

        internal ParameterBuilder WithTotal(int steps)
        {
            total = steps;
            return this;
        }

        /// <summary>The report that the work fills, shown when it ends.</summary>
        internal ParameterBuilder WithReport(ReportTable table)
        {
            report = table;
            return this;
        }

        /// <summary>Shows that step <paramref name="number"/> of the total, <paramref name="text"/>, is under way.</summary>
        internal void SetProgress(int number, string text)
        {
            bar.Value = Math.Min(Math.Max(number, 0), bar.Maximum);
            step.Text = text;
            Application.DoEvents();
        }

        /// <summary>Runs <paramref name="work"/> with the progress window, then shows the report; OK when the work ended.</summary>
        internal DialogResult Run(Action<ParameterBuilder> work)
        {
            using (var form = new XtraForm { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(420, 70), ControlBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                bar = new ProgressBar { Location = new Point(10, 10), Size = new Size(400, 20), Maximum = Math.Max(total, 1), Visible = showsBar };
                step = new Label { Location = new Point(10, 40), Size = new Size(400, 20), AutoEllipsis = true, Text = message };
                form.Controls.AddRange(new Control[] { bar, step });
                if (showsCancel)
                {
                    form.ClientSize = new Size(420, 100);
                    var cancel = new Button { Text = "Cancel", Location = new Point(335, 68) };
                    cancel.Click += (sender, e) => cancelled = true;
                    form.Controls.Add(cancel);
                }
                form.Show(owner);
                work(this);
            }
            report?.Show(owner, title);
            return DialogResult.OK;
        }
    }

    /// <summary>How a piece of work with a progress window ended.</summary>
    internal enum UserDialogResult
    {
        Succeeded,
        Cancelled,
        Failed
    }

    /// <summary>A report: rows of column values, shown in a table.</summary>
    internal class ReportTable
    {
        private readonly List<string[]> rows = new List<string[]>();

        internal IReadOnlyList<string[]> Rows => rows;

        internal void AddColumnValues(params string[] values) => rows.Add(values);

        /// <summary>Shows the rows; the report then starts empty.</summary>
        internal void Show(IWin32Window owner, string title)
        {
            using (var form = new XtraForm { Text = title, ClientSize = new Size(700, 300), StartPosition = FormStartPosition.CenterParent })
            {
                var table = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false };
                int columns = 0;
                rows.ForEach(r => columns = Math.Max(columns, r.Length));
                for (int column = 0; column < columns; column++)
                {
                    table.Columns.Add("Column" + column, "");
                }
                rows.ForEach(r => table.Rows.Add(r));
                form.Controls.Add(table);
                form.ShowDialog(owner);
            }
            rows.Clear();
        }
    }
}
