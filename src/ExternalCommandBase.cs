using System;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using log4net;

namespace alleBex
{
    /// <summary>
    /// The base of the add-in's external commands: what its ribbon button shows, and the command itself.
    /// </summary>
    internal abstract class ExternalCommandBase : IExternalCommand
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ExternalCommandBase));

        /// <summary>Whether the command has a button on the add-in's ribbon panel.</summary>
        protected virtual bool ShowInRibbon => true;

        /// <summary>Whether the command has a button on the host's add-ins menu.</summary>
        protected virtual bool ShowInMenu => false;

        /// <summary>Whether the button shows the large icon.</summary>
        protected virtual bool ShowLargeIcon => false;

        /// <summary>The text of the button.</summary>
        protected virtual string ButtonText => CommandName;

        /// <summary>The tooltip of the button.</summary>
        protected virtual string ToolTip => ToolTipText;

        /// <summary>As <see cref="ToolTip"/>: the button's tip, by default the command's description.</summary>
        protected virtual string ToolTipText => Description;

        /// <summary>The class of the button's availability; by default, available while a document is open.</summary>
        protected virtual Type AvailabilityClassType => typeof(DefaultAvailability);

        /// <summary>Whether the button is enabled at all.</summary>
        protected virtual bool IsEnabled => true;

        /// <summary>Whether the command is offered at all; one that is not gets no button.</summary>
        protected virtual bool IsAvailable => true;

        /// <summary>Whether the command runs without a log entry.</summary>
        protected virtual bool IsSilent => false;

        /// <summary>Whether the button is hidden: its command then runs only by a keyboard shortcut.</summary>
        protected virtual bool IsHidden => false;

        /// <summary>The name of the product.</summary>
        protected string ProductName => new CommandContext().ProductName;

        /// <summary>The caption of a message that has nothing to say beyond its text.</summary>
        protected static string DevNullMessage => string.Empty;

        /// <summary>The caption of the command's dialogs.</summary>
        internal string DialogCaption => CommandName;

        /// <summary>The name that the command shows: its button's text.</summary>
        internal string DisplayName => ButtonText;

        /// <summary>The name of the command.</summary>
        public virtual string CommandName => GetType().Name;

        /// <summary>The full name of the button's availability class.</summary>
        public virtual string ClassName => AvailabilityClassType?.FullName;

        /// <summary>As <see cref="ClassName"/>.</summary>
        public virtual string AvailabilityClassName => ClassName;

        /// <summary>The button's long description; its description unless a command has another.</summary>
        protected virtual string LongDescription => Description;

        /// <summary>The class of the application that the command belongs to.</summary>
        protected virtual Type HostType => typeof(alleBexApplication);

        /// <summary>Whether the command changes the model, so that it needs a document that can be changed.</summary>
        protected virtual bool RequiresTransaction => false;

        /// <summary>The title of the command's windows: its button's text.</summary>
        protected string CommandTitle => ButtonText;

        /// <summary>The name of the command's transaction, as the host's undo list shows it.</summary>
        protected string TransactionName => DisplayName;

        /// <summary>The add-in's log, under the command's name.</summary>
        protected Talnelia.Util.Logging.Logger CommandLogger => AddinContext.CreateLogger(GetType(), CommandName);

        /// <summary>The icon of the command's windows: its button's icon, or null when it has none.</summary>
        protected Icon FormIcon
        {
            get
            {
                using (Stream icon = IconResource)
                {
                    return icon == null ? null : Icon.FromHandle(new Bitmap(icon).GetHicon());
                }
            }
        }

        /// <summary>The window that the command's dialogs belong to.</summary>
        protected System.Windows.Forms.IWin32Window OwnerWindow => AddinContext.OwnerWindow;

        /// <summary>Whether the command aligns elements.</summary>
        protected virtual bool IsAlignmentEnabled => false;

        /// <summary>What the command returns when it fails.</summary>
        protected virtual Result FailureResult => Result.Failed;

        /// <summary>What the command returns when its work is done.</summary>
        protected virtual Result CommandResult => Result.Succeeded;

        /// <summary>What the command reports of its work, a row a step.</summary>
        internal ReportTable Report { get; } = new ReportTable();

        /// <summary>The long description of the button.</summary>
        public virtual string Description => string.Empty;

        /// <summary>The button's icon image, or null for none.</summary>
        public virtual Stream IconResource => null;

        /// <summary>The help link that the button opens, or null for none.</summary>
        public virtual string HelpUrl => HelpLink;

        /// <summary>As <see cref="HelpUrl"/>.</summary>
        public virtual string HelpLink => null;

        /// <summary>Runs the command.</summary>
        protected abstract Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);

        /// <summary>Whether a view of <paramref name="viewType"/> is a plan: floor, ceiling, structural or area plan.</summary>
        protected static bool IsPlanView(ViewType viewType) =>
            viewType == ViewType.FloorPlan || viewType == ViewType.CeilingPlan || viewType == ViewType.EngineeringPlan || viewType == ViewType.AreaPlan;

        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!IsSilent)
            {
                Log.Debug("Executing " + CommandName);
            }
            ActiveDocumentProvider.Application = commandData.Application;
            return Execute(commandData, ref message, elements);
        }

        /// <summary>Adds the command's button to the ribbon panel and to the menu panel, as the command asks.</summary>
        internal void AddButtons(RibbonPanel ribbonPanel, RibbonPanel menuPanel)
        {
            if (!IsAvailable)
            {
                return;
            }
            if (ShowInRibbon)
            {
                AddButton(ribbonPanel);
            }
            if (ShowInMenu)
            {
                AddButton(menuPanel);
            }
        }

        private void AddButton(RibbonPanel panel)
        {
            RibbonItem button = panel.AddItem(CreateButtonData());
            button.Enabled = IsEnabled;
            button.Visible = !IsHidden;
        }

        private PushButtonData CreateButtonData()
        {
            Type type = GetType();
            var data = new PushButtonData(type.FullName, ButtonText, type.Assembly.Location, type.FullName)
            {
                ToolTip = ToolTip,
                LongDescription = LongDescription,
                AvailabilityClassName = AvailabilityClassName
            };
            using (Stream icon = IconResource)
            {
                if (icon != null)
                {
                    Image image;
                    using (Image source = Image.FromStream(icon))
                    {
                        image = new Bitmap(source);
                    }
                    if (ShowLargeIcon)
                    {
                        data.LargeImage = image;
                    }
                    else
                    {
                        data.Image = image;
                    }
                }
            }
            if (!string.IsNullOrEmpty(HelpUrl))
            {
                data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, HelpUrl));
            }
            return data;
        }
    }
}
