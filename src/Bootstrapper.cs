/*
 * Defines two Revit external commands and an availability check that both share. MainCommand does
 * no model work: it returns Cancelled unless the two hosting checks in ApplicationBase allow it.
 * SecondaryCommand turns debug mode on. The overridden properties supply the button text,
 * description, icon and availability type that each command reports.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using System.Reflection;
using alleBex.Core;
using alleBex.Core.Revit.Framework;
using System.Windows;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Events;
using Resources;

namespace alleBex
{
    #region [Revit Transaction Environment]
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around Execute, so any model change
    /// would need its own transaction.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal class MainCommand : ExternalCommandBase
    {
        #region [Private/Internal Infrastructre Members and Properties]
        private static string helpLinkUrl;
        #endregion
        #region [Public Overrides]
        protected override bool ShowInRibbon => true;
        protected override bool ShowInMenu => true ;
        protected override string ButtonText => UIProp.ButtonText;
        protected override string ToolTip => UIProp.TooltipMessage;

        #region [Data Overrides]
        public override string Description => ProjectData.GetProjectDomainString(ProjectData.ProjectDomain); //Object Description
        /// <summary>
        /// The icon comes from this assembly's embedded resources, under the name held in
        /// UIProp.RibbonIcon32.
        /// </summary>
        public override System.IO.Stream IconResource => ResourceLoader.GetEmbeddedResourceStream(Assembly.GetExecutingAssembly(), UIProp.RibbonIcon32);

        #endregion
        #endregion
        protected override bool ShowLargeIcon => true;
        /// <summary>
        /// Points to FlagAvailability, whose check requires an active UI document.
        /// </summary>
        protected override Type AvailabilityClassType { get { return typeof(FlagAvailability); } }

        /// <summary>
        /// The value is static, so it is shared by every MainCommand instance; nothing in this
        /// class sets it.
        /// </summary>
        internal static string HelpLinkUrl { get => helpLinkUrl; set => helpLinkUrl = value; }

        #region [Public Interface]
        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region [Special Insertion for Launching Revit Operations Outside of Main Transaction Context]
            // The hosting check runs first; when it reports true, an error is shown and the
            // command ends without the second check.
            if (ApplicationBase.IsAnyEnvironmentHosting(false, false))
            {
                // The doubled braces in the interpolated string print as literal braces around the
                // message text.
                MessageBoxPresenter.ShowError($"{{You are operating outside the scope of Revit itself, and are thus disallowed by Autodesk to access Revit's Ribbon Menus when already running Revit}}", $"{DevNullMessage}");
                return Result.Cancelled;
            }
            else
            {
                // Even when no environment is hosting, the command still fails unless
                // CommandHosted reports true.
                if (!ApplicationBase.CommandHosted(false))
                {
                    return Result.Cancelled;
                }
            }
            #endregion
            // Succeeded is reached only when the first check is false and the second is true.
            return Result.Succeeded;
        }
        #endregion
    }

    #endregion
    #region [Test Command]

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    internal class SecondaryCommand : ExternalCommandBase
    {
        private static string helpLinkUrl;
        protected override string ButtonText => UIProp.ButtonText;
        #region [Data Overrides, Must Match ProjectData]
        public override string Description => ProjectData.GetProjectDomainString(ProjectData.ProjectDomain); //Object Description
        #endregion
        /// <summary>
        /// SecondaryCommand keeps its own static help URL, separate from the one in MainCommand.
        /// </summary>
        internal static string HelpLinkUrl { get => helpLinkUrl; set => helpLinkUrl = value; }
        public override System.IO.Stream IconResource => ResourceLoader.GetEmbeddedResourceStream(Assembly.GetExecutingAssembly(), UIProp.RibbonIcon32);
        protected override bool ShowLargeIcon => true;
        protected override Type AvailabilityClassType { get { return typeof(FlagAvailability); } }
        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Debug mode is switched on with no availability or hosting check in this method, and
            // nothing here switches it off again.
            DebugModeSetter.SetDebugMode(true);
            return Result.Succeeded;
        }
    }

    #endregion
    #region [Availability Class]
    /// <summary>
    /// Availability Class
    /// </summary>
    internal class FlagAvailability : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication application, CategorySet selectedCategories)
        {
            // Revit has no active UI document when no project or family is open, so the command is
            // unavailable until one is.
            return application.ActiveUIDocument != null;
        }
    }
    internal partial class DefaultAvailability : IExternalCommandAvailability
    {
    }
    #endregion
}
