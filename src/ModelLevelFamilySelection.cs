using System;
using System.Collections.Generic;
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
        /// The duplicate check ignores the incoming request and decides from the pending requests
        /// alone.
        /// </summary>
        private static readonly ActionRequestHandleAndCallback<FamilyLinkageData> mFamilyLoadEvent = new FamilyLinkageDataRequestHandler()
            .Request(ResourceStrings.GetString(107320))
            .Setup<FamilyLinkageData>(FamilyLoadEventHandler)
            .SetupUIFrameworkCallback(new TaskDuplicateCheck<FamilyLinkageData>((pendingRequests, request) => ViewSheetCaster.Any<FamilyLinkageData>(pendingRequests)));

        /// <summary>
        /// This object handles the family load requests and places the loaded family type.
        /// </summary>
        public static ActionRequestHandleAndCallback<FamilyLinkageData> FamilyLoadEvent
        {
            get { return mFamilyLoadEvent; }
        }


        #endregion

        #region Initialization Methods
        public bool OnStartup(UIControlledApplication application)
        {
            ElementCollector.Register<DashboardCommand, DashboardForm>();

            return IntConstants.GetInt(35092) != 0;
        }

        public void OnShutdown(UIControlledApplication application)
        {
            // When the browser has no item list, neither names nor shortcuts are saved.
            if (GorseHolder.GetItems() != null)
            {
                FamilyBrowserRememberedData rememberedData = StaticInstanceHolder94.GetRememberedData(ActiveDocumentProvider.GetActive());

                FamilyContentItem[] LoadbuttonDataItems = GorseHolder.GetItems();

                Func<FamilyContentItem, bool> filterCondition = q => ContentItemCheck.IsLoadable(q);
                // Only items that pass the loadable check have their names remembered.
                IEnumerable<FamilyContentItem> filteredItems = LoadbuttonDataItems.Where(filterCondition);
                Func<FamilyContentItem, string> selectName = q => q.Name;
                IEnumerable<string> names = filteredItems.Select(selectName);

                string[] aggregatedNames = names.ToArray();



                RememberedNamesWriter.Write(rememberedData, aggregatedNames);


                // Whether blank or non-blank shortcuts are kept depends on the configured value
                // this 0/1 result is compared with.
                Func<FamilyContentItem, bool> hotKeyFilter = q => (ComboSelectionReader.IsBlank(HotKeyReader.GetHotKey(q)) ? 1 : 0) == IntConstants.GetInt(91800);

                Func<FamilyContentItem, HotKeyBinding> toHotKeyBinding = q =>
                {
                    HotKeyBinding binding = InstanceHolder964.Create();
                    HotKeyBindingNameSetter.SetName(binding, q.Name);
                    InstanceHolder045.SetKeys(binding, HotKeyReader.GetHotKey(q));
                    return binding;
                };

                // Shortcuts are built from the full item list, not from the loadable subset used
                // for the names.
                HotKeyBinding[] hotKeys = GorseHolder.GetItems().Where(hotKeyFilter).Select(toHotKeyBinding).ToArray();



                RememberedHotKeysWriter.Write(StaticInstanceHolder94.GetRememberedData(ActiveDocumentProvider.GetActive()), hotKeys);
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

            // A successful load places the symbol at the request's target and skips all reporting.
            if (TryLoadFamilySymbol(RequestDocumentReader.GetDocument(i_FamilyLinkageData), SingletonHolder843.GetItem(i_FamilyLinkageData), IntConstants.GetInt(35096) != 0, out familySymbol, out error, out isSketchUpLibrary))
            {
                Holder23.Place(Harbor.GetTarget(i_FamilyLinkageData), familySymbol);
                return;
            }

            // This branch shows the warning and opens the entry's library folder instead of
            // showing the error text.
            if (isSketchUpLibrary)
            {
                MessageDialog.Show(null, new DialogImages().Warning, ResourceStrings.GetString(106386), ResourceStrings.GetString(106996), ResourceStrings.GetString(3161), ResourceStrings.GetString(3101), IntConstants.GetInt(35100) != 0, (MessageDialog.DialogButtons)IntConstants.GetInt(35104));
                LibraryFolderHandler.Handle(InstanceHolder208.GetLibraryPath(SingletonHolder843.GetItem(i_FamilyLinkageData)));
                StatusReporter.Report(StatusTarget.GetCurrent(), InstanceHolder1175.Create(ResourceStrings.GetString(107035)));
                return;
            }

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
            // Every out parameter is set before any early return, so callers always receive
            // defined values.
            familySymbol = null;
            errorMessage = null;
            isSketchUpLibrary = IntConstants.GetInt(35108) != 0;
            if (CreateGenericType)
            {
                // This check only runs when the library path is used, and it returns before any
                // family lookup.
                if (SingletonHolder844.Check(NookHolder.GetValue(entry)))
                {
                    errorMessage = ResourceStrings.GetString(107064);
                    isSketchUpLibrary = IntConstants.GetInt(35112) != 0;
                    return IntConstants.GetInt(35116) != 0;
                }
            }

            // The entry's library path is only passed when CreateGenericType is set.
            Family ownerFamily = ElementQueries.FindFamily(document, Holder0994.GetFamilyName(entry), CreateGenericType ? InstanceHolder208.GetLibraryPath(entry) : "", new FamilyLoadOptions());
            if (ownerFamily == null)
            {
                // The library path appears in the message only when it was used for the lookup.
                errorMessage = InstanceHolder105.Format(ResourceStrings.GetString(107085), Holder0994.GetFamilyName(entry), ResourceStrings.GetString(4504), !CreateGenericType ? "" : FileNames.Format(ResourceStrings.GetString(107132), InstanceHolder208.GetLibraryPath(entry)));
                return IntConstants.GetInt(35120) != 0;
            }
            // The symbols are fetched lazily, so the selection below reads elements only up to the
            // first match.
            IEnumerable<FamilySymbol> types = SelfInstanceHolder65.GetSymbolIds(ownerFamily).Select(
                       id => FamilySymbolCaster.CastToFamilySymbol(AnchorCase.GetElement(document, id)));
            bool isTypeNameBlank = ComboSelectionReader.IsBlank(TypeNameReader.GetTypeName(entry));
            // A blank type name takes the family's first type. Otherwise the first type whose name
            // matches is used.
            familySymbol = isTypeNameBlank ? types.FirstOrDefault() : types.FirstOrDefault(f => ComboSelectionReader.AreEqual(InstanceHolder09.GetName(f), TypeNameReader.GetTypeName(entry)));
            if (familySymbol == null)
            {
                string errorMessage_1;
                if (!isTypeNameBlank)
                {
                    // The array length and the slot indices below all come from constants, so
                    // every index must stay below that length.
                    string[] steps = StringArrayFactories.CreateArray(IntConstants.GetInt(35124));
                    steps[IntConstants.GetInt(35128)] = ResourceStrings.GetString(107157);
                    steps[IntConstants.GetInt(35132)] = TypeNameReader.GetTypeName(entry);
                    steps[IntConstants.GetInt(35136)] = ResourceStrings.GetString(107204);
                    steps[IntConstants.GetInt(35140)] = Holder0994.GetFamilyName(entry);
                    steps[IntConstants.GetInt(35144)] = ResourceStrings.GetString(4504);
                    errorMessage_1 = TextJoiner.Join(steps);
                }
                else
                {
                    // With no type name, a missing symbol means the family yielded no type at all,
                    // so the message names only the family.
                    errorMessage_1 = ElementSetNameFormatter.Format(ResourceStrings.GetString(107239), Holder0994.GetFamilyName(entry), ResourceStrings.GetString(4504));
                }
                errorMessage = errorMessage_1;
                return IntConstants.GetInt(35148) != 0;
            }
            return IntConstants.GetInt(35152) != 0;
        }

        #endregion


    }

}
