// Small helpers of the commands' area.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace alleBex
{
    internal static class AngleSetting
    {
        /// <summary>
        /// Writes angle into the settings object that DocumentUserSettings.Of returns for this
        /// document; the value is stored as given, with no range check or unit conversion here.
        /// </summary>
        internal static void Apply(Document document, double angle) => DocumentUserSettings.Of(document).Angle = angle;
    }
}
