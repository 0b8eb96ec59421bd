// Small helpers of the survey-point grid.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Points;

namespace alleBex
{
    /// <summary>Runs work once the message loop is idle again, after what is under way now (a form's Load) has ended.</summary>
    internal static class DeferredActions
    {
        internal static void Schedule(Action action)
        {
            var timer = new Timer { Interval = 1 };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                action();
            };
            timer.Start();
        }
    }
}
