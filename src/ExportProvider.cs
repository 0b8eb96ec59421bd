using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// Base class for providers that export items of a Revit document.
    /// </summary>
    internal abstract class ExportProvider
    {
        /// <summary>
        /// Null until a caller assigns Document; the base class never sets it.
        /// </summary>
        private Document document;

        #region Methods
        #region Public
        /// <summary>
        /// Gets a value indicating whether the provider is enabled.
        /// </summary>
        public abstract bool IsEnabled { get; }

        /// <summary>
        /// Gets the items to export.
        /// </summary>
        /// <param name="options">The replace options.</param>
        /// <returns>An enumerable collection of <see cref="RenameItem"/>.</returns>
        public abstract IEnumerable<RenameItem> GetExportItems(ReplaceOptions options);

        /// <summary>
        /// Gets the file name.
        /// </summary>
        /// <returns>The file name as a <see cref="string"/>.</returns>
        public abstract string GetFileName();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportProvider"/> class.
        /// </summary>
        protected ExportProvider()
        {
        }

        /// <summary>
        /// Gets or sets the document for the provider.
        /// </summary>
        public Document Document
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// Prepares the items for the run.
        /// </summary>
        /// <param name="context">The run context.</param>
        /// <param name="items">The items.</param>
        public virtual void Prepare(IRunContext context, RenameItem[] items)
        {
        }
        #endregion
        #endregion
    }
}
