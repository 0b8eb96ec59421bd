using System.Drawing;

namespace alleBex
{
    /// <summary>What the add-in's windows show of the product: its name, version and look.</summary>
    internal class ResourceLocator
    {
        /// <summary>The version of the add-in, major and minor.</summary>
        internal string Version => typeof(ResourceLocator).Assembly.GetName().Version.ToString(2);

        /// <summary>The product with its version.</summary>
        internal string Name => new CommandContext().ProductName + " " + Version;

        /// <summary>The title of a window that is given none.</summary>
        internal string DefaultTitle => Name;

        /// <summary>The font of the add-in's windows.</summary>
        internal Font Theme => SystemFonts.MessageBoxFont;
    }

    /// <summary>The product's name as a window's title shows it.</summary>
    internal class ApplicationInfo
    {
        internal string Title => new ResourceLocator().DefaultTitle;
    }
}
