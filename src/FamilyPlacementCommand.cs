/*
 * Configures FamilyPlacementCommandBase for one face-based family by supplying its button text,
 * tooltip, icon, family name, placement type and reference name. The Host property only stores
 * whatever FamilyInstance is assigned to it in a private field. Availability is reported through
 * FlagAvailability, while CanPlaceOn accepts every document.
 */
#nullable disable

namespace alleBex
{
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal class FamilyPlacementCommand : FamilyPlacementCommandBase
    {
        /// <summary>
        /// Static, so one help URL is shared by every instance of this command and is kept apart
        /// from FormCommandBase.HelpLinkUrl.
        /// </summary>
        private static string helpLinkUrl;
        private Autodesk.Revit.DB.FamilyInstance host;

        public FamilyPlacementCommand()
        {
        }

        protected override string ButtonText => ResourceStrings.GetString(36868);
        protected override string ToolTipText => ResourceStrings.GetString(36893);
        public override System.IO.Stream IconResource => ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(37006));
        internal static string HelpLinkUrl
        {
            get => helpLinkUrl;
            set => helpLinkUrl = value;
        }

        public override string ClassName => typeof(FlagAvailability).FullName;
        protected override Autodesk.Revit.DB.FamilyInstance Host
        {
            get => host;
            set => host = value;
        }

        /// <summary>
        /// Example: a resource prefix followed by "FamilyPlacementCommand"; a subclass would
        /// produce its own name here, because GetType returns the runtime type.
        /// </summary>
        protected override string ReferenceName => string.Concat(ResourceStrings.GetString(37104), GetType().Name.Trim());
        /// <summary>
        /// An integer constant is cast to the Revit enum, so the placement mode depends on that
        /// constant's value.
        /// </summary>
        protected override Autodesk.Revit.UI.FaceBasedPlacementType PlacementType => (Autodesk.Revit.UI.FaceBasedPlacementType)IntConstants.GetInt(9776);
        protected override string FamilyName => ResourceStrings.GetString(36759);

        /// <summary>The family is placed in any document.</summary>
        protected override bool CanPlaceOn(Autodesk.Revit.UI.UIDocument uiDocument) => true;
    }
}
