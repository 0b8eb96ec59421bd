/*
 * Declares paired startup and shutdown hooks that receive Revit's controlled application; startup
 * reports a bool.
 */
using Autodesk.Revit.UI;

namespace alleBex
{
    internal interface IAppLifecycle
    {
        #region Methods
        bool OnStartup(UIControlledApplication application);

        void OnShutdown(UIControlledApplication application);
        #endregion
    }
}
