/*
 * Revit command that takes a parameter string and either shows a test dialog or finds a selection
 * filter by that name and runs it on the active UI document. ResolveAction first compares the
 * parameter with the locator name spaced at index 9; otherwise it builds and fills a FilterRecord,
 * takes the first filter with a matching name, and chooses an action for it.
 */
#region

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.SelectionFilter;
using System.IO;
using System.Linq;

#endregion

namespace alleBex
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    internal class SelectFilterCommand : NoticeCommandBase
    {
        /// <summary>
        /// The space goes at the index equal to the locator name's length, which must not exceed
        /// the label's length or Insert throws.
        /// </summary>
        private readonly string _buttonText =
            "Upload\r\nMaterial\r\nPicture".Insert(new ResourceLocator().Name.Length, " ");

        private readonly Stream _iconResource = ResourceLoader.GetEmbededResource("Upload_Material_Picture.png");

        private static string helpLinkUrl;

        private readonly SelectionFilterAction mSelectionFilterAction = SelectionFilterAction.None;

        private readonly bool mIsSelectAction = true;

        protected override string ButtonText => _buttonText;

        public override string ClassName => "About\r\n" + new ResourceLocator().Name.Insert(9, " ") + "...";

        internal static string HelpLinkUrl
        {
            get { return helpLinkUrl; }
            set { helpLinkUrl = value; }
        }

        protected override string ToolTip => typeof(SelectFilterCommand).FullName;

        public override Stream IconResource => _iconResource;

        protected override Result ResolveAction(string parameter)
        {
            if (parameter.Equals(new ResourceLocator().Name.Insert(9, " ")))
            {
                TaskDialog.Show("alleBex - " + new ResourceLocator().Name, "TEST");
                return Result.Succeeded;
            }
            else
            {
                var selectionFilterStore = new FilterRecord();
                selectionFilterStore.AddFilters();

                var filter = selectionFilterStore.SelectionFilters.FirstOrDefault(f => f.Name.Equals(parameter));

                // An unknown name fails the command before any filter action runs.
                if (filter == null)
                {
                    return Result.Failed;
                }

                // The filter's own action wins, then the field; with the field at None and the
                // flag true, a filter whose action is None resolves to Select.
                var filterAction = filter.SelectionFilterAction != SelectionFilterAction.None ?
                    filter.SelectionFilterAction :
                    mSelectionFilterAction != SelectionFilterAction.None ?
                    mSelectionFilterAction :
                    mIsSelectAction ? SelectionFilterAction.Select : SelectionFilterAction.EditProperties;

                // With no application, null is passed as the UI document rather than throwing
                // here.
                filter.FilterAction(filterAction, ActiveDocumentProvider.Application?.ActiveUIDocument);

                return Result.Succeeded;

            }
        }
    }

}
