/*
 * Registers a dashboard command and form at startup, saves favourite names and hotkey bindings
 * from the dashboard's content items to remembered data and JSON at shutdown, and serves requests
 * to load and place a family type. A static request handler, built once when the class is first
 * used, sends each FamilyLinkageData request to FamilyLoadEventHandler. That handler calls
 * TryLoadFamilySymbol and places the returned symbol on success. On failure it shows either a
 * warning dialog and the entry's library folder, or a message box with the error text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.FamilyBrowser;

namespace alleBex
{

    internal class ModelLevelFamilySelection : IAppLifecycle
    {

        #region Variables

        private static string mStandardLibraryPath;
        internal static string StandardLibraryPath
        {
            get { return mStandardLibraryPath; }
            set { mStandardLibraryPath = value; }
        }


        /// <summary>
        /// Built once in the static initializer and shared by every caller. The duplicate-check
        /// predicate ignores the incoming request and only asks whether any request is still
        /// pending, so any new request counts as a duplicate while earlier work is queued, whatever
        /// its content.
        /// </summary>
        private static readonly ActionRequestHandleAndCallback<FamilyLinkageData> mFamilyLoadEvent = new FamilyLinkageDataRequestHandler()
            .Request(ResourceStrings.GetString(107320))
            .Setup<FamilyLinkageData>(FamilyLoadEventHandler)
            .SetupUIFrameworkCallback(new TaskDuplicateCheck<FamilyLinkageData>((pendingRequests, request) => pendingRequests.Any()));

        /// <summary>
        /// This object handles the family load requests and places the loaded family type.
        /// </summary>
        public static ActionRequestHandleAndCallback<FamilyLinkageData> FamilyLoadEvent
        {
            get { return mFamilyLoadEvent; }
        }


        #endregion

        #region Initialization Methods
        /// <summary>
        /// The startup result comes from a configured constant, not from the outcome of the
        /// registration call.
        /// </summary>
        public bool OnStartup(UIControlledApplication application)
        {
            ElementCollector.Register<DashboardCommand, DashboardForm>();

            return IntConstants.GetInt(35092) != 0;
        }

        public void OnShutdown(UIControlledApplication application)
        {
            // When the dashboard has no content items, nothing is gathered and no JSON is written.
            if (DashboardForm.ContentItems != null)
            {
                FamilyBrowserRememberedData rememberedData = RememberedDataReader.GetRememberedData(ActiveDocumentProvider.GetCurrent());

                FamilyContentItem[] LoadbuttonDataItems = DashboardForm.ContentItems;

                // Favourites keep the order of ContentItems, and only the names of items with
                // IsFavorite set are stored.
                Func<FamilyContentItem, bool> filterCondition = q => q.IsFavorite;
                IEnumerable<FamilyContentItem> filteredItems = LoadbuttonDataItems.Where(filterCondition);
                Func<FamilyContentItem, string> selectName = q => q.Name;
                IEnumerable<string> names = filteredItems.Select(selectName);

                // Materialised to an array so the stored value is a fixed snapshot rather than a
                // deferred query over ContentItems.
                string[] aggregatedNames = names.ToArray();



                rememberedData.FavoriteNames = aggregatedNames;


                // A blank or whitespace hotkey maps to 1 and any other hotkey to 0, and the result
                // is compared with a configured constant, so that constant decides whether items
                // with or without a hotkey are kept.
                Func<FamilyContentItem, bool> hotKeyFilter = q => (string.IsNullOrWhiteSpace(q.Hotkey) ? 1 : 0) == IntConstants.GetInt(91800);

                // Each binding stores the item's Name in CompanyName and its raw hotkey text in
                // HotKeyList.
                Func<FamilyContentItem, HotKeyBinding> toHotKeyBinding = q =>
                {
                    HotKeyBinding binding = new HotKeyBinding();
                    binding.CompanyName = q.Name;
                    binding.HotKeyList = q.Hotkey;
                    return binding;
                };

                HotKeyBinding[] hotKeys = DashboardForm.ContentItems.Where(hotKeyFilter).Select(toHotKeyBinding).ToArray();



                // Remembered data is fetched again for the active document instead of reusing
                // rememberedData.
                RememberedDataReader.GetRememberedData(ActiveDocumentProvider.GetCurrent()).HotKeyBindings = hotKeys;
                // Runs after both assignments, so the write comes after favourites and hotkey
                // bindings have been set.
                Revit.FamilyBrowser.RememberedDataToJSON(Revit.FamilyBrowser.RememberedDataJSONPath);

            }
        }


        #endregion

        #region Misc Methods

        /// <summary>
        /// Loads the family type requested by the input and places it, or reports why it could not be loaded.
        /// </summary>
        private static void FamilyLoadEventHandler(FamilyLinkageData i_FamilyLinkageData)
        {
            FamilySymbol familySymbol;
            string error;
            bool isSketchUpLibrary;

            // The CreateGenericType argument comes from a configured constant. On success the
            // symbol is placed, and the early return skips all error reporting.
            if (TryLoadFamilySymbol(i_FamilyLinkageData.Target.Document, i_FamilyLinkageData.Item, IntConstants.GetInt(35096) != 0, out familySymbol, out error, out isSketchUpLibrary))
            {
                FamilyInstancePlacement.Place(i_FamilyLinkageData.Target, familySymbol);
                return;
            }

            // The flag set by TryLoadFamilySymbol when a .skp file sits beside the entry path
            // selects this branch. The null-conditional call skips the status text when no
            // DashboardForm is open.
            if (isSketchUpLibrary)
            {
                MessageDialog.Show(null, new DialogImages().Warning, ResourceStrings.GetString(106386), ResourceStrings.GetString(106996), ResourceStrings.GetString(3161), ResourceStrings.GetString(3101), IntConstants.GetInt(35100) != 0, (MessageDialog.DialogButtons)IntConstants.GetInt(35104));
                LibraryFolderHandler.Open(i_FamilyLinkageData.Item.Path);
                System.Windows.Forms.Application.OpenForms.OfType<DashboardForm>().FirstOrDefault()?.ShowStatus(ResourceStrings.GetString(107035));
                return;
            }

            // Any other failure shows the message built by TryLoadFamilySymbol.
            MessageBoxPresenter.Show(error, ResourceStrings.GetString(2972));
        }

        /// <summary>
        /// Tries to load the Family of the given content entry
        /// </summary>
        /// <param name="document">Revit document to load Family-s in</param>
        /// <param name="entry">Content entry naming the Family and type to load</param>
        /// <param name="CreateGenericType">Whether the Family is taken from the entry's library path</param>
        /// <param name="familySymbol">FamilySymbol matching the entry's type name, or the first type when no type name is given</param>
        /// <param name="errorMessage">The message explaining the reason for unsuccessful loading</param>
        /// <param name="isSketchUpLibrary">Set when the entry cannot be loaded from its library</param>
        /// <returns>Returns 'true' if Family has been successfully loaded or was already loaded, 'false' otherwise</returns>
        internal static bool TryLoadFamilySymbol(Document document, FamilyContentItem entry, bool CreateGenericType, out FamilySymbol familySymbol, out string errorMessage, out bool isSketchUpLibrary)
        {
            // All out parameters are assigned first, so every return path leaves them defined.
            familySymbol = null;
            errorMessage = null;
            isSketchUpLibrary = IntConstants.GetInt(35108) != 0;
            if (CreateGenericType)
            {
                // Path.ChangeExtension swaps only the extension, so an entry path of Lib\Chair.rfa
                // is checked as Lib\Chair.skp. The check runs only when CreateGenericType is set.
                if (File.Exists(Path.ChangeExtension(entry.Path, ".skp")))
                {
                    errorMessage = ResourceStrings.GetString(107064);
                    isSketchUpLibrary = IntConstants.GetInt(35112) != 0;
                    return IntConstants.GetInt(35116) != 0;
                }
            }

            // The entry path is passed only when CreateGenericType is set; otherwise an empty
            // string is passed.
            Family ownerFamily = ElementQueries.FindFamily(document, entry.Family, CreateGenericType ? entry.Path : "", new FamilyLoadOptions());
            if (ownerFamily == null)
            {
                // The path part is added to the message only when CreateGenericType is set.
                errorMessage = string.Concat(ResourceStrings.GetString(107085), entry.Family, ResourceStrings.GetString(4504), !CreateGenericType ? "" : string.Concat(ResourceStrings.GetString(107132), entry.Path));
                return IntConstants.GetInt(35120) != 0;
            }
            // The cast with as yields null for any id whose element is not a FamilySymbol. The
            // sequence is lazy and is only enumerated by FirstOrDefault below.
            IEnumerable<FamilySymbol> types = ownerFamily.GetFamilySymbolIds().Select(
                       id => document.GetElement(id) as FamilySymbol);
            bool isTypeNameBlank = string.IsNullOrWhiteSpace(entry.TypeDisplay);
            // A blank or whitespace TypeDisplay takes the first type. Otherwise string.Equals
            // needs an exact, case-sensitive match, so "600 x 600" does not match "600 X 600".
            familySymbol = isTypeNameBlank ? types.FirstOrDefault() : types.FirstOrDefault(f => string.Equals(f.Name, entry.TypeDisplay));
            if (familySymbol == null)
            {
                string errorMessage_1;
                // Two messages are possible: a named type that is missing from the family, or a
                // family without a usable type when no name was given.
                if (!isTypeNameBlank)
                {
                    // The array size and each slot index come from constants. string.Concat joins
                    // the slots in index order, so those indices fix the order of the message
                    // parts.
                    string[] steps = new string[IntConstants.GetInt(35124)];
                    steps[IntConstants.GetInt(35128)] = ResourceStrings.GetString(107157);
                    steps[IntConstants.GetInt(35132)] = entry.TypeDisplay;
                    steps[IntConstants.GetInt(35136)] = ResourceStrings.GetString(107204);
                    steps[IntConstants.GetInt(35140)] = entry.Family;
                    steps[IntConstants.GetInt(35144)] = ResourceStrings.GetString(4504);
                    errorMessage_1 = string.Concat(steps);
                }
                else
                {
                    errorMessage_1 = string.Concat(ResourceStrings.GetString(107239), entry.Family, ResourceStrings.GetString(4504));
                }
                errorMessage = errorMessage_1;
                return IntConstants.GetInt(35148) != 0;
            }
            // Reached only when a matching symbol was found.
            return IntConstants.GetInt(35152) != 0;
        }

        #endregion


    }

}
