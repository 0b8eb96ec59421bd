/*
 * Adds the materials integration button to the host application's ribbon at startup. It creates a
 * tab, and a panel named after that tab, then adds one push button that runs
 * MaterialsIntegrationCommand from this assembly, with a tooltip, an icon and a help link.
 * Shutdown does nothing.
 */
using System.Drawing;
using System.IO;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>The materials integration module: its button on a ribbon tab of its own.</summary>
    internal class MaterialsIntegrationApplication : IAppLifecycle
    {
        public bool OnStartup(UIControlledApplication application)
        {
            application.CreateRibbonTab(MaterialsIntegrationCommand.MaterialsTabName);
            RibbonPanel panel = application.CreateRibbonPanel(MaterialsIntegrationCommand.MaterialsTabName, MaterialsIntegrationCommand.MaterialsTabName);
            var data = new PushButtonData(typeof(MaterialsIntegrationCommand).FullName, MaterialsIntegrationCommand.ButtonTextWithNoLineBreaks.Trim(),
                typeof(MaterialsIntegrationCommand).Assembly.Location, typeof(MaterialsIntegrationCommand).FullName)
            {
                ToolTip = MaterialsIntegrationCommand.CommandTitle
            };
            // The stream is disposed once the icon is turned into a bitmap; a null stream leaves
            // the button without a large image.
            using (Stream image = MaterialsIntegrationCommand.ButtonImageStream)
            {
                data.LargeImage = image == null ? null : new Icon(image).ToBitmap();
            }
            data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, MaterialsIntegrationCommand.HelpUrl));
            panel.AddItem(data);
            return true;
        }

        public void OnShutdown(UIControlledApplication application)
        {
        }
    }
}
